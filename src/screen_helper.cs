/*
 * Lowers the fullscreen resolution on large screens by a fixed rule, and can restore the size
 * stored on a game_director.
 */
using UnityEngine;

public class screen_helper : MonoBehaviour {
public enum resolution_type{
	smooth,
	detailed
}


public static void resolution_change_if_applicable(){
	resolution_rules_android();
}


/// <summary>
/// Over 1200 pixels on either side halves the resolution, over 1000 scales it by 0.75, otherwise
/// nothing changes: 1920x1080 becomes 960x540, and 1080x720 becomes 810x540.
/// </summary>
public static void resolution_rules_android(){
		int width;
	 int height;
		width = Screen.width;
		height = Screen.height;
	int max_both = 1200;
		int max_both_broad = 1000;
		
		
		if(width > max_both || height > max_both)
		{
			divide_resolution();
			return;
		}
		
		if(width > max_both_broad || height > max_both_broad)
		{
			two_thirds_resolution();
			return;
		}
		
			
	
}

public static void resolution_rules_ios(){


	
}

public static void native_resolution(game_director d){
		Screen.SetResolution(d.original_screen_width,d.original_screen_height,true);
		if(Debug.isDebugBuild){
			Debug.Log("Changing resolution: w|"+d.original_screen_width+" h|" +d.original_screen_height);
		}
}



//Resolution changes===================================
public static void divide_resolution(){
		int width;
		int height;
		width = Screen.width / 2;
		height = Screen.height / 2;
		Screen.SetResolution(width,height,true);
		if(Debug.isDebugBuild){
			Debug.Log("Changing resolution: w|"+width+" h|" +height);
		}
	
}

public static void two_thirds_resolution(){
	
	// Scales both sides by 0.75.
	resolution_adjust(0.75f);
}

public static void resolution_adjust(float fraction){
	
		int width;
		int height;
		// The int cast truncates, so a width of 1001 gives 750.75 and then 750.
		width = (int)(Screen.width * fraction);
		height = (int)(Screen.height * fraction);
		Screen.SetResolution(width,height,true);
		if(Debug.isDebugBuild){
			Debug.Log("Changing resolution: w|"+width+" h|" +height);
		}
}

}
