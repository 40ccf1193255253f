/*
 * v_type selects the payout_dictionary.payout rule; s_val is the amount that rule pays.
 */
using UnityEngine;

public class symbol_value {

	public enum type
	{
		standard,
		two_or_more,
		bonus_per
	};

	public type v_type;

	public float s_val = 10f;
	public float appearance_rate = 1f;

	public void setup(type t, float v, float r)
	{
		v_type = t;
		s_val = v;
		appearance_rate = r;
	}
}
