using UnityEngine;

//sparkl is small internal struct
public class sparkl{
	public Vector3 position, velocity;
	public float life, size = 1.0f;
}

public class coin_sparklr : MonoBehaviour {
	/// <summary>
	/// 8888 is used as a "no index" sentinel, so arrays must stay smaller than that.
	/// </summary>
	const int NOT_FOUND = 8888;
	public ParticleSystem particle_system;
	int max_particles;
	public int active_particles; //how many particles in world
  	
	sparkl[] sparklz;
	
	public coin_emitter[] emitters;
	public bool on;
	public float time_since_last_creation;
	public float time_till_next_creation = 1.0f;

	public Vector3 screen_offset = Vector3.zero;
	// Use this for initialization
	void  Start (){
		// max_particles is never set here, so the array has length zero and the searches over it
		// always miss.
		sparklz = new sparkl[max_particles];
	}
	
	// Update is called once per frame
	void  Update (){
		if(on){
			check_time_to_create();
			update_created();
		}
	}
	
	public void  check_time_to_create (){
		time_since_last_creation += Time.deltaTime;
		// Only a successful new_sparkl resets the clock; after a failure it tries again every
		// frame.
		if(time_since_last_creation > time_till_next_creation)	{
			new_sparkl();
		}
		
	}
	
	//actual creation of a new sparkle NOT the particles
	public bool  new_sparkl (){
		int rand_emitter = Random.Range(0,emitters.Length);
		// The emitter is picked at random and there is no retry on the same frame.
		if(!emitters[rand_emitter].is_in_progress()){
			return false;	//rand emitter with no coins
		}
		int index_of_new_position = get_random_active_coin(emitters[rand_emitter]);
		
		if(index_of_new_position != NOT_FOUND){
			// The position found is not passed on, so no sparkle is created.
			Vector3 position = emitters[rand_emitter].coins[index_of_new_position].previous_position; 
		}
		time_since_last_creation = 0;
		return true;
	}

	public void  add_sparkl (Vector3 position){
		//sets a new active sparkl to this many particles, this particleSystem can only emit X particles
		int index_of_new_sparkl = get_next_available_sparkl();
		
		if(index_of_new_sparkl != NOT_FOUND){
			sparklz[index_of_new_sparkl] = new sparkl();
			sparklz[index_of_new_sparkl].position = position;
		}
	}
	
	
	public int get_next_available_sparkl (){
		for (int i = 0; i < sparklz.Length; i++) {
			// A slot is free when life is below zero; a fresh sparkl starts with life 0, so it is
			// not free.
			if(sparklz[i].life < 0){
				return i;
			}
		}
		return NOT_FOUND;
	}
		
	public void  update_created (){
	}
	
	//added to a list of ptclz already on screen
	
	public int get_random_active_coin (coin_emitter e){
		
		//tries up to 20 times for an active coin
		for (int i = 0, number_of_tries = 20; i < number_of_tries; i++) {
			// Twenty random picks can miss every used coin even when some exist, which gives
			// NOT_FOUND.
			int index = Random.Range(0,e.coins.Length);
			if(e.coins[index].used){
				return index;
			}
		}
		return NOT_FOUND;
	}
	
	public int get_render_sparklz (){
		for (int i = 0; i < sparklz.Length; i++) {
			if(sparklz[i].life < 0){
				return i;
			}
		}
		return NOT_FOUND;
	}
	
	public void  render_particles (sparkl[] sparkl_collection, ParticleSystem p){
		// A new array is made on each call, one particle per sparkl whether it is alive or not.
		ParticleSystem.Particle[] particle_array = new ParticleSystem.Particle[sparkl_collection.Length];
		for (int i = 0; i < sparkl_collection.Length; i++) {
			particle_array[i].position = sparkl_collection[i].position + screen_offset;
			particle_array[i].size = sparkl_collection[i].size;
			// Life is counted down here, so sparkles only age while they are being drawn.
			sparkl_collection[i].life -= Time.deltaTime;
		}
		active_particles = particle_array.Length;
		p.SetParticles(particle_array,particle_array.Length);
		
	}
}
