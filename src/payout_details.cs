/*
 * Total value plus the indices of the slots that contributed.
 */
using UnityEngine;

public class payout_details {

	public float payout_value;
	public int[] slots_related_to_payout;
}
