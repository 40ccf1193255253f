// The host's part of Unity's scene load: builds the objects that the scripts of src/ find by name
// or reach through their fields, with the scripts on them and the fields that the editor set. The
// art is missing: textures, clips and meshes are blank named placeholders.
using UnityEngine;

/// <summary>
/// Program sets the two debug flags from its command-line switches before GameHost.Start calls
/// Load, and Build reads them last, so changing them after the load has no effect on the scene.
/// </summary>
public class SceneBuilder
{
    /// <summary>Components a developer adds to the scene in the editor for a debug job.</summary>
    public bool debug_console;
    /// <summary>
    /// Set by --play-bot; when true, Build adds a debug_play object and turns it on.
    /// </summary>
    public bool debug_play;

    /// <summary>
    /// Each name becomes one blank AudioClip in sound_library.collection, in this order, so the
    /// collection holds seven clips that carry nothing but their names.
    /// </summary>
    static readonly string[] clip_names = { "handle_pull1", "slot_spin1", "slot_end", "shutting_door_e", "duck_call_1", "shotgun_1", "ding1v2" };

    /// <summary>Builds the scene inside the engine's scene load, so Awake and OnEnable come after the fields are set.</summary>
    public void Load()
    {
        // Build is handed over as a delegate, so the objects are made inside the engine's load
        // step; GameHost.Start calls this after it has set the data path, editor flag and seed,
        // and before the first frame.
        Host.LoadScene(Build);
    }

    /// <summary>
    /// The position is local to the parent; with a null parent the object is a root and the
    /// position is its world position. For example, the slots are made as roots at y = 3, 0 and -3.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// A 1x1 texture whose only payload is its name: GameHost.Screen reports a reel by the name of
    /// its _MainTex, so these names are what the screen text shows.
    /// </summary>
    static Texture2D Tex(string name)
    {
        Texture2D t = new Texture2D(1, 1);
        t.name = name;
        return t;
    }

    /// <summary>
    /// Names run from prefix0 upward: Textures("digit_", 10) gives digit_0 to digit_9 at indexes 0
    /// to 9.
    /// </summary>
    static Texture2D[] Textures(string prefix, int count)
    {
        Texture2D[] t = new Texture2D[count];
        for (int i = 0; i < count; i++) t[i] = Tex(prefix + i);
        return t;
    }

    /// <summary>A quad of two triangles, six vertices, as the uv and tint scripts index them.</summary>
    static Mesh Quad(string name)
    {
        Mesh m = new Mesh();
        m.name = name;
        // The vertex, uv and colour arrays line up by index with six entries each;
        // Mesh_Helper.adjust_mesh_colors writes one colour per vertex, so it also writes six.
        m.vertices = new Vector3[] { new Vector3(-1, -1, 0), new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(1, 1, 0), new Vector3(1, -1, 0), new Vector3(1, -1, 0) };
        m.uv = new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 1), new Vector2(1, 0), new Vector2(1, 0) };
        m.colors = new Color[] { Color.white, Color.white, Color.white, Color.white, Color.white, Color.white };
        return m;
    }

    /// <summary>
    /// Each object gets its own Quad, named after the object, and the filter is returned, so
    /// callers take .gameObject when they need the object itself.
    /// </summary>
    static MeshFilter MeshObj(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = Obj(name, parent, x, y, z);
        MeshFilter f = g.AddComponent<MeshFilter>();
        f.sharedMesh = Quad(name + "_mesh");
        g.AddComponent<MeshRenderer>();
        return f;
    }

    /// <summary>
    /// GameHost.Screen skips labels with empty text, so labels made here with string.Empty stay off
    /// the screen text until a script fills them.
    /// </summary>
    static UILabel Label(string name, GameObject parent, string text, float x = 0, float y = 0)
    {
        UILabel l = Obj(name, parent, x, y).AddComponent<UILabel>();
        l.text = text;
        return l;
    }

    static UISprite Sprite(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<UISprite>();
    }

    /// <summary>
    /// Extra values left out default to 111111, and callers below pass 111111 themselves when they
    /// skip one value but need a later argument such as the unlockable.
    /// </summary>
    static ngui_button_send_message Button(GameObject g, ui_action action, int extra_value_1 = 111111, int extra_value_2 = 111111, unlockables unlockable = unlockables.none)
    {
        ngui_button_send_message b = g.AddComponent<ngui_button_send_message>();
        b.UI_Action = action;
        b.extra_value_1 = extra_value_1;
        b.extra_value_2 = extra_value_2;
        b.unlockable = unlockable;
        return b;
    }

    /// <summary>
    /// GameHost.Screen treats a label as off screen when any ngui_show_element above it has moved
    /// more than one unit from its original world position.
    /// </summary>
    static ngui_show_element Showable(GameObject g, bool start_hidden)
    {
        ngui_show_element s = g.AddComponent<ngui_show_element>();
        s.start_hidden = start_hidden;
        return s;
    }

    /// <summary>
    /// ngui_element is taken from the UIWidget already on g, so the label or sprite has to be added
    /// first. On a plain object such as anim_ring or the shine mesh, GetComponent finds none and
    /// the field stays null.
    /// </summary>
    static simple_tween Tween(GameObject g, simple_tween.type type)
    {
        simple_tween t = g.AddComponent<simple_tween>();
        t.tween_type = type;
        t.ngui_element = g.GetComponent<UIWidget>();
        return t;
    }

    static multiplier_button MultiplierButton(string name, GameObject parent, ui_action action, int extra_value_1, int extra_value_2, float x = 0, float y = 0)
    {
        GameObject g = Obj(name, parent, x, y);
        multiplier_button m = g.AddComponent<multiplier_button>();
        m.button = Button(g, action, extra_value_1, extra_value_2);
        m.background = Sprite("background", g);
        m.label = Label("label", g, string.Empty);
        m.new_label = Label("new_label", g, "NEW");
        // Disabled here so GameHost.Screen leaves the NEW tag out until a script enables it.
        m.new_label.enabled = false;
        m.lock_mesh = MeshObj("lock", g).gameObject;
        m.extra_sprite1 = Sprite("extra_sprite1", g);
        m.extra_sprite2 = Sprite("extra_sprite2", g);
        m.extra_sprite3 = Sprite("extra_sprite3", g);
        return m;
    }

    static ParticleSystem Particles(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        return Obj(name, parent, x, y, z).AddComponent<ParticleSystem>();
    }

    /// <summary>The coin that a duck carries, with its label, glow, digits, sparks and shine.</summary>
    static duck_coin Coin(string name, GameObject parent, Camera coin_camera, Camera duck_camera, float x, float y, float z)
    {
        MeshFilter body = MeshObj(name, parent, x, y, z);
        GameObject g = body.gameObject;
        duck_coin c = g.AddComponent<duck_coin>();
        c.coin_normals = Textures("coin_normal_", 2);
        c.coin_normal_close = Tex("coin_normal_close");
        c.coin_normal_distant = Tex("coin_normal_distant");
        c.coin_camera = coin_camera;
        c.duck_camera = duck_camera;
        c.bonus_label = Label("bonus_label", g, string.Empty);
        c.bonus_label_background = Sprite("bonus_label_background", g);
        // The fade runs from 1 to 0, so the background fades out.
        c.bonus_label_background_tween = Tween(c.bonus_label_background.gameObject, simple_tween.type.ngui_fade);
        c.bonus_label_background_tween.start_float = 1;
        c.bonus_label_background_tween.target_float = 0;
        c.glow_meshes = new GameObject[] { MeshObj("glow", g).gameObject };
        coin_value_handler digits = Obj("coin_display", g).AddComponent<coin_value_handler>();
        digits.digit_textures = Textures("digit_", 10);
        digits.digit_mask_textures = Textures("digit_mask_", 10);
        digits.display_digits = new MeshFilter[4];
        // The four digit meshes sit side by side at local x = 0, 0.3, 0.6 and 0.9 under
        // coin_display.
        for (int i = 0; i < 4; i++) digits.display_digits[i] = MeshObj("digit" + i, digits.gameObject, i * 0.3f);
        c.coin_display = digits;
        c.sparks = Particles("sparks", g);
        // The shine scales from (1, 1, 1) to (3, 3, 1) and loops, so it grows in x and y only.
        c.shine = Tween(MeshObj("shine", g).gameObject, simple_tween.type.scale);
        c.shine.start = Vector3.one;
        c.shine.target = new Vector3(3, 3, 1);
        c.shine.loop = true;
        return c;
    }

    static Spline SourceSpline(string name, GameObject container, params Vector3[] nodes)
    {
        GameObject g = Obj(name, container);
        Spline s = g.AddComponent<Spline>();
        // Node objects are named from the index plus one with "000" in front: nodes 1 to 4 become
        // 0001 to 0004, and a tenth node would be 00010. Each node is placed relative to the
        // spline object, which sits at the container's origin.
        for (int i = 0; i < nodes.Length; i++)
            Obj("000" + (i + 1), g, nodes[i].x, nodes[i].y, nodes[i].z).AddComponent<SplineNode>();
        return s;
    }

    /// <summary>
    /// Only ever run by Host.LoadScene through Load. Objects that are wired through fields must
    /// exist before the field is set, which is why the symbol libraries, labels, slots and audio
    /// sources are built before the components that hold them.
    /// </summary>
    void Build()
    {
        // Cameras: the main one (taps, ducks), the coin camera of duck_coin, the title camera.
        GameObject main_camera = Obj("Main Camera", null, 0, 0, -12);
        // Camera.main finds a camera by this tag, and GameHost.Screen uses Camera.main to turn
        // every sphere collider into a screen point.
        main_camera.tag = "MainCamera";
        Camera cam = main_camera.AddComponent<Camera>();
        Camera coin_cam = Obj("coin_camera", null, 0, 0, -12).AddComponent<Camera>();
        Obj("TitleCamera", null, 0, 0, -12).AddComponent<Camera>();

        // Scenery.
        Obj("Background_Container", null);
        Obj("grass_container", null);
        GameObject title_scene = Obj("title_scene", null);
        Obj("titleWIP3", title_scene, 0, 1.54732f, 0);

        // Symbols: the current library, and the two sets the options choose from.
        symbol_library casino = Obj("symbol_set_casino", null).AddComponent<symbol_library>();
        casino.library = Textures("casino_", 7);
        casino.blur = Tex("casino_blur");
        symbol_library ducks_set = Obj("symbol_set_duck", null).AddComponent<symbol_library>();
        ducks_set.library = Textures("duck_", 7);
        ducks_set.blur = Tex("duck_blur");
        symbol_library symbols = Obj("symbol_library", null).AddComponent<symbol_library>();
        // Clone gives the current library an array of its own that holds the same casino textures,
        // so changing an entry of symbols.library leaves casino.library as it was.
        symbols.library = (Texture2D[])casino.library.Clone();
        symbols.blur = Tex("blur");

        // The NGUI panels, away from the 3D scene; their show/hide runs before the game's Start.
        GameObject ui_root = Obj("UI Root", null, 5000, 0, 0);

        GameObject title = Obj("Panel_Title", ui_root);
        // The title panel starts visible, while the gameplay, multiplier and options panels below
        // start hidden.
        Showable(title, false);
        GameObject play = Obj("Sprite_play", title, 0, -100);
        Button(play, ui_action.play);
        Label("l_play", play, "PLAY");
        GameObject options = Obj("b_options", title, 0, -200);
        Button(options, ui_action.open_menu, 15);
        Label("l_options", options, "OPTIONS");
        GameObject board = Obj("b_board", title, 0, -300);
        // This entry gets a www_panel_board component and a label but no ngui_button_send_message.
        board.AddComponent<www_panel_board>();
        Label("l_board", board, "MORE GAMES");

        GameObject gameplay = Obj("Panel_Gameplay", ui_root);
        Showable(gameplay, true);
        UILabel level = Label("l_level", gameplay, string.Empty, -200, 450);
        UILabel balance = Label("l_balance", gameplay, string.Empty, 0, 450);
        Label("l_pull_fee", gameplay, string.Empty, 200, 450);
        Tween(Label("l_balance_add", gameplay, string.Empty, 0, 400).gameObject, simple_tween.type.ngui_fade);
        Label("l_restore", gameplay, string.Empty, 0, -450);
        GameObject unlock = Obj("b_unlock", gameplay, -200, -400);
        Button(unlock, ui_action.purchase, 111111, 111111, unlockables.coin_refill_1);
        Label("l_unlock", unlock, string.Empty);
        Label("l_unlock_description", unlock, string.Empty);
        Button(Obj("b_restore", gameplay, 200, -400), ui_action.restore_purchases);
        GameObject multiplier_unlock = Obj("b_multiplier_unlock", gameplay, 0, -350);
        Showable(multiplier_unlock, false);
        Button(multiplier_unlock, ui_action.purchase, 111111, 111111, unlockables.global_multiplier_unlock);
        GameObject slot_3_button = Obj("button_slot_3", gameplay, 0, -300);
        Showable(slot_3_button, false);
        Button(slot_3_button, ui_action.purchase, 111111, 111111, unlockables.slot_3);
        Label("l_slot_3", slot_3_button, "UNLOCK SLOT 3");
        Tween(Sprite("coin_icon_refill", gameplay).gameObject, simple_tween.type.scale);
        Tween(Sprite("coin_icon_balance", gameplay).gameObject, simple_tween.type.scale);
        multiplier_button[] menu_buttons = new multiplier_button[3];
        for (int i = 0; i < 3; i++)
        {
            // extra_value_1 is the slot number, and the buttons stack downward: i = 0, 1, 2 give
            // values 1, 2, 3 at y = 300, 0 and -300.
            menu_buttons[i] = MultiplierButton("slot_multiplier" + (i + 1), gameplay, ui_action.multiplier, i + 1, 111111, 400, 300 - i * 300);
            Tween(Obj("anim_ring", menu_buttons[i].gameObject), simple_tween.type.scale);
        }

        GameObject multiplier_panel = Obj("Panel_Multiplier", ui_root);
        Showable(multiplier_panel, true);
        Label("l_multiplier_title", multiplier_panel, string.Empty, 0, 450);
        GameObject payouts = Obj("b_payouts", multiplier_panel, -200, -450);
        Button(payouts, ui_action.payouts);
        Label("l_payout_button", payouts, string.Empty);
        GameObject back = Obj("b_back", multiplier_panel, 200, -450);
        Button(back, ui_action.back);
        Label("l_back", back, "BACK");
        Sprite("multiplier_frame", multiplier_panel);
        GameObject multiplier_container = Obj("multiplier_container", multiplier_panel);
        Showable(multiplier_container, false);
        // This source, like the payout, symbol and special sources below, sits at y = -3000 under
        // its container.
        MultiplierButton("button_multiplier_source", multiplier_container, ui_action.set_new_multiplier, 111111, 111111, 0, -3000);
        GameObject payout_container = Obj("payout_container", multiplier_panel);
        Showable(payout_container, false);
        GameObject payout_source = Obj("payout_source", payout_container, 0, -3000);
        payout p = payout_source.AddComponent<payout>();
        p.symbols = new MeshFilter[] { MeshObj("symbol0", payout_source), MeshObj("symbol1", payout_source), MeshObj("symbol2", payout_source) };
        // The payout rows share the current library, the same object the reels and ui use.
        p.symbolLibrary = symbols;
        p.l_total = Label("l_total", payout_source, string.Empty);
        multiplier_button symbol_source = MultiplierButton("button_symbol_source", payout_container, ui_action.none, 111111, 111111, 0, -3000);
        MeshObj("symbol", symbol_source.gameObject);
        multiplier_button special_source = MultiplierButton("button_special_source", payout_container, ui_action.none, 111111, 111111, 0, -3000);
        // The special source carries a full duck coin at its own origin, wired to the coin camera
        // and the main camera like the touch coin.
        Coin("ui_duck_coin", special_source.gameObject, coin_cam, cam, 0, 0, 0);

        GameObject options_panel = Obj("Panel_Options", ui_root);
        Showable(options_panel, true);
        for (int i = 1; i <= 2; i++)
        {
            // Set 1 sits at y = 100 with value 101 (CASINO), set 2 at y = -100 with value 102
            // (DUCKS).
            GameObject set_button = Obj("b_symbol_set_" + i, options_panel, 0, 300 - i * 200);
            Button(set_button, ui_action.menu_choice, 100 + i).toggle_object = MeshObj("toggle", set_button).gameObject;
            Label("l_symbol_set_" + i, set_button, i == 1 ? "CASINO" : "DUCKS");
        }
        MeshObj("symbolset_source", options_panel, 0, -3000);
        Sprite("selection_m", options_panel);
        GameObject start_button = Obj("Sprite_start_button", options_panel, 0, -400);
        Button(start_button, ui_action.play);
        Label("l_start", start_button, "START");

        GameObject unlock_panel = Obj("Panel_Unlock_Anim", ui_root, 600, 0);
        GameObject symbol_unlock = Obj("symbol_unlock", unlock_panel);
        symbol_unlock.AddComponent<multiplier_button>();
        MeshObj("symbol", symbol_unlock);
        Obj("unlock_socket", unlock_panel).AddComponent<anim_socket>();
        Obj("top_screen_ui_socket", ui_root, 0, 480);

        // Duck paths: the source splines cross the camera's view over the slots.
        spline_database db = Obj("spline_database", null).AddComponent<spline_database>();
        GameObject spline_source = Obj("spline_source", null);
        db.source_spline_container = spline_source;
        // The four d_spline paths lie at z = -3, between the main camera at z = -12 and the slots
        // at z = 0, and run from x = -7 to 7; the ambient paths lie behind the slots at z = 3 to 5
        // and run from x = -9 to 9.
        SourceSpline("d_spline_1", spline_source, new Vector3(-7, 4.5f, -3), new Vector3(-3, 5.2f, -3), new Vector3(1, 4.4f, -3), new Vector3(7, 5, -3));
        SourceSpline("d_spline_4", spline_source, new Vector3(-7, 1.5f, -3), new Vector3(-2, 2.3f, -3), new Vector3(2, 1.2f, -3), new Vector3(7, 2, -3));
        SourceSpline("d_spline_5", spline_source, new Vector3(-7, -1.5f, -3), new Vector3(-2, -0.8f, -3), new Vector3(2, -1.8f, -3), new Vector3(7, -1, -3));
        SourceSpline("d_spline_6", spline_source, new Vector3(-7, -4, -3), new Vector3(-1, -2, -3), new Vector3(1, 2, -3), new Vector3(7, 4, -3));
        SourceSpline("d_spline_ambient_1", spline_source, new Vector3(-9, 6.5f, 3), new Vector3(0, 7.5f, 3), new Vector3(9, 6.5f, 3));
        SourceSpline("d_spline_ambient_2", spline_source, new Vector3(-9, 5.5f, 4), new Vector3(0, 6.5f, 4), new Vector3(9, 7, 4));
        SourceSpline("d_spline_ambient_3", spline_source, new Vector3(-9, 7, 5), new Vector3(0, 6, 5), new Vector3(9, 7.5f, 5));

        // Thrown coins.
        coin_pool pool = Obj("coin_pool", null).AddComponent<coin_pool>();
        // The coin template is a root mesh object at y = -30; the pool also holds two spare quads
        // as its lower and higher coin meshes.
        pool.coin_source = MeshObj("coin", null, 0, -30, 0).gameObject;
        pool.coin_mesh_lower = Quad("coin_lower");
        pool.coin_mesh_higher = Quad("coin_higher");

        // The reel that place_cylinders clones three times into each slot.
        GameObject cylinder_source = Obj("cylinder_source", null, 0, -20, 0);
        slot_box box = cylinder_source.AddComponent<slot_box>();
        box.box_top = MeshObj("box_top", cylinder_source, 0, -0.75f).gameObject;
        box.box_bottom = MeshObj("box_bottom", cylinder_source, 0, 0.75f).gameObject;
        MeshFilter reel = MeshObj("cylinder", cylinder_source);
        cylind c = reel.gameObject.AddComponent<cylind>();
        c.mesh = reel;
        c.symbolLibrary = symbols;
        // Matches the seven textures that each symbol_library holds.
        c.option_count = 7;
        MeshObj("cylinder_cover", cylinder_source);

        // The three chained slots.
        slot[] slots = new slot[3];
        for (int i = 0; i < 3; i++)
        {
            // Slot i + 1 is placed at y = 3 - 3i, so slot1, slot2 and slot3 sit at 3, 0 and -3.
            GameObject g = Obj("slot" + (i + 1), null, 0, 3 - i * 3, 0);
            slots[i] = g.AddComponent<slot>();
            Obj("slot_guide", g);
            // money_slot hangs under a slot_box child: local y -1.2 plus -0.28 puts it 1.48 below
            // its slot, e.g. at world y 1.52 for slot1.
            GameObject money_slot = Obj("money_slot", Obj("slot_box", g, 0, -1.2f), 0, -0.28f);
            coin_emitter emitter = Obj("coin_emitter", money_slot).AddComponent<coin_emitter>();
            emitter.coinPool = pool;
            // The particle system is added to the emitter's own object, not to a child.
            emitter.particleSystem = emitter.gameObject.AddComponent<ParticleSystem>();
            slots[i].emitter = emitter;
            slots[i].payout_label = Label("payout_label", g, string.Empty, 0, 1.3f);
            // The fade is added after the label exists, so it drives payout_label.
            Tween(slots[i].payout_label.gameObject, simple_tween.type.ngui_fade);
        }
        // Only the first slot gets child slots; the other two keep whatever default slot gives
        // them.
        slots[0].child_slots = new slot[] { slots[1], slots[2] };
        // The box and its lid are placed under the object that the first slot's get_money_slot
        // returns, which is called here during the build.
        GameObject slot_box_1 = Obj("d_slot_box", slots[0].get_money_slot());
        MeshObj("lid", slot_box_1);
        // Only the third slot gets a lock, one unit in front of it at z = -1.
        GameObject lock3 = Obj("lock", slots[2].gameObject, 0, 0, -1);
        Obj("lock3_joint", lock3);
        Obj("slot3_lock_bottom", lock3);
        // Relative to slot1 at (0, 3, 0), the sign lands at world (-3.3, 4.2, -1).
        GameObject sign = Obj("mb_multiplier_sign", slots[0].gameObject, -3.3f, 1.2f, -1);
        Button(sign, ui_action.multiplier, 1);
        // The collider is what GameHost.Screen lists as a tap target, once its point projects
        // inside the screen.
        sign.AddComponent<SphereCollider>().radius = 0.5f;
        Label("m_label", sign, string.Empty);
        Label("l_new", sign, "NEW");

        // The handle sits at its container's origin, so its world position is (3.2, 3, -1); its
        // collider makes it a listed tap target.
        GameObject handle = Obj("handle", Obj("handle_container", null, 3.2f, 3, -1));
        interactor pull = handle.AddComponent<interactor>();
        pull.attached_slot = slots[0];
        handle.AddComponent<SphereCollider>().radius = 0.6f;

        Particles("_Coin_Particle_Source", null, 0, -40, 0);

        // The duck app's parts.
        duck_coin touch_coin = Coin("touch_duck_coin_source", null, coin_cam, cam, 3000, 4, 0);
        GameObject source_duck = Obj("source_duck", null, 0, -15, 0);
        duck d = source_duck.AddComponent<duck>();
        d.speed = 0.2f;
        // Mover, animator and collider are all added to the source duck's own object.
        d.spline_mover = source_duck.AddComponent<spline_movr>();
        d.animator = source_duck.AddComponent<Animator>();
        d.sphere_collider = source_duck.AddComponent<SphereCollider>();
        duck_emitter emitter_of_ducks = Obj("duck_emitter", null).AddComponent<duck_emitter>();
        emitter_of_ducks.coin = touch_coin;

        GameObject assistant = Obj("assistant_director", null);
        d_assistant_director ad = assistant.AddComponent<d_assistant_director>();
        ad.ducks = emitter_of_ducks;
        ad.gun = Obj("gun", null, 0, -5, -4);
        ad.gun_particle = Particles("gun_particle", ad.gun);
        ad.multiTinter = assistant.AddComponent<multi_tinter>();
        ad.multiTinter.start_color = Color.white;
        // Tinting runs from white to a yellow-orange with full alpha.
        ad.multiTinter.end_color = new Color(1, 0.85f, 0.2f, 1);
        sfx_random quacks = assistant.AddComponent<sfx_random>();
        quacks.audioSource = Obj("duck_sfx", assistant).AddComponent<AudioSource>();
        quacks.audioClip = new AudioClip();
        quacks.audioClip.name = "duck_call_1";
        // Together with time_max, this bounds the random gap, from 3 to 8, that sfx_random works
        // with.
        quacks.time_min = 3;
        quacks.time_max = 8;
        ad.duck_sfx_random = quacks;

        Obj("ad_server", null).AddComponent<amazon_ad_server>();

        // The core: director, data, sound, touches, purchases and the UI.
        GameObject core = Obj("core", null);
        // The local variable named core hides the type of the same name, so global:: is needed to
        // reach the type's static members; the generic argument still names the type.
        core.AddComponent<core>().g = global::core.game.d;
        game_director director = core.AddComponent<game_director>();
        // GameHost.Screen reads this array through the core object to report each slot's reels.
        director.slots = slots;
        core.AddComponent<data_core>();
        audio_core audio = core.AddComponent<audio_core>();
        audio.audio_sources = new AudioSource[3];
        // Three channels, each on its own child object of core.
        for (int i = 0; i < 3; i++) audio.audio_sources[i] = Obj("audio_channel" + i, core).AddComponent<AudioSource>();
        audio.library = core.AddComponent<sound_library>();
        // Sized from clip_names, so adding a name adds a clip.
        audio.library.collection = new AudioClip[clip_names.Length];
        for (int i = 0; i < clip_names.Length; i++)
        {
            audio.library.collection[i] = new AudioClip();
            audio.library.collection[i].name = clip_names[i];
        }
        core.AddComponent<touch_handler>();
        core.AddComponent<purchase_handler>();
        ui u = core.AddComponent<ui>();
        u.label_gameplay_level = level;
        u.label_balance = balance;
        u.symbolLibrary = symbols;
        u.multiplier_menu_buttons = menu_buttons;
        // The director reaches the ui through this field; ui's labels, library and menu buttons
        // were all built above.
        director.ui_core = u;

        // Debug objects come last and only when Program has set the matching flag.
        if (debug_console) Obj("debug_console", null).AddComponent<debug_console>();
        if (debug_play) Obj("debug_play", null).AddComponent<debug_play>().on = true;
    }
}
