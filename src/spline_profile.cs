/*
 * Plain record of one spline's placement, modes and node transforms, filled by spline_database and
 * used to rebuild it.
 */
using UnityEngine;

public class spline_profile  {
	public string name;
	/// <summary>
	/// node_rotations and node_positions are parallel arrays with one entry per node, in node
	/// order.
	/// </summary>
	public Quaternion[] node_rotations;
	public Vector3[] node_positions;
	public bool auto_close;
	public Vector3 spline_position;
	public Quaternion spline_rotation;
	public Spline.InterpolationMode interpolationMode;
	public Spline.RotationMode rotationMode = Spline.RotationMode.Tangent;
	public Spline.TangentMode tangentMode = Spline.TangentMode.UseTangents;
	
	public Spline.UpdateMode updateMode;
	
	
	//track_mode_timings
	public bool[] t_track_board_records;
	
	
	
}
