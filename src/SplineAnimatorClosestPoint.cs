/*
 * Places the object at the spline point closest to a target each frame. The closest parameter is
 * shifted by offset and wrapped into 0..1, and the spline is sampled for both position and
 * orientation there.
 */
using UnityEngine;

/*
 This is an example script that iterate the object through a given track.
 */
 
[AddComponentMenu("SuperSplines/Animation/Closest Point Animator")]
public class SplineAnimatorClosestPoint : MonoBehaviour {
	
	public Spline spline;
	public Transform target;
    public float offset;
    public WrapMode wMode = WrapMode.Clamp;

    public int iterations = 5;
    public float diff = 0.5f;

   
	
    void Update() {

        // Nothing moves until both references are assigned.
        if(target == null || spline == null) return;

        // The search covers the whole 0..1 range and takes iterations and a 0.01 step. With offset
        // 0.2 and a closest point at 0.9, the value is 1.1, which Clamp holds at 1 and Loop turns
        // into 0.1.
        float paramOnSpline = spline.GetClosestPointParam(target.position, iterations, 0, 1, 0.01f) + offset;
        float wrappedTime = WrapValue(paramOnSpline, 0, 1, wMode);


        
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
