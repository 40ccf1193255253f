/*
 * Holds one pooled coin and moves it each frame: once appearance_delay runs out it shows the mesh,
 * moves it by velocity, drops it by accumulated gravity and spins it.
 */
using UnityEngine;

public class coin {
//Just a container for values

public bool used;
public GameObject mesh;
public MeshFilter mesh_filter;
public Vector3 velocity = Vector3.zero;
public Vector3 rotate_velocity = Vector3.zero;
public float gravity = -0.3f;
public float gravity_inertia;
public float appearance_delay;
public Vector3 previous_position = Vector3.zero;
public bool low_poly = true;

/// <summary>
/// Hides the coin and clears its delay, gravity and detail flag; used and velocity are left for the
/// caller to set.
/// </summary>
public void  reset (){
	mesh.renderer.enabled = false;
	mesh.transform.localEulerAngles = new Vector3(270,0,0);
	gravity_inertia = 0;
	appearance_delay = 0;
	low_poly = true;
}

public void  go (Vector3 v){
	used = true;
	velocity = v;
}

public void  update (){
	
	appearance_delay -= Time.deltaTime;
	if(appearance_delay < 0){
		if(!mesh.renderer.enabled){
			mesh.renderer.enabled = true;
		}
		
		// The sparkle scripts read previous_position to place sparkles where the coin just was.
		previous_position = mesh.transform.position;
		mesh.transform.position += velocity * Time.deltaTime;
		Vector3 v = mesh.transform.position;
		// gravity_inertia grows every frame and is added to the height per frame, so the fall
		// speeds up: with gravity -0.3, after one second each frame drops about 0.3.
		gravity_inertia += gravity * Time.deltaTime;
		mesh.transform.position = new Vector3(v.x,v.y + gravity_inertia,v.z);
		mesh.transform.Rotate(rotate_velocity * Time.deltaTime);
	}
}
}
