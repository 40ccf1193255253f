/*
 * Copies every Spline found under a source container into spline_profile records at Awake, then
 * destroys the container so the layouts live on only as data. Later calls rebuild a Spline on a
 * new GameObject from a profile looked up by name or picked at random, or move an existing spline
 * and its children back to the stored placement. getProfile marks a miss with a profile named
 * "null", so a spline really named "null" reads as missing. The list is filled in Awake, so
 * lookups need that Awake to have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class spline_database : MonoBehaviour {
	List<spline_profile> spline_collection;
	public GameObject source_spline_container;
	bool destroy_source_spline_container_after_duplication = true;
	
void  Awake (){
	
	create_databank();
}

void  Update (){
}

void  create_databank (){
	spline_collection = new List<spline_profile>();
	// Inactive children are skipped, as GetComponentsInChildren excludes them by default.
	Spline[] s =  source_spline_container.GetComponentsInChildren<Spline>();
	Debug.Log(gameObject.name + "- splines found in source : " + s.Length);
	for (int i =0;  i < s.Length; i++){
		spline_profile profile = new spline_profile();
		profile.name = s[i].gameObject.name;
		profile.interpolationMode = s[i].interpolationMode;
		profile.rotationMode = s[i].rotationMode;
		profile.tangentMode= s[i].tangentMode;
		// World position and rotation are stored for the spline and its nodes, so rebuilt splines
		// land in the same world placement whatever their parent.
		profile.spline_position = s[i].gameObject.transform.position;
		profile.spline_rotation = s[i].gameObject.transform.rotation;
		profile.auto_close = s[i].autoClose;
		
		List<Transform> t = grabSplineNodes(s[i]);
		profile.node_rotations = new Quaternion[t.Count];
		profile.node_positions = new Vector3[t.Count];
		
		for (int ii =0; ii < t.Count; ii++){
			profile.node_rotations[ii] = t[ii].rotation;
			profile.node_positions[ii] = t[ii].position;
			
		}
		
		
		spline_collection.Add(profile);
	}
	
	Debug.Log(gameObject.name + "dictionary size: " + spline_collection.Count);
	
	//destroy the layout
	if(destroy_source_spline_container_after_duplication){
		Destroy(source_spline_container);
	}
	
}


public List<Transform> grabSplineNodes(Spline spline){
		List<Transform> t = new List<Transform>();
		spline.UpdateSpline();
		
		for (int i = 0; i < spline.SplineNodes.Length; i++) {
			t.Add(spline.SplineNodes[i].transform);
		}
		if (Debug.isDebugBuild) {
			Debug.Log(spline.name + t.Count + " transforms grabbed");
		}
		return t; 
	}

public Spline get_spline(string name){
	return create_spline_from_database(name);
}

public Spline create_spline_from_database(string name){
	spline_profile p = getProfile(name);
	
	List<SplineNode> nodes = new List<SplineNode>();
	// A profile named "null" is getProfile's miss marker.
	if(p.name != "null"){
	GameObject go = new GameObject(name);
	go.transform.position = p.spline_position;
	go.transform.rotation = p.spline_rotation;
	Spline s = go.AddComponent<Spline>();
	s.autoClose = p.auto_close;
	s.interpolationMode = p.interpolationMode;
	s.rotationMode = p.rotationMode; 
	s.tangentMode = p.tangentMode;
	// updateMode is set to DontUpdate rather than taken from the profile.
	s.updateMode = Spline.UpdateMode.DontUpdate;
	
	for (int i =0; i < p.node_positions.Length; i++) {
			// Nodes are added in stored order; parenting after setting rotation and position keeps
			// that world placement.
			GameObject n = s.AddSplineNode();
			n.transform.rotation = p.node_rotations[i];
			n.transform.position = p.node_positions[i];
			n.transform.parent = s.gameObject.transform;
	}
	
	return s;
	
	} else {
		Debug.Log(gameObject.name + "- spline not found: " + name);
		// A miss yields an empty Spline on its own GameObject.
		return new GameObject(name).AddComponent<Spline>();
	}
	
}

/// <summary>
/// Linear search by exact name, where the first match wins on duplicates; a miss returns a fresh
/// profile named "null" with no node arrays.
/// </summary>
public spline_profile getProfile(string name){
	for (int i = 0; i < spline_collection.Count; i++) {
		if(spline_collection[i].name == name){
			return spline_collection[i];
		}
	}
	return new spline_profile{name = "null"};
}

/// <summary>
/// node_number 0 to 13 gives names "0001" to "0014", e.g. 4 gives "0005"; any other number keeps
/// "0001". The new node is left unparented.
/// </summary>
public GameObject create_node(int node_number, Vector3 pos, Quaternion rotation){
		string name_of_node = "0001"; //default naming the first node is "0001"
		if(node_number == 0){
			name_of_node = "0001";
		}
		if(node_number == 1){
			name_of_node = "0002";
		}
		if(node_number == 2){
			name_of_node = "0003";
		}
		if(node_number == 3){
			name_of_node = "0004";
		}
		if(node_number == 4){
			name_of_node = "0005";
		}
		if(node_number == 5){
			name_of_node = "0006";
		}
		if(node_number == 6){
			name_of_node = "0007";
		}
		if(node_number == 7){
			name_of_node = "0008";
		}
		if(node_number == 8){
			name_of_node = "0009";
		}
		if(node_number == 9){
			name_of_node = "0010";
		}
		if(node_number == 10){
			name_of_node = "0011";
		}
		if(node_number == 11){
			name_of_node = "0012";
		}
		if(node_number == 12){
			name_of_node = "0013";
		}
		if(node_number == 13){
			name_of_node = "0014";
		}
		
	
		GameObject node_go = new GameObject(name_of_node);
		SplineNode s =node_go.AddComponent<SplineNode>();
		node_go.transform.position = pos;
		node_go.transform.rotation = rotation;
		return node_go;
	}
/// <summary>
/// Rebuilds every profile as a child of this object; lookup is by name, so a duplicate name
/// rebuilds its first match twice.
/// </summary>
void  debug_create_all (){
	//this will make a spline for each profile and put it in splpint database.
	for (int i =0; i < spline_collection.Count; i++) {
		Spline s = create_spline_from_database(spline_collection[i].name);
		s.transform.parent = gameObject.transform;
	}
	
}

public string get_random_spline_name_from_database(){
	// The int overload excludes the upper bound, so any index from 0 to Count-1 can be chosen;
	// with an empty collection, reading index 0 throws.
	int i = Random.Range(0,spline_collection.Count);
	string s = spline_collection[i].name;
	return s;
}

public Spline create_random_spline_from_database(){
	string s = get_random_spline_name_from_database();
	return create_spline_from_database(s);
}

public spline_profile[] get_spline_collection(){
	// The array is new but the profiles in it are shared objects, so changing one changes later
	// rebuilds.
	return spline_collection.ToArray();
}

public void reset_spline_to_database_settings(Spline s){
	
	// The profile is found by the GameObject name, which is the name create_spline_from_database
	// gives a rebuilt spline.
	spline_profile profile = getProfile(s.gameObject.name);
	
	if(profile.name == "null"){
		if(Debug.isDebugBuild){
			Debug.Log(" profile for " + s.gameObject.name + " not found");
		}
		return;
	}
	Debug.Log(s.name);
	s.transform.position = profile.spline_position;
	s.transform.rotation = profile.spline_rotation;
	
	
	// Children are matched to stored nodes by index, so there must be no more children than
	// recorded nodes, and in the same order.
	for (int i =0; i < s.gameObject.transform.childCount; i++) {
			Transform child = s.gameObject.transform.GetChild(i);
			child.transform.position = profile.node_positions[i];
			child.transform.rotation = profile.node_rotations[i];
		}
	
		
	
}

}
