/*
 * Holds the game's progression tables: score thresholds for level-ups, the per-level event script,
 * multiplier ladders, symbol payout rules and a few prices. The leveling table is a hand-written
 * head extended by geometric runs from add_to_script. Every unlock-level lookup rebuilds the event
 * script and walks it, treating element i as game level i+2. When app_build reports the duck app,
 * the event script, special unlock list and symbol values come from d_assistant_director, and two
 * prices use other constants.
 */
using UnityEngine;
using System.Collections.Generic;

public class level_script : MonoBehaviour {

	public static int[] get_leveling_script()
	{

		// the array of ints that determine when level ups happen.
		// value is the score that a slot must have to level up.
		List<int> script = new List<int>( new int[] {500,	// level 2
		                                     				800,	// level 3
		                                     				2700,
		                                     				5900,
		                                     				6700,
		                                     				9000,
		                                     				12000,
		                                     				17000

		});
		// phase 2
		add_to_script(script, 5000, 5, 1.25f);
		// Each run continues from the last value the previous run appended, so reordering these
		// calls changes every later threshold.
		add_to_script(script, 9000, 5, 1.25f);
		add_to_script(script, 11000, 9, 1.25f);
		add_to_script(script, 14000, 8, 1.2f);
		add_to_script(script, 20000, 8, 1.6f);
		add_to_script(script, 25000, 11, 1.7f);
		add_to_script(script, 34000, 34, 1.15f);

		return script.ToArray();
	}

	/// <summary>
	/// The list must be non-empty, since the run starts from its last entry; each step is truncated
	/// to int.
	/// </summary>
	public static void add_to_script(List<int> l, int increase, int addition_count, float exponential_growth)
	{
		int increase_amount = increase;
		int last_lvl = l[l.Count-1];
		for (int i=0; i<addition_count; i++)
		{
			// The step grows before its first use: with last 17000, increase 5000 and growth 1.25,
			// the steps are 6250, 7812, 9765, giving 23250, 31062, 40827.
			increase_amount = (int)(increase_amount * exponential_growth);
			
			int new_lvl = last_lvl + increase_amount;
			l.Add(new_lvl);
			last_lvl = new_lvl;
		}
	}

	/// <summary>
	/// The loop runs in every build, but lines are logged only in debug builds.
	/// </summary>
	public static void debug_log_level_script(int[] s)
	{
		if (Debug.isDebugBuild)
		Debug.Log ("----script----");

		for (int i=0; i<s.Length; i++)
		{
			if (Debug.isDebugBuild)
			Debug.Log ("l:" + i + " " + s[i]);
		}
	}

	//////////////
	// Price adjustment
	// costs are set here to minize hard coding of variables in the game director.
	public static int get_cost_per_multiplier ()
	{
		if (app_build.get_app () == app_build.app.duck)
			return 13;

		return 10;
	}

	public static int get_coin_refill_amount(int id)
	{
		int[] amounts = {10000, 100000, 150000};
		if (app_build.get_app () == app_build.app.duck)
			amounts = new int[] {20000, 100000, 150000};
		// id is 1-based: 1 to 3 pick the three tiers, and any other id throws
		// IndexOutOfRangeException.
		return amounts[id-1];
	}

	public static int get_multiplier_unlock_level_limit()
	{
		return 30;
	}

	//////////////

	public static level_event[] get_event_script()
	{

		// The duck app's own script then drives every lookup below that walks the event script.
		if (app_build.get_app () == app_build.app.duck)
			return d_assistant_director.get_event_script ();

		// 61 events cover levels 2 to 62; with the symbol list {4,5,6}, the three
		// unlock_next_symbol events land on levels 3, 25 and 50.
		level_event[] script = new level_event[]{
			new level_event(1,level_event.type.unlock_next_multiplier),
			new level_event(1,level_event.type.unlock_next_symbol),
			new level_event(1,level_event.type.unlock_next_multiplier),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.unlock_next_multiplier),
			new level_event(2,level_event.type.unlock_next_multiplier),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.unlock_next_multiplier),

			// 11
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(2,level_event.type.unlock_next_multiplier),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.unlock_next_multiplier),
			new level_event(1,level_event.type.none),
			new level_event(2,level_event.type.unlock_next_multiplier),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			
			// 20
			new level_event(1,level_event.type.none),
			new level_event(2,level_event.type.unlock_next_multiplier),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.unlock_next_symbol),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(2,level_event.type.unlock_next_multiplier),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			
			// 30 - 39
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			
			// 40 - 49
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.unlock_next_symbol),

			// 50 - 61
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
			new level_event(1,level_event.type.none),
		};
	
		return script;
	}
	
	public static int[] get_multiplier_script(int slot)
	{
		// Slot 1 and any number other than 2 or 3 get the 1 to 6 ladder.
		int[] script = new int[] {1,2,3,4,5,6};
		if (slot==2)
			script = new int[] {2,4,8,12,16,20};
		if (slot==3)
			script = new int[] {5,10,25,50,100,500};
		
		return script;
	}

	/// <summary>
	/// Returns the level of the slot's multiplier_index-th (1-based) unlock_next_multiplier event;
	/// by default slot 2's first is element 6, level 8. An index of zero or past the last unlock
	/// returns 99.
	/// </summary>
	public static int get_slot_multiplier_unlock_level(int slot, int multiplier_index)
	{
		level_event[] script = get_event_script ();
		int level = 1;
		int multiplier_counter = 0;
		for (int i=0; i<script.Length; i++)
		{
			// Incremented before the test, so element 0 is reported as level 2.
			level ++;
			if (script[i].slot == slot && script[i].e_type == level_event.type.unlock_next_multiplier)
			{
				multiplier_counter++;
				if (multiplier_counter == multiplier_index)
					return level;
			}
		}

		return 99;
	}


	public static int[] get_symbol_unlock_script()
	{
		// Symbols 0 to 3 are not listed, so get_symbol_unlock_level returns 99 for them.
		int[] symbols = new int[]
		{
			4,
			5,
			6,
		};

		return symbols;
	}

	public static int[] get_special_unlock_script()
	{
		if (app_build.get_app () == app_build.app.duck)
			return d_assistant_director.get_special_unlock_script ();

		// The default event script has no unlock_next_special events, so get_special_unlock_level
		// returns 99 for each special here.
		return new int[] {0,1,2};
	}
	
	public static symbol_value get_symbol_value(int symbol)
	{

		if (app_build.get_app () == app_build.app.duck)
			return d_assistant_director.get_symbol_value (symbol);

		// Arguments are payout type, payout value and appearance rate; higher symbols pay more
		// with lower rates.
		if (symbol==0)
			return payout_dictionary.create_symbol_value(symbol_value.type.standard, 5f, 1f);
		if (symbol==1)
			return payout_dictionary.create_symbol_value(symbol_value.type.standard, 10f, 0.8f);
		if (symbol==2)
			return payout_dictionary.create_symbol_value(symbol_value.type.two_or_more, 30f, 0.5f);
		if (symbol==3)
			return payout_dictionary.create_symbol_value(symbol_value.type.two_or_more, 40f, 0.4f);
		if (symbol==4)
			return payout_dictionary.create_symbol_value(symbol_value.type.bonus_per, 50f, 0.33f);
		if (symbol==5)
			return payout_dictionary.create_symbol_value(symbol_value.type.bonus_per, 500f, 0.25f);
		if (symbol==6)
			return payout_dictionary.create_symbol_value(symbol_value.type.bonus_per, 1000f, 0.2f);

		// Unknown ids still get a value: a standard symbol worth 14 with rate 1.
		if (Debug.isDebugBuild)
		Debug.Log ("symbol definition not found: " + symbol);
		return payout_dictionary.create_symbol_value(symbol_value.type.standard, 14f, 1f);
	}

	/// <summary>
	/// Each unlock_next_symbol event takes the next entry of get_symbol_unlock_script, so that list
	/// must cover every such event walked before a match, or indexing throws.
	/// </summary>
	public static int get_symbol_unlock_level(int symbol)
	{
		level_event[] script = get_event_script ();
		int level = 1;
		int element_counter = 0;
		for (int i=0; i<script.Length; i++)
		{
			level ++;
			if (script[i].e_type == level_event.type.unlock_next_symbol)
			{
				if (get_symbol_unlock_script()[element_counter] == symbol)
					return level;
				element_counter++;
			}
		}

		return 99;
	}

	public static int get_special_unlock_level(int special)
	{
		level_event[] script = get_event_script ();
		int level = 1;
		int element_counter = 0;
		for (int i=0; i<script.Length; i++)
		{
			level ++;
			if (script[i].e_type == level_event.type.unlock_next_special)
			{
				if (get_special_unlock_script()[element_counter] == special)
					return level;
				element_counter++;
			}
		}
		
		return 99;
	}

	// note that arg level is the game level, and not the index of the script element (as they are off by one)
	public static level_event get_level_event(int level)
	{
		// Callers never get null: levels below 2 or past the checked length get an empty slot-1
		// event. Level 2 maps to script[0].
		if (level<2)
			return new level_event(1, level_event.type.none);
		else
		{
			level_event[] script = get_event_script();
			if (script.Length >= level)
				return script[level-2];
			else
				return new level_event(1, level_event.type.none);
		}
	}

	/// <summary>
	/// Counts matches in the first level entries, levels 2 to level+1; level 3 with
	/// unlock_next_multiplier gives 2. A level below 1, or not below the script's length, counts
	/// the first Length-1 entries.
	/// </summary>
	public static int count_event_type_to_level(int level, level_event.type type)
	{
		level_event[] script = get_event_script ();
		int count = 0;

		for (int i=1; i<script.Length; i++)
		{
			if (script[i-1].e_type == type)
				count++;
			if (i == level)
				return count;
		}
		return count;
	}

	public static int get_symbol_collection_size()
	{
		return 7;
	}
	public static int get_special_collection_size()
	{
		return 3;
	}
}

/// <summary>
/// One step of the event script; slot defaults to 1 and message to empty.
/// </summary>
public class level_event
{
	public enum type
	{
		none,
		unlock_next_multiplier,
		unlock_next_symbol,
		unlock_next_special
	};

	public type e_type;
	public int slot = 1;
	public string message = string.Empty;

	public level_event(int slot_number, type t)
	{
		slot = slot_number;
		e_type = t;
	}

	public level_event(int slot_number, type t, string m)
	{
		slot = slot_number;
		e_type = t;
		message = m;
	}

}
