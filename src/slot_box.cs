/*
 * Slides a box's top and bottom halves along local y with iTween to open, close or board it up.
 * The boarded-up pose is applied almost at once at Start.
 */
using UnityEngine;

public class slot_box : MonoBehaviour {
	public enum anim {none, open, close}
	private anim current_anim = anim.none;
	public GameObject box_top, box_bottom;
	private float opening_speed = 0.3f, closing_speed = 0.5f;

	void Start () {
		this.animation_boarded_up();
	}

	public void animation_open(float delay) {
		// Both halves return to local y 0 with a bounce, after the given delay.
		animate(box_top, 0f, opening_speed, delay, iTween.EaseType.easeOutBounce);
		animate(box_bottom, 0f, opening_speed, delay, iTween.EaseType.easeOutBounce);
	}

	public void animation_close() {
		animate(box_top, -0.99f, closing_speed, 0f, iTween.EaseType.easeOutSine);
		animate(box_bottom, 0.82f, closing_speed, 0f, iTween.EaseType.easeOutSine);
	}

	public void animation_boarded_up() {
		animate(box_top, -0.75f, 0.01f, 0f, iTween.EaseType.easeOutSine);
		animate(box_bottom, 0.75f, 0.01f, 0f, iTween.EaseType.easeOutSine);
	}

	/// <summary>
	/// Tweens only the local y position, reaching y after time seconds once delay has passed.
	/// </summary>
	public void animate(GameObject g, float y, float time, float delay, iTween.EaseType ease) {
		iTween.MoveTo(g, iTween.Hash("y", y, "time", time, "islocal", true, "space", Space.Self, "delay", delay, "easetype", ease));
	}
}
