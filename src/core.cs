/*
 * Finds the sibling game_director at Start and has it save its data when the application quits.
 */
using UnityEngine;

public class core : MonoBehaviour {
	
public enum game{	                 //============  GAME  =============
	stackers,
	d
}

public core.game g;


public game_director director;
// Use this for initialization
void  Start (){
	director = GetComponent<game_director>();
}

void OnApplicationQuit() {
	director.save_data();
}
 
void OnApplicationPause (){
	
}
}
