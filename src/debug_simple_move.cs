/*
 * Slides the object along local x at x_movement units per second. It jumps back to its start
 * position once x falls below restart_x_position.
 */
using UnityEngine;

public class debug_simple_move : MonoBehaviour
{
	private Vector3 original_pos;

	public float x_movement = 0.01f;

	public float restart_x_position = -2f;

	private void Start()
	{
		this.original_pos = base.transform.localPosition;
	}

	private void Update()
	{
		Vector3 localPosition = base.transform.localPosition;
		float step = this.x_movement * Time.deltaTime;
		base.transform.localPosition = new Vector3(localPosition.x + step, localPosition.y, localPosition.z);
		// The reset fires only when x drops below the limit, which needs a negative x_movement;
		// with the default positive speed the object never resets.
		if (base.transform.localPosition.x < this.restart_x_position)
		{
			base.transform.localPosition = this.original_pos;
		}
	}
}
