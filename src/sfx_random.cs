/*
 * Plays one clip at random intervals from an AudioSource. Update accumulates frame time and, once
 * it passes time_until_next, plays the clip at a random pitch and draws the next interval between
 * time_min and time_max. In random_3d_mode the source is first moved to a random local offset from
 * the position it had in Start.
 */
using UnityEngine;

public class sfx_random : MonoBehaviour {

	public float timer;
	public float random_pitch_range;
	
	public bool random_3d_mode;
	
	public AudioSource audioSource;
	public AudioClip audioClip;
	
	public bool mute;
	
	public float time_until_next = 1.0f;
	public float time_min = 1.0f;
	public float time_max = 2.0f;
	
	public Vector3 random_3d_exents = new Vector3(1.0f, 1.0f, 1.0f);
	public Vector3 audioSource_original_pos;
	
	void Start() {
		audioSource_original_pos = audioSource.transform.localPosition;
	}
	
	void Update () {
		timer += Time.deltaTime;
		
		// The timer restarts and a new interval is drawn even when mute stops playback.
		if(timer > time_until_next) {
			timer = 0.0f;
			play_sfx();
			time_until_next = Random.Range(time_min, time_max);
		}
	}
	
	public void play_sfx() {
		if(mute) return;
		
		if(random_3d_mode) random_3d_apply();
		audioSource.clip = audioClip;
		// Pitch is spread evenly around 1; with random_pitch_range 0.1 it falls between 0.9 and
		// 1.1.
		audioSource.pitch = Random.Range(1.0f - random_pitch_range, 1.0f + random_pitch_range);
		audioSource.Play();
	}
	
	public void random_3d_apply() {
		GameObject parent_obj = audioSource.gameObject;
		float x = Random.Range(-random_3d_exents.x, random_3d_exents.x);
		float y = Random.Range(-random_3d_exents.y, random_3d_exents.y);
		float z = Random.Range(-random_3d_exents.z, random_3d_exents.z);
		
		// Offsets are taken from the position saved in Start, so repeated calls stay within the
		// extents instead of drifting.
		Vector3 new_pos = new Vector3(audioSource_original_pos.x + x,audioSource_original_pos.y + y, audioSource_original_pos.z + z);
		
		audioSource.transform.localPosition = new_pos;
		
	}

}
