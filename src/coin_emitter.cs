/*
 * Throws a burst of coins borrowed from a coin_pool and animates them until each falls below a
 * cutoff height. emit hides the previous burst's coins, requests new ones, and gives each a
 * velocity along the object's up axis with random strength, optional sideways scatter and a
 * staggered delay, then raises emitter_starting. Update moves the coins, swaps in the
 * higher-detail mesh past a depth, and once none are in use clears in_progress and raises
 * emitter_finished.
 */
using UnityEngine;

public class coin_emitter : MonoBehaviour {
	
	public coin[] coins;
	/// <summary>
	/// Coins falling below y = -21 are hidden and freed for the pool.
	/// </summary>
	float coin_deactivate_height = -20.0f - 1.0f;
	bool in_progress;
	public slot parent_slot;
	public float current_emit_length;
	
	//reference to pool
	
	public coin_pool coinPool;
	
	public static System.Action<coin_emitter> emitter_starting;
	public static System.Action<coin_emitter> emitter_finished;
	public ParticleSystem particleSystem;
	public bool particles_auto_play = true;
	
	// Update is called once per frame
	void  Update (){
		if(in_progress){
			update_active_coins();
		}
	}
	
	public void  emit (int count, float duration, float delay){
		/*	called by the parent_slot, assigns coins from the pool for animation
		*/
		deactivate_active_coins();
		// The pool can return fewer coins than count, or none, when its coins are busy.
		coins = coinPool.request_coins(count);
		float throw_spread = 0.5f;
		Vector3 u = transform.up;
		// One random vertical tilt of up to 0.5 either way is shared by every coin in this burst.
		u = new Vector3(u.x, u.y + Random.Range(-throw_spread,throw_spread),u.z);
		
		for (int i = 0; i < coins.Length; i++) {
			coins[i].reset();
			coins[i].used = true;
			coins[i].mesh_filter.mesh = coinPool.coin_mesh_lower;
			// Speed ranges from 3 to 10 along the tilted direction.
			coins[i].velocity = u * (3 + Random.Range(0.0f,7.0f)); //vel is based on NORMAL OF OBJ
			
			float squirt_chance = 0.3f;
			if(app_build.get_app() == app_build.app.duck){
				squirt_chance = 0.5f;
			}			
			// With squirt_chance 0.3 about 70% of coins get up to 5 units of sideways speed; for
			// the duck app about half do.
			if(Random.value > squirt_chance){	//randomly make some shoot off left/right
				coins[i].velocity = new Vector3(coins[i].velocity.x + Random.Range(-5.0f,5.0f),
												coins[i].velocity.y ,
												coins[i].velocity.z);
			}
			float spin_speed = 500.0f;
			coins[i].rotate_velocity = new Vector3(spin_speed,0.0f,10.0f);
			
			coins[i].mesh.transform.position = transform.position;
			// Coins are staggered 0.12 s apart plus up to 0.1 s at random: with delay 0.5 the
			// third coin (i = 2) appears after 0.74 to 0.84 s.
			coins[i].appearance_delay =  (i * 0.12f) + Random.Range(0,0.1f) + delay;
		}
		// With no coins from the pool the throw has no length, and the next update finishes it.
		current_emit_length = coins.Length > 0 ? coins[coins.Length - 1].appearance_delay : 0;
		in_progress = true;
		if(emitter_starting != null){
			emitter_starting(this);	
		}
		if(particleSystem != null && particles_auto_play){
			particleSystem.Play();
		}
	}
	
	public void  deactivate_active_coins (){
		if(coins == null || coins.Length == 0){
			return;
		}
		
		for (int i = 0; i < coins.Length; i++) {
			coins[i].used = false;
			coins[i].mesh.renderer.enabled = false;
			
		}
	}
	
	public void  update_active_coins (){
		int used_count=0;
		for (int i = 0; i < coins.Length; i++) {
			if(coins[i].used){
				used_count++;
				coins[i].update();
				// Crossing z -4.4 swaps in the higher-detail mesh once per coin, tracked by
				// low_poly.
				if(coins[i].mesh.transform.position.z < -4.4 && coins[i].low_poly){
					coins[i].mesh_filter.mesh = coinPool.coin_mesh_higher;
					coins[i].low_poly = false;
				}
				if(coins[i].mesh.transform.position.y < coin_deactivate_height){
					coins[i].used = false;
					coins[i].mesh.renderer.enabled = false; 
				}
			}
		}
		// Coins still waiting to appear count as used, so the burst ends only after every coin has
		// fallen out.
		if(used_count == 0){
			in_progress = false;
			if(emitter_finished != null){
				emitter_finished(this); //broadcast
			}
		}
	}
	
	public bool is_in_progress(){
		return in_progress;
	}
	
	void OnDrawGizmos(){
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position,0.5f);
		Gizmos.DrawLine(transform.position,transform.position + (transform.up * 2.0f) );
			
	}
}
