/*
 * One pooled particle; particl_player draws and ages it while life is above zero.
 */
using UnityEngine;

public class particl
{
	public Vector3 position;
	public bool active;
	public float time_active;
	public float life;
	public float size = 2f;
	
	public Color color = Color.white;
}
