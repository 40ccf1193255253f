/*
 * Eases a transform's scale or an NGUI widget's alpha toward a target. The start_rough_tween
 * methods apply the start value at once, store the target, speed and duration, and switch the
 * tween on. Update then waits out delay_timer and calls update_tween. update_tween moves the
 * current value a fraction of the remaining gap each frame. It stops once timer reaches max_time,
 * or restarts when loop is set.
 */
using UnityEngine;

public class simple_tween : MonoBehaviour {
	
	public enum type {
		scale, ngui_fade, position
	}
	public type tween_type;
	
	public UIWidget ngui_element;
	
	private bool auto_start = false;
	public float speed = 3.0f;
	public float max_time = 1.0f;
	
	public Vector3 start;
	public Vector3 target;

	public float start_float;
	public float target_float;

	public float timer;
	
	public bool on;
	
	public bool loop;

	private Vector3 original_local_scale;
	private float delay_timer = 0.0f;
	
	
	// Use this for initialization
	void Start () {
		setup();
		
		if(auto_start) restart_tween();
	}
	
	private void setup() {
		original_local_scale = transform.localScale;
		
		// Fade tweens read their widget from this GameObject; other types keep ngui_element as
		// assigned.
		if(tween_type == type.ngui_fade) {
			ngui_element = GetComponent<UIWidget>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(on) {
			// The delay only counts down while on is true, and the tween starts once it drops
			// below zero.
			delay_timer -= Time.deltaTime;
			if(delay_timer < 0.0f) {
				update_tween();
			}
		}
	}
	
	public void start_rough_tween_scale(Vector3 start_v, Vector3 target_v, float t_speed, float max_t, float delay) {
		on = true;
		tween_type = type.scale;
		speed = t_speed;
		max_time = max_t;
		start = start_v;
		target = target_v; 
		
		if(delay != delay_timer)
		delay_timer = delay;
		timer = 0.0f;
		
		// The start scale is applied immediately, even while a delay is pending.
		transform.localScale = start_v;
	}
	
	public void start_rough_tween_fade(float start_f, float target_f, float t_speed, float max_t, float delay) {
		on = true;
		tween_type = type.ngui_fade;
		speed = t_speed;
		max_time = max_t;
		start_float = start_f;
		target_float = target_f;
		
		if(delay != delay_timer)
		delay_timer = delay;
		timer = 0.0f;
		
		set_fade(start_f);
	}
	
	public void play() {
		restart_tween();
	}
	
	public void restart_tween() {
		if(tween_type == type.scale) {
			start_rough_tween_scale(start, target, speed, max_time, delay_timer);
		}
		// Fade tweens are only restarted when the app is duck; scale tweens restart for every app.
		if(tween_type == type.ngui_fade && app_build.get_app() == app_build.app.duck) {
			start_rough_tween_fade(start_float, target_float, speed, max_time, delay_timer);
		}
	}
	
	public void stop_tween() {
		on = false;
	}
	
	public void update_tween() {
		timer += Time.deltaTime;
		
		// The stop check comes before the step, so the frame that ends the tween still applies one
		// more step.
		if(timer >= max_time) {
			if(!loop) {
				on = false;
			} else {
				restart_tween();
			}
		}
		
		if(tween_type == type.scale) {
			// Lerping from the current value gives an easing curve that approaches the target but
			// never exactly reaches it; with speed 3 at 60 fps each frame closes 5% of the
			// remaining gap.
			transform.localScale = Vector3.Lerp(transform.localScale, target, Time.deltaTime * speed);
		}
		
		if(tween_type == type.ngui_fade) {
			Color fadeColor = ngui_element.color;
			float fadeFloat = Mathf.Lerp(fadeColor.a, target_float, Time.deltaTime * speed);
			set_fade(fadeFloat);
		}
	}
	
	public void set_fade(float f) {
		Color fadeColor = ngui_element.color;
		
		// Only alpha changes; RGB is kept from the widget's current colour.
		ngui_element.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, f);
		
	}
	
	
}
