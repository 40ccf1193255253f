/*
 * Holds per-slot UI flags and static lookups for unlockables: the offered list, their string
 * titles, their button labels, and which coin refill is offered next.
 */
using UnityEngine;

/// <summary>
/// ui creates three of these, one per slot, each with eight multiplier badge flags.
/// menu_multipler_shown controls the badge on that slot's menu button.
/// </summary>
public class slot_ui_details
{
    public bool menu_multipler_shown;
    public bool[] multiplier_new_shown;
}
public class unlock_definition : MonoBehaviour {

        public static unlockables[] get_unlockable_list(){

            // Five unlockables in a fixed order; slots 1, 2, 4 and 5 and refills 3 to 5 have
            // titles but are not in this list.
            unlockables[] unlocks = new unlockables[]{unlockables.slot_3, unlockables.coin_refill_1, unlockables.coin_refill_2, unlockables.coin_refill_unlimited, unlockables.global_multiplier_unlock};

            return unlocks;


        }


        public static string get_unlockable_title(unlockables u){

            if (u == unlockables.slot_1) return "slot_1";
            if (u == unlockables.slot_2) return "slot_2";
            if (u == unlockables.slot_3) return "slot_3";
            if (u == unlockables.slot_4) return "slot_4";
            if (u == unlockables.slot_5) return "slot_5";

            if (u == unlockables.coin_refill_1) return "coin_refill_1";
            if (u == unlockables.coin_refill_2) return "coin_refill_2";
            if (u == unlockables.coin_refill_3) return "coin_refill_3";
            if (u == unlockables.coin_refill_4) return "coin_refill_4";
            if (u == unlockables.coin_refill_5) return "coin_refill_5";
            if (u == unlockables.coin_refill_unlimited) return "coin_refill_unlimited";

            if (u == unlockables.global_multiplier_unlock) return "global_multiplier_unlock";

            

            // Any value without a title, such as none, is logged in debug builds and gets
            // "not_found".
            if (Debug.isDebugBuild) Debug.Log ("not supported: " + u);
            return "not_found";
        }

        public static unlockables get_coin_refill(data_core dataCore, int gameplay_level, float lifetime_currency){

            // Nothing is offered once unlimited refills are owned.
            if (dataCore.is_unlockable_unlocked (unlockables.coin_refill_unlimited)) return unlockables.none;

            unlockables coin_refill_v = unlockables.coin_refill_1;

            bool refill_1 = dataCore.is_unlockable_unlocked(unlockables.coin_refill_1);
            bool refill_2 = dataCore.is_unlockable_unlocked(unlockables.coin_refill_2);

            bool slot3_unlocked = dataCore.is_unlockable_unlocked(unlockables.slot_3);

            // Each later check overrides the earlier one, so owning refill 2 yields unlimited even
            // if refill 1 is not owned. With only refill 1 owned, the result is refill 2.
            if ( refill_1) coin_refill_v = unlockables.coin_refill_2;
            if ( refill_2) coin_refill_v = unlockables.coin_refill_unlimited;

            return coin_refill_v;
        }

        public static string get_unlockable_button_label(unlockables u){

            // Only these four unlockables have labels; any other value returns the error text.
            if (u == unlockables.coin_refill_1) return "coin refill 1";
            if (u == unlockables.coin_refill_2) return "coin refill 2";
            if (u == unlockables.coin_refill_unlimited) return "coin unlimited";
            if (u == unlockables.global_multiplier_unlock) return "unlock all multipliers";
            if (Debug.isDebugBuild) Debug.Log( u + "not found" );
            return "error--not--found";

        }

}
