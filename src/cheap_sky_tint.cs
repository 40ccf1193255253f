/*
 * Colors four vertices of a mesh, once at Start or every frame when realtime is set, and can
 * remove itself after the first apply.
 */
using UnityEngine;

public class cheap_sky_tint : MonoBehaviour {
	public bool delete_after_tint;
	public bool realtime;
	public Color vert1_color = Color.white, vert2_color = Color.white, vert3_color = Color.white, vert4_color = Color.white;
	public MeshFilter mesh;
// Use this for initialization
void  Start (){
 apply();
}

// Update is called once per frame
void  Update (){
	if(realtime){
		apply();
	}
}

public void  apply (){
	Color[] colors = mesh.mesh.colors;
	colors[0] = vert1_color;
	colors[1] =  vert2_color;
	colors[2] = vert3_color;
	// Indices 0, 1, 2 and 5 are written, so the mesh needs at least six vertices.
	colors[5] = vert4_color;
	mesh.mesh.colors = colors;
	
	if(delete_after_tint){
		Destroy(this);
	}
}

}
