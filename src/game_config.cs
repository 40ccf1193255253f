using UnityEngine;

// This is the file needed for unity data_object wrapper, do not remove! ------

public enum ui_action { play, back, multiplier, none, set_new_multiplier, ok, purchase, show_payouts, debug_test, payouts, free_refill, restore_purchases, open_menu, menu_choice };
// This is the enum type used by the slot_machine_logic build and per game checks

public enum unlockables { none, slot_1, slot_2 ,slot_3 ,slot_4, slot_5 , coin_refill_1, coin_refill_2, coin_refill_3, coin_refill_4, coin_refill_5, coin_refill_unlimited, global_multiplier_unlock };
