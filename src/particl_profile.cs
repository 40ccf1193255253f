using UnityEngine;

/// <summary>
/// Tuning values read by particl_player. lifespan and size are copied at spawn, so edits to them
/// reach only new particles; the rest are read every frame.
/// </summary>
public class particl_profile : MonoBehaviour {

	// editor side only
	public string editor_label;
	public bool override_z;
	public float z_value;

	public float lifespan = 1.0f;
	public float size = 2.0f;
	public Vector3 velocity = Vector3.zero;

	public float alpha_adjust;
	public float size_adjust;
	/// <summary>
	/// Delays are seconds of time_active before each per-second adjustment starts.
	/// </summary>
	public float alpha_adjust_delay = 1.0f;
	public float size_adjust_delay = 1.0f;

	public bool use_time_until_alpha;
	public float alpha = 1.0f;		// applies to the time_until logic
	public float time_until_alpha = 0.5f; // applies to the time_until logic

	public Vector3 global_offset = Vector3.zero;


}
