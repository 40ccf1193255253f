/*
 * Moves and turns the object along a spline every frame by advancing a time value with speed,
 * wrapping it into 0..1 and sampling the spline's position and orientation there.
 */
using UnityEngine;

/*
 This is an example script that iterate the object through a given track.
 */
 
[AddComponentMenu("SuperSplines/Animation/Regular Animator")]
public class SplineAnimator : MonoBehaviour {
	
	public Spline spline;
	public float offSet = 0;
	public float passedTime = 0;
	public WrapMode wrapMode = WrapMode.Clamp;
	public float speed =1;
	
	void Update () {
		passedTime += Time.deltaTime*speed;

        // passedTime keeps growing, so the wrap mode sets what happens past the end: at 1.25,
        // Clamp gives 1, Loop gives 0.25 and PingPong gives 0.75.
        float wrappedTime = WrapValue(passedTime + offSet, 0, 1, wrapMode);

		transform.position = spline.GetPositionOnSpline(wrappedTime);
		transform.rotation = spline.GetOrientationOnSpline(wrappedTime);
        
	
	}

    private float WrapValue(float v, float start, float end, WrapMode wMode) {
        switch (wMode) {
            case WrapMode.Clamp:
            case WrapMode.ClampForever:
                return Mathf.Clamp(v, start, end);
            case WrapMode.Default:
            case WrapMode.Loop:
                return Mathf.Repeat(v, end - start) + start;
            case WrapMode.PingPong:
                return Mathf.PingPong(v, end - start) + start;
            default:
                return v;
        }
    }

	
}
