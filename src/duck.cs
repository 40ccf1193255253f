/*
 * A pooled duck flies along a spline by handing that spline to its spline mover, and it reports
 * movement through that mover's flag. Its animator speed is always set relative to a fixed base
 * speed, so scaling and resetting never compound.
 */
using UnityEngine;
using System;

public class duck : MonoBehaviour {


	public Transform[] test_points;

	private bool moving = false;
	private float position;
	public float speed = 2;
	public float arrival_speed = 2;
	private Vector3 destination, start_position = Vector3.zero;
	private Vector3 rest_position;
	public float timer = 0;
	private Vector3[] path;

	public spline_movr spline_mover;
	public duck_coin coin; // Assigned when being used to move a coin off the game board

	public Animator animator;
	public SphereCollider sphere_collider;

	private float animation_base_speed = 2.2f;

	void Start() {
		animation_speed_reset();
	}
	void Update() {
		
	}

	public void animation_speed_reset() {
		animator.speed = animation_base_speed;
	}

	public void animation_speed_scale(float scale) {
		animator.speed = animation_base_speed * scale;
	}

	/// <summary>
	/// The mover is reinitialised before it gets the new spline and speed. speed_scale multiplies
	/// the duck's own speed, e.g. the default 2 × 0.6 = 1.2 for a coin-carrying flight.
	/// </summary>
	public void fly(Spline spline, float speed_scale) {
		spline_mover.reinit();
		spline_mover.spline = spline;
		spline_mover.moving = true;
		spline_mover.speed = this.speed * speed_scale;
		sphere_collider.radius = 0.01f;
	}

	public bool is_moving() {
		return this.spline_mover.moving;
	}

	public bool is_flying() {
		return this.spline_mover.moving;
	}

	public void shot() {
		// Sets the mover's spline position to 1.
		this.spline_mover.position_on_spline = 1;
	}

	public void randomize_animation() {
		soup_engine.animation_random_offset(animator, 0.2f, 0.8f);
		// Playback rate is a random 1 to 2.2 times the base of 2.2, so 2.2 to 4.84.
		this.animation_speed_scale(UnityEngine.Random.Range(1f, 2.2f));
	}
}
