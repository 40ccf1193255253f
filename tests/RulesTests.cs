/*
 * Checks the game's rules in two ways. Payouts, levels and unlock levels are checked by calling
 * payout_dictionary, level_calculator and level_script directly with fixed inputs. Saved unlocks,
 * refill offers and input timing are checked by running the game in a Play session. Pays and Event
 * each make one call and compare every field checked, so each test line reads as the expected
 * result followed by the input. Each Play-based block fetches data_core or the director and drives
 * the game with text commands such as press and wait. Unlocks made in the first coin refill block
 * are gone in the second, as its refill_2 result shows.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the game's jobs rest on: payouts, levels, unlock levels, refills, saved unlocks and input windows.</summary>
public class RulesTests
{
    // Duck symbol values (d_assistant_director.get_symbol_value): 0 standard 5, 1 standard 10,
    // 2 two_or_more 30, 3 two_or_more 40, 4 bonus_per 50, 5 bonus_per 500, 6 bonus_per 1000.

    static void Pays(float value, int[] slots, params int[] result)
    {
        // Both the value and the slot list must match, so a right total with a slot listed twice
        // or out of order fails; an empty array is how a result that pays nothing is written.
        payout_details pd = payout_dictionary.payout(result);
        Assert.Equal(value, pd.payout_value);
        Assert.Equal(slots, pd.slots_related_to_payout);
    }

    [Fact]
    public void payout_all_reels_alike_pays_value_times_reel_count_over_every_slot()
    {
        // Symbol 2 (30) on three reels gives 30 × 3 = 90 over slots 0 to 2; the 4000 case is
        // symbol 6 (1000) × 4 reels, so the factor is the reel count, not a fixed three.
        Pays(90, new[] { 0, 1, 2 }, 2, 2, 2);
        // Standard symbols pay too when the whole line matches.
        Pays(15, new[] { 0, 1, 2 }, 0, 0, 0);
        Pays(4000, new[] { 0, 1, 2, 3 }, 6, 6, 6, 6);
        // Two reels are not a line: a standard pair pays nothing (a line would pay 20).
        Pays(0, new int[0], 1, 1);
    }

    [Fact]
    public void payout_a_single_bonus_symbol_pays_its_value_on_its_slot()
    {
        // Only the bonus_per symbol at slot 0 pays 500; the standard 0 and 1 beside it add nothing
        // and are not listed.
        Pays(500, new[] { 0 }, 5, 0, 1);
        // Three different bonus symbols each pay once on their own slot: 50 + 500 + 1000 = 1550.
        Pays(1550, new[] { 0, 1, 2 }, 4, 5, 6);
    }

    [Fact]
    public void payout_a_pair_pays_twice_the_value_once_and_lists_both_slots_once()
    {
        // Symbol 3 at slots 0 and 2 pays 40 × 2 = 80, and the standard 0 between them stays out of
        // the slot list.
        Pays(80, new[] { 0, 2 }, 3, 0, 3);      // two_or_more: s_val x 2
        // Symbol 6 at slots 1 and 2 pays 1000 × 2 = 2000, once for the pair rather than once per
        // copy.
        Pays(2000, new[] { 1, 2 }, 1, 6, 6);    // bonus_per: 2 x s_val
    }

    [Fact]
    public void payout_standard_symbols_and_symbols_seen_three_times_without_a_line_pay_nothing()
    {
        // Standard symbols pay only on a full line, so mixed standard symbols pay nothing, even
        // with a pair of 1s.
        Pays(0, new int[0], 0, 1, 0);
        Pays(0, new int[0], 0, 1, 1);
        // Three copies of symbol 2 or of symbol 4 on four reels pay 0, although a pair or a single
        // 4 would pay; three copies count neither as a pair nor as single bonuses.
        Pays(0, new int[0], 2, 2, 2, 0);
        Pays(0, new int[0], 4, 4, 4, 1);
    }

    [Fact]
    public void payout_a_single_bonus_and_a_pair_add_up()
    {
        // The single 4 adds 50 and the pair of 2s adds 30 × 2 = 60, giving 110 over all three
        // slots.
        Pays(110, new[] { 0, 1, 2 }, 4, 2, 2);
        // Two pairs add up: 40 × 2 + 500 × 2 = 1080, listing all four slots.
        Pays(1080, new[] { 0, 1, 2, 3 }, 3, 3, 5, 5);
    }

    [Fact]
    public void get_level_counts_thresholds_strictly_exceeded()
    {
        // The level is one more than the number of thresholds the currency is strictly above: 500
        // equals the first threshold and stays level 1, while 501 passes it and reaches level 2.
        Assert.Equal(1, level_calculator.get_level(0));
        Assert.Equal(1, level_calculator.get_level(500));
        Assert.Equal(2, level_calculator.get_level(501));
        Assert.Equal(2, level_calculator.get_level(800));
        Assert.Equal(3, level_calculator.get_level(801));
        // 68290 is the thirteenth threshold (script index 12), so one coin more reaches level 14.
        Assert.Equal(13, level_calculator.get_level(68290));
        Assert.Equal(14, level_calculator.get_level(68291));
        Assert.Equal(88, level_calculator.get_level(53700558));
        Assert.Equal(89, level_calculator.get_level(53700559));
        // Once all 88 thresholds are passed the level stops at 89, even at int.MaxValue.
        Assert.Equal(89, level_calculator.get_level(int.MaxValue));
    }

    [Fact]
    public void get_currency_at_level_is_one_based_and_zero_out_of_range()
    {
        // Level n returns script entry n - 1; level 89 lies past the 88 entries and 0 or below
        // lies before them, and both give 0.
        Assert.Equal(500, level_calculator.get_currency_at_level(1));
        Assert.Equal(800, level_calculator.get_currency_at_level(2));
        Assert.Equal(53700558, level_calculator.get_currency_at_level(88));
        Assert.Equal(0, level_calculator.get_currency_at_level(89));
        Assert.Equal(0, level_calculator.get_currency_at_level(0));
        Assert.Equal(0, level_calculator.get_currency_at_level(-1));
    }

    [Fact]
    public void leveling_script_extends_the_fixed_entries_by_seven_growth_phases()
    {
        // The script holds 88 thresholds: eight fixed values, then generated ones.
        int[] s = level_script.get_leveling_script();
        Assert.Equal(88, s.Length);
        Assert.Equal(new[] { 500, 800, 2700, 5900, 6700, 9000, 12000, 17000 }, s[0..8]);
        // The step grows before it is added, and truncation feeds the next growth.
        Assert.Equal(23250, s[8]);
        Assert.Equal(31062, s[9]);
        // The end of each phase; each phase continues from the last threshold of the one before.
        Assert.Equal(68290, s[12]);
        Assert.Equal(79540, s[13]);
        Assert.Equal(160613, s[17]);
        Assert.Equal(515358, s[26]);
        Assert.Equal(792537, s[34]);
        Assert.Equal(3029850, s[42]);
        Assert.Equal(23776972, s[53]);
        Assert.Equal(53700558, s[87]);
    }

    [Fact]
    public void slot_multiplier_unlock_level_is_the_nth_multiplier_event_of_the_slot()
    {
        // (slot, n) gives the level of that slot's nth multiplier event: slot 1's first is at
        // level 2 and its fifth at 16, while slot 2's first is at 8.
        Assert.Equal(2, level_script.get_slot_multiplier_unlock_level(1, 1));
        Assert.Equal(4, level_script.get_slot_multiplier_unlock_level(1, 2));
        Assert.Equal(16, level_script.get_slot_multiplier_unlock_level(1, 5));
        Assert.Equal(8, level_script.get_slot_multiplier_unlock_level(2, 1));
        Assert.Equal(28, level_script.get_slot_multiplier_unlock_level(2, 5));
        // 99 when the script never unlocks it.
        Assert.Equal(99, level_script.get_slot_multiplier_unlock_level(1, 6));
        // n counts from 1, so 0 finds no event.
        Assert.Equal(99, level_script.get_slot_multiplier_unlock_level(1, 0));
        // Slot 3 has no multiplier events, so even n = 1 gives 99.
        Assert.Equal(99, level_script.get_slot_multiplier_unlock_level(3, 1));
    }

    [Fact]
    public void symbol_and_special_unlock_levels_follow_the_duck_event_script()
    {
        // Symbols 4, 5 and 6 are the first, second and third symbol events, at levels 3, 25 and
        // 50; symbol 0, owned by default in data_core, has no event and gives 99.
        Assert.Equal(3, level_script.get_symbol_unlock_level(4));
        Assert.Equal(25, level_script.get_symbol_unlock_level(5));
        Assert.Equal(50, level_script.get_symbol_unlock_level(6));
        Assert.Equal(99, level_script.get_symbol_unlock_level(0));
        // Specials 1 and 2 are the first and second special events, at 20 and 35; special 0, owned
        // by default, has none.
        Assert.Equal(20, level_script.get_special_unlock_level(1));
        Assert.Equal(35, level_script.get_special_unlock_level(2));
        Assert.Equal(99, level_script.get_special_unlock_level(0));
    }

    static void Event(int slot, level_event.type t, int level)
    {
        // Event reads the script entry for a level and checks its slot and type; an empty entry is
        // still an object with slot 1 and type none.
        level_event e = level_script.get_level_event(level);
        Assert.Equal(slot, e.slot);
        Assert.Equal(t, e.e_type);
    }

    [Fact]
    public void level_event_maps_level_to_script_entry_and_is_empty_outside()
    {
        Event(1, level_event.type.none, 1);
        Event(1, level_event.type.none, 0);
        Event(1, level_event.type.unlock_next_multiplier, 2);
        Event(1, level_event.type.unlock_next_symbol, 3);
        // Level 8 is slot 2's first multiplier, matching get_slot_multiplier_unlock_level(2, 1).
        Event(2, level_event.type.unlock_next_multiplier, 8);
        Event(1, level_event.type.unlock_next_special, 20);
        // 100 lies past the 88 levels and yields the empty entry.
        Event(1, level_event.type.none, 100);
    }

    [Fact]
    public void count_event_type_to_level_counts_script_entries_up_to_the_level()
    {
        Assert.Equal(2, level_script.count_event_type_to_level(3, level_event.type.unlock_next_multiplier));
        // At the level of the nth event the count is n, which picks the unlocked symbol or special.
        Assert.Equal(1, level_script.count_event_type_to_level(3, level_event.type.unlock_next_symbol));
        Assert.Equal(2, level_script.count_event_type_to_level(25, level_event.type.unlock_next_symbol));
        Assert.Equal(3, level_script.count_event_type_to_level(50, level_event.type.unlock_next_symbol));
        // 18 comes before the first special at 20, so the count is 0.
        Assert.Equal(0, level_script.count_event_type_to_level(18, level_event.type.unlock_next_special));
        Assert.Equal(1, level_script.count_event_type_to_level(20, level_event.type.unlock_next_special));
        Assert.Equal(2, level_script.count_event_type_to_level(35, level_event.type.unlock_next_special));
        // Out of range: every entry but the last.
        Assert.Equal(10, level_script.count_event_type_to_level(1000, level_event.type.unlock_next_multiplier));
        // Level 0 is also out of range and counts all three symbol events, the same as level 50.
        Assert.Equal(3, level_script.count_event_type_to_level(0, level_event.type.unlock_next_symbol));
    }

    [Fact]
    public void duck_multiplier_scripts_and_refill_amounts()
    {
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, level_script.get_multiplier_script(1));
        Assert.Equal(new[] { 2, 4, 8, 12, 16, 20 }, level_script.get_multiplier_script(2));
        Assert.Equal(new[] { 5, 10, 25, 50, 100, 500 }, level_script.get_multiplier_script(3));
        // Slot 4 returns the same values as slot 1.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, level_script.get_multiplier_script(4));
        Assert.Equal(20000, level_script.get_coin_refill_amount(1));
        Assert.Equal(100000, level_script.get_coin_refill_amount(2));
        Assert.Equal(150000, level_script.get_coin_refill_amount(3));
    }

    [Fact]
    public void coin_refill_offers_refill_1_then_refill_2_then_unlimited_then_none()
    {
        using (Play p = new Play())
        {
            data_core d = Play.Get<data_core>("core");
            // With nothing unlocked the first refill is offered, and unlocking the unrelated
            // slot_3 does not change that.
            Assert.Equal(unlockables.coin_refill_1, unlock_definition.get_coin_refill(d, 1, 0));
            d.set_unlockable_unlocked(unlockables.slot_3);
            Assert.Equal(unlockables.coin_refill_1, unlock_definition.get_coin_refill(d, 1, 0));
            d.set_unlockable_unlocked(unlockables.coin_refill_2);
            // The offer follows the highest refill owned: owning refill_2 alone skips to
            // unlimited, and owning refill_1 afterwards does not bring refill_2 back.
            Assert.Equal(unlockables.coin_refill_unlimited, unlock_definition.get_coin_refill(d, 1, 0));
            d.set_unlockable_unlocked(unlockables.coin_refill_1);
            Assert.Equal(unlockables.coin_refill_unlimited, unlock_definition.get_coin_refill(d, 1, 0));
            d.set_unlockable_unlocked(unlockables.coin_refill_unlimited);
            // Once unlimited is owned, nothing more is offered.
            Assert.Equal(unlockables.none, unlock_definition.get_coin_refill(d, 1, 0));
        }
        using (Play p = new Play())
        {
            data_core d = Play.Get<data_core>("core");
            d.set_unlockable_unlocked(unlockables.coin_refill_1);
            // Owning only refill_1 offers refill_2.
            Assert.Equal(unlockables.coin_refill_2, unlock_definition.get_coin_refill(d, 1, 0));
        }
    }

    [Fact]
    public void saved_unlocks_have_their_keys_and_defaults()
    {
        using (Play p = new Play())
        {
            data_core d = Play.Get<data_core>("core");
            // A new session saves 1000 under this key, matching the 1000 coins a first start
            // grants.
            Assert.Equal(1000, PreviewLabs.PlayerPrefs.GetInt("lomaw"));
            // Defaults: multiplier 0 of slots 1 and 2 and multiplier 5 of slot 3 are owned from
            // the start.
            Assert.True(d.is_multiplier_unlocked(1, 0) && d.is_multiplier_unlocked(2, 0) && d.is_multiplier_unlocked(3, 5));
            Assert.False(d.is_multiplier_unlocked(1, 2));
            d.set_multiplier_unlocked(1, 2);
            // Each setter writes its PlayerPrefs key at once, so the saved value can be read back
            // directly; the keys are multi_slot_index, symb_id, spec_id, set_multiplier_slot and
            // unlocked_name.
            Assert.True(PreviewLabs.PlayerPrefs.GetBool("multi_1_2") && d.is_multiplier_unlocked(1, 2));
            // Unlocking slot 1's index 2 leaves slot 2's flags alone.
            Assert.False(d.is_multiplier_unlocked(2, 1));

            // Symbols 0 to 3 are owned by default; unlocking 5 adds it in id order while 4 stays
            // missing.
            Assert.Equal(new[] { 0, 1, 2, 3 }, d.get_unlocked_symbols());
            d.set_symbol_unlocked(5);
            Assert.True(PreviewLabs.PlayerPrefs.GetBool("symb_5"));
            Assert.Equal(new[] { 0, 1, 2, 3, 5 }, d.get_unlocked_symbols());

            // Special 0 is owned from the start and special 1 is not.
            Assert.True(d.get_special_unlocked(0));
            Assert.False(d.get_special_unlocked(1));
            d.set_special_unlocked(1);
            Assert.True(PreviewLabs.PlayerPrefs.GetBool("spec_1") && d.get_special_unlocked(1));

            d.set_set_multiplier(2, 3);
            Assert.Equal(3, PreviewLabs.PlayerPrefs.GetInt("set_multiplier_2"));

            // count_unlocks skips the list's first entry, coin_refill_1.
            d.set_unlockable_unlocked(unlockables.coin_refill_1);
            Assert.True(PreviewLabs.PlayerPrefs.GetBool("unlocked_coin_refill_1"));
            Assert.Equal(0, d.count_unlocks());
            d.set_unlockable_unlocked(unlockables.slot_3);
            d.set_unlockable_unlocked(unlockables.global_multiplier_unlock);
            // slot_3 and global_multiplier_unlock count, giving 2 besides the skipped refill.
            Assert.Equal(2, d.count_unlocks());
            // Owning every multiplier counts every symbol as unlocked.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6 }, d.get_unlocked_symbols());
        }
    }

    [Fact]
    public void a_button_input_within_037_s_of_the_last_accepted_one_is_dropped()
    {
        using (Play p = new Play().Playing())
        {
            ui u = Play.director.ui_core;
            p.Do("press slot_multiplier1");
            // The first press is accepted and turns multiplier mode on, which starts the 0.37 s
            // button window.
            Assert.True(u.multiplier_mode);
            p.Do("wait 0.33");
            p.Do("press b_back");              // about 0.33 s after: past touch's 0.3, still within 0.37
            Assert.True(u.multiplier_mode);
            p.Do("wait 0.1");
            p.Do("press b_back");              // about 0.43 s after the accepted press; the dropped one restarted nothing
            // The later back press is accepted, showing that slot_multiplier1 and b_back share one
            // button window.
            Assert.False(u.multiplier_mode);
        }
    }

    [Fact]
    public void a_finger_down_within_03_s_of_an_accepted_input_is_dropped()
    {
        using (Play p = new Play().Playing())
        {
            // TapAt returns a command string, which is reused for each tap on the handle.
            string handle = Play.TapAt(GameObject.Find("handle"));
            p.Do("press b_back");              // accepted: resets the touch buffer
            p.Do("wait 0.2");
            p.Do(handle);                      // about 0.2 s after
            // The tap is dropped: no fee is taken and slot 1's first reel stays still.
            Assert.Equal(1000, Play.director.currency);
            Assert.False(Play.director.slots[0].cylinders[0].rolling);
            p.Do("wait 0.2");
            // This press comes 0.4 s after the last accepted one, past the 0.37 s button window,
            // so it is accepted.
            p.Do("press b_back");              // accepted again: resets the buffer
            p.Do("wait 0.33");
            p.Do(handle);                      // about 0.33 s after: past 0.3
            // The pull is accepted: 1000 - 39 fee = 961, and the reel rolls.
            Assert.Equal(961, Play.director.currency);
            Assert.True(Play.director.slots[0].cylinders[0].rolling);
        }
    }

    [Fact]
    public void a_bonus_coin_pads_both_input_windows()
    {
        using (Play p = new Play().Playing())
        {
            game_director g = Play.director;
            string handle = Play.TapAt(GameObject.Find("handle"));
            duck_coin coin = Play.Get<duck_coin>("touch_duck_coin_source");
            for (int pull = 0; pull < 30; pull++)
            {
                p.Do(handle);
                for (int frame = 0; frame < 150; frame++)
                {
                    p.Do("wait 0.1");
                    // Polls every 0.1 s, up to 150 times per pull, for the coin duck in flight
                    // while every slot has stopped spinning and the duck sits at least 40 px
                    // inside the screen, so the tap lands on it with no spin in progress.
                    if (coin.parent_duck == null || !coin.parent_duck.is_flying()) continue;
                    if (!System.Array.TrueForAll(g.slots, s => s.spin_over)) continue;
                    Vector3 at = Camera.main.WorldToScreenPoint(coin.parent_duck.transform.position);
                    if (at.x < 40 || at.x > Screen.width - 40 || at.y < 40 || at.y > Screen.height - 40) continue;
                    int before = g.currency;
                    p.Do(Play.TapAt(coin.parent_duck.gameObject));
                    int after = g.currency;
                    // The coin tap is accepted and raises currency.
                    Assert.True(after > before);
                    p.Do("wait 1");
                    p.Do(handle);
                    // One second after the coin, the handle tap is dropped and so is the
                    // multiplier press below, so the coin stretches both windows past their plain
                    // 0.3 s and 0.37 s.
                    Assert.Equal(after, g.currency);
                    p.Do("press slot_multiplier1");
                    Assert.False(g.ui_core.multiplier_mode);
                    p.Do("wait 1.7");
                    // By 2.7 s after the coin both are accepted: the fee, read before the pull,
                    // comes off and multiplier mode turns on.
                    int fee = (int)g.calculate_pull_cost();
                    p.Do(handle);
                    Assert.Equal(after - fee, g.currency);
                    p.Do("press slot_multiplier1");
                    Assert.True(g.ui_core.multiplier_mode);
                    return;
                }
            }
            Assert.Fail("no coin duck came on screen with the reels stopped in 30 pulls");
        }
    }
}
