/*
 * Static helpers shared across the game: setting single transform components, finding scene
 * objects by fixed names, cloning and copying transforms, building and logging int arrays, adding
 * a configured sine_wave_test and converting byte colours. None of them keep state, and the
 * lookups call GameObject.Find on every use.
 */
using UnityEngine;
using System;

public class soup_engine : MonoBehaviour {
	
	
	public static void set_x_position_world(float x, GameObject g) {
		// Each setter rewrites one component and keeps the other two from the current value.
		Vector3 v = g.transform.position;
		g.transform.position = new Vector3(x, v.y, v.z);
	}
	
	public static void set_x_position_local(float x, GameObject g) {
		Vector3 v = g.transform.localPosition;
		g.transform.localPosition = new Vector3(x, v.y, v.z);
	}
	
	public static void set_y_position_local(float y, GameObject g) {
		Vector3 v = g.transform.localPosition;
		g.transform.localPosition = new Vector3(v.x, y, v.z);
	}
	
	public static void set_y_scale_local(float y, GameObject g) {
		Vector3 v = g.transform.localScale;
		g.transform.localScale = new Vector3(v.x, y, v.z);
	}
	
	public static void adjust_local_position(Vector3 a, GameObject g) {
		g.transform.localPosition = g.transform.localPosition + a;
	}
	
	public static spline_database get_spline_database() {
		// Relies on an object named spline_database in the scene, and searches for it again on
		// every call.
		return GameObject.Find("spline_database").GetComponent<spline_database>();
	}
	
	public static Spline get_spline(string title) {
		spline_database o = get_spline_database();
		return o.get_spline(title);
	}
	
	public static GameObject clone_orient(GameObject source, GameObject orient_object) {
		// The clone is parented under orient_object, then its local position and rotation are
		// zeroed so it sits at that object's origin with matching orientation.
		GameObject clone = Instantiate(source) as GameObject;
		
		clone.transform.parent = orient_object.transform;
		clone.transform.localPosition = Vector3.zero;
		clone.transform.localEulerAngles = Vector3.zero;
		
		return clone;
	}
	
	public static void copy_transform(GameObject source, GameObject copy) {
		// Copies local values, so the two objects only match in world space when their parents
		// share a frame.
		copy.transform.localPosition = source.transform.localPosition;
		copy.transform.localRotation = source.transform.localRotation;
		copy.transform.localScale = source.transform.localScale;
	}
	
	public static void animation_random_offset(Animator animator, float min, float max) {
		float rval = UnityEngine.Random.Range(min, max);
		// A random normalized time between min and max desynchronises otherwise identical
		// animators; 0.5 starts halfway through the state.
		animator.ForceStateNormalizedTime(rval);
	}
	
	public static void pad_input_time(float duration) {

		game_director director = GameObject.Find("core").GetComponent<game_director>();
		director.pad_input_time(-2);
	}
	
	public static int[] new_array_with_one_value(int size, int val) {
		int[] a = new int[size];
		for (int i = 0; i < size; i++) {
			a[i] = val;
		}
		return a;
	}

	/// <summary>
	/// Fills consecutive values, so size 3 from 5 gives 5, 6 and 7.
	/// </summary>
	public static int[] new_array_acsending(int size, int start) {
		int[]a = new int[size];
		for (int i = 0; i < size; i++) {
			a[i] = start+i;
		}
		return a;
	}
	
	public static string log_array(int[]a) {
		string o = string.Empty;
		for (int i = 0; i < a.Length; i++) {
			// Every element is preceded by a comma, so [1, 2] logs as ",1,2".
			o+= ","+a[i];
		}
		return o;
	}
	
	public static symbol_library get_symbol_library() {
		return GameObject.Find("symbol_library").GetComponent<symbol_library>();
	}
	
	public static sine_wave_test add_sine_wave(GameObject g, sine_wave_test.sine_type type, sine_wave_test.sine_axis axis, float amount, float speed) {
		sine_wave_test s = g.AddComponent<sine_wave_test>();
		s.type = type;
		s.axis = axis;
		s.amount = amount;
		s.speed = speed;
		return s;
	}
	
	public static Color color_from_rgb(int r, int g, int b, int a) {
		// Scales 0 to 255 channels to Unity's 0 to 1 range: 255 gives 1 and 128 about 0.502.
		Color c = new Color(r/255f, g/255f, b/255f, a/255f);
		
		return c;
	}
		
}
