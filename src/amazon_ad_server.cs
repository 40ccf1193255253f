using UnityEngine;

public class amazon_ad_server : MonoBehaviour {
	/// <summary>
	/// Set once a banner is placed and never cleared.
	/// </summary>
	bool ad_placed;
	bool ad_removed;
	AndroidJavaObject ad;
    
    public float ad_timer;
	/// <summary>
	/// Seconds between banner refreshes once one is placed.
	/// </summary>
	float time_between_requests = 45;
	public string ad_key;
	// Use this for initialization
	void Start () {
		// Subscribes to a static event; OnDestroy unsubscribes, so the event keeps no destroyed object.
		game_director.memo_state_change += state_check; //Register for director updates
		ad_key = game_info.get_amazon_ad_key();
		setup();
	}

	void OnDestroy () {
		game_director.memo_state_change -= state_check;
	}
	
	// Update is called once per frame
	void Update () {
		
	// Refreshes start only after place_ad, so no loads happen before the game first reaches
	// playing, and stop once the banner is removed.
	if(ad_placed && !ad_removed){
			ad_timer += Time.deltaTime;
			if(ad_timer > time_between_requests)	{
				ad_timer = 0;
				load_ad();	
			}
			
		}
	}
	
	//Event Driven
	public void state_check(game_director.state s){
		if(s == game_director.state.playing){
			if(!ad_placed){	//Only place ad once
				place_ad();		
			}
		}
	}
	
/// <summary>
/// In the editor the Java object is never made, so every call that uses ad must return early in the
/// editor too.
/// </summary>
public void setup(){
	if(Application.isEditor){
		return;
	}
		// The returned object is never used.
		AndroidJavaClass player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
    	ad = new AndroidJavaObject("com.amazon.ad_handler.ad_handler");
		// Test ads in development builds only.
		ad.Set<bool>("testing",Debug.isDebugBuild);
		ad.Set<string>("APP_KEY", ad_key);
}

public void place_ad (){
	Debug.Log("ad attempt");
	if(Application.isEditor){
		return;
	}
    
	ad.Call("generate_ad");
	ad_placed = true;
}

//Same as generate ad but doesnt try to place banner, only loads banner, for refreshes
public void load_ad (){
	if(Application.isEditor){
		return;
	}
	Debug.Log("new ad " + Time.realtimeSinceStartup);
	ad.Call("LoadAd");
}

public void remove_ad(){
	if(Application.isEditor){
		return;
	}
	// Removes only a placed banner, and only once; later calls do nothing.
	if(ad_placed && !ad_removed){
	Debug.Log("remove ad");
	ad.Call ("RemoveAd");
	ad_removed= true;
	}
	
}
}
