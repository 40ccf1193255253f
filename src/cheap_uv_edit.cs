/*
 * Maps vertices 0, 1, 2 and 5 of a mesh to the UV rectangle from (u_start, v_start) to (u_end,
 * v_end), taking the object's own MeshFilter when none is assigned.
 */
using UnityEngine;

public class cheap_uv_edit : MonoBehaviour {
	public float u_start,  v_start =0, u_end =1 , v_end =1.0f;
	public bool realtime;
	public bool applied;
	public MeshFilter mesh;
	public bool delete_after_apply;
void  Awake (){
	if(mesh == null){
		mesh = GetComponent<MeshFilter>();
	}
	 apply();
}

// Update is called once per frame
void  Update (){
	// Awake's apply sets applied, so realtime reapplies only after applied is set back to false.
	if(realtime && !applied){
		apply();
	}
}

public void  apply (){
	Vector2[] uvs = mesh.mesh.uv;
	uvs[0] = new Vector2(u_start,v_start);
	uvs[1] =  new Vector2(u_start,v_end);
	uvs[2] = new Vector2(u_end,v_end);
	uvs[5] = new Vector2(u_end,v_start);
	mesh.mesh.uv = uvs;
	applied = true;
	if(delete_after_apply){
		Destroy(this);
	}
}

}
