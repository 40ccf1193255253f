/*
 * Drives the whole game through Play sessions. Each test sends text commands such as wait, press,
 * tap and quit, and most commands return the screen as text lines like "label path/name: text".
 * The tests check those lines along with the log, component fields and saved data. Many tests
 * dispose a session and call Restart on the same data folder to see what carries over to the next
 * start. Presses are spaced by waits because a press inside the game's input wait is dropped.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game's other jobs, from the start, through its input paths.</summary>
public class JobTests
{
    /// <summary>
    /// Looks up the object by name and turns its world position into a main-camera screen point.
    /// TapAt formats the point with the invariant culture, so the tap command always gets a '.'
    /// decimal point.
    /// </summary>
    static string Tap(string name) { return Play.TapAt(GameObject.Find(name)); }

    [Fact]
    public void winnings_past_a_threshold_raise_the_level_run_its_event_and_keep_the_unlock()
    {
        Play p = new Play().Playing();
        // The value is raised directly instead of being won on the reels, and the next frames
        // react to it. The test expects 501 to reach level 2 and flag the multiplier slot and sign
        // as NEW.
        Play.director.lifetime_currency += 501;
        string screen = p.Do("wait 0.1");
        Assert.Contains("label Panel_Gameplay/l_level: LEVEL 2", screen);
        Assert.Contains("label slot_multiplier1/new_label: NEW", screen);
        Assert.Contains("label mb_multiplier_sign/l_new: NEW", screen);

        // With the earlier 501, lifetime winnings are now 801 higher, which the test expects to
        // reach level 3 and unlock symbol 4 with its casino_4 texture.
        Play.director.lifetime_currency += 300;
        p.Do("wait 0.1");
        Assert.Equal("LEVEL 3", Play.label("l_level"));
        Assert.Contains(4, Play.Get<data_core>("core").get_unlocked_symbols());
        Assert.Equal("casino_4", GameObject.Find("symbol_unlock").transform.Find("symbol").GetComponent<Renderer>().material.GetTexture("_MainTex").name);
        // Dispose fails the test if the host recorded any exception, then quits. The data folder
        // is kept, so Restart can read what was saved.
        p.Dispose();

        using (Play again = p.Restart().Playing())
        {
            Assert.Equal("LEVEL 3", Play.label("l_level"));
            Assert.Contains(4, Play.Get<data_core>("core").get_unlocked_symbols());
            // A win past the level cap still gains the next level.
            Play.director.lifetime_currency = level_script.get_leveling_script()[80] + 1;
            again.Do("wait 0.1");
            Assert.Equal("LEVEL 4", Play.label("l_level"));
        }
    }

    [Fact]
    public void the_multiplier_menu_sets_an_unlocked_multiplier_shakes_a_locked_one_and_keeps_the_choice()
    {
        Play p = new Play().Playing();
        Play.director.lifetime_currency += 501;
        p.Do("wait 0.5");
        // Tapping the sign opens the multiplier menu, and the level-locked third entry shows its
        // level instead of a factor.
        string menu = p.Do(Tap("mb_multiplier_sign"));
        Assert.Contains("label m_0/label: x1", menu);
        Assert.Contains("label m_1/label: x2", menu);
        Assert.Contains("label m_2/label: lvl4", menu);
        p.Do("wait 0.5");
        p.Do("press m_2");
        // A locked entry only gets an iTween shake on its lock, and the menu stays open in
        // multiplier mode.
        Assert.NotNull(GameObject.Find("m_2").transform.Find("lock").GetComponent<iTween>());
        Assert.True(Play.Get<ui>("core").multiplier_mode);
        p.Do("wait 0.5");
        string screen = p.Do("press m_1");
        Assert.Contains("label slot_multiplier1/label: x2", screen);
        Assert.Contains("label mb_multiplier_sign/m_label: x2", screen);
        // Choosing x2 updates the slot, the sign and the pull fee together.
        Assert.Contains("label Panel_Gameplay/l_pull_fee: 52", screen);
        p.Do("wait 0.5");
        p.Do("press slot_multiplier2");
        p.Do("wait 0.5");
        // Reopening the menu and backing out leaves the x2 fee unchanged.
        Assert.Contains("label Panel_Gameplay/l_pull_fee: 52", p.Do("press b_back"));
        p.Dispose();

        // Without Playing, the title after 1 s already shows the saved x2 before play is pressed.
        using (Play again = p.Restart())
        {
            string start = again.Do("wait 1");
            Assert.Contains("label mb_multiplier_sign/m_label: x2", start);
            screen = again.Do("press Sprite_play");
            Assert.Contains("label slot_multiplier1/label: x2", screen);
            Assert.Contains("label Panel_Gameplay/l_pull_fee: 52", screen);
        }
    }

    [Fact]
    public void the_payouts_menu_shows_the_payout_rows_and_icons_and_returns_to_the_multipliers()
    {
        using (Play p = new Play().Playing())
        {
            p.Do("press slot_multiplier1");
            p.Do("wait 0.5");
            string screen = p.Do("press b_payouts");
            // Each payout row is checked by its total.
            foreach (string row in new[] { "payout_0/l_total: = 15", "payout_1/l_total: = 30", "payout_2/l_total: = 60", "payout_3/l_total: = 80" })
                Assert.Contains(row, screen);
            Assert.Contains("label button_symbol_source(Clone)/label: lvl3", screen);
            Assert.Contains("label button_special_source(Clone)/label: lvl20", screen);
            // While the payouts show, the multiplier rows are hidden. A second press of b_payouts
            // switches back to them.
            Assert.DoesNotContain("m_0/label", screen);
            p.Do("wait 0.5");
            screen = p.Do("press b_payouts");
            Assert.Contains("label m_0/label: x1", screen);
            Assert.DoesNotContain("l_total", screen);

            // Back from the payouts, then the menu again: one press shows the payouts.
            p.Do("wait 0.5");
            p.Do("press b_payouts");
            p.Do("wait 0.5");
            p.Do("press b_back");
            p.Do("wait 0.5");
            p.Do("press slot_multiplier1");
            p.Do("wait 0.5");
            Assert.Contains("payout_0/l_total: = 15", p.Do("press b_payouts"));
        }
    }

    [Fact]
    public void purchases_are_never_paid_and_a_recorded_purchase_unlocks_what_it_names()
    {
        using (Play p = new Play().Playing())
        {
            // None of these purchases completes, so the log shows a failure for each, the balance
            // stays 1000 and slot 3 stays locked.
            foreach (string button in new[] { "b_unlock", "b_multiplier_unlock", "button_slot_3" })
            {
                p.Do("press " + button);
                p.Do("wait 0.5");
            }
            Assert.Contains("Purchase failed: com.ducc.coin_refill_1", p.log.ToString());
            Assert.Contains("Purchase failed: com.ducc.multiplier_unlock", p.log.ToString());
            Assert.Contains("Purchase failed: com.ducc.slot3_unlock", p.log.ToString());
            Assert.Equal(1000, Play.director.currency);
            Assert.True(Play.director.slots[2].is_locked());
            // Drops the first two words ("label" and the object path) and the empty words, so the
            // check ignores how the label text is spaced.
            Assert.Equal("ATTEMPTING RESTORE...", string.Join(" ", p.Do("press b_restore").Split('\n').First(l => l.Contains("l_restore")).Split(' ').Skip(2).Where(w => w.Length > 0)));
            Assert.Contains("label Panel_Gameplay/l_restore: RESTORE COMPLETED!", p.Do("wait 0.1"));

            // Completes the purchase as the store would: a refill adds 20000 (1000 to 21000) and
            // also removes the banner ad.
            Unibiller.CompletePurchaseForTest("com.ducc.coin_refill_1");
            Assert.Equal(21000, Play.director.currency);
            Assert.Contains("label b_unlock/l_unlock: UNLIMITED", p.Do("wait 0.1"));
            Assert.Contains("RemoveAd", p.log.ToString());
            // Unlimited refills adds 100000 (21000 to 121000). After that, pressing b_unlock adds
            // 20000 at no cost (to 141000).
            Unibiller.CompletePurchaseForTest("com.ducc.unlimited_refills");
            Assert.Equal(121000, Play.director.currency);
            Assert.Contains("label b_unlock/l_unlock_description: UNLOCKED", p.Do("wait 0.5"));
            p.Do("press b_unlock");
            Assert.Equal(141000, Play.director.currency);

            // The slot 3 unlock adds 15000 (141000 to 156000) and unlocks slot 3 at once. The 5 s
            // wait lets its lock slide down out of view.
            Unibiller.CompletePurchaseForTest("com.ducc.slot3_unlock");
            Assert.False(Play.director.slots[2].is_locked());
            Assert.Equal(156000, Play.director.currency);
            p.Do("wait 5");
            Assert.True(GameObject.Find("slot3").transform.Find("lock").localPosition.y < -70f);
            // With three slots open, the pull fee is checked against this sum.
            Assert.Equal(39 + 25 * 13, int.Parse(Play.label("l_pull_fee")));

            Unibiller.CompletePurchaseForTest("com.ducc.multiplier_unlock");
            p.Do("wait 0.5");
            Assert.Contains("label m_5/label: x6", p.Do("press slot_multiplier1"));

            // Restored after the saved unlocks are lost, as on a new install.
            Play.Get<data_core>("core").clear_data();
            p.Do("wait 0.5");
            p.Do("press b_back");
            p.Do("wait 0.5");
            p.Do("press b_restore");
            p.Do("wait 0.1");
            // Restore brings back the multiplier and slot unlocks but not the consumed coin
            // refill.
            Assert.True(Play.Get<data_core>("core").is_unlockable_unlocked(unlockables.global_multiplier_unlock));
            Assert.True(Play.Get<data_core>("core").is_unlockable_unlocked(unlockables.slot_3));
            Assert.False(Play.Get<data_core>("core").is_unlockable_unlocked(unlockables.coin_refill_1));
        }
    }

    [Fact]
    public void the_chosen_symbol_set_is_saved_and_put_on_the_reels_on_play()
    {
        // No Playing here, because the options are reached from the title screen.
        Play p = new Play();
        p.Do("wait 1");
        string screen = p.Do("press b_options");
        Assert.Contains("label b_symbol_set_2/l_symbol_set_2: DUCKS", screen);
        // The set's button previews it with three cloned symbols.
        Assert.Equal(3, GameObject.Find("b_symbol_set_2").transform.Cast<Transform>().Count(t => t.name.StartsWith("symbol_set_clone_")));
        p.Do("wait 0.5");
        p.Do("press b_symbol_set_2");
        Assert.True(GameObject.Find("b_symbol_set_2").GetComponent<ngui_button_send_message>().toggle_on);
        p.Do("wait 0.5");
        // Starting play with the duck set chosen fills the reels, and later the payout rows, with
        // duck textures.
        screen = p.Do("press Sprite_start_button");
        Assert.Contains("reels slot1: duck_0 duck_0 duck_0", screen);
        p.Do("wait 0.5");
        Assert.Equal("duck_0", GameObject.Find("payout_0").GetComponent<payout>().symbols[0].renderer.material.GetTexture("_MainTex").name);
        p.Dispose();

        // The restart reads the saved set and shows the same reels.
        using (Play again = p.Restart().Playing())
            Assert.Contains("reels slot1: duck_0 duck_0 duck_0", again.host.Screen());
    }

    [Fact]
    public void quitting_saves_the_balance_and_lifetime_winnings_for_the_next_start()
    {
        Play p = new Play().Playing();
        // Tapping the handle pulls it, and 4 s lets the spin settle before the balance is read.
        p.Do(Tap("handle"));
        p.Do("wait 4");
        int balance = Play.director.currency, lifetime = Play.director.lifetime_currency;
        // Quit returns no screen, and the balance and lifetime winnings read here must come back
        // on the next start.
        Assert.Null(p.Do("quit"));
        p.Dispose();

        using (Play again = p.Restart().Playing())
        {
            Assert.Equal(balance.ToString(), Play.label("l_balance"));
            Assert.Equal(lifetime, Play.director.lifetime_currency);
        }
    }

    [Fact]
    public void on_a_device_play_places_a_banner_refreshes_it_every_45_s_and_a_purchase_removes_it()
    {
        using (Play p = new Play().Playing())
        {
            // Entering play places one banner, and the log records the call.
            Assert.Contains("java: com.amazon.ad_handler.ad_handler.generate_ad()", p.log.ToString());
            p.Do("wait 40");
            // No refresh happens by 40 s, and one happens by 46 s.
            Assert.DoesNotContain("LoadAd", p.log.ToString());
            p.Do("wait 6");
            Assert.Contains("java: com.amazon.ad_handler.ad_handler.LoadAd()", p.log.ToString());
            Unibiller.CompletePurchaseForTest("com.ducc.coin_refill_1");
            Assert.Contains("java: com.amazon.ad_handler.ad_handler.RemoveAd()", p.log.ToString());
            // After the refill purchase removes the ad, another 46 s passes without a second
            // LoadAd, so the refresh stops too.
            p.Do("wait 46");
            Assert.Single(p.log.ToString().Split('\n'), l => l.Contains("LoadAd"));
        }
        // In editor mode no java calls are logged at all.
        using (Play p = new Play(editor: true).Playing())
            Assert.DoesNotContain("java:", p.log.ToString());
    }

    /// <summary>A tap on the debug console's square button in its right or left column, row k.</summary>
    static string Click(Play p, bool right, int k)
    {
        // Buttons are squares a tenth of the screen width wide, with 20 px gaps, laid out from the
        // top. For a width of 540, n is 54, so the right column's centre x is 540 - 74 + 27 = 493
        // and row k's centre is 67 + 74k px from the top.
        float n = Screen.width * 0.1f;
        float x = (right ? Screen.width - (n + 20f) : n + 20f) + n / 2, y = 40f + (n + 20f) * k + n / 2;
        // The tap command measures y from the bottom, so the top-based y is flipped.
        p.Do("tap " + x + " " + (Screen.height - y));
        return p.Do("wait 0.05");
    }

    [Fact]
    public void the_debug_console_shows_its_readout_and_each_button_works()
    {
        Play p = new Play(debug_console: true);
        string screen = p.Do("wait 0.5");
        Assert.Contains("gui label: duck\n", screen);
        Assert.Contains("gui label: google\n", screen);
        Assert.Contains("gui label: f 30.00\n", screen);
        // The console starts closed. This raw tap opens it, which shows the hide button and the
        // log label.
        Assert.DoesNotContain("gui button: clear", screen);

        p.Do("tap 486 69");
        screen = p.Do("wait 0.05");
        Assert.Contains("gui button: hide", screen);
        Assert.Contains(Host.GuiDrawn, l => l.StartsWith("label: log:") && l.Contains("first load"));
        // Right column, row 0 clears the drawn log.
        Click(p, true, 0);
        Assert.DoesNotContain(Host.GuiDrawn, l => l.Contains("first load"));

        Unibiller.CompletePurchaseForTest("com.ducc.slot3_unlock");
        // Right row 3 logs purchase counts, and right row 2 resets them to 0.
        Click(p, true, 3);
        Assert.Contains("com.ducc.slot3_unlock : 1", p.log.ToString());
        Click(p, true, 2);
        Assert.Equal(0, Unibiller.GetPurchaseCount("com.ducc.slot3_unlock"));

        // Left rows 3, 4 and 2 set the screen width to 270, 202 and 540.
        Click(p, false, 3);
        Assert.Equal(270, Screen.width);
        Click(p, false, 4);
        Assert.Equal(202, Screen.width);
        Click(p, false, 2);
        Assert.Equal(540, Screen.width);

        Play.director.lifetime_currency += 501;
        Play.director.currency = 1300;
        p.Do("wait 0.1");
        Assert.Equal("LEVEL 2", Play.label("l_level"));
        // Right row 4 ends the session like quit. The next start is back at level 1 with 1000
        // coins and slot 3 locked, so the saved progress was wiped.
        Assert.Null(Click(p, true, 4));
        p.Dispose();
        using (Play again = p.Restart().Playing())
        {
            Assert.False(Play.Get<data_core>("core").is_unlockable_unlocked(unlockables.slot_3));
            Assert.Equal("LEVEL 1", Play.label("l_level"));
            Assert.Equal("1000", Play.label("l_balance"));
        }
    }

    [Fact]
    public void the_play_bot_plays_refills_shoots_and_prints_its_record_on_quit()
    {
        using (Play p = new Play(editor: true, debug_play: true))
        {
            // The bot leaves the title screen by itself within 3 s.
            p.Do("wait 3");
            Assert.Equal(game_director.state.playing, Play.director.current_state);
            p.Do("wait 30");
            // Pulled by the bot: the balance alone may net back to 1000.
            Assert.Contains("spun slot 1", p.log.ToString());
            Play.director.lifetime_currency += 501;
            // Short of coins, the bot buys a refill; a press within the game's input wait is dropped,
            // so it may take a few tries.
            for (int second = 0; second < 20 && !p.log.ToString().Contains("Purchase failed: com.ducc.coin_refill_1"); second++)
            {
                // The balance is forced low every second, for up to 20 s, until a refill attempt
                // is logged.
                Play.director.currency = 5;
                p.Do("wait 1");
            }
            // The bot's level entry carries a timestamp starting at 00: minutes.
            Assert.Contains("__level " + Play.director.gameplay_level + " at 00:", p.log.ToString());
            Assert.Contains("__purchasing refill 0 at", p.log.ToString());
            Assert.Contains("Purchase failed: com.ducc.coin_refill_1", p.log.ToString());
            p.Do("quit");
            Assert.Contains("------- play record --------", p.log.ToString());
            // The bot's record, printed on quit, must include at least one coin shot.
            Assert.True(GameObject.Find("assistant_director").GetComponent<d_assistant_director>().log_coins_shot > 0);
        }
    }
}
