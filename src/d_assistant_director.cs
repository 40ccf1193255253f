/*
 * Runs the scene side of a duck-themed slot game. Awake hooks static events from game_director,
 * slot, touch_handler and coin_emitter, and setup then builds most scene objects once the director
 * reports setup complete. A handle pull starts a staggered per-slot sequence: it sends ducks,
 * picks a coin group and value for one coin duck, and opens the slot boxes. Shooting a duck that
 * carries a coin refills the director by that coin's value, and payouts tint the winning cylinders
 * until the next pull clears them. The director field stays null until setup runs, so every
 * handler that reads it needs memo_setup_complete to have fired first. Static helpers at the end
 * supply fixed tables for coin values, unlock levels, level events and symbol values.
 */
using UnityEngine;
using System.Collections;

public class d_assistant_director : MonoBehaviour
{
	/// <summary>
	/// Cached from the memo_setup_complete callback; most methods here dereference it without a
	/// null check.
	/// </summary>
	private game_director director;
	
	/// <summary>
	/// Duck spawner; when_ducks_fly reads and sets up its coin on every handle pull.
	/// </summary>
	public  duck_emitter ducks;
	public GameObject gun;
    public ParticleSystem gun_particle;
    /// <summary>
    /// Replaced in ui_payout_screen_setup_specials with one button per grid cell; setup then
    /// indexes entries 0 to 2.
    /// </summary>
    public multiplier_button[] special_icons;
    /// <summary>
    /// One sign per slot, filled by clone_along_other_slots; entry 0 is the scene original and
    /// entries 1 and up are its clones.
    /// </summary>
    public GameObject[] multiplier_signs;

    /// <summary>
    /// A clone of the touch coin, created in Start and used only for the special-unlock animation
    /// and value display.
    /// </summary>
    public duck_coin special_unlock_coin;

    public multi_tinter multiTinter;

    public sfx_random duck_sfx_random;


    /// <summary>
    /// Counts each touch on a duck clone that had a coin at the moment of the touch.
    /// </summary>
    public int log_coins_shot;

    /// <summary>
    /// Parallel to multiplier_signs. It holds each sign's "l_new" label, which marks an unseen
    /// multiplier unlock.
    /// </summary>
    public UILabel[] gameplay_new_multiplier_label;

    /// <summary>
    /// Rotation sine on slot 0. setup adds it disabled, and start_slot_sine enables it when the
    /// title screen closes.
    /// </summary>
    public sine_wave_test slot_sine;
    /// <summary>
    /// While this stays true, Start hides the multiplier unlock button and resizes the multiplier
    /// frame.
    /// </summary>
    bool hide_multiplier_symbol_coin_unlock_button = true;

	void Awake()
	{
		// These subscriptions sit in Awake so they are in place before game_director raises
		// memo_setup_complete; setup is what assigns director.
		game_director.memo_setup_complete += setup;
		game_director.memo_handle_pulled += call_used;

		touch_handler.touchable_touched += touchable;

		game_director.memo_payout_menu_show += payout_menu_shown;
		game_director.memo_payout_menu_update += payout_menu_update;

		game_director.memo_special_unlocked += handle_special_unlock;
		game_director.memo_symbol_unlocked += handle_symbol_unlock;
		game_director.memo_multiplier_set += handle_multiplier_set;
		game_director.memo_title_enter += title_enter;
		game_director.memo_title_exit += title_exit;
		game_director.memo_slot3_unlocked += handle_slot3_unlock;
		game_director.memo_global_multiplier_symbol_unlock += handle_global_multiplier_symbol_unlock;
        coin_emitter.emitter_starting += coin_emmitter_started;
        
        slot.memo_payout += handle_payout;
        game_director.memo_new_slot_multiplier_addition += multiplier_slot_sign_new_unlock;
        game_director.memo_multiplier_menu_show += multiplier_menu_show;

        game_director.memo_open_menu += handle_menu_open;
        game_director.memo_menu_choice += handle_menu_choice;
    }
    void Start()
    {
        // Clones the scene's touch duck coin so the special-unlock display has its own instance,
        // with sparks and shine turned off.
        GameObject coin_2 = Instantiate( GameObject.Find("touch_duck_coin_source") ) as GameObject;
        special_unlock_coin = coin_2.GetComponent<duck_coin>();
        special_unlock_coin.name = "special_unlock_coin";
        special_unlock_coin.sparks_off();
        special_unlock_coin.shine_off();

        if (hide_multiplier_symbol_coin_unlock_button)
        {
            ui.show_ui_element("b_multiplier_unlock", false);
            // Sets the frame's local y scale to a fixed 634.7; it runs only when the unlock button
            // is hidden.
            soup_engine.set_y_scale_local(634.7f , GameObject.Find("multiplier_frame") );
        }
    }
	void Update()
	{
	} 

	void setup(game_director d)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("ok! i'm awake"); 
		}
		// Everything below reads director, so it has to be assigned before any other step.
		director = d; 

        // On screens that aspect_helper does not report as tall, the background is stretched to
        // 1.26 on x only.
        if (!aspect_helper.is_tall_screen())
        {
            GameObject.Find("Background_Container").transform.localScale = new Vector3(1.26f, 1.0f, 1.0f);
        }


        // Box clones are parented to the money slots of slots 1 and 2, so director.slots must hold
        // at least three entries.
        set_up_slot_boxes();
        //size the slots. 
        adjust_slots(d.slots);

		ducks.init(); 

		// Creates the three special icons. It must run before the lines below that index
		// special_icons[0] to [2].
		ui_payout_screen_setup_specials(GameObject.Find("button_special_source"), 250, 50, -277);
        setup_multiplier_slot_signs();

        // Each icon shows the middle value of its coin group: 50, 500 and 5000 from
        // get_core_coin_values.
        special_icons[0].transform.Find("ui_duck_coin").GetComponent<duck_coin>().coin_display.display(get_core_coin_values()[0]);
        special_icons[1].transform.Find("ui_duck_coin").GetComponent<duck_coin>().coin_display.display(get_core_coin_values()[1]);
        special_icons[2].transform.Find("ui_duck_coin").GetComponent<duck_coin>().coin_display.display(get_core_coin_values()[2]);
        
		reset_all_cylinder_colors();

        // With slot 3 unlocked, the lock model is moved out of view. Otherwise a coroutine keeps
        // shaking the lock until the unlock is saved.
        if (director.dataCore.is_unlockable_unlocked( unlockables.slot_3 ))
        {
            slot3_remove_lock();
        }
        else
        {
            StartCoroutine( lock_animation() );
        }

        // The source particle system is cloned under the emitters of slots 0 and 2. Each clone
        // keeps the source's local position and replaces that emitter's particleSystem reference.
        GameObject part = GameObject.Find("_Coin_Particle_Source");
        Vector3 coin_par_pos = part.transform.localPosition;

        GameObject coin_par_left = Instantiate( part ) as GameObject ;
        coin_par_left.transform.parent = director.slots[0].emitter.gameObject.transform;
        coin_par_left.transform.localPosition = coin_par_pos;
        director.slots[0].emitter.particleSystem = coin_par_left.GetComponent<ParticleSystem>();
        
        GameObject coin_par_right = Instantiate( part ) as GameObject ;
        coin_par_right.transform.parent = director.slots[2].emitter.gameObject.transform;
        coin_par_right.transform.localPosition = coin_par_pos;
        director.slots[2].emitter.particleSystem = coin_par_right.GetComponent<ParticleSystem>();
        
        // Adds the slot 0 sine disabled; title_exit turns it on through start_slot_sine.
        slot_sine = soup_engine.add_sine_wave( director.slots[0].gameObject , sine_wave_test.sine_type.rotation, sine_wave_test.sine_axis.y, 12, 0.5f);
        slot_sine.enabled = false;
    }


    public void title_enter()
    {
        // Mutes the random duck sounds and moves the background and grass to their title-screen
        // positions while the title scene is visible.
        duck_sfx_random.mute = true;
        GameObject.Find("Background_Container").transform.localPosition = new Vector3(-23.51f, -4.53f, 0 );
        GameObject.Find("grass_container").transform.localPosition = new Vector3(0, -30, 0 );
        GameObject.Find("title_scene").SetActive(true);
        title_intro_animation();
    }
    
    public void title_exit()
    {
        // Loads the saved symbol set into the shared library before recreate_payout_menu, so
        // anything that method reads from the library already sees the chosen set.
        close_options_menu();
        //loads all symbols
        reinit_symbol_set();
        director.ui_core.recreate_payout_menu();
        // A zero delay still waits one WaitForSeconds yield before the slot sine is enabled.
        StartCoroutine( start_slot_sine(0) );

        duck_sfx_random.mute = false;
        GameObject.Find("Background_Container").transform.localPosition = new Vector3(0, -2.06f, 0 );
        GameObject.Find("grass_container").transform.localPosition = Vector3.zero;
        GameObject.Find("title_scene").SetActive(false);
    }

    public void handle_menu_open(int id)
    {
        // Only menu id 15 opens the options panel; every other id is ignored here.
        if (id == 15)
        {
            open_options_menu();
        }
    }

    public void handle_menu_choice(int id)
    {
        Debug.Log("menu choice: " + id);
        // Ids 101 and 102 map to saved symbol sets 0 and 1. For example, 102 - 101 gives set 1,
        // which get_symbol_set resolves to the duck library.
        if ( (id == 101) || (id == 102) )
        {
            int set = id - 101;
            director.dataCore.save_symbol_set(set);
            update_options_display();
        }
    }

    /// <summary>
    /// Button 1 previews the casino library and button 2 the duck library, each with symbols 0, 1
    /// and 2. This matches set ids 0 and 1 in get_symbol_set.
    /// </summary>
    public void open_options_menu()
    {
        ui.show_ui_element("Panel_Title", false);
        ui.show_ui_element("Panel_Options", true);

        GameObject display_source = GameObject.Find("symbolset_source");

        symbol_library s1 = GameObject.Find("symbol_set_casino").GetComponent<symbol_library>();
        int[] set = new int[] { 0, 1, 2 };

        ui.create_symbol_set_display( GameObject.Find("b_symbol_set_1"), display_source, set, s1 );

        symbol_library s2 = GameObject.Find("symbol_set_duck").GetComponent<symbol_library>();
        int[] set2 = new int[] { 0, 1, 2 };

        ui.create_symbol_set_display( GameObject.Find("b_symbol_set_2"), display_source, set2, s2 );

        update_options_display();

    }

    public void update_options_display()
    {
        // Saved set 0 lights button 1 and set 1 lights button 2. Any other value lights neither,
        // and sy stays 0, so the selection marker lands at y 20.
        int saved_set = director.dataCore.get_saved_symbol_set();
        bool set1_toggle = false;
        bool set2_toggle = false;
        float sy = 0;
        if( saved_set == 0)
        {
            set1_toggle = true;
            sy = GameObject.Find("b_symbol_set_1").transform.localPosition.y;
        }   
        if( saved_set == 1)
        {
            set2_toggle = true;
            sy = GameObject.Find("b_symbol_set_2").transform.localPosition.y;
        }
        GameObject.Find("b_symbol_set_1").GetComponent<ngui_button_send_message>().show_toggle_object(set1_toggle);

        GameObject.Find("b_symbol_set_2").GetComponent<ngui_button_send_message>().show_toggle_object(set2_toggle);

        // The marker sits 20 units above the chosen button's local y.
        soup_engine.set_y_position_local( sy + 20, GameObject.Find("selection_m") );
    }

    public void close_options_menu()
    {
        ui.show_ui_element("Panel_Options", false);
    }

    void touchable(GameObject g)
    {
        // Only objects named "touch_duck_clone" react. A touch on a duck without a coin does
        // nothing, not even the gun effect.
        if (g.name == "touch_duck_clone")
        {
            duck duck_clone = g.GetComponent<duck>();

            if (duck_clone.coin != null) //if coin is there
            {
                duck_clone.shot();
                
                // The coin is read again after shot(). The collect sequence runs only if the coin
                // is still attached, while the gun effect and the counter still run.
                if (duck_clone.coin != null) //if coin is there
                {
                    StartCoroutine(show_special_coin( duck_clone.coin ));
                }
                gun_shoots_duck();
                log_coins_shot++;
            }
        }
    }

    /// <summary>
    /// Returns one of three values picked with equal chance, since Random.Range with int bounds
    /// excludes 3. Group 1 gives 300, 500 or 700, and group 2 gives 3000, 5000 or 7500. Any other
    /// group, including 0, falls back to 25, 50 or 75.
    /// </summary>
    public static int get_duck_coin_value(int coin_group)
    {
        int[] values = new int[]{25, 50, 75};
        if (coin_group == 1)
        {
            values = new int[]{300, 500, 700};
        }
        if (coin_group == 2)
        {
            values = new int[]{3000, 5000, 7500};
        }
        
        int pick = UnityEngine.Random.Range(0,3);
        return values[pick];
    }

    /// <summary>
    /// Returns a new array on each call; each entry is the middle value of the matching coin group.
    /// </summary>
    public static int[] get_core_coin_values()
    {
        return new int[]{50, 500, 5000};
    }

    /// <summary>
    /// Returns a coin group from 0 to 2. The global multiplier unlock counts as both specials
    /// unlocked. With only special 1, odds.percent(20) picks group 0 and otherwise group 1. With
    /// special 2, unlocked alone or with special 1, the order of checks is percent(10) for group 0,
    /// then percent(40) for group 1, else group 2. With neither, the result is always 0.
    /// </summary>
    public int pick_duck_coin()
    {
        bool coin2_is_unlocked =  director.dataCore.get_special_unlocked(1);

        if (Debug.isDebugBuild)
        {
            Debug.Log("coin2 is unlocked" +coin2_is_unlocked);
        }
        bool coin3_is_unlocked =  director.dataCore.get_special_unlocked(2);
        if (Debug.isDebugBuild)
        {
            Debug.Log("coin3 is unlocked" +coin3_is_unlocked);
        }
        
        if (director.dataCore.is_unlockable_unlocked( unlockables.global_multiplier_unlock) )
        {
            coin2_is_unlocked = true;
            coin3_is_unlocked = true;
        }
        if (coin2_is_unlocked && !coin3_is_unlocked)
        {
            if (odds.percent(20))
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        if (coin3_is_unlocked)
        {
            if (odds.percent(10))
            {
                return 0;
            }

            if (odds.percent(40))
            {
                return 1;
            }

            return 2;
        }

        return 0;
    }

    public void setup_coin()
    {
        int coin_group = pick_duck_coin();

        // The value is stored on the emitter's shared coin and shown on it before any duck carries
        // it.
        int value = get_duck_coin_value( coin_group );
        ducks.coin.coin_value = value;

        ducks.coin.value_display( value );
        if (Debug.isDebugBuild)
        {
            Debug.Log("setting up coin" + coin_group +" value" + value );
        }
    }

    IEnumerator show_special_coin(duck_coin c)
    {
        // Collects the coin: it detaches the coin from its duck, refills the director by the
        // coin's value, and pads input time. The slot 3 button is hidden during the 2-second
        // display.
        c.touched();

        c.parent_duck = null;
        director.refill( c.coin_value );

        director.pad_input_time(2.2f);

        ui.show_ui_element("button_slot_3", false);

        yield return new WaitForSeconds(2.0f);

        c.hide();
        c.collected_display = false; //clean up

        // The button comes back only if slot 3 is still locked after the wait.
        if (! director.dataCore.is_unlockable_unlocked( unlockables.slot_3) )
        {
            ui.show_ui_element("button_slot_3", true);
        }

    }

    void call_used(interactor call)
    {
        // Nudges the call object on x, plays the call sound and starts the duck sequence. It then
        // clears all payout tints from the last spin.
        iTween.PunchPosition( call.gameObject, iTween.Hash("x", 0.2f, "time", 0.5f) );
        
        sfx_call();
        StartCoroutine (when_ducks_fly());

        reset_all_cylinder_colors();
    }

    void gun_shoots_duck()
    {
        iTween.PunchPosition( gun.gameObject, iTween.Hash("z", 0.6f, "time", 0.6f) );
        sfx_gun();
        gun_particle.Play();
    }
	
	IEnumerator when_ducks_fly()
	{
		// Each slot starts after the previous one by the chain spin timing plus 0.4 seconds. For
		// example, a timing of 1.0 gives starts at 0, 1.4 and 2.8 seconds.
		ducks.refresh_current_spline_lists();

		float delay = app_detail.get_chain_spin_timing() + 0.4f;

		setup_coin();

		// An integer range of 1 to 4 yields 1, 2 or 3, so exactly one of the three ducks_for_slot
		// calls gets true for the coin flag.
		int coin_duck = UnityEngine.Random.Range(1,4);  //between 1 and 3

		ducks.ducks_for_ambiance();
		
		// A coin that is not in use is detached and hidden before a new carrier is picked.
		if ( !ducks.coin.in_use() )
		{
			ducks.coin.detach_and_hide();
		}
		
		ducks.ducks_for_slot(1, coin_duck == 1); 
		slot_box_close( director.slots[0] );
		slot_box_open( director.slots[0], 1f );

		yield return new WaitForSeconds(delay);

		ducks.ducks_for_slot(2, coin_duck == 2); 
		slot_box_close( director.slots[1] );
		slot_box_open( director.slots[1], 1f );

		yield return new WaitForSeconds(delay);

		// Ducks are sent for slot 3 even while it is locked, but its boxes animate only once slot
		// 3 is unlocked.
		ducks.ducks_for_slot(3, coin_duck == 3); 
        if ( director.dataCore.is_unlockable_unlocked( unlockables.slot_3) )
        {
            slot_box_close( director.slots[2] );
            slot_box_open( director.slots[2], 1f);
        }
    }

    public void handle_payout(int slot, payout_details d, slot s)
    {
        // Only paying results tint cylinders. The slot index comes from the first argument, not
        // from the slot object passed in, and the tints stay until reset_all_cylinder_colors runs
        // on the next pull.
        if (d.payout_value > 0)
        {
            //flash slot 
            for (var i = 0; i < d.slots_related_to_payout.Length; i++)
            {
                int cylinder_index = d.slots_related_to_payout[i];
                multiTinter.add_target( director.slots[slot].cylinders[ cylinder_index ].mesh );
            }
        }
    }

    public void reset_all_cylinder_colors()
    {
        // Restores white and clears every target the tinter collected from payouts.
        multiTinter.reset_color_and_clear( Color.white);
    }

    public void cylinders_color_reset(int slot)
    {
        // Sets the three cylinders of one slot to white directly, without going through
        // multiTinter.
        director.slots[slot].cylinders[0].set_color( Color.white);
        director.slots[slot].cylinders[1].set_color( Color.white);
        director.slots[slot].cylinders[2].set_color( Color.white);
    }
    
    public void title_intro_animation()
    {
        // Puts the title at local y 7, then eases it down to y 1.54732 over 2.5 seconds while
        // keeping its x and z.
        GameObject titleWIP3 = GameObject.Find("titleWIP3");

        Vector3 og_pos = titleWIP3.transform.localPosition;
        titleWIP3.transform.localPosition = new Vector3(og_pos.x, 7, og_pos.z );

        iTween.MoveTo( titleWIP3, iTween.Hash("y", 1.54732f, "time", 2.5f, "islocal", true, "space",Space.Self, "easetype", iTween.EaseType.easeOutCubic)   );
    }

    public void sfx_call()
    {
        // Arguments are passed to audioCore.play_sfx as given: channel, clip name and two floats.
        director.audioCore.play_sfx(0, "duck_call_1" , 1f, 1f);
    }

    public void sfx_gun()
    {
        director.audioCore.play_sfx(0, "shotgun_1", 1f, 0.5f);
    }

    public void sfx_coin_start()
    {
        director.audioCore.play_sfx(2, "ding1v2", 1.06f, 0.2f);
    }

    public void sfx_wood()
    {
        director.audioCore.play_sfx(1, "shutting_door_e", 2.0f, 0.5f);
    }

    public void adjust_slots(slot[] slots)
    {       
        // Each slot is expected to have a "slot_guide" child holding cylinder1 and cylinder3.
        for (int i = 0; i < slots.Length; i++)
        {
            GameObject cyl_left = slots[i].transform.Find("slot_guide").transform.Find("cylinder1").gameObject;
            GameObject cyl_right = slots[i].transform.Find("slot_guide").transform.Find("cylinder3").gameObject;

            soup_engine.set_x_position_local(-2.5f ,cyl_left);
            soup_engine.set_x_position_local(2.5f ,cyl_right);
        }
    }

    /// <summary>
    /// Closes the three boxes of a slot. Each is found at slot_guide/cylinderN, so each cylinder
    /// object must carry a slot_box component.
    /// </summary>
    public void slot_box_close(slot s)
    {
        slot_box l = s.transform.Find("slot_guide").transform.Find("cylinder1").GetComponent<slot_box>();
        slot_box m = s.transform.Find("slot_guide").transform.Find("cylinder2").GetComponent<slot_box>();
        slot_box r = s.transform.Find("slot_guide").transform.Find("cylinder3").GetComponent<slot_box>();

        l.animation_close();
        m.animation_close();
        r.animation_close();
    }

    /// <summary>
    /// The boxes open left to right, with values 1.0, 1.4 and 1.8 passed to animation_open.
    /// </summary>
    public void slot_box_open(slot s, float delay)
    {
        slot_box l = s.transform.Find("slot_guide").transform.Find("cylinder1").GetComponent<slot_box>();
        slot_box m = s.transform.Find("slot_guide").transform.Find("cylinder2").GetComponent<slot_box>();
        slot_box r = s.transform.Find("slot_guide").transform.Find("cylinder3").GetComponent<slot_box>();

        l.animation_open(1.0f);
        m.animation_open(1.4f);
        r.animation_open(1.8f);
    }

    public void slot_box_boarded_up(slot s)
    {
        slot_box l = s.transform.Find("slot_guide").transform.Find("cylinder1").GetComponent<slot_box>();
        slot_box m = s.transform.Find("slot_guide").transform.Find("cylinder2").GetComponent<slot_box>();
        slot_box r = s.transform.Find("slot_guide").transform.Find("cylinder3").GetComponent<slot_box>();

        l.animation_boarded_up();
        m.animation_boarded_up();
        r.animation_boarded_up();
    }

    public void ui_payout_screen_setup_specials(GameObject special_source, float w, float h, float y_offset)
    {
        // Lays out three cells in one row. Each icon is a clone of the source, placed at its cell
        // and then moved by y_offset, which is -277 when called from setup.
        Vector3[] grid = ui.create_grid(3, 1, w, h, true); 

        GameObject parent = GameObject.Find("payout_container");
        GameObject source = special_source;
        
        special_icons = new multiplier_button[grid.Length];

        int[] sc = level_script.get_special_unlock_script();

        for (int i = 0; i < grid.Length; i++)
        {
            GameObject g = Instantiate( source ) as GameObject;
            g.transform.parent = parent.transform;
            g.transform.localPosition = grid[i];
            g.transform.localScale = source.transform.localScale;
            Vector3 position = g.transform.localPosition;
            g.transform.localPosition = new Vector3(position.x, position.y + y_offset, position.z);
            multiplier_button md_b = g.GetComponent<multiplier_button>();

            // The label shows "lvl" followed by the level that unlocks special i, as level_script
            // reports it.
            md_b.label.text = "lvl" + level_script.get_special_unlock_level(i);
            special_icons[i] = md_b;
        }
    }

    public void setup_multiplier_slot_signs()
    {
        // Builds one sign per slot, hides each "new" label and tags each sign's button with its
        // 1-based slot number.
        gameplay_new_multiplier_label = new UILabel[ director.slots.Length ];
        multiplier_signs = clone_along_other_slots( GameObject.Find("mb_multiplier_sign") );

        for (int i = 0; i < director.slots.Length; i++)
        {
            gameplay_new_multiplier_label[i] = multiplier_signs[i].transform.Find("l_new").GetComponent<UILabel>();
            gameplay_new_multiplier_label[i].enabled = false;
            multiplier_signs[i].GetComponent<ngui_button_send_message>().extra_value_1 = i + 1;

            // Applies the saved multiplier through handle_multiplier_set, so each sign also plays
            // its flip animation once during setup.
            int saved_multiplier = director.dataCore.get_set_multiplier( (i + 1) );
            handle_multiplier_set(i+1, saved_multiplier );
        }
    }

    public void multiplier_slot_sign_new_unlock(int slot)
    {
        // Slot numbers are 1-based here, so slot 1 uses entry 0.
        gameplay_new_multiplier_label[ slot - 1 ].enabled = true;
        multiplier_set_animation( slot );
    }

    /// <summary>
    /// Entry 0 is the source itself. Each later entry is a clone parented to slot i, with the
    /// source's transform copied onto it after parenting.
    /// </summary>
    public GameObject[] clone_along_other_slots(GameObject source)
    {
        GameObject[] objects = new GameObject[ director.slots.Length ];
        objects[0] = source;
        for (int i = 1; i < director.slots.Length; i++)
        {
            GameObject instance = Instantiate(source) as GameObject;
            objects[i] = instance;
            objects[i].transform.parent = director.slots[i].transform;
            soup_engine.copy_transform(source, instance);
        }

        return objects;
    }

    /// <summary>
    /// Icon i is paired with special i, for specials 0 to 2; the director's ui_core then updates
    /// each icon.
    /// </summary>
    public void update_ui_payout_special_icons()
    {
        int[] l_specials = new int[3] {0,1,2};
        for (int i = 0; i < special_icons.Length; i++)
        {
            director.ui_core.update_special_icon ( l_specials[i], special_icons[i] );
        }
    }

    public void set_special_icon(int special, multiplier_button icon)
    {
        // The condition is checked before the icon is unlocked; an icon that fails it is left as
        // it is.
        if ( director.dataCore.is_unlockable_unlocked(unlockables.global_multiplier_unlock) || 
                director.dataCore.get_special_unlocked(special) )
        {
            // The global unlock opens every special, as pick_duck_coin drops every coin with it.
            icon.locked( false );
            icon.label.text = string.Empty;
        }
    }

    public void payout_menu_shown()
    {
        update_ui_payout_special_icons();    
    }

    /// <summary>
    /// An update rebuilds the special icons the same way the first show does.
    /// </summary>
    public void payout_menu_update()
    {
        payout_menu_shown();
    }

    public void multiplier_menu_show(int slot)
    {
        // Opening a slot's multiplier menu hides that slot's "new" label. Slot is 1-based.
        gameplay_new_multiplier_label[ slot -1 ].enabled = false;
        update_multiplier_buttons_status();
    }

    public void update_multiplier_buttons_status()
    {
        multiplier_button[] multi_b = director.ui_core.multiplier_buttons;
        for (int i = 0; i < multi_b.Length; i++)
        {
            // Unlocked buttons get yellow and orange tints and show extra_sprite3. Locked buttons
            // get white with a half-alpha gray background and hide extra_sprite3.
            if (multi_b[i].unlocked)
            {
                multi_b[i].extra_sprite1.color = soup_engine.color_from_rgb(255, 244, 0, 255);
                multi_b[i].background.color = soup_engine.color_from_rgb( 255, 144, 0, 120);
                multi_b[i].extra_sprite2.color = soup_engine.color_from_rgb( 120, 113, 0, 255);
                multi_b[i].extra_sprite3.enabled =  true;
            }
            else
            {
                multi_b[i].extra_sprite1.color = soup_engine.color_from_rgb(255, 255, 255, 160);
                multi_b[i].background.color = soup_engine.color_from_rgb( 51, 49, 49 , 127);
                multi_b[i].extra_sprite2.color = soup_engine.color_from_rgb( 255, 255, 255, 255);
                multi_b[i].extra_sprite3.enabled =  false;
            }
        }
    }

    public void handle_symbol_unlock(int symbol)
    {
        // Moves the special-unlock coin far below view for any symbol unlock; the symbol id is not
        // used.
        special_unlock_coin.transform.localPosition = new Vector3(0, -9000, 0);
    }

    public void handle_special_unlock(int special)
    {
        // Plays the unlock animation at scale 0.12. Specials 0 to 2 then show 50, 500 or 5000, and
        // higher ids skip the display.
        director.ui_core.special_unlock_anim(special_unlock_coin.gameObject , new Vector3(0.12f, 0.12f, 0.12f) );
        if (special < get_core_coin_values().Length)
        {
            special_unlock_coin.coin_display.display(get_core_coin_values()[special]); 
        }
    }

    public void handle_slot3_unlock()
    {
        StartCoroutine(slot3_unlock_sequence());
    }

    public void handle_global_multiplier_symbol_unlock()
    {
        // Stores specials 1 and 2 as unlocked, so get_special_unlocked returns true for them in
        // pick_duck_coin and set_special_icon.
        director.dataCore.set_special_unlocked(1);
        director.dataCore.set_special_unlocked(2);
    }

    IEnumerator start_slot_sine(float delay)
    {
        yield return new WaitForSeconds (delay);
        slot_sine.enabled = true;
    }

    public void slot3_remove_lock()
    {
        // Hides slot 3's lock by moving it to local y 9000 rather than deactivating it.
        director.slots[2].transform.Find("lock").gameObject.transform.localPosition = new Vector3(0, 9000, 0);
    }

    public void set_up_slot_boxes()
    {
        // The scene box serves slot 0. Clones for slots 1 and 2 are parented to those slots' money
        // slots and copy the source's local position, rotation and scale.
        GameObject box_source = GameObject.Find("d_slot_box");

        GameObject box1 = Instantiate( box_source ) as GameObject;
        box1.transform.parent = director.slots[1].get_money_slot().transform;
        box1.transform.localPosition = box_source.transform.localPosition;
        box1.transform.localRotation = box_source.transform.localRotation;
        box1.transform.localScale = box_source.transform.localScale;

        GameObject box2 = Instantiate( box_source ) as GameObject;
        box2.transform.parent = director.slots[2].get_money_slot().transform;
        box2.transform.localPosition = box_source.transform.localPosition;
        box2.transform.localRotation = box_source.transform.localRotation;
        box2.transform.localScale = box_source.transform.localScale;

        // Each box's lid is re-parented to its slot, so it no longer moves with the box.
        box_source.transform.Find("lid").transform.parent = director.slots[0].transform;
        box1.transform.Find("lid").transform.parent = director.slots[1].transform;
        box2.transform.Find("lid").transform.parent = director.slots[2].transform;
    }

    public void handle_multiplier_set(int slot, int multiplier)
    {
        // Slot is 1-based and multiplier indexes the slot's multiplier script; the label reads "x"
        // plus that entry.
        string multi_set_value = "x" + level_script.get_multiplier_script(slot)[multiplier];

        UILabel label = multiplier_signs[slot - 1].transform.Find("m_label").GetComponent<UILabel>();

        Vector3 label_scale = label.transform.localScale;
        // A four-character label such as "x100" narrows to 0.61 on x, while "x25" is three
        // characters and uses 0.834819. The y and z scales are kept.
        if (multi_set_value.Length > 3)
        {
            //if over x10, labels are too big, shrink them
            label.transform.localScale = new Vector3(0.61f, label_scale.y, label_scale.z);
        }
        else
        {
            label.transform.localScale = new Vector3(0.8348190f, label_scale.y, label_scale.z);
        }
        label.text = multi_set_value;

        multiplier_set_animation(slot);

    }

    public void multiplier_set_animation(int slot)
    {
        // Starts the sign at -120 degrees on local x and bounces it to -180 over one second.
        GameObject g = multiplier_signs[slot - 1];
        g.transform.localEulerAngles = new Vector3(-120, 0, 0);
        iTween.RotateTo(g, iTween.Hash("x", -180f, "time", 1.0f, "islocal", true, "space",Space.Self, "easetype", iTween.EaseType.easeOutBounce) );
    }

    public void coin_emmitter_started(coin_emitter c)
    {
        // Drops the emitter's parent box to local y 0.46 after the app's emitter delay. Any
        // running tween on it is stopped first so the two tweens do not compete.
        GameObject g = c.transform.parent.gameObject;
        float down_pos =  0.46f;
        float emitter_delay = app_detail.get_coin_emitter_delay();

        iTween.Stop(g);
        iTween.MoveTo(g, iTween.Hash("y", down_pos, "islocal", true, "space",Space.Self, "time", 0.3f, "delay", emitter_delay, "easetype", iTween.EaseType.easeInBounce) );

        // The coroutine uses the same delay, so particles and sound start when the drop tween
        // begins.
        StartCoroutine( coin_emmitter_complete(c, emitter_delay ) );
    }
    IEnumerator coin_emmitter_complete(coin_emitter c, float emitter_delay)
    {
        yield return new WaitForSeconds(emitter_delay);

        c.particleSystem.Play();
        sfx_coin_start();

        // Waits for the current emit length plus 1.2 seconds, then stops tweens on the box and
        // moves it back to local y -0.28.
        yield return new WaitForSeconds(c.current_emit_length + 1.2f);
        GameObject box = c.transform.parent.gameObject;

        iTween.Stop(box);
        iTween.MoveTo(box, iTween.Hash("y", -0.28f, "islocal", true, "space",Space.Self) );
    }

    IEnumerator lock_animation()
    {
        // Shakes the lock about every 7 to 15 seconds. The loop checks the saved slot 3 unlock
        // before each shake and ends once it is set.
        while ( ! director.dataCore.is_unlockable_unlocked( unlockables.slot_3) )
        {
            slot3_shake_anim();
            yield return new WaitForSeconds (7 + Random.Range(0f, 8f) );
        }
    }
    
    public void slot3_shake_anim()
    {
        GameObject lock_joint = GameObject.Find("lock3_joint");
        // Stopping first restarts the punch cleanly when a shake from the idle loop is still
        // running.
        iTween.Stop(lock_joint);
        iTween.PunchRotation(lock_joint, iTween.Hash("x", 90f, "time", 2.0f) );
    }

    public void slot_shake(slot s)
    {
        // A quick 45-degree punch around y on a slot; any running tween on it is stopped first.
        iTween.Stop(s.gameObject);
        iTween.PunchRotation(s.gameObject, iTween.Hash("y", 45f, "time", 0.5f) );
    }

    IEnumerator slot3_unlock_sequence()
    {
        // Puts the lock's bottom part at a fixed local pose, then shakes the lock.
        GameObject lock_bottom = GameObject.Find("slot3_lock_bottom");
        lock_bottom.transform.localPosition = new Vector3(-0.4002328f, -1.817819f, -0.966453f);
        lock_bottom.transform.localEulerAngles = new Vector3(0.1232126f, 333.8784f, 358.619f);
        
        slot3_shake_anim();

        GameObject slot3_lock = director.slots[2].transform.Find("lock").gameObject;
        // The lock starts dropping to local y -80 after 2 seconds and takes 1.5 seconds. The boxes
        // start opening at 2.5 seconds, while the lock is still falling.
        iTween.MoveTo(slot3_lock, iTween.Hash("delay", 2.0f, "y", -80f, "islocal", true, "time", 1.5f, "space", Space.Self, "easetype", iTween.EaseType.easeInCubic) );

        yield return new WaitForSeconds (2.5f);
		slot_box_open( director.slots[2], 1f );
    }

    public void seperate_all_slot_lid()
    {
        // Re-parents the lid found under each money slot onto the slot itself, for slots 0 to 2.
        director.slots[0].get_money_slot().transform.Find("lid").transform.parent = director.slots[0].transform;
        director.slots[1].get_money_slot().transform.Find("lid").transform.parent = director.slots[1].transform;
        director.slots[2].get_money_slot().transform.Find("lid").transform.parent = director.slots[2].transform;
    }

    public static int[] get_special_unlock_script()
    {
        return new int[] {1, 2}; //in level number 
    }

    /// <summary>
    /// Id 1 returns the duck library and any other id returns the casino library, so saved set 0
    /// and unknown ids both give casino.
    /// </summary>
    public static symbol_library get_symbol_set(int id)
    {
        GameObject g;
        if (id == 1)
        {
            g = GameObject.Find("symbol_set_duck");
        }
        else
        {
            g = GameObject.Find("symbol_set_casino");
        }
        return g.GetComponent<symbol_library>();
    }

    public void reinit_symbol_set()
    {
        // Copies entries into the shared symbol library in place. The saved set's library must
        // have at least as many entries as the shared one.
        int g = director.dataCore.get_saved_symbol_set();
        symbol_library set_l = get_symbol_set(g); //from option buttons choice
        symbol_library c_s_l = soup_engine.get_symbol_library();

        for (int i = 0; i < c_s_l.library.Length; i++)
        {
            c_s_l.library[i] = set_l.library[i];
        }
    }

    public void apply_ios_adjustments()
    {
        // Float division of height by width. For example, 1136/640 is 1.775 and applies the
        // tall-screen offsets, while 960/640 is 1.5 and does not.
        float h = (float) Screen.height/ Screen.width;
        if (h > 1.72f )
        {
            apply_iphone5_aspect_changes();
        }
    }

    public void apply_iphone5_aspect_changes()
    {
        // Each call moves the object by the given local offset, so running it twice doubles the
        // shift.
        soup_engine.adjust_local_position(new Vector3(0, 0, 0.65f), director.slots[0].gameObject );
        soup_engine.adjust_local_position(new Vector3(16, 0, 0), GameObject.Find("b_unlock") );
        soup_engine.adjust_local_position(new Vector3(16, 0, 0), GameObject.Find("coin_icon_refill") );
        soup_engine.adjust_local_position(new Vector3(7, 0, 0), GameObject.Find("b_restore") );
        soup_engine.adjust_local_position(new Vector3(-20, 0, 0), GameObject.Find("l_level") );
    }
    //level system
    public static level_event[] get_event_script()
    {
        // Builds a new event list on each call. The entries are read in order, and each has a
        // first argument of 1 or 2 and an event type.
        return new level_event[] 
        {
            new level_event(1, level_event.type.unlock_next_multiplier ),
            new level_event(1, level_event.type.unlock_next_symbol ),
            new level_event(1, level_event.type.unlock_next_multiplier ),
            new level_event(1, level_event.type.none ),
            new level_event(1, level_event.type.none ),
            new level_event(1, level_event.type.unlock_next_multiplier ), 
            new level_event(2, level_event.type.unlock_next_multiplier ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.unlock_next_multiplier ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(2, level_event.type.unlock_next_multiplier ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.unlock_next_multiplier ), 
            new level_event(1, level_event.type.none ), 
            new level_event(2, level_event.type.unlock_next_multiplier ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.unlock_next_special ), 
            new level_event(1, level_event.type.none ), 
            new level_event(2, level_event.type.unlock_next_multiplier ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.unlock_next_symbol ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(2, level_event.type.unlock_next_multiplier ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.unlock_next_special ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.unlock_next_symbol ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
            new level_event(1, level_event.type.none ), 
        };
    }

    /// <summary>
    /// Symbols 0 to 6 each have a fixed definition. The arithmetic gives 30, 40, 50, 500 and 1000
    /// for symbols 2 to 6, and 1.0f/(1+9) is 0.1.
    /// </summary>
    public static symbol_value get_symbol_value(int symbol)
    {
        if (symbol == 0)
        {
            return payout_dictionary.create_symbol_value(symbol_value.type.standard, 5, 1);
        }

        if (symbol == 1)
        {
            return payout_dictionary.create_symbol_value(symbol_value.type.standard, 10, 0.8f);
        }

        if (symbol == 2)
        {
            return payout_dictionary.create_symbol_value(symbol_value.type.two_or_more, 10 * 3, 0.5f);
        }

        if (symbol == 3)
        {
            return payout_dictionary.create_symbol_value(symbol_value.type.two_or_more, 10 * 4, 0.4f);
        }

        if (symbol == 4)
        {
            return payout_dictionary.create_symbol_value(symbol_value.type.bonus_per, 10 * 5, 0.33f);
        }

        if (symbol == 5)
        {
            return payout_dictionary.create_symbol_value(symbol_value.type.bonus_per, 10 * 50, 0.15f);
        }

        if (symbol == 6)
        {
            return payout_dictionary.create_symbol_value(symbol_value.type.bonus_per, 10 * 100, 1.0f/(1+9));
        }

        // Any other id logs in debug builds and returns a standard value of 10*1+1+2+1, which is
        // 14, with 1 as the last argument.
        if (Debug.isDebugBuild)
        {
            Debug.Log("symbol definition not found: "+ symbol);
        }
        return payout_dictionary.create_symbol_value(symbol_value.type.standard, 10*1+1+2+1, 1);
    }


}
