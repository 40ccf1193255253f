/*
 * Runs a fixed pool of nine duck clones and the splines they fly along, both for the three slots
 * and for ambient flights. init clones a source duck and collects the slot cylinders, then half a
 * second later builds the spline pool, which also holds an x-mirrored "_m" copy of each spline.
 * refresh_current_spline_lists must run before ducks_for_slot or ducks_for_ambiance, because both
 * index the lists it builds. A single shared coin is attached to a duck only while the coin
 * reports it is not in use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class duck_emitter : MonoBehaviour{
	private duck[] pool;
	private List<UnityEngine.GameObject> cylinders;
	private Vector3 start_spot = new Vector3(0, -15, 0);
	private int duck_pool_size = 9;
	private List<Spline> spline_pool;
	public duck_coin coin;

	/// <summary>
	/// Three coinable entries, one per slot, indexed by slot minus 1.
	/// </summary>
	private duck_spline[] current_splines_coinable;
	/// <summary>
	/// Two ambient entries, flown by the last two pool ducks.
	/// </summary>
	private duck_spline[] current_splines_ambient;

	// Instead of flipping a spline randomly,
	// we can keep track or the currently diplayed
	// spline list being flippede or not, if for
	// example we end up with an all backwards
	// duck flight.
	public bool flip_coinable_splines = false;

	void Start() {

	}

	public void refresh_current_spline_lists() {
		flip_coinable_splines = false; // reset
		// 20% chance that every slot duck this round flies the mirrored splines.
		if(odds.percent(20)) {
			flip_coinable_splines = true;
		}
		current_splines_coinable = create_spline_list(get_duck_possible_spline_list_coinable(), 3);
		current_splines_ambient = create_spline_list(get_duck_possible_spline_list_ambient(), 2);
	}

	/// <summary>
	/// slot is 1-based, so slot 1 reads entry 0.
	/// </summary>
	public void ducks_for_slot(int slot, bool add_coin) {
		float speed = 1f;
		string spline_name = current_splines_coinable[slot-1].spline_name;
		// d_spline_6 is skipped 78% of the time, so it flies on only about 22% of calls.
		if(spline_name == "d_spline_6" && odds.percent(78)) {
			return;
		}
		if(add_coin) {
			speed = 0.6f;
		}
	 	duck d = get_next_available_duck();
	 	// All nine ducks are busy, so no duck is sent.
	 	if(d == null) {
	 		return;
	 	}
	 	d.randomize_animation();
	 	if(spline_name == "d_spline_6") {
	 		d.animation_speed_scale(2.4f);
	 	}
	 	// The round's shared flip flag overrides the flip that create_spline_list chose for this
	 	// entry.
	 	current_splines_coinable[slot-1].flipped = flip_coinable_splines;
	 	d.fly(current_splines_coinable[slot-1].get_spline(), speed);
	 	if(add_coin && !this.coin.in_use()) {
	 		add_coin_to_duck(d);
	 	}
	 	else {
	 		// Clears any coin left on this pooled duck from an earlier flight.
	 		d.coin = null;
	 	}
	}

	public void ducks_for_ambiance() {
		// With nine ducks these are indices 8 and 7. Each is sent only when idle.
		int l = this.pool.Length - 1;
		duck d2 = this.pool[l];
		duck d3 = this.pool[l-1];
		if(!d2.spline_mover.moving) {
			d2.fly(current_splines_ambient[0].get_spline(), 1f);
		}
		if(!d3.spline_mover.moving) {
			d3.fly(current_splines_ambient[1].get_spline(), 1f);
		}
	}

	public void init() {
		GameObject g = GameObject.Find("source_duck");
		pool = new duck[duck_pool_size];
		for(int i = 0; i<pool.Length; i++) {
			// Each clone is parented under the emitter, and GetComponent expects a duck component
			// on the source.
			GameObject d = Instantiate(g) as GameObject;
			d.transform.parent = this.transform;
			d.name = "touch_duck_clone";
			duck dg = d.GetComponent<duck>();
			pool[i] = dg;
		}
		cylinders = new List<UnityEngine.GameObject>();
		grab_cylinders(cylinders, GameObject.Find("slot1"));
		grab_cylinders(cylinders, GameObject.Find("slot2"));
		grab_cylinders(cylinders, GameObject.Find("slot3"));
		if(Debug.isDebugBuild) {
			Debug.Log(this.name + " : cylinders grabbed " + cylinders.Count);
		}
		StartCoroutine(delayed_init());
	}

	IEnumerator delayed_init() {
		yield return new WaitForSeconds(0.500f);
		setup_spline_pool();
	}

	/// <summary>
	/// Scans from index 0 and returns the first duck whose mover is idle, or null when all nine are
	/// moving.
	/// </summary>
	public duck get_next_available_duck() {
		for(int i = 0; i<pool.Length; i++) {
			if(!pool[i].spline_mover.moving) {
			 	return pool[i];
			}
		}
		return null;
	}

	public void grab_cylinders(List<UnityEngine.GameObject> l, GameObject slot) {
		l.Add(slot.transform.Find("slot_guide").transform.Find("cylinder1").gameObject);
		l.Add(slot.transform.Find("slot_guide").transform.Find("cylinder2").gameObject);
		l.Add(slot.transform.Find("slot_guide").transform.Find("cylinder3").gameObject);
	}

	public void setup_spline_pool() {
		bool mirror = true; 
		spline_pool = new List<Spline>();
		// All pool splines are gathered under one new Scene_Splines object.
		GameObject parent = new GameObject("Scene_Splines");
		spline_database db = soup_engine.get_spline_database();
		spline_profile[] coll = db.get_spline_collection();
		for(int i = 0; i<coll.Length; i++) {
			spline_pool.Add(db.get_spline(coll[i].name));
			if(mirror) {
				// The mirror is renamed with "_m", the suffix duck_spline.get_spline appends when
				// flipped, and its x scale is set to -1.
				Spline s = db.get_spline(coll[i].name);
				s.gameObject.name = s.gameObject.name + "_m";
				//mirror x
				Vector3 v = s.gameObject.transform.localScale;
				s.gameObject.transform.localScale = new Vector3(-1, v.y, v.z);
				spline_pool.Add(s);
			}
		}
		for(int i = 0; i<spline_pool.Count; i++) {
			spline_pool[i].gameObject.transform.parent = parent.transform;
		}
		if(Debug.isDebugBuild) {
			Debug.Log("spline pool created");
		}
	}

	public Spline get_random_spline() {
		// The int Range excludes its maximum, so r runs from 0 to Count minus 1.
		int r = UnityEngine.Random.Range(0, this.spline_pool.Count);
		return this.spline_pool[r];
	}

	public void add_coin_to_duck(duck d) {
		this.coin.reset();
		this.coin.assign(d);
		d.coin = this.coin;
	}

	public void hide_any_coins() {
		this.coin.hide();
	}

	public string[] get_duck_possible_spline_list_coinable() {
		return new string[]{"d_spline_1", "d_spline_4", "d_spline_5", "d_spline_6"};
	}

	public string[] get_duck_possible_spline_list_ambient() {
		return new string[]{"d_spline_ambient_1", "d_spline_ambient_2", "d_spline_ambient_3"};
	}

	/// <summary>
	/// Draws list_size names at random, and a name can appear more than once.
	/// </summary>
	public duck_spline[] create_spline_list(string[] possible_splines, int list_size) {
		List<duck_spline> l = new List<duck_spline>();
		for(int i = 0; i < list_size; i++) {
			duck_spline new_spline = new duck_spline();
			int rand = UnityEngine.Random.Range(0, possible_splines.Length);
			string attempted_spline = possible_splines[rand];
			new_spline.spline_name = attempted_spline;

			 // Attempt to insure no spline is selected twice
			 // NOTE: UNITY in build iOS DOES NOT support lambda aka no lambdas
			duck_spline current_spline_in_list = l.Find(delegate(duck_spline item) {
				return item.spline_name == new_spline.spline_name;
			});
			if(current_spline_in_list != null) {
				attempted_spline = possible_splines[rand];
				current_spline_in_list = l.Find(delegate(duck_spline item) {
					return item.spline_name == new_spline.spline_name;
				});
			}

			// Never let a spline be on and off screen at the same time!.
			if(current_spline_in_list != null) {
				// A repeated name copies the flip of its earlier entry, so one spline is never
				// listed both plain and mirrored.
				new_spline.flipped = current_spline_in_list.flipped;
			}

			// Still kick in the flips
			else if (odds.percent(50)) {
				// A name that is new to the list has a 50% chance of being flipped.
				new_spline.flipped = true;
			}

			l.Add(new_spline);
		}
		return l.ToArray();
	}
}

/// <summary>
/// Pairs a spline name with a flag that selects its mirrored copy.
/// </summary>
public class duck_spline {
	public string spline_name = string.Empty;
	public bool flipped = false;

	public Spline get_spline() {
		string s = spline_name;
		if(flipped) {
			s+="_m";
		}
		// Looks the spline up by name in the scene, e.g. flipped d_spline_4 becomes d_spline_4_m.
		return GameObject.Find(s).GetComponent<Spline>();
	}
}
