/*
 * Runs the game from a fresh Play session and checks what a player sees at the start, on the play
 * button, on a pull, on a refused pull and when shooting the coin duck. Play.Do sends a text
 * command and returns a text dump of the screen, with lines such as "label path: text" and "reels
 * slotN: ...", which the tests search. Game state is read from Play.director and from objects
 * found by name. Each test opens its own session in a using block.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game from the start, through the start's own commands.</summary>
public class StartTests
{
    [Fact]
    public void a_first_start_shows_the_title_grants_1000_coins_and_sets_up_the_game()
    {
        using (Play p = new Play())
        {
            string screen = p.Do("wait 1");
            // A first start shows the PLAY label and no balance yet, with the 1000 coins already
            // granted.
            Assert.Contains("label Sprite_play/l_play: PLAY", screen);
            Assert.DoesNotContain("l_balance", screen);
            Assert.Equal(1000, Play.director.currency);
            Assert.Equal("LEVEL 1", Play.label("l_level"));
            // Counts taken after start pin the setup: three reels per slot, 9 children under
            // duck_emitter and 14 splines, plus a cloned multiplier sign showing x5 beside the
            // original x1.
            Assert.All(Play.director.slots, s => Assert.Equal(3, s.cylinders.Length));
            Assert.Equal(9, GameObject.Find("duck_emitter").transform.childCount);
            Assert.Equal(14, GameObject.Find("Scene_Splines").transform.childCount);
            Assert.Contains("label mb_multiplier_sign/m_label: x1", screen);
            Assert.Contains("label mb_multiplier_sign(Clone)/m_label: x5", screen);
            Assert.Equal(4, GameObject.Find("payout_menu_ui").transform.childCount);
            Assert.Equal(3, GameObject.Find("symbol_unlocks_ui").transform.childCount);
        }
    }

    [Fact]
    public void play_opens_two_slots_shows_the_pull_fee_and_tries_a_restore()
    {
        using (Play p = new Play())
        {
            p.Do("wait 1");
            string screen = p.Do("press Sprite_play");
            // Play hides the title label, shows the balance and a pull fee of 39, leaves slot 3
            // locked and shows casino_0 on each of slot 1's reels.
            Assert.DoesNotContain("l_play", screen);
            Assert.Contains("label Panel_Gameplay/l_balance: 1000", screen);
            Assert.Contains("label Panel_Gameplay/l_pull_fee: 39", screen);
            Assert.Contains("reels slot3 (locked)", screen);
            Assert.Contains("reels slot1: casino_0 casino_0 casino_0", screen);
            // The restore message moves from attempting to completed within one 0.1 s wait.
            Assert.Contains("label Panel_Gameplay/l_restore: ATTEMPTING RESTORE...", screen);
            Assert.Contains("label Panel_Gameplay/l_restore: RESTORE COMPLETED!", p.Do("wait 0.1"));
            Assert.False(Play.director.slots[1].is_locked());
        }
    }

    [Fact]
    public void a_pull_takes_the_fee_rolls_the_reels_left_to_right_and_pays()
    {
        using (Play p = new Play().Playing())
        {
            slot s1 = Play.director.slots[0];
            string screen = p.Do(Play.TapAt(GameObject.Find("handle")));
            // The fee comes off as the reels start: 1000 - 39 = 961.
            Assert.Equal(961, Play.director.currency);
            Assert.Contains("reels slot1: rolling rolling rolling", screen);
            Assert.Contains("handle_pull1", Play.Get<audio_core>("core").audio_sources[0].played);
            p.Do("wait 1.2");
            // After 1.2 s the first reel has stopped while the third still rolls, so reels stop
            // left to right; the handle is still off its rest angle.
            Assert.True(s1.cylinders[0].rolling_complete && !s1.cylinders[2].rolling_complete);
            Assert.NotEqual(0f, GameObject.Find("handle").transform.localEulerAngles.x);

            // Pull until a slot pays: "+N" over it, N coins, coins thrown and its reels tinted.
            for (int pull = 0; pull < 20; pull++)
            {
                int before = Play.director.currency;
                p.Do("wait 3");
                slot won = Play.director.slots.FirstOrDefault(s => s.payout_label.text.StartsWith("+"));
                if (won != null)
                {
                    // The label shows the payout value times the slot's multiplier, cut to an int:
                    // a result worth 90 at multiplier 2 reads +180.
                    int pay = (int)(payout_dictionary.payout(won.result).payout_value * won.multiplier);
                    Assert.Equal("+" + pay, won.payout_label.text);
                    Assert.Contains(won.emitter.coins, c => c.used);
                    // The first reel listed for the payout is tinted away from white.
                    int reel = payout_dictionary.payout(won.result).slots_related_to_payout[0];
                    Assert.NotEqual(Color.white, won.cylinders[reel].mesh.renderer.material.GetColor("_Color"));
                    return;
                }
                p.Do(Play.TapAt(GameObject.Find("handle")));
            }
            Assert.Fail("no pull paid in 20 pulls");
        }
    }

    [Fact]
    public void with_too_few_coins_the_coin_icons_pulse_and_nothing_spins()
    {
        using (Play p = new Play().Playing())
        {
            // 20 coins is below the 39 fee, so the pull is refused: the reels keep their start
            // faces, no coins are taken, the refill icon is scaled above 34 and the balance icon's
            // tween runs.
            Play.director.currency = 20;
            string screen = p.Do(Play.TapAt(GameObject.Find("handle")));
            Assert.Contains("reels slot1: casino_0 casino_0 casino_0", screen);
            Assert.Equal(20, Play.director.currency);
            Assert.True(GameObject.Find("coin_icon_refill").transform.localScale.x > 34f);
            Assert.True(Play.Get<simple_tween>("coin_icon_balance").on);
        }
    }

    [Fact]
    public void ducks_fly_on_each_pull_and_a_tap_shoots_the_coin_duck_for_its_bonus()
    {
        using (Play p = new Play().Playing())
        {
            duck_coin coin = Play.Get<duck_coin>("touch_duck_coin_source");
            duck[] ducks = GameObject.Find("duck_emitter").GetComponentsInChildren<duck>();
            // Each pull must set at least one duck flying; while any duck flies, the test polls
            // every 0.1 s and taps the coin duck once it is 40 px inside the screen's sides.
            for (int pull = 0; pull < 20; pull++)
            {
                p.Do(Play.TapAt(GameObject.Find("handle")));
                p.Do("wait 0.1");
                Assert.Contains(ducks, d => d.is_flying());
                while (ducks.Any(d => d.is_flying()))
                {
                    p.Do("wait 0.1");
                    if (coin.parent_duck == null || !coin.parent_duck.is_flying()) continue;
                    Vector3 at = Camera.main.WorldToScreenPoint(coin.parent_duck.transform.position);
                    if (at.x < 40 || at.x > Screen.width - 40) continue;
                    int before = Play.director.currency;
                    string screen = p.Do(Play.TapAt(coin.parent_duck.gameObject));
                    // The tap shows BONUS with the coin's value and adds exactly that value, which
                    // must be 25, 50 or 75.
                    Assert.Contains("label touch_duck_coin_source/bonus_label: BONUS " + coin.coin_value, screen);
                    Assert.Equal(before + coin.coin_value, Play.director.currency);
                    Assert.Contains(coin.coin_value, new[] { 25, 50, 75 });
                    return;
                }
            }
            Assert.Fail("no coin duck came on screen in 20 pulls");
        }
    }
}
