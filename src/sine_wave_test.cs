/*
 * Makes one local position, rotation or scale component of the object swing along a sine wave
 * around the value it had at Start. Start reads that value for the chosen axis and type. Each
 * FixedUpdate computes the offset and, unless no_transform is set, writes the original value plus
 * the offset into that single component.
 */
using UnityEngine;

public class sine_wave_test : MonoBehaviour {
	public enum sine_axis {x, y, z}
	public enum sine_type {position, rotation, scale}

	public string editor_label;

	public sine_axis axis = sine_axis.y;
	
	public float amount = 3;
	public float speed = 10;

	private float startTime;

	public sine_type type = sine_type.position;

	public float sine_offset;

	private float original_value;

	public float sine_adjustment; // public and greater in update, meaning adjustment will not work.

	private float adjustment;

	public bool no_transform;

	void Start() {
		if(axis == sine_axis.x) {
			if(type == sine_type.position) {
				original_value = base.gameObject.transform.localPosition.x;
			}
			if(type == sine_type.rotation) {
				original_value = base.gameObject.transform.localEulerAngles.x;
			}
			if(type == sine_type.scale) {
				original_value = base.gameObject.transform.localScale.x;
			}
		}
		if(axis == sine_axis.y) {
			if(type == sine_type.position) {
				original_value = base.gameObject.transform.localPosition.y;
			}
			if(type == sine_type.rotation) {
				original_value = base.gameObject.transform.localEulerAngles.y;
			}
			if(type == sine_type.scale) {
				original_value = base.gameObject.transform.localScale.y;
			}
		}
		if(axis == sine_axis.z) {
			if(type == sine_type.position) {
				original_value = base.gameObject.transform.localPosition.z;
			}
			if(type == sine_type.rotation) {
				original_value = base.gameObject.transform.localEulerAngles.z;
			}
			if(type == sine_type.scale) {
				original_value = base.gameObject.transform.localScale.z;
			}
		}

		// Measuring time from here starts every object's wave at the phase given by sine_offset,
		// whenever it was spawned.
		startTime = Time.time;
	}

	void FixedUpdate() {
		// Offset is amount × sin((elapsed + sine_offset) × speed). With the defaults 3 and 10 it
		// swings from -3 to +3, one cycle every 2π/10 ≈ 0.63 s.
		sine_adjustment = Mathf.Sin((Time.time + this.sine_offset - this.startTime)*speed)*amount;
		adjustment = original_value + sine_adjustment;

		// With no_transform set, the public sine_adjustment is still refreshed every step, so
		// other code can read the wave without this object moving.
		if(!no_transform) {
			apply_sine_adjustment(this.gameObject);
		}
	}

	/// <summary>
	/// Only the component matching both type and axis is replaced, and the other two keep their
	/// current values. A different target still swings around this object's original value.
	/// </summary>
	public void apply_sine_adjustment(GameObject target) {
		if(type == sine_type.position) {
			if(axis == sine_axis.x) {
				target.transform.localPosition =  new Vector3(adjustment, target.transform.localPosition.y, target.transform.localPosition.z);
			}
			if(axis == sine_axis.y) {
				target.transform.localPosition = new Vector3(target.transform.localPosition.x, adjustment, target.transform.localPosition.z);
			}
			if(axis == sine_axis.z) {
				target.transform.localPosition = new Vector3(target.transform.localPosition.x, target.transform.localPosition.y, adjustment);
			}
		}

		if(type == sine_type.rotation) {
			if(axis == sine_axis.x) {
				target.transform.localEulerAngles =  new Vector3(adjustment, target.transform.localEulerAngles.y, target.transform.localEulerAngles.z);
			}
			if(axis == sine_axis.y) {
				target.transform.localEulerAngles = new Vector3(target.transform.localEulerAngles.x, adjustment, target.transform.localEulerAngles.z);
			}
			if(axis == sine_axis.z) {
				target.transform.localEulerAngles = new Vector3(target.transform.localEulerAngles.x, target.transform.localEulerAngles.y, adjustment);
			}
		}

		if(type == sine_type.scale) {
			if(axis == sine_axis.x) {
				target.transform.localScale =  new Vector3(adjustment, target.transform.localScale.y, target.transform.localScale.z);
			}
			if(axis == sine_axis.y) {
				target.transform.localScale = new Vector3(target.transform.localScale.x, adjustment, target.transform.localScale.z);
			}
			if(axis == sine_axis.z) {
				target.transform.localScale = new Vector3(target.transform.localScale.x, target.transform.localScale.y, adjustment);
			}
		}
	}
}
