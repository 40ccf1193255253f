/*
 * Reports whether the screen's long side exceeds 1.501 times its short side, in either
 * orientation, and logs the resolution in debug builds.
 */
using UnityEngine;

public class aspect_helper : MonoBehaviour {

static public bool is_tall_screen()
{
	float aspect = (float)Screen.width / Screen.height;
	// Portrait screens divide the other way, so 1080x1920 gives 1.78 and counts as tall.
	if(Screen.height > Screen.width)
	{
		aspect = (float)Screen.height / Screen.width;
	}
	if(Debug.isDebugBuild)
	Debug.Log("resolution:" + debug_screen_log() + " + aspect ratio: " + aspect);
	
	if (aspect > 1.501f)
	{
		if(Debug.isDebugBuild)
		Debug.Log("is tall");
		return true;
	}
	return false;
	
}
static public string debug_screen_log()
{
	return "wxh:" + Screen.width.ToString() + "x" + Screen.height.ToString();
}
}
