/*
 * Moves this object along a spline each frame while moving is set, advancing a 0 to 1 parameter by
 * speed per second and turning to the curve's orientation.
 */
using UnityEngine;

public class spline_movr : MonoBehaviour {
	public float position_on_spline;
	public Spline spline;
	public bool moving;
	bool loop;
	public float speed =1.0f;
	bool orient = true;

void  Update (){
	if(moving){
		travel();
	}
}

public void  travel (){
	position_on_spline += speed * Time.deltaTime;
	
	// loop starts false, so passing 1 stops movement after this frame places the object at a value
	// slightly over 1.
	if(position_on_spline >1){
		if(loop){
			position_on_spline = position_on_spline - 1;
		} else
		{
			moving = false;
		}
	}
	transform.position = spline.GetPositionOnSpline(position_on_spline);
	if (orient) {
		transform.rotation = spline.GetOrientationOnSpline(position_on_spline);  //orient to spline
	}
}

public void  reinit (){
	position_on_spline = 0;
}
}
