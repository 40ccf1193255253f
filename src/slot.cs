/*
 * Runs one slot machine: spinning its cylinders, choosing results, paying out and animating its
 * unlock. Awake links a mother slot and its child_slots into one shared slot_chain. spin starts
 * the mother, and chain_spin starts each unlocked child after a delay. check_cylinders fills
 * result as each cylinder's roll ends, and finish_spin scores it through payout_dictionary, emits
 * coins and raises memo_payout. Chain-wide flags steer the odds: a forced row blocks later chain
 * slots this spin and every chain slot next spin. pad, set across the chain after a win,
 * suppresses repeats and bonus symbols.
 */
using UnityEngine;
using System;
using System.Collections;

public class slot : MonoBehaviour {

	/// <summary>
	/// Raised from finish_spin with the slot's chain index, its payout details and the slot itself.
	/// </summary>
	public static event Action<int, payout_details, slot> memo_payout;
	
	public int chain_index;
	public bool part_of_chain;
	public slot mother_slot;
	public slot[] slot_chain;
	
	public cylind[] cylinders;
	public GameObject[] cylinder_covers;
	public UILabel payout_label;
	public int[] result;
	public coin_emitter emitter;
	public float spin_start_time;
	
	public audio_core audioCore;
	
	public GameObject position_guide;
	public slot[] child_slots;

	public bool flag_all_in_a_row;
	public bool flag_previous_spin_all_in_a_row;
	
	public int pad;
	public float multiplier = 1.0f;
	public bool spin_over = true;
	
	//animation
	public bool opening_orientation_animation = true;
	public bool money_slot_opening_animation = true;
	
	/// <summary>
	/// Slots start locked; chain_spin skips locked children and get_current_spending leaves out
	/// their multipliers.
	/// </summary>
	private bool locked = true;
	private Vector3 original_position;
	private Vector3 original_rotation;
	/// <summary>
	/// Set by iTween's oncomplete once the unlock move finishes; it selects the shorter
	/// open-animation delays.
	/// </summary>
	private bool in_position;
	
	
	/// <summary>
	/// Options from the most recent spin call; chain_spin passes the same array to each child.
	/// </summary>
	private int[] current_options;
	
	
	void Awake() {
		original_rotation = transform.localEulerAngles;
		original_position = transform.localPosition;

		// Only a slot with child_slots builds a chain, so a childless child's own Awake leaves the
		// index its mother gave it.
		setup_child_chain_indexing();
		emitter.parent_slot = this;
	}

	
	public void spin(int[] currentOptions) {
		current_options = currentOptions;
		start_spin();
		if(child_slots!=null && child_slots.Length > 0) {
			StartCoroutine(chain_spin(app_detail.get_chain_spin_timing()));
		}
		
	}
	
	/// <summary>
	/// Child i starts (i+1) times delay_duration after the mother, so with 0.3 s the first child
	/// starts at 0.3 s and the second at 0.6 s; a locked child still uses up its wait.
	/// </summary>
	IEnumerator chain_spin(float delay_duration) {

		for (int i = 0; i < child_slots.Length; i++) {
			print("spin"+i);
			yield return new WaitForSeconds(delay_duration);
			
			if(!child_slots[i].is_locked())
			   child_slots[i].spin(current_options);
			
			if(Debug.isDebugBuild)
			Debug.Log("spun slot "+(i+1));
		 }
	}
	
	public void unlock() {
		locked = false;
		if(Debug.isDebugBuild)
		Debug.Log(name +" unlocked");
	}
	
	public void unlock_animation_if_unlocked() {
		
		if(opening_orientation_animation) {
			// The rotate and move back to the pose saved in Awake run whenever
			// opening_orientation_animation is set, locked or not.
			iTween.RotateTo(gameObject, 
			
			iTween.Hash(
			"rotation", original_rotation,
			"delay", 0.2f,
			"space", Space.World, 
			"time", 1.5f));
			
			// iTween calls unlock_animation_in_position by name on this GameObject when the move
			// ends, so renaming that method leaves in_position false.
			iTween.MoveTo(gameObject, 
			iTween.Hash(
			"position", original_position, 
			"delay", 1.0f,
			"islocal", true,
			"space", Space.World, 
			"time", 1.5f, 
			"oncomplete", "unlock_animation_in_position", 
			"oncompletetarget", gameObject));
		}

		if(!locked){
				// Before the move has finished, the covers and money slot wait 1.5 s and 2 s;
				// afterwards they wait 0.7 s and 1.3 s.
				if(!in_position) {
					open_animation(1.5f, 2.0f);
				} else{
					open_animation(0.7f, 1.3f);
				}		
		}
	}
	
	public void unlock_animation_in_position() {
		in_position = true;
	}
	
	public void open_animation(float covers_delay, float money_slot_delay) {
		cylinder_covers_animation(covers_delay); 
		if(money_slot_opening_animation) 
		money_slot_animation(money_slot_delay);
	}
	
	public void cylinder_covers_animation(float delay) {
		for (int i = 0; i < cylinder_covers.Length; i++) {
			iTween.RotateTo(cylinder_covers[i],
			iTween.Hash(
			"z", -190f,
			"space", Space.World, 
   			"time", 1.5f, 
			"delay", delay));
			// Covers are staggered 0.2 s apart, so a start delay of 1.5 gives 1.5, 1.7 and 1.9 for
			// three covers.
			delay += 0.2f;
		}
	}
	
	public void money_slot_animation(float delay) {
			iTween.MoveTo(get_money_slot(), 
			iTween.Hash(
			"y", 0.0f,
			"islocal", true,
			"space", Space.World,
			"delay", delay,
			"easetype", iTween.EaseType.easeOutBounce));
	}
	
	public GameObject get_money_slot() {
		// Depends on a child named slot_box that contains money_slot; if either is absent, Find
		// returns null and this throws.
		return transform.Find("slot_box").transform.Find("money_slot").gameObject;
	}
	
	public bool is_locked() {
		return locked;
	}
	
	public void start_spin() {
		
        spin_start_time = Time.time;
		// A fresh result array per spin; entries stay 0 until check_cylinders sets them.
		result = new int[cylinders.Length];
		
		flag_all_in_a_row = false;
		
		// A row is forced 5% of the time, and only when no earlier chain slot forced one this
		// spin, no chain slot forced one last spin and padding has run out.
		if(odds.percent(5) 
		&& !all_in_a_row_up_the_chain()
		&& !previous_all_in_row() 
		&& !padded() ) {
			flag_all_in_a_row = true;
		}
		
		for (int i = 0; i < cylinders.Length; i++) {
			// Each cylinder gets a rolling value that grows by get_cylinder_spin_timing per index;
			// a timing of 0.5 gives 1, 1.5 and 2 for three cylinders.
			cylinders[i].set_rolling(1 + (i *  app_detail.get_cylinder_spin_timing() ));
		}
		spin_over = false;
	}
	
	public void check_cylinders() {
		for (int i = 0; i < cylinders.Length; i++) {
			// Only cylinders whose roll_timer has passed roll_length and that are not yet complete
			// get a result on this call.
			if(!cylinders[i].rolling_complete
			 && cylinders[i].roll_timer > cylinders[i].roll_length) {
				 
				 int option = get_random_option();
				 result[i] = option;
				 
				 if(i==0 && flag_all_in_a_row) {
					 // The row is kept with the first symbol's appearance_rate as its probability;
					 // otherwise the flag is cleared and the rest of the spin draws normally.
					 flag_all_in_a_row = double_check_apply_all_in_a_row(result[i]);
				 }
				 
				 //apply all in a row to the other cylinders
				 if(i!=0 && flag_all_in_a_row) {
					 result[i] = result[0]; // set the result to the first cylinder
				 }

				//if just spun, redo spin if the icon is the same as any of the other previous icons
				 bool retry = false;
				 // Up to 20 redraws; if all of them fail, the last draw stands even if it repeats
				 // or is a bonus.
				 int max_tries = 20;
				 for (int tries = 0; tries < max_tries; tries++) {
				 	retry = false;
					// While padded, a result equal to either of the two cylinders to its left is
					// redrawn.
					if(padded() && i >  0) {
						if(result[i-1] == result[i]) //adjust for no repeats in a row
							retry = true;
							
						if(i > 1 && result[i-2] == result[i]) //adjust for no repeats in a row
							retry = true;
					}
					 
					//if padded, if the result is a special, adjust anyway
					if(padded() && level_script.get_symbol_value(result[i]).v_type == symbol_value.type.bonus_per
					&& odds.percent(70)) { 
						retry = true;
					}
				
					if(!retry) {
						if(Debug.isDebugBuild)
					    Debug.Log("cylinder tries: "+tries);
						break;
					}
				
					option = get_random_option();
					result[i] = option;
				
				 }
				 
				 cylinders[i].set_option(result[i]);
				 
				 audioCore.sfx_slot_end();
			 }
		}
	}
	
	public bool double_check_apply_all_in_a_row(int option) {
		// A Random.value above the rate drops the row, so a rate of 0.2 keeps it about one time in
		// five.
		if(UnityEngine.Random.value > level_script.get_symbol_value(option).appearance_rate) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Rejection sampling: a uniformly picked option is accepted with probability equal to its
	/// appearance_rate. After 30 rejections the last pick is returned regardless. current_options
	/// must be non-empty.
	/// </summary>
	public int get_random_option() {
		int c = 30;
		int generated_result = 0;
		for (int i = 0; i < c; i++) {
			//first get a random slot, then check its appearance rate
			int slot_decide = UnityEngine.Random.Range(0, current_options.Length);
			generated_result = current_options[slot_decide];
			
			float odd_decide = UnityEngine.Random.value;
			
			if(level_script.get_symbol_value(generated_result).appearance_rate > odd_decide){
				break;
			}
		}
		return generated_result;
	}
	
	public bool all_cylinders_finished() {
		bool finished = true;
		for (int i = 0; i < cylinders.Length; i++) {
			
			if(!cylinders[i].rolling_complete) {
				return false;
			}
		}
		return finished;
	}
	
	public float finish_spin() {
		
		//EMIT payouts
			//figure out payout
			 string log = "options: ";
			 
			 for (int i = 0; i < result.Length; i++) {
			 	log+=" "+result[i];
			 }
			
			 // payout_dictionary scores the whole result array, and the slot's multiplier is
			 // applied afterwards.
			 payout_details payout = payout_dictionary.payout(result);
			 float pv = payout.payout_value;
			 
			 if(Debug.isDebugBuild)
			 if(payout.payout_value>0)
			 Debug.Log("slot "+(chain_index+1) + "payout related slots: "+soup_engine.log_array(payout.slots_related_to_payout) );
			 
			 float modified_pv = pv * multiplier;
			 log+= " payout: p"+pv+" * m"+multiplier+" = "+modified_pv;
			 Debug.Log(log);
			 
			 //pop coins
			 bool is_duck = false;
			 
			 if(app_build.get_app() == app_build.app.duck) {
				is_duck = true;
			 }

			 if(modified_pv>0) {
				 // Coin count grows with the modified payout: 3 up to 30, then 3 to 11 above 30,
				 // with larger ranges above 300 and 1000 that are smaller for the duck app; 500 on
				 // another app gives 8 to 21.
				 int amount =  3; 
				 if(modified_pv > 30) amount = UnityEngine.Random.Range(3, 12);
				 if(modified_pv > 300) { 
					 if(is_duck) {
				 	  amount = UnityEngine.Random.Range(6, 14);
				 	 } else{
				 	   amount = UnityEngine.Random.Range(8, 22);
				 	 }
				 }
				 
				 if(modified_pv > 1000) {
				 	if(is_duck) {
						  amount = UnityEngine.Random.Range(7, 16);
					 } else {
						  amount = UnityEngine.Random.Range(15, 32);
					 } 
				 }
				 
			    emitter.emit(amount, 1.0f, app_detail.get_coin_emitter_delay());
			 }
   		    
			 spin_over = true;
			 // Saved before the next start_spin clears flag_all_in_a_row, for previous_all_in_row
			 // to read.
			 flag_previous_spin_all_in_a_row = flag_all_in_a_row;
			 
			 //assign padding
			 if(modified_pv> 0) {
					 // A win sets pad to 2 to 5 on this slot and on every chain slot; each losing
					 // spin lowers only this slot's pad by 1, which can go below 0.
					 set_padding(UnityEngine.Random.Range(2, 6));
			 } else {

				  pad--;
			 }
			 
			 if(memo_payout != null) {
			 	memo_payout(chain_index, payout, this);
			}

		return modified_pv;
	}
	
	//from top to bottom
	//returns an additive value of different multipliers
	public float get_current_spending() {
		float m = multiplier;
		
		if(child_slots!=null && child_slots.Length > 0) {
					
			for (int i = 0; i < child_slots.Length; i++) {
				if(!child_slots[i].is_locked())
				m += child_slots[i].multiplier;
			}
			// The sum adds multipliers from unlocked children only, then scales by
			// level_script.get_cost_per_multiplier().
			return m * level_script.get_cost_per_multiplier();
		}
			
		// Without children, only this slot's multiplier is charged.
		return multiplier * level_script.get_cost_per_multiplier();
		
	}
	
	public void setup_child_chain_indexing() {
		
			if(child_slots!=null && child_slots.Length > 0) {
				// Index 0 is the mother and the children follow in child_slots order, all sharing
				// one array, so a mother with two children gives indexes 0, 1 and 2.
				slot[] chain = new slot[child_slots.Length + 1];
				chain[0] = this;
				for (int i = 0; i < child_slots.Length; i++) {
					chain[i+1] = child_slots[i];
				}
				
				set_chain_details(0, chain);
				
				for (int i = 0; i < child_slots.Length; i++) {
					child_slots[i].set_chain_details(i+1, chain);
				}
			}
		
	}
	
	public void set_chain_details(int index, slot[] chain) {
		
		Debug.Log(name + "chain index"+index);
		slot_chain = chain;
		part_of_chain = true;
		chain_index = index;
		
	}
	
	public bool all_in_a_row_up_the_chain() {
		// Only slots earlier in the chain are checked, since they start spinning first; a mother
		// at index 0 never finds one.
		if(chain_index > 0 && part_of_chain) {
			for (int i = 0; i < chain_index; i++) {
				Debug.Log("~chain: "+i);
				if(slot_chain[i].flag_all_in_a_row) {
					Debug.Log("~found at chain"+i);
					return true;
				}
			}
		}
		return false;
	}
	
	public bool previous_all_in_row() {
		
		// Checks every slot in the chain, this one included; a slot outside any chain returns
		// false.
		if(slot_chain!=null && slot_chain.Length > 0) {
			for (int i = 0; i < slot_chain.Length; i++) {
				if(slot_chain[i].flag_previous_spin_all_in_a_row) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	public void set_padding(int amount) {
		pad = amount;
		if(slot_chain!=null && slot_chain.Length > 0) {
			for (int i = 0; i < slot_chain.Length; i++) {
				slot_chain[i].pad = amount;
			}
		}
	}
	
	/// <summary>
	/// pad counts spins, and padding holds while it is above 0.
	/// </summary>
	public bool padded() {
		return pad > 0;
	}
	
	public void setup_locked_appearance(Vector3 position, Vector3 rotation) {
		transform.localEulerAngles = rotation;
		transform.localPosition = position;
	}
	
	public void set_starting_option(int option) {
		for (int i = 0; i < cylinders.Length; i++) {
			cylinders[i].set_option(option);
		}
	}
}
