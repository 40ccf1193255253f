/*
 * Stores and reapplies a GameObject's world position, local rotation and local scale.
 */
using UnityEngine;

public class transform_profile {
	public string name;
	public Vector3 pos = Vector3.zero;
	public Vector3 rot = Vector3.zero;
	public Vector3 scale= Vector3.one;

public transform_profile (){
	
	
}

/// <summary>
/// Position is applied in world space but rotation and scale locally, matching what save_transform
/// records.
/// </summary>
public void  set_to_transform (GameObject g){
	g.transform.position = pos;	
	g.transform.localEulerAngles = rot;	
	g.transform.localScale = scale;	
}

public void  save_transform (GameObject g){
	pos = g.transform.position;	
	rot = g.transform.localEulerAngles;
	scale = g.transform.localScale;	
	
}
}
