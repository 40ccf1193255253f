/*
 * Moves the object along a spline like the regular animator and also tints its material. The
 * colour comes from the spline's custom value at the same wrapped time. The MeshRenderer
 * requirement ensures the renderer used for tinting exists.
 */
using UnityEngine;

/*
 This is an example script that iterate the object through a given track, while changing the material color by the spline's custom value.
 */
[RequireComponent(typeof(MeshRenderer))]
[AddComponentMenu("")]
public class SplineAnimatorCustomValue : MonoBehaviour {
	
	public Spline spline;
	public float offSet = 0;
	public float passedTime = 0;
	public WrapMode wrapMode = WrapMode.Clamp;
	public float speed =1;
	
	void Update () {
		passedTime += Time.deltaTime*speed;

        float wrappedTime = WrapValue(passedTime + offSet, 0, 1, wrapMode);

        // The custom value is sampled at the same wrapped time as the position, so the colour
        // matches where the object is.
        float v = spline.GetCustomValueOnSpline(wrappedTime);
		transform.position = spline.GetPositionOnSpline(wrappedTime);
		transform.rotation = spline.GetOrientationOnSpline(wrappedTime);
		
		// Linear blend from red at v=0 to blue at v=1. For example, v=0.25 gives 0.75 red plus
		// 0.25 blue, and values outside 0..1 push the channels past that range.
		renderer.material.color = Color.red*(1-v)+Color.blue*v;
	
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
