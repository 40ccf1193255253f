/*
 * Builds and updates the game's menus and labels. Start creates per-slot flags, clones multiplier
 * buttons, payout rows and symbol unlock icons from source objects found by name, and subscribes
 * to purchase changes. Later calls read game_director, data_core and level_script to refresh
 * labels, lock states and "new" badges. The multiplier and payout menus share one panel with two
 * containers and swap the title and toggle label. Most objects are reached with GameObject.Find on
 * fixed names, so those objects must exist and be active when each method runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ui : MonoBehaviour {

    public UILabel label_gameplay_level;
    public UILabel label_balance;

    private data_core dataCore;
    public symbol_library symbolLibrary;

    // full manu screens
    public bool multiplier_mode;
    public bool payout_mode;

    public multiplier_button[] multiplier_menu_buttons;
    public multiplier_button[] multiplier_buttons;
    public slot_ui_details[] slot_details;

    public multiplier_button[] symbol_icons;

    public int current_multiplier_menu = 1;
    float coin_count_timer;

    public GameObject unlock_anim_symbol;



	
	private void Start () {


        // Any recheck of unlocks raised by purchase_handler rebuilds the refill button and hides
        // purchased buttons.
        purchase_handler.memo_recheck_unlocks += update_purchase_labels;


        // Must come before setup_game_multiplier_buttons and the payout setup, which read unlock
        // state from dataCore.
        dataCore = GameObject.Find("core").GetComponent<data_core>();

        setup_game_multiplier_buttons();
        // Three slots, each with eight "new" flags, so slot numbers 1..3 and multiplier indices
        // 0..7 are valid wherever slot_details[slot - 1] is used.
        setup_slot_details(3);

        // update_multiplier_menu moves one of these buttons per multiplier value, so it can show
        // scripts of up to six values.
        multiplier_menu_setup(6);
        payout_setup();

        // Cached so symbol_unlock_anim and special_unlock_anim can reactivate or hide it later,
        // when Find could no longer reach it while inactive.
        unlock_anim_symbol = GameObject.Find("Panel_Unlock_Anim").transform.Find("symbol_unlock").gameObject;


        set_label_text("l_balance_add", string.Empty);

	}

    public void update_ui(game_director director){

        label_gameplay_level.text = "LEVEL " + director.gameplay_level;
        label_balance.text = director.currency.ToString();

        // Pairs menu button i with slot_details[i], so there must be no more menu buttons than
        // slot_details entries.
        for (int i = 0; i < multiplier_menu_buttons.Length; i++) {
            multiplier_menu_buttons [i].new_label.enabled = slot_details [i].menu_multipler_shown;
        }
    }

    public void refresh_multiplier_menu(int slot){
        int[] m_script = level_script.get_multiplier_script(slot);
        // Lays the slot's multipliers out two per row on a 200 by 400 grid. Six values give three
        // rows at x -100 and 100 and y 200, 0 and -200.
        update_multiplier_menu(slot, m_script, 2, 200, 400);
    }

    public void ui_show_multiplier_menu(bool show, int slot){


        multiplier_mode = show;

        if (show) {
            payout_mode = false;

            show_ui_element("Panel_Multiplier", true);
            show_ui_element("Panel_Gameplay", false);
            show_ui_element("multiplier_container", true);
            show_ui_element("payout_container", false);

            refresh_multiplier_menu(slot);
            // Clears the slot's badge flag so the next update_ui hides the "new" label on that
            // slot's menu button; slot is 1-based.
            slot_details [slot - 1].menu_multipler_shown = false;

            set_label_text("l_multiplier_title", "MULTIPLIER");
            set_label_text("l_payout_button", "PAYOUTS");

        } else {

            show_ui_element("Panel_Multiplier", false);
            show_ui_element("Panel_Gameplay", true);
        }

    }

    public void ui_show_payout_menu(bool show){

        

        payout_mode = show;

        

        if (show) {
            update_payout_menu();

            show_ui_element("Panel_Multiplier", true);
            show_ui_element("Panel_Gameplay", false);
            show_ui_element("multiplier_container", false);
            show_ui_element("payout_container", true);

            //change the title.
            set_label_text("l_multiplier_title", "PAYOUTS");
            set_label_text("l_payout_button", "MULTIPLIER");
        } else {

            show_ui_element("Panel_Multiplier", false);
            show_ui_element("Panel_Gameplay", true);
        }
        
    }

    public static void show_ui_element(string title, bool show){

        // GameObject.Find returns only active objects, and the component found here does the
        // actual showing and hiding.
        ngui_show_element ui_element = GameObject.Find(title).GetComponent<ngui_show_element>();
        if ( ui_element==null && Debug.isDebugBuild)  Debug.Log("cannon't find: " + title);

        if (show) {
            ui_element.show ();
        } else {
            ui_element.hide ();
        }
    }

    public void multiplier_menu_setup(int number_to_create){




            // Each call creates a new array and new clones named m_0, m_1 and so on inside
            // multiplier_container. All start at the source's position until
            // update_multiplier_menu places them.
            multiplier_buttons = new multiplier_button[number_to_create];
            GameObject container = GameObject.Find("multiplier_container");
            multiplier_button button_multiplier_source = GameObject.Find("button_multiplier_source").GetComponent<multiplier_button>();

            for (int i = 0; i < number_to_create; i++) {

                GameObject newButton = Instantiate(button_multiplier_source.gameObject) as GameObject;
                newButton.name = "m_" + i;
                newButton.transform.parent = container.transform;
                newButton.transform.localScale = button_multiplier_source.transform.localScale;
                newButton.transform.localPosition = button_multiplier_source.transform.localPosition;
                multiplier_buttons[i] = newButton.GetComponent<multiplier_button>();


            }

    }

    public void update_multiplier_menu(int slot, int[] multipliers, int w_count, float w, float h){

        current_multiplier_menu = slot;
        // Integer division, so multipliers.Length must be a multiple of w_count for the grid to
        // hold a position for every value.
        int h_count = multipliers.Length / w_count;
        Vector3[] grid = create_grid(w_count, h_count, w, h, true);


        for (int i = 0; i < multipliers.Length; i++) {

            multiplier_buttons [i].transform.localPosition = grid [i];
            multiplier_buttons [i].button.extra_value_1 = slot;
            multiplier_buttons [i].button.extra_value_2 = i;
            multiplier_buttons [i].label.text = "lvl" + level_script.get_slot_multiplier_unlock_level(slot, i);

            // Every button starts locked with its unlock level shown. It is unlocked and labelled
            // with its value when it is the first multiplier, when the global multiplier unlock is
            // owned, or when that multiplier is unlocked for the slot.
            multiplier_buttons [i].locked(true);
            multiplier_buttons [i].new_label.enabled = false;

            if (i == 0 ||
                dataCore.is_unlockable_unlocked( unlockables.global_multiplier_unlock ) ||
                dataCore.is_multiplier_unlocked(slot, i )) {
                multiplier_buttons [i].locked (false);
                multiplier_buttons [i].label.text = "x" + multipliers [i].ToString ();
            }

            // The badge shows once: the flag is cleared here and the line above turned the label
            // off, so the next refresh hides it again.
            if( slot_details[slot - 1].multiplier_new_shown[i] ){
                multiplier_buttons[i].new_label.enabled = true;
                slot_details[slot - 1].multiplier_new_shown[i] = false;

            }


        }
    }

    public void set_multiplier_menu_new_label(int multiplier, int slot, int[] multipliers){

        // Only the multiplier index is used; the badge stays on until update_multiplier_menu runs
        // again.
        multiplier_buttons[multiplier].new_label.enabled = true;

    }

    public void symbol_unlock_anim(int symbol){
        // Activated before the Find below, because GameObject.Find cannot reach an inactive
        // object.
        unlock_anim_symbol.SetActive (true);
        multiplier_button button_symbol_source = GameObject.Find("symbol_unlock").GetComponent<multiplier_button>();
        button_symbol_source.transform.Find("symbol").gameObject.renderer.material.SetTexture("_MainTex", symbolLibrary.library[symbol ] );
        unlock_anim();
    }

    public void special_unlock_anim(GameObject special_game_object, Vector3 local_scale){
        unlock_anim_symbol.SetActive (false);
        GameObject unlock_socket = GameObject.Find("unlock_socket");
        // Reparents the given object into the socket at its local origin with the caller's scale,
        // in place of the hidden symbol.
        special_game_object.transform.parent = unlock_socket.transform;
        special_game_object.transform.localPosition = Vector3.zero;
        special_game_object.transform.localScale = local_scale;
        unlock_anim();
    }

    public void unlock_anim(){
        GameObject unlock_animGO = GameObject.Find("Panel_Unlock_Anim");
        unlock_animGO.transform.localPosition = new Vector3 ( -600 , 0 , 0);
        // Slides the panel in from x -600 to 0 over one second. iTween then calls unlock_anim_hide
        // on this object.
        iTween.MoveTo (unlock_animGO, iTween.Hash ("position", new Vector3 (0, 0, 0), "time", 1f, "islocal", true, "space", Space.Self, "oncomplete", "unlock_anim_hide", "oncompletetarget", this.gameObject));

    }

    public void unlock_anim_hide(){
        GameObject unlock_animGO = GameObject.Find("Panel_Unlock_Anim");
        // Waits two seconds and then slides the panel out to x 600 over one second.
        iTween.MoveTo (unlock_animGO, iTween.Hash ("position", new Vector3 (600, 0, 0), "islocal", true, "space", Space.Self, "time", 1f, "delay", 2f));

    }



    public void payout_setup(){

    List<int[]> payouts = new List<int[]>();
    // Four fixed combinations, each built into one payout row whose total comes from
    // payout_dictionary.
    payouts.Add(new int[]{0,0,0});
    payouts.Add(new int[]{1,1,1});
    payouts.Add(new int[]{2,2});
    payouts.Add(new int[]{3,3});
    payout_menu_setup(payouts , 200, 190);
    // The symbol icons use level_script's unlock order, which update_payout_menu relies on to
    // match icons to symbols by index.
    setup_symbol_unlock(level_script.get_symbol_unlock_script(), 250, 50); 

    }

    public void update_payout_menu(){

        int[] symbol_unlocks = level_script.get_symbol_unlock_script();

        // Only unlocks icons, never relocks them. Icon i is paired with symbol_unlocks[i], the
        // same order setup_symbol_unlock used.
        for (int i = 0; i < symbol_icons.Length; i++) {
            Debug.Log (symbol_unlocks[i] + " "  + dataCore.get_symbol_unlocked( symbol_unlocks[i] ));
            if (dataCore.is_unlockable_unlocked (unlockables.global_multiplier_unlock) ||
                dataCore.get_symbol_unlocked( symbol_unlocks[i] )  ) {
                symbol_icons [i].locked (false);
                symbol_icons [i].label.text = string.Empty;
            }
        }
    }

    public void update_special_icon(int special, multiplier_button icon){

        if (dataCore.is_unlockable_unlocked (unlockables.global_multiplier_unlock) || dataCore.get_special_unlocked (special)) {
            icon.locked (false);
            icon.label.text = string.Empty;
        }

    }

    public void recreate_payout_menu(){
        GameObject payout_menu_ui = GameObject.Find("payout_menu_ui");
        GameObject symbol_unlocks_ui = GameObject.Find("symbol_unlocks_ui");
        // Destroy takes effect at the end of the frame, so the old containers exist alongside the
        // rebuilt ones of the same name until then.
        if(payout_menu_ui != null)Destroy(payout_menu_ui);
        if(symbol_unlocks_ui != null)Destroy(symbol_unlocks_ui);

        payout_setup();

    }


    public void payout_menu_setup(List<int[]> payouts, float w, float h){

        // One column of four rows over a height of 190 gives a spacing of 190/3, about 63.3.
        Vector3[] grid = create_grid(1, payouts.Count, w, h, true);

        GameObject container = new GameObject("payout_menu_ui");
        container.transform.parent = GameObject.Find("payout_container").transform;
        container.transform.localPosition = Vector3.zero;
        container.transform.localScale = Vector3.one;

        GameObject payout_source = GameObject.Find("payout_source");

        for (int i = 0; i < grid.Length; i++) {
            GameObject newButton = Instantiate(payout_source.gameObject) as GameObject;
            newButton.transform.parent = container.transform;
            newButton.transform.localPosition = grid[i];
            newButton.transform.localScale = payout_source.transform.localScale;


            Vector3 pos = newButton.transform.localPosition;
            // x is forced to 0 and rows move up 80, so the centred y values 95, 31.7, -31.7 and
            // -95 become 175, 111.7, 48.3 and -15.
            newButton.transform.localPosition = new Vector3(0, pos.y + 80, pos.z );

            newButton.name = "payout_" + i;
            payout payout_row = newButton.GetComponent<payout>();
            payout_row.setup( payouts[i]);
            payout_row.l_total.text = " = " + payout_dictionary.payout( payouts[i] ).payout_value;

          

            

        }

        // hide menu
        show_ui_element("payout_container", false);
    }

    public void setup_symbol_unlock(int[] symbols, float w, float h){

        // One row across 250 units. Five symbols give a spacing of 62.5 and x from -125 to 125; y
        // is 25 after centring and -125 after the shift below.
        Vector3[] grid = create_grid(symbols.Length, 1, w, h, true);

        GameObject container = new GameObject("symbol_unlocks_ui");
        container.transform.parent = GameObject.Find("payout_container").transform;
        container.transform.localPosition = Vector3.zero;
        container.transform.localScale = Vector3.one;

        GameObject payout_source = GameObject.Find("button_symbol_source");


        symbol_icons = new multiplier_button[symbols.Length];
        for (int i = 0; i < grid.Length; i++) {
            GameObject newButton = Instantiate(payout_source) as GameObject;
            newButton.transform.parent = container.transform;
            newButton.transform.localPosition = grid[i];
            newButton.transform.localScale = payout_source.transform.localScale;

            Vector3 pos = newButton.transform.localPosition;
            newButton.transform.localPosition = new Vector3(pos.x, pos.y - 150, pos.z );
            multiplier_button tempScript =  newButton.GetComponent<multiplier_button>();

            // Each icon is filled with its texture, unlock level and value whether locked or not;
            // update_payout_menu clears the level text of unlocked ones.
            set_payout_unlock_icon(symbols[i], tempScript, !dataCore.get_symbol_unlocked(symbols[i]));
            symbol_icons[i] = tempScript;


        }



    }

    public void set_payout_unlock_icon(int symbol, multiplier_button icon, bool locked){

        if(Debug.isDebugBuild) Debug.Log("symbol " + symbol + " is locked: " + locked);
        icon.transform.Find("symbol").gameObject.renderer.material.SetTexture( "_MainTex", symbolLibrary.library[symbol ] );
        icon.label.text = "lvl" + level_script.get_symbol_unlock_level( symbol );
        // The small label shows the symbol's s_val from level_script.
        icon.new_label.text = level_script.get_symbol_value(symbol ).s_val.ToString();

    }

    public static Vector3[] create_grid(int w_count, int h_count, float w_size, float h_size, bool center){

        // Positions fill row by row, left to right and then downward, so index = y * w_count + x.
        Vector3[] positions = new Vector3[w_count * h_count];		//passes the grid out into here
        float width_space = 0, height_space = 0;
        // Dividing by count - 1 puts the first and last items exactly w_size or h_size apart; a
        // single column or row gets spacing 0.
        if (w_count > 1)  width_space = w_size / ( w_count - 1 ); 
        if (h_count > 1)  height_space = h_size / ( h_count - 1 ); 

        int index = 0;

        for (int y = 0; y < h_count; y++) {

            for (int x = 0; x < w_count; x++) {


                positions[index] = new Vector3(x * width_space, -y * height_space, 0);
                index++;
            }
        }

        if (center) {
            // Centring shifts everything by -w_size/2 and +h_size/2. For example,
            // create_grid(3,1,250,50,true) gives x -125, 0 and 125 at y 25.
            Vector2 size = new Vector2(-w_size / 2, h_size / 2);


            for (int i = 0; i < positions.Length; i++) {
                positions[i] = new Vector3(positions[i].x + size.x, positions[i].y + size.y, positions[i].z);
            }

        }



        return positions;
    }

    public void setup_slot_details(int number_to_create){

        slot_details = new slot_ui_details[number_to_create];
        for (int i = 0; i < slot_details.Length; i++) {
            slot_details[i] = new slot_ui_details();
            // Eight flags per slot limit badge tracking to multiplier indices 0..7.
            slot_details[i].multiplier_new_shown = new bool[8];
        }

    }

    public void setup_game_multiplier_buttons(){

        for (int i = 0; i < multiplier_menu_buttons.Length; i++) {
            // Menu button i belongs to slot i+1, and its label shows the value at that slot's
            // chosen index in level_script's multiplier table.
            int setMultiplier = dataCore.get_set_multiplier(i + 1);
            multiplier_menu_buttons[i].label.text = "x" + level_script.get_multiplier_script(i + 1)[ setMultiplier ];
            multiplier_menu_buttons[i].new_label.enabled = false;
        }

    }

    public static void create_symbol_set_display(GameObject parent, GameObject symbol_source, int[] symbol_list, symbol_library library){

        // Uses the same 250 by 50 one-row layout as the symbol unlock icons, one clone per entry
        // of symbol_list.
        Vector3[] gridPoints = create_grid( symbol_list.Length, 1, 250, 50, true);

        for (int i = 0; i < gridPoints.Length; i++) {

            GameObject newSymbol = Instantiate(symbol_source) as GameObject;
            newSymbol.transform.parent = parent.transform;
            newSymbol.transform.localScale = symbol_source.transform.localScale;
            newSymbol.transform.localPosition = gridPoints[i];
            newSymbol.name = "symbol_set_clone_" + i;
            newSymbol.renderer.material.SetTexture( "_MainTex", library.library[symbol_list[i]] );
            

        }

    }

    public void ui_animation_not_enough_currency(){

        if(Debug.isDebugBuild) Debug.Log("not enough!");
        GameObject coin = GameObject.Find("coin_icon_refill");

        Vector3 scale_for_coin = new Vector3(34, 34, 0);
        // Each icon tweens from double its scale back to the base scale given here: 34 for the
        // refill coin, 42 for the balance coin.
        coin.GetComponent<simple_tween>().start_rough_tween_scale(scale_for_coin*2, scale_for_coin, 5, 1, 0);


        GameObject balance = GameObject.Find("coin_icon_balance");

        Vector3 scale_for_balance = new Vector3(42, 42, 0);
        balance.GetComponent<simple_tween>().start_rough_tween_scale(scale_for_balance*2, scale_for_balance, 5, 1, 0);

    }

    public void animation_multiplier_locked(int multiplier){
        Debug.Log (multiplier);
        // Shakes only the lock mesh of that button, 0.3 units sideways for half a second.
        iTween.ShakePosition(multiplier_buttons[multiplier].lock_mesh,
                             new Vector3(0.3f, 0, 0), 0.5f);

    }

    public void animation_balance_add(string text){
        set_label_text("l_balance_add", text);
        // The label text is set before the fade starts so the new amount is what fades out.
        GameObject.Find("l_balance_add").GetComponent<simple_tween>().start_rough_tween_fade(1, 0, 5, 4, 2);
    }

    public void set_label_text(string label, string text){
        GameObject.Find(label).GetComponent<UILabel>().text = text;
    }

    public void set_pull_cost_label(float cost){
        set_label_text("l_pull_fee", cost.ToString()); 
    }

    public void update_purchase_labels(){

        if(Debug.isDebugBuild) Debug.Log("updating purchase labels");

        //set here the button label and which button to show.

        bool amazon = false;
        // The flag is true only for the duck app; that build skips the second refill.
        if (app_build.get_app() == app_build.app.duck) amazon = true;

        // Later matches overwrite earlier ones because every branch writes the same b_unlock
        // button. With refill 1 owned and the flag set, the unlimited offer replaces the refill 2
        // step.
        if ( !dataCore.is_unlockable_unlocked(unlockables.coin_refill_unlimited) ) {

            if( !dataCore.is_unlockable_unlocked(unlockables.coin_refill_1) ){

                string value = get_number_to_text(level_script.get_coin_refill_amount(1));
                update_refill_button(unlockables.coin_refill_1, "COIN REFILL 1", "+" + value + " COINS"); 

            } 

            if( dataCore.is_unlockable_unlocked(unlockables.coin_refill_1) &&
                !dataCore.is_unlockable_unlocked(unlockables.coin_refill_2) && 
                !amazon
                ){

                string value = get_number_to_text(level_script.get_coin_refill_amount(2));
                update_refill_button(unlockables.coin_refill_2, "COIN REFILL 2", "+" + value + " COINS"); 

            } 

            if (dataCore.is_unlockable_unlocked (unlockables.coin_refill_2) ||
                (dataCore.is_unlockable_unlocked (unlockables.coin_refill_1) && amazon)) {

                update_refill_button(unlockables.coin_refill_unlimited, "UNLIMITED", "REFILLS"); 
            } 

        } 

        // Once unlimited is owned, the button switches to a free refill action and points at no
        // unlockable.
        if( dataCore.is_unlockable_unlocked(unlockables.coin_refill_unlimited) ){
                set_refill_button_ui_action(ui_action.free_refill);
                update_refill_button(unlockables.none, "UNLIMITED", "UNLOCKED");        
        }





        if (dataCore.is_unlockable_unlocked(unlockables.global_multiplier_unlock)){
            // Owned purchases move their buttons far off screen rather than being removed.
            GameObject.Find("b_multiplier_unlock").transform.localPosition = new Vector3(3000, 0, 0);
        }

        if(dataCore.is_unlockable_unlocked(unlockables.slot_3)){
            GameObject.Find ("button_slot_3").transform.localPosition = new Vector3(-5000, 0, 0);
        }

    }

    public void update_refill_button(unlockables u, string title, string description){

        
        

        ngui_button_send_message unlock_button_script = GameObject.Find("b_unlock").GetComponent<ngui_button_send_message>();
        // The button's unlockable decides what a press buys, and both labels are rewritten to
        // match.
        unlock_button_script.unlockable = u;
        set_label_text("l_unlock",  title);
        set_label_text("l_unlock_description", description);

        

    }

    public void set_refill_button_ui_action(ui_action a){
        GameObject.Find("b_unlock").GetComponent<ngui_button_send_message>().reset_ui_action(a);
    }

    public void animation_multipler_chosen(int slot){

        simple_tween anim = GameObject.Find("slot_multiplier" + slot).transform.Find("anim_ring").gameObject
            .GetComponent<simple_tween>();

        // The ring grows from zero to its target scale; the slot number selects the object named
        // slot_multiplier plus that number.
        anim.start_rough_tween_scale(Vector3.zero, new Vector3(0.2660668f, 0.2660668f, 0), 5, 2, 0);

    }

    public static void enable_title_camera(bool e){
        GameObject.Find("TitleCamera").GetComponent<Camera>().enabled = e;

    }

    public static void non_ad_ui(){
        GameObject ui = GameObject.Find("top_screen_ui_socket");
        ui.transform.localPosition = new Vector3(0, 23.96f, 0);
    }

    public static string get_number_to_text(int number){
        // "N0" groups thousands with no decimals using the current culture, so 12345 becomes
        // "12,345" under an English culture.
        return number.ToString("N0");
    }

}
