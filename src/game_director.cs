/*
 * Runs a slot machine game. Start loads saved currency, builds three cylinders for each slot,
 * restores each slot's saved multiplier, checks for an ad server and enters the title state. Each
 * frame it polls spinning slots, credits a payout once all of a slot's cylinders stop, clamps
 * balances and applies level-ups earned from lifetime currency. UI input passes through
 * send_button_message, which drops inputs that arrive too soon after the last one, into
 * process_button_message, which dispatches on ui_action. Purchases arrive through handle_unlock,
 * and the static memo_ events tell any listeners about state changes, level-ups, unlocks and menu
 * actions.
 */
using UnityEngine;
using System.Collections;

public class game_director : MonoBehaviour {

    public enum state { title, playing };
    /// <summary>
    /// Starts as title, so the enter_state(state.title) call in Start finds no change and does not
    /// call exit_state.
    /// </summary>
    public state current_state = state.title;

    /// <summary>
    /// Each event is null when it has no subscribers, so every raise in this class is guarded by a
    /// null check.
    /// </summary>
    public static event System.Action<state> memo_state_change;
    public static event System.Action memo_unlock_purchased;
    public static event System.Action<int> memo_level_up;
    public static event System.Action<game_director> memo_setup_complete;
    public static event System.Action<interactor> memo_handle_pulled;
    public static event System.Action memo_payout_menu_show;

    public static event System.Action memo_payout_menu_update;
    public static event System.Action<int> memo_special_unlocked;
    public static event System.Action<int> memo_symbol_unlocked;
    public static event System.Action<int, int> memo_multiplier_set;
    public static event System.Action memo_slot3_unlocked;
    public static event System.Action memo_global_multiplier_symbol_unlock;

    public static event System.Action memo_title_enter;
    public static event System.Action memo_title_exit;
    public static event System.Action<int> memo_new_slot_multiplier_addition;
    public static event System.Action<int> memo_multiplier_menu_show;
    public static event System.Action<int> memo_open_menu;
    public static event System.Action<int> memo_menu_choice;

    public bool DEBUG_SKIP_TITLE;
    public bool DEBUG_AUTO_SLOTS = false;
    public bool DEBUG_CLEAR_SAVE_DATA;
    public bool DEBUG_QUICK_LEVELS;
    /// <summary>
    /// Guards the unlock_slots coroutine so it starts only on the first entry into the playing
    /// state.
    /// </summary>
    bool slots_unlocked = false;

    /// <summary>
    /// Indexed from 0 here, while slot numbers passed to other methods are 1-based and mapped with
    /// slot - 1. unlock_slots and handle_unlock use slots[2] directly, so at least three slots are
    /// needed.
    /// </summary>
    public slot[] slots; //0 , 1, 2 slots

    public int original_screen_width;
    public int original_screen_height;

    /// <summary>
    /// Measures the time since the last accepted UI input. pad_input_time starts it at a negative
    /// elapsed value to make the wait longer.
    /// </summary>
    private Timekeeper input_wait_timekeeper;

    public touch_handler touchHandler;

    public ui ui_core;

    public float test_timer = 0;

    public data_core dataCore;
    public audio_core audioCore;

    /// <summary>
    /// Derived from lifetime_currency by level_calculator in data_setup and advanced by
    /// update_gameplay_level; it is not loaded from the save.
    /// </summary>
    public int gameplay_level = 1;
    public int currency = 100;
    public int lifetime_currency;
    /// <summary>
    /// Upper bound that update_gameplay_level applies every frame to both currency and
    /// lifetime_currency.
    /// </summary>
    public int balance_limit = 60000000;
    /// <summary>
    /// Replaced in Start by the value from level_script.
    /// </summary>
    public int multiplier_unlock_show_level_limit = 199;

    public bool ads_on = true;

    public purchase_handler purchaseHandler;

    /// <summary>
    /// Level-ups are only applied while the level gained stays below this cap.
    /// </summary>
    int level_cap = 81;

    float input_wait_time = 0.37f; // a ui input within this time window will be ignored after most recent action


    // Use this for initialization
    void Start() {
        // The order matters: data_setup must run before slots_setup, which reads saved multiplier
        // choices from dataCore. audioCore must also be fetched before slots_setup hands it to
        // each slot.
        screen_setup();
        input_wait_timekeeper = new Timekeeper(Time.timeScale);


        data_setup();
        audioCore = GetComponent<audio_core>();
        touchHandler = GetComponent<touch_handler>();
        purchaseHandler = GetComponent<purchase_handler>();
        purchaseHandler.setup_purchase_ids();

        slots_setup();

        check_ad_support();

        multiplier_unlock_show_level_limit = level_script.get_multiplier_unlock_level_limit();

        enter_state(state.title);

        if (DEBUG_SKIP_TITLE) {
            // Goes straight to the playing state, which needs purchaseHandler, so this must come
            // after purchaseHandler is fetched.
            process_button_message(ui_action.play, 0, 0, unlockables.none);
        }

        level_script.debug_log_level_script(level_script.get_leveling_script());

        // Raised last, once slots, data and the starting state are all ready.
        if (memo_setup_complete != null) {
            memo_setup_complete(this);
        }
    }

    // Update is called once per frame
    void Update() {

        if (DEBUG_AUTO_SLOTS) {
            auto_slot_spin();
        }

        // The branches are exclusive, and only slots_update finishes spins, so spins are not
        // completed here while DEBUG_AUTO_SLOTS is set.
        if (!DEBUG_AUTO_SLOTS) {
            slots_update();
        }
        // Runs after payouts are credited, so a payout that crosses a level threshold levels up in
        // the same frame.
        update_gameplay_level();

        ui_core.update_ui(this);
    }

    public void auto_slot_spin() {
    }

    public void finish_slot_spin(slot s) {

        // The payout is credited to the spendable balance and to the lifetime total that drives
        // leveling. The label update is delayed, but the credit is not.
        int payout = (int)s.finish_spin();

        lifetime_currency += payout;
        currency += payout;

        if (DEBUG_QUICK_LEVELS) {
            // Adds 1,000,000 to both totals for each finished spin. balance_limit clamps them on
            // the next level check.
            lifetime_currency += 1000000;
            currency += 1000000;
        }

        StartCoroutine(payout_display(payout, s, app_detail.get_payout_display_timing()));

    }

    IEnumerator payout_display(int payout, slot s, float display_delay) {

        yield return new WaitForSeconds(display_delay);

        // A payout below 1 only clears the label. A positive payout is shown and then faded.
        if (payout < 1) {
            s.payout_label.text = string.Empty;
        } else {
            s.payout_label.text = string.Empty;

            // Only builds other than lite get the plus sign, so a payout of 250 shows as "+250"
            // there and as "250" in lite.
            if (app_build.get_app() != app_build.app.lite) {
                s.payout_label.text = "+";
            }

            s.payout_label.text += payout;

            float speed = 5;
            float delay = 1;
            // The duck build uses speed 3 and delay 5.2 for the fade instead of 5 and 1.
            if (app_build.get_app () == app_build.app.duck) {
                speed = 3;
                delay = 5.2f;
            }

            s.payout_label.GetComponent<simple_tween>().start_rough_tween_fade(1, 0, speed, 8, delay);
        }

    }

    // slot picking and placing

    public void slots_setup() {

        // Cylinders must exist before the slots are configured.
        place_cylinders();

        for (int i = 0; i < slots.Length; i++) {

            slots[i].audioCore = audioCore;

            // Slot numbers are 1-based here. The saved choice is an index into that slot's
            // multiplier script, so a saved index of 2 takes mscript[2].
            int[] mscript = level_script.get_multiplier_script(i + 1);

            slots[i].multiplier = mscript[dataCore.get_set_multiplier(i + 1)];
        }
    }

    public void slots_update() {

        for (int i = 0; i < slots.Length; i++) {
            // Only slots still spinning are checked, and a slot is finished on the frame its
            // cylinders all report finished.
            if (!slots[i].spin_over) {
                slots[i].check_cylinders();

                if (slots[i].all_cylinders_finished()) {
                    finish_slot_spin(slots[i]);
                }
            }
        }
    }

    public void pad_input_time(float padding) {
        // Restarts the timekeeper at -padding elapsed, so send_button_message accepts the next
        // input only after about padding + input_wait_time seconds (3.37 s for padding 3). The
        // touch handler gets the same negative buffer.
        input_wait_timekeeper.Restart_With_Specified_Elapsed_Time(-padding);
        touchHandler.set_wait_buffer(-padding);
    }

    // game management
    public void controls_handle_touch(interactor handle, slot s) {

        // Affordability uses the pulled slot's own spending, the amount that is deducted.
        bool can_afford = false;

        if (currency >= s.get_current_spending()) {
            can_afford = true;
        }

        // A pull is ignored while this slot or any of its child slots is still spinning.
        if (s.spin_over == false) {
            return;
        }

        for (int i = 0; i < s.child_slots.Length; i++) {
            if (s.child_slots[i].spin_over == false) {
                return;
            }
        }


        // A spin needs an unlocked slot, a closed multiplier menu and enough currency.
        if (s.is_locked() == false && !ui_core.multiplier_mode && can_afford == true) {

            audioCore.sfx_handle();

            if (handle.default_animation)
                handle.animation_handle_pull();

            s.spin(dataCore.get_unlocked_symbols());
            if (memo_handle_pulled != null) {
                memo_handle_pulled(handle);
            }
            // Currency is deducted after the spin starts and the handle event fires.
            currency -= (int)s.get_current_spending();
        } else if (can_afford == false) {
            ui_core.ui_animation_not_enough_currency();
        }
    }

    public void data_setup() {
        dataCore = GetComponent<data_core>();
        // Clearing happens before loading, so the load reads the wiped data.
        if (DEBUG_CLEAR_SAVE_DATA) {
            dataCore.clear_data();
        }

        dataCore.load_save_data();

        currency = dataCore.get_saved_currency();
        lifetime_currency = dataCore.get_saved_lifetime_currency();
        gameplay_level = level_calculator.get_level(lifetime_currency);
    }

    public void debug_clear_data() {
        // Zeroed so the save on quit writes no old winnings back into the wiped data.
        currency = lifetime_currency = 0;
        dataCore.clear_data();
    }

    public void screen_setup() {
        // Records the size before resolution_change_if_applicable runs.
        original_screen_width = Screen.width;
        original_screen_height = Screen.height;

        screen_helper.resolution_change_if_applicable();

        Application.targetFrameRate = 42;
    }

    public void save_data() {
        // Both totals are written before save_game commits the save.
        dataCore.save_currency(currency);
        dataCore.save_lifetime_currency(lifetime_currency);
        dataCore.save_game();
    }

    public void enter_state(state st) {
        // exit_state runs only on a real change. Re-entering the current state repeats its enter
        // actions without an exit.
        if (st != current_state) {
            exit_state(current_state);
        }
        current_state = st;

        if (st == state.title) {
            if (memo_title_enter != null) {
                memo_title_enter();
            }
            ui.show_ui_element("Panel_Title", true);
            slot_locked_appearance();
            slot_title_setup();
        }
        if (st == state.playing) {
            ui.show_ui_element("Panel_Gameplay", true);

            ui_core.update_purchase_labels();

            if (slots_unlocked == false) {
                slots_unlocked = true;
                StartCoroutine(unlock_slots());
            }

            update_pull_cost();

            purchaseHandler.initial_restore_if_needed();
        }

        // Raised after all enter actions, with the new state.
        if (memo_state_change != null)
            memo_state_change(current_state);
    }

    public void exit_state(state st) {
        if (Debug.isDebugBuild) {
            Debug.Log("exiting state: " + st);
        }

        if (st == state.title) {
            if (memo_title_exit != null) {
                memo_title_exit();
            }
            ui.show_ui_element("Panel_Title", false);
            // Leaving the title also turns off the title camera.
            ui.enable_title_camera(false);
        }
        if (st == state.playing) {
            ui.show_ui_element("Panel_Gameplay", false);
        }
    }

    // leveling
    public void update_gameplay_level() {

        // Both totals are clamped before the level is computed, so the level never reflects more
        // than balance_limit.
        if (lifetime_currency > balance_limit) {
            lifetime_currency = balance_limit;
        }

        if (currency > balance_limit) {
            currency = balance_limit;
        }

        int calculated_level = level_calculator.get_level(lifetime_currency);

        // At most one level is gained per call. lifetime_currency is reset to the current level's
        // threshold plus 2, which lands exactly one level up, and any lifetime currency beyond
        // that is dropped. Example: with thresholds [100, 500, 2000, 9000] at level 3, a lifetime
        // total of 10000 becomes 2002, and get_level returns 4. The cap test stops level-ups at
        // 80, because at 80 the sum 80 + 1 is not below 81.
        if (calculated_level > gameplay_level && gameplay_level + 1 < level_cap) {
            lifetime_currency = level_script.get_leveling_script()[gameplay_level - 1] + 2; // +2 ensures level bump with rounding errors
            calculated_level = level_calculator.get_level(lifetime_currency);
            gameplay_level = calculated_level;
            handle_leveling_up();
            // Passes slot 0. Symbol and special unlocks apply regardless of slot, but only events
            // whose slot is 0 count toward multiplier unlocks.
            apply_any_level_script_unlocks(0);
            if (memo_level_up != null) {
                memo_level_up(gameplay_level);
            }
        }
    }

    public float calculate_pull_cost() {
        // The displayed pull cost is always slot 0's spending.
        return slots[0].get_current_spending();
    }

    // test level scripts to unlock multipliers, symbols and specials
    public void handle_leveling_up() {
        if (Debug.isDebugBuild) {
            Debug.Log("new level: " + gameplay_level);
        }

        level_event ev = level_script.get_level_event(gameplay_level);

        if (ev.e_type == level_event.type.unlock_next_multiplier) {
            // Each unlock branch is skipped when the global multiplier unlock is owned.
            if (!dataCore.is_unlockable_unlocked(unlockables.global_multiplier_unlock)) {
                ui_core.slot_details[ev.slot - 1].menu_multipler_shown = true;
                ui_core.animation_multipler_chosen(ev.slot);
                if (memo_new_slot_multiplier_addition != null) {
                    memo_new_slot_multiplier_addition(ev.slot);
                }
            }
        }

        if (ev.e_type == level_event.type.unlock_next_symbol) {
            if (!dataCore.is_unlockable_unlocked(unlockables.global_multiplier_unlock)) {
                // Counts this event type up to the current level, so the count is a 1-based
                // position in the symbol unlock script. The third such event reads index 2.
                int symbols_count = level_script.count_event_type_to_level(gameplay_level, level_event.type.unlock_next_symbol);
                if (Debug.isDebugBuild) {
                    Debug.Log("level " + gameplay_level + " symbols unlocks counted " + symbols_count);
                }
                ui_core.symbol_unlock_anim(level_script.get_symbol_unlock_script()[symbols_count - 1]);
                if (memo_symbol_unlocked != null) {
                    memo_symbol_unlocked(level_script.get_symbol_unlock_script()[symbols_count - 1]);
                }
                // Delays the next accepted UI input by about 3 seconds beyond the usual window.
                pad_input_time(3);
            }
        }

        if (ev.e_type == level_event.type.unlock_next_special) {
            if (!dataCore.is_unlockable_unlocked(unlockables.global_multiplier_unlock)) {
                int specials_count = level_script.count_event_type_to_level(gameplay_level, level_event.type.unlock_next_special);
                if (Debug.isDebugBuild) {
                    Debug.Log("level " + gameplay_level + " symbols unlocks counted " + specials_count);
                }
                if (memo_special_unlocked != null) {
                    memo_special_unlocked(level_script.get_special_unlock_script()[specials_count - 1]);
                }
                pad_input_time(3);
            }
        }
        if (Debug.isDebugBuild) {
            Debug.Log("level up event: slot " + ev.slot + " " + ev.e_type);
        }
    }

    public void apply_any_level_script_unlocks(int slot) {
        // Replays the event script over earlier levels. Items already unlocked are left alone, so
        // repeated calls are harmless, but the counters advance either way.
        level_event[] ev = level_script.get_event_script();
        if (Debug.isDebugBuild) {
            Debug.Log("apply level script unlocks");
        }
        int m_count = 0;
        int sym_count = 0;
        int spec_count = 0;
        // ev[i - 1] is processed while i < gameplay_level, so at level 4 it handles ev[0], ev[1]
        // and ev[2]. It also stops before i reaches ev.Length.
        for (int i = 1; i < ev.Length; i++) {
            if (i >= gameplay_level) {
                return;
            }

            // The length check ignores symbol events past the end of the symbol unlock list.
            if (ev[i - 1].e_type == level_event.type.unlock_next_symbol && level_script.get_symbol_unlock_script().Length > sym_count) {
                if (!dataCore.get_symbol_unlocked(level_script.get_symbol_unlock_script()[sym_count])) {
                    dataCore.set_symbol_unlocked(level_script.get_symbol_unlock_script()[sym_count]);
                }
                sym_count++;
            }

            if (ev[i - 1].e_type == level_event.type.unlock_next_special && level_script.get_special_unlock_script().Length > spec_count) {
                if (!dataCore.get_special_unlocked(level_script.get_special_unlock_script()[spec_count])) {
                    dataCore.set_special_unlocked(level_script.get_special_unlock_script()[spec_count]);
                }
                spec_count++;
            }

            // The nth multiplier event for this slot unlocks multiplier index n, counted from 1.
            // The new flag is set only if that index fits in multiplier_new_shown.
            if (ev[i - 1].slot == slot && ev[i - 1].e_type == level_event.type.unlock_next_multiplier) {
                if (!dataCore.is_unlockable_unlocked(unlockables.global_multiplier_unlock)) {
                    m_count++;
                    if (!dataCore.is_multiplier_unlocked(slot, m_count)) {
                        dataCore.set_multiplier_unlocked(slot, m_count);
                        if (m_count < ui_core.slot_details[slot - 1].multiplier_new_shown.Length) {
                            ui_core.slot_details[slot - 1].multiplier_new_shown[m_count] = true;
                        } else if (Debug.isDebugBuild) {
                            Debug.Log("can't set multiplier : " + m_count);
                        }
                        if (Debug.isDebugBuild) {
                            Debug.Log("unlock multiplier slot " + slot + " m " + m_count);
                        }
                    }
                }

            }
        }
    }

    // send a message to process a button or input
    public void send_button_message(ui_action action, int extra_value_1, int extra_value_2, unlockables unlockable) {
        // Inputs within input_wait_time of the last accepted one are dropped, not queued, and only
        // accepted inputs reset the timer. Direct calls to process_button_message skip this
        // window.
        if (input_wait_timekeeper.elapsed > input_wait_time) {
            process_button_message(action, extra_value_1, extra_value_2, unlockable);
            input_wait_timekeeper.Reset();
        }
    }

    public void process_button_message(ui_action action, int extra_value_1, int extra_value_2, unlockables unlockable) {
        touchHandler.reset_wait_buffer();
        if (Debug.isDebugBuild) {
            Debug.Log(action);
        }

        // Here extra_value_1 is the 1-based slot number. The menu opens only outside the title and
        // when no multiplier menu is already open.
        if (action == ui_action.multiplier && current_state != state.title && !ui_core.multiplier_mode) {

            apply_any_level_script_unlocks(extra_value_1);

            // Hides the unlock button once more than half of the multiplier symbols are unlocked
            // or the level passes multiplier_unlock_show_level_limit.
            if (dataCore.percentage_of_multiplier_symbols_unlocked() > 0.5f || gameplay_level > multiplier_unlock_show_level_limit) {
                ui.show_ui_element("b_multiplier_unlock", false);
            }


            ui_core.ui_show_multiplier_menu(true, extra_value_1);
            if (memo_multiplier_menu_show != null) {
                memo_multiplier_menu_show(extra_value_1);
            }
        } else if (action == ui_action.play) {
            if (current_state == state.title) {
                enter_state(state.playing);
            }
        } else if (action == ui_action.back) {
            if (ui_core.multiplier_mode) {
                ui_core.ui_show_multiplier_menu(false, extra_value_1);
            }
        } else if (action == ui_action.open_menu) {
            if (memo_open_menu != null) {
                memo_open_menu(extra_value_1);
            }
        } else if (action == ui_action.menu_choice) {
            if (memo_menu_choice != null) {
                memo_menu_choice(extra_value_1);
            }
        } else if (action == ui_action.free_refill) {
            // A free refill is granted only when the unlimited refill is owned.
            if (dataCore.is_unlockable_unlocked(unlockables.coin_refill_unlimited)) {
                free_refill();
            }
        } else if (action == ui_action.set_new_multiplier) {
            // Here extra_value_1 is the slot number and extra_value_2 the multiplier button index.
            // The menu closes only if the multiplier was actually set.
            bool multiplier_set = set_multiplier(extra_value_1, extra_value_2);
            if (multiplier_set) {
                ui_core.ui_show_multiplier_menu(false, extra_value_1);
                update_pull_cost();
            }
        } else if (action == ui_action.purchase) {
            if (Debug.isDebugBuild) {
                Debug.Log("attempting purchase: " + unlockable);
            }
            purchaseHandler.purchase(unlockable);
        } else if (action == ui_action.restore_purchases) {
            purchaseHandler.restore_purchases();
        } else if (action == ui_action.debug_test) {

        } else if (action == ui_action.payouts) {
            // Toggles the payout menu. Closing it clears payout_mode and reopens the multiplier
            // menu that was last shown.
            if (!ui_core.payout_mode) {
                if (memo_payout_menu_show != null) {
                    memo_payout_menu_show();
                }
                ui_core.ui_show_payout_menu(true);
            } else {
                ui_core.payout_mode = false;
                ui_core.ui_show_multiplier_menu(true, ui_core.current_multiplier_menu);
            }
        }

    }

    public bool set_multiplier(int slot, int multiplier_button) {

        // Allowed when this index is unlocked for the slot or the global unlock is owned. The
        // chosen index is saved, so slots_setup restores it on the next start.
        if (dataCore.is_multiplier_unlocked(slot, multiplier_button) || dataCore.is_unlockable_unlocked(unlockables.global_multiplier_unlock)) {
            int new_multiplier = level_script.get_multiplier_script(slot)[multiplier_button];
            slots[slot - 1].multiplier = new_multiplier;
            dataCore.set_set_multiplier(slot, multiplier_button);
            ui_core.multiplier_menu_buttons[slot - 1].label.text = "x" + new_multiplier.ToString();
            ui_core.animation_multipler_chosen(slot);
            if (memo_multiplier_set != null) {
                memo_multiplier_set(slot, multiplier_button);
            }
            if (Debug.isDebugBuild) {
                Debug.Log("slot " + slot + " multiplier " + new_multiplier);
            }
            return true; // multipler was set
        }

        ui_core.animation_multiplier_locked(multiplier_button);
        if (Debug.isDebugBuild) {
            Debug.Log(multiplier_button + " multiplier locked");
        }
        return false; //multiplier was NOT set, it was locked
    }

    public void check_ad_support() {
        // Ads stay on only when an object named ad_server carries an enabled ad server component.
        // Otherwise ads_on is cleared and the non-ad UI is shown.
        GameObject ad_server = GameObject.Find("ad_server");

        if (ad_server != null) {
            amazon_ad_server ad_script = ad_server.GetComponent<amazon_ad_server>();

            if (ad_script != null && ad_script.enabled) {
                return;
            }
        }
        Debug.Log("no ad server");
        ads_on = false;
        ui.non_ad_ui();
    }

    public void stop_any_ads() {
        // Removes any current ad and switches to the non-ad UI, but leaves ads_on unchanged.
        GameObject ad_server = GameObject.Find("ad_server");

        if (ad_server != null) {
            amazon_ad_server ad_script = ad_server.GetComponent<amazon_ad_server>();

            if (ad_script != null)
                ad_script.remove_ad();
        }
        ui.non_ad_ui();

    }

    public void handle_unlock(unlockables u) {
        stop_any_ads();
        // Ownership is read before the unlock is recorded, so one-time bonuses are granted only on
        // the first purchase.
        bool unlimited_mode_already_on = dataCore.is_unlockable_unlocked(unlockables.coin_refill_unlimited);
        bool slot_3_already_unlocked = dataCore.is_unlockable_unlocked(unlockables.slot_3);

        dataCore.set_unlockable_unlocked(u);

        if (u == unlockables.coin_refill_1) {
            // Coin refills 1 and 2 grant their amount on every call.
            refill(level_script.get_coin_refill_amount(1));
        }
        if (u == unlockables.coin_refill_2) {
            refill(level_script.get_coin_refill_amount(2));
        }

        if (u == unlockables.coin_refill_unlimited) {
            if (!unlimited_mode_already_on) {
                // The unlimited refill grants refill amount 2 only the first time.
                refill(level_script.get_coin_refill_amount(2));
            }
        }


        if (u == unlockables.slot_3) {
            if (memo_slot3_unlocked != null) {
                memo_slot3_unlocked();
            }

            slots[2].unlock();

            // The unlock animation plays only while playing. Otherwise unlock_slots shows it on
            // the next entry into the playing state.
            if (state.playing == current_state) {
                slots[2].unlock_animation_if_unlocked();
            }

            if (!slot_3_already_unlocked) {
                if (app_build.get_app() == app_build.app.duck) {
                    // The 15000 bonus for slot 3 goes only to the duck build, and only on the
                    // first unlock.
                    refill(15000);
                }
            }

            update_pull_cost();
        }

        if (u == unlockables.global_multiplier_unlock) {
            if (memo_global_multiplier_symbol_unlock != null) {
                memo_global_multiplier_symbol_unlock();
            }

            if (memo_payout_menu_update != null) {
                memo_payout_menu_update();
            }

            ui_core.update_payout_menu();
            ui_core.refresh_multiplier_menu(ui_core.current_multiplier_menu);

            ui.show_ui_element("b_multiplier_unlock", false);
        }

        if (memo_unlock_purchased != null) {
            memo_unlock_purchased();
        }
        // Runs after every unlock, whatever its type.
        dataCore.count_unlocks();
    }

    public void free_refill() {
        // The duck build refills by refill amount 1, and every other build by 100000.
        if (app_build.get_app() == app_build.app.duck) {
            refill(level_script.get_coin_refill_amount(1));
            return;
        }
        refill(100000);
    }

    public void refill(int amount) {
        // The balance is not clamped here; update_gameplay_level clamps it to balance_limit on the
        // next frame. Refills leave lifetime_currency alone, so they never raise the level.
        currency += amount;
        ui_core.animation_balance_add("+" + amount.ToString());
    }

    public void restore_message(string message) {
        ui_core.set_label_text("l_restore", message);
    }

    public void slot_locked_appearance() {
        // Only the lite build moves the slots into a locked layout.
        if (app_build.get_app() == app_build.app.lite) {
            slots[0].setup_locked_appearance(new Vector3(-0.257395f, 1f, 2.88f), Vector3.zero);
            slots[1].setup_locked_appearance(new Vector3(0.1407908f, 2.31f, 0.3f), new Vector3(0, 2.14f, 0));
            slots[2].setup_locked_appearance(new Vector3(0.6173952f, -2.3f, 0f), new Vector3(0, -1, 0));
        }
    }

    public void slot_title_setup() {
        if (app_build.get_app() == app_build.app.lite) {
            Vector3 slot_1_position = slots[0].transform.localPosition;
            Vector3 slot_1_rotation = slots[0].transform.localEulerAngles;
            // Keeps slot 0's x and z rotation and replaces only its y rotation and its y and z
            // position.
            slots[0].transform.localEulerAngles = new Vector3(slot_1_rotation.x, 331.21f, slot_1_rotation.z);
            slots[0].transform.localPosition = new Vector3(slot_1_position.x, 1.33f, 2.6f);
        }
    }

    IEnumerator unlock_slots() {

        slots[0].set_starting_option(0);
        slots[1].set_starting_option(1);
        slots[2].set_starting_option(2);
        // All three cylinders of the second slot start on option 1.
        slots[1].cylinders[0].set_option(1);
        slots[1].cylinders[1].set_option(1);
        slots[1].cylinders[2].set_option(1);

        slots[0].unlock();
        slots[1].unlock();

        if (dataCore.is_unlockable_unlocked(unlockables.slot_3)) {
            slots[2].unlock();
        } else {
            // Without slot 3, this routes through set_multiplier to pick button index 2 for slot
            // 3. It succeeds only if that multiplier is unlocked or the global unlock is owned.
            process_button_message(ui_action.set_new_multiplier, 3, 2, unlockables.none);
        }

        update_pull_cost();

        // The slots animate 0.3 s apart. unlock_animation_if_unlocked is called on each slot,
        // including slot 3 when it is still locked.
        slots[0].unlock_animation_if_unlocked();
        yield return new WaitForSeconds(0.3f);
        slots[1].unlock_animation_if_unlocked();
        yield return new WaitForSeconds(0.3f);
        slots[2].unlock_animation_if_unlocked();
    }

    public void update_pull_cost() {
        ui_core.set_pull_cost_label(calculate_pull_cost());
    }

    public void place_cylinders() {

        // The cylinder_source object is the template. Each clone must contain children named
        // "cylinder", carrying a cylind component, and "cylinder_cover".
        GameObject cylinder_source = GameObject.Find("cylinder_source");

        for (int i = 0; i < slots.Length; i++) {

            // Fresh arrays are made on each call. The three clones sit at local x -1.5, 0 and 1.5
            // under the slot's slot_guide.
            slots[i].cylinders = new cylind[3];
            slots[i].cylinder_covers = new GameObject[3];

            GameObject slot_guide = slots[i].transform.Find("slot_guide").gameObject;

            GameObject cylind_clone = soup_engine.clone_orient(cylinder_source, slot_guide);
            cylind_clone.name = "cylinder1";
            soup_engine.set_x_position_local(-1.5f, cylind_clone);
            slots[i].cylinders[0] = cylind_clone.transform.Find("cylinder").GetComponent<cylind>();
            slots[i].cylinder_covers[0] = cylind_clone.transform.Find("cylinder_cover").gameObject;

            GameObject cylind_clone2 = soup_engine.clone_orient(cylinder_source, slot_guide);
            cylind_clone2.name = "cylinder2";
            soup_engine.set_x_position_local(0, cylind_clone2);
            slots[i].cylinders[1] = cylind_clone2.transform.Find("cylinder").GetComponent<cylind>();
            slots[i].cylinder_covers[1] = cylind_clone2.transform.Find("cylinder_cover").gameObject;

            GameObject cylind_clone3 = soup_engine.clone_orient(cylinder_source, slot_guide);
            cylind_clone3.name = "cylinder3";
            soup_engine.set_x_position_local(1.5f, cylind_clone3);
            slots[i].cylinders[2] = cylind_clone3.transform.Find("cylinder").GetComponent<cylind>();
            slots[i].cylinder_covers[2] = cylind_clone3.transform.Find("cylinder_cover").gameObject;
        }
    }
}
