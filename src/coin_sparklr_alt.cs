using UnityEngine;

/// <summary>
/// Version of coin_sparklr that passes each sparkle to particl_player instead of keeping its own
/// array.
/// </summary>
public class coin_sparklr_alt : MonoBehaviour {
	const int NOT_FOUND = 8888;
	public particl_player particlPlayr;
	public coin_emitter[] emitters;
	public bool on;
	public float time_since_last_creation;
	public float time_till_next_creation = 1.0f;
	
	// Use this for initialization
	void  Start (){
	
	}
	
	// Update is called once per frame
	void  Update (){
		if(on){
			check_time_to_create();
		}
	}
	
	public void  check_time_to_create (){
		time_since_last_creation += Time.deltaTime;
		if(time_since_last_creation > time_till_next_creation)	{
			new_sparkl();
		}
		
	}
	
	//actual creation of a new sparkle NOT the particles
	public bool  new_sparkl (){
		//find the coin
		int rand_emitter = Random.Range(0,emitters.Length);
		if(!emitters[rand_emitter].is_in_progress()){
			return false;	//rand emitter with no coins
		}
		int index_of_new_position = get_random_active_coin(emitters[rand_emitter]);
		// The timer resets only when a sparkle is actually added, so failed picks try again on the
		// next frame.
		if(index_of_new_position != NOT_FOUND){
			Vector3 position = emitters[rand_emitter].coins[index_of_new_position].previous_position; 
			add_sparkl(position);
			time_since_last_creation = 0;
			return true;
		}
		return false;
		
	}

	public void  add_sparkl (Vector3 position){
		particlPlayr.add_particle(position);
	}
	
	
	//added to a list of ptclz already on screen
	

	//grab a coin that is being launched
	//tries up to 20 times for an active coin
	public int get_random_active_coin (coin_emitter e){
		// Twenty random picks can miss every used coin even when some exist, which gives
		// NOT_FOUND.
		for (int i = 0, number_of_tries = 20; i < number_of_tries; i++) {
			int index = Random.Range(0,e.coins.Length);
			if(e.coins[index].used){
				return index;
			}
		}
		return NOT_FOUND;
	}
}
