/*
 * Drives the scene scripts one frame at a time through Host. Each test starts a new session,
 * builds its objects inside Scene so that Host.LoadScene sets them up, then advances time with
 * Host.Step or Host.Run. It then checks transforms, meshes, materials, audio and log output.
 * Expected values are worked out from the fields set in the scene and the total time stepped. Each
 * test ends by asserting that Host recorded no exceptions while the scripts ran.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The components that a scene holds, run by the engine stand-in.</summary>
public class ComponentTests
{
    /// <summary>
    /// Log output goes to TextWriter.Null while the scene loads. A test that wants the log, such as
    /// the atlas check, swaps in its own writer only after Scene returns, so it captures just the
    /// frames that follow.
    /// </summary>
    static void Scene(Action build) { Host.LogWriter = TextWriter.Null; Host.LoadScene(build); }
    static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }
    static void Steps(int n, float dt) { for (int i = 0; i < n; i++) Host.Step(dt); }
    /// <summary>
    /// Passes when the two points are less than 0.01 apart as a distance, not per axis, and prints
    /// both points on failure.
    /// </summary>
    static void Near(Vector3 e, Vector3 a) { Assert.True((e - a).magnitude < 0.01f, e + " != " + a); }
    static Vector3 V(float x, float y = 0, float z = 0) { return new Vector3(x, y, z); }

    /// <summary>A spline with a node at each world point.</summary>
    static Spline Line(string name, params Vector3[] points)
    {
        Spline s = Add<Spline>(name);
        // The node is parented before its position is set, so each point is a world position.
        // Moving a parent later moves the nodes with it, as the database test does with its
        // container.
        foreach (Vector3 p in points) { Transform n = Add<SplineNode>("node").transform; n.parent = s.transform; n.position = p; }
        return s;
    }

    #region Motion
    [Fact]
    public void motion_by_speed_and_time_sine_and_random_offset()
    {
        Host.NewSession();
        very_simple_spin s = null;
        debug_simple_move m = null;
        sine_wave_test w = null;
        simple_animation_offset o = null;
        Scene(() =>
        {
            s = Add<very_simple_spin>("spin"); s.axis = very_simple_spin.sp_axis.y; s.speed = 60;
            m = Add<debug_simple_move>("mover"); m.transform.localPosition = V(0, 1, 2); m.x_movement = -1;
            w = Add<sine_wave_test>("wave"); w.transform.localPosition = V(1, 5, 2);
            o = Add<simple_animation_offset>("ducks"); o.offset_min = -1; o.offset_max = 0.5f;
            o.animators = new[] { Add<Animator>("duck1"), Add<Animator>("duck2") };
        });
        List<float> y = new List<float>();
        // 75 steps of 0.02 s make 1.5 s. The spin at speed 60 is expected to reach 90 degrees
        // about y, and the mover at x_movement -1 to go from x 0 to -1.5.
        for (int i = 0; i < 75; i++)
        {
            Host.Step(0.02f);
            Near(V(1, 5 + w.sine_adjustment, 2), w.transform.localPosition);
            y.Add(w.transform.localPosition.y);
        }
        // The wave stays around its base y of 5 and is expected to sweep the whole band from 2 to
        // 8 within the 1.5 s.
        Assert.InRange(y.Min(), 1.999f, 2.1f);
        Assert.InRange(y.Max(), 7.9f, 8.001f);
        Assert.Equal(Quaternion.Euler(0, 90, 0), s.transform.localRotation);
        Near(V(-1.5f, 1, 2), m.transform.localPosition);
        // After 0.75 s more, 2.25 s in all, the mover is expected back at its starting point.
        Host.Step(0.75f);
        Near(V(0, 1, 2), m.transform.localPosition);
        // offset_min of -1 is expected to have been raised to 0, and every animator's
        // normalizedTime lies between 0 and offset_max 0.5.
        Assert.Equal(0f, o.offset_min);
        Assert.All(o.animators, a => Assert.InRange(a.normalizedTime, 0f, 0.5f));
        Assert.Empty(Host.Exceptions);
    }
    #endregion

    #region Looks
    [Fact]
    public void tweens_scale_after_delay_and_stop_or_fade_and_loop()
    {
        Host.NewSession();
        simple_tween t = null, fade = null;
        Scene(() =>
        {
            t = Add<simple_tween>("coin_icon");
            fade = Add<UILabel>("l_balance_add").gameObject.AddComponent<simple_tween>();
            fade.tween_type = simple_tween.type.ngui_fade; fade.loop = true;
        });
        // One 0.0625 s frame is stepped before the tweens are started, so the step counts below
        // run from 0.0625 s of play.
        Host.Step(0.0625f);
        t.start_rough_tween_scale(Vector3.one, V(2, 2, 2), 8, 1, 0.5f);
        fade.start_rough_tween_fade(1, 0, 4, 1, 0);
        UIWidget w = fade.GetComponent<UIWidget>();
        // After 8 steps (0.5 s) the scale tween has not changed the scale yet.
        Steps(8, 0.0625f);
        Near(Vector3.one, t.transform.localScale);
        // At 15 steps (0.9375 s) the looping fade is all but at 0. One step later, at 1 s, it has
        // wrapped round and stands at 0.75.
        Steps(7, 0.0625f);
        Assert.InRange(w.color.a, 0f, 0.02f);
        Host.Step(0.0625f);
        Assert.Equal(0.75f, w.color.a, 4);
        // The scale tween still runs at 23 steps (1.4375 s) and is off at 24 steps (1.5 s), ending
        // at exactly 2, while the looping fade stays on.
        Steps(7, 0.0625f);
        Assert.True(t.on);
        Host.Step(0.0625f);
        Assert.False(t.on);
        Assert.True(fade.on);
        Near(V(2, 2, 2), t.transform.localScale);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void uv_scroll_tint_uv_edit_and_tinter_set_meshes()
    {
        Host.NewSession();
        Mesh shared = new Mesh { uv = new[] { new Vector2(0, 0), new Vector2(1, 1) } };
        simple_animate_uvs uv = null, mat = null;
        MeshFilter f = null;
        multi_tinter[] m = new multi_tinter[2];
        Renderer[] reels = new Renderer[2];
        Scene(() =>
        {
            uv = Add<simple_animate_uvs>("water"); uv.u_shift = 0.5f; uv.v_shift = -0.25f;
            uv.gameObject.AddComponent<MeshFilter>().sharedMesh = shared;
            mat = Add<simple_animate_uvs>("sky"); mat.u_shift = 0.1f; mat.v_shift = 0.2f;
            mat.current_mode = simple_animate_uvs.mode.material;
            mat.gameObject.AddComponent<MeshFilter>().sharedMesh = shared;
            mat.gameObject.AddComponent<MeshRenderer>();
            f = Add<MeshFilter>("horizon");
            f.sharedMesh = new Mesh { vertices = new Vector3[6], uv = new Vector2[6], colors = new Color[6] };
            cheap_sky_tint t = f.gameObject.AddComponent<cheap_sky_tint>();
            t.mesh = f; t.vert1_color = Color.red; t.vert4_color = Color.blue; t.delete_after_tint = true;
            cheap_uv_edit e = f.gameObject.AddComponent<cheap_uv_edit>();
            e.u_start = 0.25f; e.v_start = 0.5f; e.u_end = 0.75f;
            for (int i = 0; i < 2; i++)
            {
                m[i] = Add<multi_tinter>("tinter"); m[i].start_color = Color.red; m[i].end_color = Color.blue;
                reels[i] = Add<MeshRenderer>("reel");
                m[i].add_target(reels[i].gameObject.AddComponent<MeshFilter>());
            }
            m[1].sine_mode = true;
            m[1].sine = Add<sine_wave_test>("slot"); m[1].sine.amount = 1; m[1].sine.speed = 2; m[1].sine.no_transform = true;
        });
        // Five steps of 0.5 s make 2.5 s of play for every script below.
        Steps(5, 0.5f);
        // The expected uv offset is (0.25, -0.625). u_shift 0.5 over 2.5 s gives 1.25, seen as
        // 0.25, and v_shift -0.25 gives -0.625. The shared mesh keeps its own uv, so the scroll
        // works on the filter's own mesh.
        Assert.Equal(new[] { new Vector2(0.25f, -0.625f), new Vector2(1.25f, 0.375f) }, uv.GetComponent<MeshFilter>().mesh.uv);
        Assert.Equal(new Vector2(1, 1), shared.uv[1]);
        // In material mode the same 2.5 s at 0.1 and 0.2 per second move the texture offset to
        // (0.25, 0.5).
        Near(V(0.25f, 0.5f), mat.GetComponent<Renderer>().material.GetTextureOffset("_MainTex"));
        Color w = Color.white, none = new Color(0, 0, 0, 0);
        // The first vertex takes vert1_color and the sixth vert4_color. After tinting, the
        // cheap_sky_tint component is gone because delete_after_tint is set.
        Assert.Equal(new[] { Color.red, w, w, none, none, Color.blue }, f.mesh.colors);
        Vector2 o = Vector2.zero;
        Assert.Equal(new[] { new Vector2(0.25f, 0.5f), new Vector2(0.25f, 1), new Vector2(0.75f, 1), o, o, new Vector2(0.75f, 0.5f) }, f.mesh.uv);
        Assert.Null(f.GetComponent<cheap_sky_tint>());
        // Without sine_mode the tinter ends halfway between red and blue. With it, the blend
        // factor is the absolute value of its sine's adjustment.
        Assert.Equal(new Color(0.5f, 0, 0.5f), reels[0].material.color);
        float v = Mathf.Abs(m[1].sine.sine_adjustment);
        Assert.InRange(v, 0.6f, 1f);
        Assert.Equal(Color.Lerp(Color.red, Color.blue, v), reels[1].material.color);
        Assert.Empty(Host.Exceptions);
    }
    #endregion

    // jBit_Player and jBit_shift_color: BuildTests.jbit_player_shifts_the_colour_of_the_object_and_its_children.

    #region Particles
    static particl_player Sparkles()
    {
        particl_player pl = Add<particl_player>("sparkles");
        pl.particleSystem = pl.gameObject.AddComponent<ParticleSystem>(); pl.profile = pl.gameObject.AddComponent<particl_profile>();
        return pl;
    }

    [Fact]
    public void particles_move_fade_and_expire_by_their_profile()
    {
        Host.NewSession();
        particl_player pl = null;
        Scene(() =>
        {
            particl_profile pr = (pl = Sparkles()).profile;
            pr.size = 3; pr.velocity = V(0, 2); pr.alpha_adjust = -2; pr.alpha_adjust_delay = 0.5f; pr.size_adjust = 1; pr.size_adjust_delay = 0;
        });
        // The particle is added at x 1 after the scene has loaded and before any step.
        pl.add_particle(V(1));
        ParticleSystem.Particle[] p = new ParticleSystem.Particle[4];
        // After 8 steps (0.5 s), velocity (0, 2) has carried the particle 1 up. Its size of 3.4375
        // is 3 plus 7 steps of size_adjust 1 per second, one step fewer than the motion. Alpha is
        // still 1 because its fade delay is 0.5 s.
        Steps(8, 0.0625f);
        Assert.Equal(1, pl.particleSystem.GetParticles(p));
        Near(V(1, 1), p[0].position);
        Assert.Equal(3.4375f, p[0].size, 4);
        Assert.Equal(1f, p[0].color.a);
        Steps(8, 0.0625f);
        pl.particleSystem.GetParticles(p);
        // At 1 s alpha is 0.125: 1 minus 2 per second over the 0.4375 s counted after the delay.
        // One more step takes it to 0, and the particle is removed from both the player and the
        // system.
        Assert.Equal(0.125f, p[0].color.a, 4);
        Host.Step(0.0625f);
        Assert.Equal(0, pl.active_count);
        Assert.Equal(0, pl.particleSystem.particleCount);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void sparkles_appear_where_coins_from_the_pool_have_been()
    {
        Host.NewSession();
        coin_emitter em = null;
        particl_player pl = null;
        Scene(() =>
        {
            coin_pool pool = Add<coin_pool>("coin_pool"); pool.coin_pool_size = 6;
            pool.coin_source = Add<MeshRenderer>("coin").gameObject; pool.coin_source.AddComponent<MeshFilter>();
            em = Add<coin_emitter>("emitter"); em.coinPool = pool; em.transform.position = V(0, 2);
            coin_sparklr_alt sp = Add<coin_sparklr_alt>("sparklr");
            sp.particlPlayr = pl = Sparkles(); sp.emitters = new[] { em }; sp.on = true; sp.time_till_next_creation = 0.7f;
        });
        Host.Step(1f / 30);
        // The emitter takes five coins from the pool of six. The loop then steps at 30 frames per
        // second until the first sparkle appears, for at most 2 s.
        em.emit(5, 1, 0);
        for (int i = 0; i < 60 && pl.particleSystem.particleCount == 0; i++) Host.Step(1f / 30);
        ParticleSystem.Particle[] p = new ParticleSystem.Particle[1];
        Assert.Equal(1, pl.particleSystem.GetParticles(p));
        // The sparkle is expected shortly after time_till_next_creation of 0.7 s. It should sit at
        // a coin that is in use and visible, and whose previous_position equals the sparkle's
        // position.
        Assert.InRange(Time.time, 0.7f, 0.8f);
        Assert.Contains(em.coins, c => c.used && c.mesh.renderer.enabled && c.previous_position == p[0].position);
        coin_pool pool = em.coinPool;
        // The five coins are the pool's first five in order, so a request for three more gets only
        // the sixth.
        Assert.Equal(pool.pool.Take(5), em.coins);
        Assert.Equal(new[] { pool.pool[5] }, pool.request_coins(3));
        // Emitting zero coins and stepping once must leave the emitter no longer in progress.
        em.emit(0, 1, 0);
        Host.Step(1f / 30);
        Assert.False(em.is_in_progress());
        Assert.Empty(Host.Exceptions);
    }
    #endregion

    #region Splines
    [Fact]
    public void animators_and_movr_follow_their_spline()
    {
        Host.NewSession();
        WrapMode[] modes = { WrapMode.Clamp, WrapMode.Loop, WrapMode.PingPong };
        SplineAnimator[] a = new SplineAnimator[3];
        SplineAnimatorClosestPoint f = null;
        SplineAnimatorCustomValue c = null;
        spline_movr m = null;
        Scene(() =>
        {
            Spline s = Line("track", V(0), V(10));
            s.SplineNodes[1].customValue = 1;
            for (int i = 0; i < 3; i++) { a[i] = Add<SplineAnimator>("rider"); a[i].spline = s; a[i].speed = 0.5f; a[i].wrapMode = modes[i]; }
            f = Add<SplineAnimatorClosestPoint>("follower"); f.spline = s; f.offset = 0.9f; f.wMode = WrapMode.PingPong;
            f.target = new GameObject("duck").transform; f.target.position = V(3, 2);
            c = Add<SplineAnimatorCustomValue>("tinted"); c.spline = s; c.speed = 0.1f; c.gameObject.AddComponent<MeshRenderer>();
            m = Add<spline_movr>("duck"); m.spline = s; m.speed = 0.5f; m.moving = true;
        });
        // After 1 s the movr at speed 0.5 is halfway along the 10-unit track, at x 5. After 2.5 s
        // it has stopped at the end.
        Steps(2, 0.5f);
        Near(V(5), m.transform.position);
        Steps(3, 0.5f);
        Assert.False(m.moving);
        Near(V(10), m.transform.position);
        // At 2.5 s each rider has run 1.25 of the spline. Clamp holds it at 1 (x 10), Loop wraps
        // it to 0.25 (x 2.5), and PingPong turns it back to 0.75 (x 7.5).
        for (int i = 0; i < 3; i++) Near(V(new[] { 10, 2.5f, 7.5f }[i]), a[i].transform.position);
        Near(Vector3.right, a[1].transform.forward);
        // The duck at (3, 2) is closest to 0.3 along the track. Offset 0.9 makes 1.2, which
        // PingPong folds to 0.8, at x 8.
        Near(V(8), f.transform.position);
        // At speed 0.1 the custom-value animator reaches 0.25, at x 2.5. With the custom value of
        // 1 set on the far node, its colour ends a quarter of the way from red to blue.
        Near(V(2.5f), c.transform.position);
        Assert.Equal(new Color(0.75f, 0, 0.25f), c.renderer.material.color);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void spline_database_lookups_and_debug_load_after_1s()
    {
        Host.NewSession();
        spline_database db = null;
        Scene(() =>
        {
            GameObject box = new GameObject("splines");
            // Both splines run through (0,0,0), (4,0,0) and (4,0,4), and are then lifted 5 in y
            // when their container is moved.
            foreach (string n in new[] { "left", "right" }) Line(n, V(0), V(4), V(4, 0, 4)).transform.parent = box.transform;
            box.transform.position = V(0, 5);
            db = Add<spline_database>("spline_database"); db.source_spline_container = box;
            debug_spline_test t = Add<debug_spline_test>("test"); t.spline_data = db; t.load_spline = "left";
        });
        // At exactly 1 s (four steps of 0.25 s) debug_spline_test has loaded nothing. At 1.25 s an
        // active object named left exists.
        Steps(4, 0.25f);
        Assert.Null(GameObject.Find("left"));
        Host.Step(0.25f);
        // Parameter 0.5 falls on the middle node because both segments are 4 long.
        Near(V(4, 5), GameObject.Find("left").GetComponent<Spline>().GetPositionOnSpline(0.5f));
        Assert.Equal(new[] { "left", "right" }, db.get_spline_collection().Select(p => p.name));
        Assert.Contains(db.get_random_spline_name_from_database(), new[] { "left", "right" });
        Vector3[] placed = { V(0, 5), V(4, 5), V(4, 5, 4) };
        Spline s = db.get_spline("right");
        Assert.Equal(placed, s.SplineNodes.Select(n => n.Position));
        // Moving a node and then resetting must put back the positions held by the database.
        s.SplineNodes[1].Position = V(9, 9, 9);
        db.reset_spline_to_database_settings(s);
        Assert.Equal(placed, s.SplineNodes.Select(n => n.Position));
        // A name the database lacks still gives a spline, and its transform carries that name.
        Spline miss = db.get_spline("up");
        Assert.Equal("up", miss.transform.name);
        Assert.Empty(Host.Exceptions);
    }
    #endregion

    #region Sound
    [Fact]
    public void audio_channels_and_sfx_random_within_bounds()
    {
        Host.NewSession();
        audio_core core = null;
        AudioSource src = null;
        Vector3 home = V(1, 2, 3);
        Scene(() =>
        {
            core = Add<audio_core>("core");
            core.library = core.gameObject.AddComponent<sound_library>();
            core.library.collection = new[] { "handle_pull1", "slot_spin1", "slot_end", "shutting_door_e" }.Select(n => new AudioClip { name = n }).ToArray();
            core.audio_sources = new[] { Add<AudioSource>("a0"), Add<AudioSource>("a1"), Add<AudioSource>("a2") };
            sfx_random r = Add<sfx_random>("duck_sfx");
            src = Add<AudioSource>("quack"); src.transform.parent = r.transform; src.transform.localPosition = home;
            r.audioSource = src; r.audioClip = core.library.collection[0]; r.time_until_next = 0.5f;
            r.random_pitch_range = 0.1f; r.random_3d_mode = true; r.random_3d_exents = V(1, 0.5f);
        });
        List<float> times = new List<float>();
        // 200 steps of 0.05 s cover 10 s. A new entry in src.played marks a play, and its pitch
        // and local offset from home are checked at that step.
        for (int i = 0; i < 200; i++)
        {
            Host.Step(0.05f);
            if (src.played.Count == times.Count) continue;
            times.Add(Time.time);
            Assert.InRange(src.pitch, 0.9f, 1.1f);
            Vector3 d = src.transform.localPosition - home;
            Assert.True(Math.Abs(d.x) <= 1 && Math.Abs(d.y) <= 0.5f && d.z == 0, d.ToString());
        }
        // The first play comes at time_until_next of 0.5 s, or one step later because of float
        // sums. Later gaps stay between about 1 and 2.05 s, so 5 to 10 plays fit in the 10 s.
        Assert.InRange(times[0], 0.5f, 0.56f);
        Assert.InRange(times.Count, 5, 10);
        for (int i = 1; i < times.Count; i++) Assert.InRange(times[i] - times[i - 1], 0.999f, 2.051f);
        core.sfx_handle(); core.sfx_slot_spin(); core.sfx_slot_end();
        core.play_sfx(2, "slot_end", 0.8f, 0.5f);
        core.sfx_slot_end_duck();
        AudioSource[] a = core.audio_sources;
        Assert.Equal(new[] { "handle_pull1" }, a[0].played);
        Assert.Equal(new[] { "slot_spin1" }, a[1].played);
        Assert.Equal(new[] { "slot_end", "shutting_door_e" }, a[2].played);
        Assert.Equal(1.14f, a[2].pitch);
        Assert.Equal(0.5f, a[2].volume);
        Assert.Empty(Host.Exceptions);
    }
    #endregion

    #region UI tools
    [Fact]
    public void ui_replacer_swaps_fonts_and_capitalises_labels()
    {
        Host.NewSession();
        UILabel title = null, back = null;
        UISprite other = null;
        ui_replacer r = null;
        Scene(() =>
        {
            title = Add<UILabel>("l_title"); title.text = "Level 1";
            // This label is inactive when the replacer boots, yet it is still expected to get
            // capitals and the base font.
            back = Add<UILabel>("l_back"); back.text = "back"; back.gameObject.SetActive(false);
            r = Add<ui_replacer>("replacer"); r.base_font = Add<UIFont>("font_b");
            r.replace_on_boot = true; r.captilize = true; r.text_scale = V(2, 1, 1);
            r.test_original = Add<UISprite>("coin"); r.test_original.spriteName = "coin_a";
            r.test_replacement = Add<UISprite>("coin_b"); r.test_replacement.spriteName = "coin_b";
            other = Add<UISprite>("coin2"); other.spriteName = "coin_a";
        });
        Host.Step(0.1f);
        Assert.Equal("LEVEL 1", title.text);
        Assert.Equal("BACK", back.text);
        Assert.Same(r.base_font, back.font);
        Near(V(2, 1, 1), title.transform.localScale);
        // A sprite showing the test original's spriteName is expected to take the replacement's
        // spriteName.
        Assert.Equal("coin_b", other.spriteName);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void atlas_check_lists_each_atlas_once_and_details_one()
    {
        Host.NewSession();
        Scene(() =>
        {
            UIAtlas game = Add<UIAtlas>("atlas_game");
            Add<UISprite>("coin").atlas = game;
            Add<UISprite>("duck").atlas = game;
            Add<UISlicedSprite>("panel").atlas = Add<UIAtlas>("atlas_menu");
            Add<UILabel>("l_balance").font = Add<UIFont>("font_main");
            Add<debug_atlas_check>("check").atlas_to_detail = "atlas_game";
        });
        // Capturing starts only now, so the log holds just the output of the step below.
        Host.LogWriter = new StringWriter();
        Host.Step(0.1f);
        string[] lines = Host.LogWriter.ToString().Split('\n').Select(l => l.Trim()).ToArray();
        // A font is logged through Object.ToString, hence "font_main (UIFont)", while atlases
        // print by name. Each is logged once, even though atlas_game serves two sprites.
        foreach (string a in new[] { "atlas_game", "atlas_menu", "font_main (UIFont)" }) Assert.Single(lines, "atlas found " + a);
        // Only the atlas named in atlas_to_detail lists its sprites, one atlas&sprite line each.
        Assert.Equal(new[] { "atlas_game&coin", "atlas_game&duck" }, lines.Where(l => l.StartsWith("atlas_game&")));
        Assert.Equal("Debug.Break", lines.Last(l => l != ""));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void fps_displayer_fills_its_label_with_the_frame_rate()
    {
        Host.NewSession();
        fps_displayer f = null;
        Scene(() => { f = Add<fps_displayer>("fps"); f.label = Add<UILabel>("l_fps"); f.gui_text = Add<GUIText>("fps_text"); f.nbDecimal = 2; });
        // Host.Run covers 0.5 s in frames of 0.02 s, so the rate shown is 50. The expected text
        // uses the same f2 format as nbDecimal 2, under the current culture.
        Host.Run(0.5f, 0.02f);
        Assert.Equal(50f.ToString("f2"), f.label.text);
        Assert.Equal(f.label.text, f.gui_text.text);
        Assert.Empty(Host.Exceptions);
    }
    #endregion

    #region Helpers (coin_pool's requests: in sparkles_appear_where_coins_from_the_pool_have_been)
    [Fact]
    public void timekeeper_times_and_transform_profile_restores()
    {
        Host.NewSession();
        Transform t = null;
        Scene(() =>
        {
            // The handle sits 1 along x inside a parent at (1, 2, 3) scaled by 2, so its world
            // position is (3, 2, 3).
            Transform slot = new GameObject("slot").transform; slot.position = V(1, 2, 3); slot.localScale = V(2, 2, 2);
            t = new GameObject("handle").transform; t.parent = slot;
            t.localPosition = V(1); t.localEulerAngles = V(0, 30); t.localScale = V(1, 3, 1);
        });
        transform_profile p = new transform_profile();
        p.save_transform(t.gameObject);
        // The transform is changed in world and local terms, and set_to_transform must bring back
        // all three saved values.
        t.position = V(0); t.localEulerAngles = V(10); t.localScale = Vector3.one;
        p.set_to_transform(t.gameObject);
        Near(V(3, 2, 3), t.position);
        Assert.Equal(Quaternion.Euler(0, 30, 0), t.localRotation);
        Near(V(1, 3, 1), t.localScale);
        Host.Step(0.5f);
        // The Timekeeper is made at 0.5 s of play with a length of 2 s. After 1 s more, normalized
        // is 0.5.
        Timekeeper k = new Timekeeper(2f);
        Host.Step(1f);
        Assert.Equal(0.5f, k.normalized, 4);
        Assert.False(k.up);
        // With timeScale 0, 5 s of stepping adds nothing to elapsed, so the Timekeeper counts
        // scaled time.
        Time.timeScale = 0;
        Host.Step(5f);
        Assert.Equal(1f, k.elapsed, 4);
        Time.timeScale = 1;
        // 1.5 s more make 2.5 s elapsed, past the 2 s length.
        Host.Step(1.5f);
        Assert.True(k.up);
        k.Restart_With_Specified_Elapsed_Time(0.5f);
        Assert.Equal(0.5f, k.elapsed, 4);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void coin_value_shows_one_digit_texture_per_place()
    {
        Host.NewSession();
        coin_value_handler h = null;
        Func<string, Texture2D[]> tex = s => Enumerable.Range(0, 10).Select(i => new Texture2D(1, 1) { name = s + i }).ToArray();
        Scene(() =>
        {
            h = Add<coin_value_handler>("coin_display"); h.digit_textures = tex("d"); h.digit_mask_textures = tex("m");
            h.display_digits = Enumerable.Range(0, 4).Select(i => Add<MeshRenderer>("digit" + i).gameObject.AddComponent<MeshFilter>()).ToArray();
        });
        Host.Step(0.1f);
        Assert.All(h.display_digits, d => Assert.False(d.renderer.enabled));
        // 305 needs three places. The first three digit objects show 3, 0 and 5, most significant
        // first, and the fourth is hidden. Each material takes its digit texture as _BumpMap and
        // the matching mask as _Mask.
        h.display(305);
        Assert.Equal(new[] { true, true, true, false }, h.display_digits.Select(d => d.renderer.enabled));
        Material[] m = h.display_digits.Take(3).Select(d => d.renderer.material).ToArray();
        Assert.Equal(new[] { "d3m3", "d0m0", "d5m5" }, m.Select(x => x.GetTexture("_BumpMap").name + x.GetTexture("_Mask").name));
        Assert.Empty(Host.Exceptions);
    }
    #endregion
}
