/*
 * Holds a set of audio clips and returns the first clip whose name matches a title; when none
 * matches it returns null and writes a log line in debug builds.
 */
using UnityEngine;

public class sound_library : MonoBehaviour {

	public AudioClip[] collection;

	void Start () {
		if(Debug.isDebugBuild) {
			for (int i = 0; i < collection.Length; i++) {
				Debug.Log(collection[i].name);
			}
		}
	}
	
	public AudioClip get_sound(string title) {
		for (int i = 0; i < collection.Length; i++) {
			if(title == collection[i].name) {
				return collection[i];
			}
		}
		
		if(Debug.isDebugBuild)
		Debug.Log("Error: could not find sound : "+title);
		
		return null;
	}
}
