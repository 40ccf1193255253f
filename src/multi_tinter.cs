/*
 * Blends two colors and paints the blend onto registered meshes every frame, optionally driving
 * the blend from a sine_wave_test output. Targets are added one at a time and dropped together by
 * reset or reset_color_and_clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class multi_tinter : MonoBehaviour {

	public Color start_color;
	public Color end_color;

	Color lerp_color;
	float lerp_value = 0.5f;

	public bool sine_mode;
	public sine_wave_test sine;

	private List<MeshFilter> target_meshes;

	void Update()
	{
		if (sine_mode)
			lerp_value = Mathf.Abs (sine.sine_adjustment);
		color_adjust ();
	}

	public void color_adjust()
	{
		lerp_color = Color.Lerp (start_color, end_color, lerp_value);
		apply_color ();
	}

	public void apply_color()
	{
		if (target_meshes == null)
			return;
		for (int i=0; i<target_meshes.Count; i++)
		{
			set_color (target_meshes[i], lerp_color);
		}
	}

	public void add_target(MeshFilter f)
	{
		if (target_meshes == null)
			target_meshes = new List<MeshFilter>();
		target_meshes.Add (f);
	}

	public void reset()
	{
		target_meshes = null;
	}

	public void reset_color_and_clear(Color c)
	{
		if (target_meshes == null)
			return;
		for (int i=0; i<target_meshes.Count; i++)
		{
			set_color (target_meshes[i], c);
		}
		reset ();
	}

	public void set_color(MeshFilter m, Color c)
	{
		m.renderer.material.SetColor ("_Color", c);
	}
}
