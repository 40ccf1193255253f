/*
 * Scores a spin result, an array of symbol ids per slot, with the rules from
 * level_script.get_symbol_value. payout checks the all-same case first, then awards bonus_per
 * symbols seen once and two_or_more or bonus_per symbols seen exactly twice, returning the total
 * with the slots involved. detirmine_payout_elements classifies the same result into single and
 * pair elements without values.
 */
using UnityEngine;
using System.Collections.Generic;

public class payout_dictionary : MonoBehaviour {

	

	public static payout_details payout(int[] result)
	{
		float p = 0f;

		payout_details pd = new payout_details ();

		// optional
		if (check_is_all_same_option (result) && result.Length>2)
		{
			pd.payout_value = level_script.get_symbol_value(result[0]).s_val * result.Length;
			pd.slots_related_to_payout = soup_engine.new_array_acsending(result.Length, 0);
			return pd;
		}

		List<int> symbol_records = new List<int> ();
		List<int> slots_related = new List<int> ();
		// Standard symbols pay only in the all-same case, and a symbol seen three or more times in
		// a mixed result pays nothing. With the default table [4,2,2] gives 50 for the single 4
		// plus 30 × 2 for the pair, 110, slots 0, 1, 2.
		for (int i=0; i<result.Length; i++)
		{
			if (check_is_one_of_a_kind (result, i) && level_script.get_symbol_value(result[i]).v_type == symbol_value.type.bonus_per)
			{
				slots_related.Add (i);
				float pp = level_script.get_symbol_value(result[i]).s_val;
				p += pp;
				if (Debug.isDebugBuild)
				Debug.Log ("bonus per: " + pp);
			}
			
			if (check_is_two_of_a_kind (result, i))
			{
				// symbol_records stops a pair's second slot from scoring it again; both branches
				// pay twice s_val, as the count here is always 2.
				if (!symbol_records.Contains (result[i])
				    && (level_script.get_symbol_value(result[i]).v_type == symbol_value.type.two_or_more))
				{
					records_slots_with_symbol(slots_related, result, result[i]);
					float pp = level_script.get_symbol_value(result[i]).s_val * count_instances_of_option(result, i);
					p += pp;
					if (Debug.isDebugBuild)
					Debug.Log ("two of a kind: " + pp);
					symbol_records.Add (result[i]);
				}
				else if (!symbol_records.Contains (result[i])
				         && (level_script.get_symbol_value(result[i]).v_type == symbol_value.type.bonus_per))
				{
					records_slots_with_symbol (slots_related, result, result[i]);
				
					float pp = 2f*level_script.get_symbol_value(result[i]).s_val;
					p += pp;
					if (Debug.isDebugBuild)
					Debug.Log ("bonus per x2: " + pp);
					symbol_records.Add (result[i]);
				}
			}
		}

		pd.payout_value = p;
		pd.slots_related_to_payout = slots_related.ToArray ();

	
		return pd;
	}

	public static List<int> records_slots_with_symbol(List<int> l, int[] result, int symbol)
	{
		for (int i=0; i<result.Length; i++)
		{
			if (result[i] == symbol)
				l.Add (i);
		}
		return l;
	}

	// not much value
	public static bool check_is_all_same_option(int[] result)
	{
		// True for empty or single-slot arrays; payout guards with its length check.
		bool b = true;
		for (int i=0; i<result.Length; i++)
		{
			if (i!=0)
			{
				if (result[i] != result[i-1])
					return false;
			}
		}
		return b;
	}

	public static bool check_is_one_of_a_kind(int[] result, int slot_index)
	{
		if (count_instances_of_option(result, slot_index) == 1)
			return true;
		return false;
	}

	public static bool check_is_two_of_a_kind(int[] result, int slot_index)
	{
		if (count_instances_of_option (result, slot_index) == 2)
			return true;
		return false;
	}

	/// <summary>
	/// Counts the slot itself, so the result is at least 1.
	/// </summary>
	public static int count_instances_of_option(int[] result, int slot_index)
	{
		int count = 0;
		for (int i=0; i<result.Length; i++)
		{
			if (result[i] == result[slot_index])
				count ++;
		}
		return count;
	}

	/// <summary>
	/// One one_option element per single-slot symbol in slot order, then one two_option per
	/// distinct pair; all_in_a_row is never produced here.
	/// </summary>
	public static List<payout_element> detirmine_payout_elements(int[] result)
	{
		List<payout_element> list = new List<payout_element> ();


		for (int i=0; i<result.Length; i++)
		{
			if (check_is_one_of_a_kind (result, i))
			{
				list.Add (create_payout_element (payout_element.type.one_option, result[i]));
				if (Debug.isDebugBuild)
				Debug.Log (": one of a kind: " + result[i]);
			}
		}

		List<int> symbol_records = new List<int> ();
		for (int i=0; i<result.Length; i++)
		{
			if (!symbol_records.Contains(result[i]) && check_is_two_of_a_kind (result, i))
			{
				list.Add (create_payout_element(payout_element.type.two_option, result[i]));
				if (Debug.isDebugBuild)
				Debug.Log (": two of a kind: " + result[i]);
				symbol_records.Add (result[i]);
			}
		}


		return list;
	}
	
	public static payout_element create_payout_element(payout_element.type t, int option)
	{
		payout_element p = new payout_element ();
		p.setup (t, option);
		return p;
	}

	public static symbol_value create_symbol_value(symbol_value.type t, float s_value, float a_rate)
	{
		symbol_value sv = new symbol_value ();
		sv.setup(t,s_value,a_rate);
		return sv;
	}

	public static float val(int symbol)
	{
		return level_script.get_symbol_value (symbol).s_val;
	}



}

public class payout_element 
{
	public enum type
	{
		none,
		one_option,
		two_option,
		all_in_a_row
	};
	
	type element_type;
	int option_count;
	int option = 8888;

	public void setup(type t, int o)
	{
		element_type = t;
		option = o;
	}


}
