/*
 * At Start, each listed animator gets a random animation offset between offset_min and offset_max;
 * a negative minimum is raised to zero.
 */
using UnityEngine;

public class simple_animation_offset : MonoBehaviour {
	public Animator[] animators;
	public float offset_min;
	public float offset_max = 1f;

	void Start () {
		this.apply_random_offset();
	}

	
	public void apply_random_offset() {
		if(offset_min < 0) {
			offset_min = 0f;
		}
		for(int i = 0; i<animators.Length; i++) {
			soup_engine.animation_random_offset(animators[i], offset_min, offset_max);
		}
	}
}
