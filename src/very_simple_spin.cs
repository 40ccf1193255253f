/*
 * Rotates the object about one local axis at speed degrees per second, kept frame-rate independent
 * by Time.deltaTime.
 */
using UnityEngine;

public class very_simple_spin : MonoBehaviour {
	public enum sp_axis {x, y, z};
	public sp_axis axis = sp_axis.x;
	public float speed = 1f;

	void Update () {
		if(axis == sp_axis.x) {
			this.transform.Rotate(new Vector3(1, 0, 0), this.speed * Time.deltaTime);
		}

		if(axis == sp_axis.y) {
			this.transform.Rotate(new Vector3(0, 1, 0), this.speed * Time.deltaTime);
		}

		if(axis == sp_axis.z) {
			this.transform.Rotate(new Vector3(0, 0, 1), this.speed * Time.deltaTime);
		}
	}
}
