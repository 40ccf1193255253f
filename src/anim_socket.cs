/*
 * Marks a point in the editor with a blue wire sphere of adjustable radius.
 */
using UnityEngine;

public class anim_socket : MonoBehaviour {

	public float radius = 0.5f;
	void OnDrawGizmos(){
		Gizmos.color = Color.blue;
		
		
		Gizmos.DrawWireSphere(transform.position,radius);
	}
}
