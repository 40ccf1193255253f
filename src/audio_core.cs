/*
 * Plays named sound effects on fixed AudioSource channels, fetching each clip from a sound_library
 * by handle: channel 0 for the handle pull, 1 for the slot spin and 2 for the slot end.
 */
using UnityEngine;

public class audio_core : MonoBehaviour {
	
public AudioSource[] audio_sources;
public sound_library library;

void  Start (){
	
}

/// <summary>
/// channel indexes audio_sources directly, so it must lie within the array; the pitch and volume
/// set here stay on that source for later plays.
/// </summary>
public void  play_sfx (int channel, string handle, float pitch, float volume){
	audio_sources[channel].clip = library.get_sound(handle);
	audio_sources[channel].pitch = pitch;
	audio_sources[channel].volume = volume;
	audio_sources[channel].Play();
	
}

public void  sfx_handle (){
	audio_sources[0].clip = library.get_sound("handle_pull1");
	audio_sources[0].pitch = 1;
	audio_sources[0].volume = 1;
	audio_sources[0].Play();
	
}
public void  sfx_slot_spin (){
	audio_sources[1].clip = library.get_sound("slot_spin1");
	audio_sources[1].pitch = 1;
	audio_sources[1].volume = 1;
	audio_sources[1].Play();
	
}
public void  sfx_slot_end (){
	// For the duck app this plays nothing; other apps get sfx_slot_end_standard.
	if(app_build.get_app() == app_build.app.duck){
	} else {
		sfx_slot_end_standard();
	}
}

public void  sfx_slot_end_standard (){
	audio_sources[2].clip = library.get_sound("slot_end");
	audio_sources[2].pitch = 1.1f;
	audio_sources[2].volume = 1;
	audio_sources[2].Play();
	
}
/// <summary>
/// Only clip and pitch change, so channel 2 keeps whatever volume it was last given.
/// </summary>
public void  sfx_slot_end_duck (){
		audio_sources[2].clip = library.get_sound("shutting_door_e");
		audio_sources[2].pitch = 1.14f;
		audio_sources[2].Play();
		
}


}
