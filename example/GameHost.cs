// The host's frames and input around the scene: typed commands become taps (through
// FingerGestures, as the phone delivers them), NGUI presses and waits, and after each command the
// screen is read back as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class GameHost
{
    /// <summary>Seconds of one frame.</summary>
    public const float frame_time = 1f / 30f;

    public readonly SceneBuilder scene = new SceneBuilder();
    public string data_path;
    public bool editor;
    public bool quit;
    /// <summary>Random's seed, so a session can be played again the same way; none by default.</summary>
    public int? seed;

    public GameHost(string data_path)
    {
        this.data_path = data_path;
    }

    /// <summary>A fresh play session: the scene loads and its first frame runs.</summary>
    public string Start()
    {
        Host.NewSession();
        Host.PersistentDataPath = data_path;
        Host.IsEditor = editor;
        if (seed.HasValue) Host.Seed(seed.Value);
        scene.Load();
        Host.Step(frame_time);
        return Screen();
    }

    /// <summary>Runs one command line; the screen afterwards, or null once the game has quit.</summary>
    public string Execute(string line)
    {
        string[] w = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return Screen();
        switch (w[0])
        {
            case "tap":
                // A touch reaches FingerGestures and, as a click (origin top left), the OnGUI buttons.
                FingerGestures.RaiseFingerDown(0, new Vector2(Num(w, 1), Num(w, 2)));
                Host.GuiClick(new Vector2(Num(w, 1), UnityEngine.Screen.height - Num(w, 2)));
                break;
            case "press":
                GameObject g = GameObject.Find(line.Trim().Substring(5).Trim());
                if (g == null) return "no such object: " + line.Trim().Substring(5).Trim() + "\n" + Screen();
                g.SendMessage("OnPress", true);
                g.SendMessage("OnPress", false);
                break;
            case "wait":
                Host.Run(Num(w, 1), frame_time);
                break;
            case "quit":
                Quit();
                return null;
            default:
                return "commands: tap X Y | press NAME | wait SECONDS | quit\n" + Screen();
        }
        if (Host.QuitRequested)
        {
            Quit();
            return null;
        }
        return Screen();
    }

    /// <summary>OnApplicationQuit on every script, as the engine does on quitting.</summary>
    public void Quit()
    {
        if (quit) return;
        quit = true;
        Host.Quit();
    }

    static float Num(string[] w, int i)
    {
        return w.Length > i ? float.Parse(w[i], CultureInfo.InvariantCulture) : 0f;
    }

    /// <summary>
    /// The labels that show (active, enabled, visible, on a panel that is on screen), what OnGUI
    /// drew, the symbols on each slot's reels, and the tap targets with their screen points.
    /// </summary>
    public string Screen()
    {
        StringBuilder sb = new StringBuilder();
        foreach (UILabel l in Resources.FindObjectsOfTypeAll(typeof(UILabel)) as UILabel[])
        {
            if (!l.enabled || !l.gameObject.activeInHierarchy || l.color.a < 0.05f || l.text.Length == 0 || !OnScreen(l.transform)) continue;
            string text = string.Join(" ", l.text.Split(new char[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            sb.Append("label ").Append(l.transform.parent.name).Append('/').Append(l.name).Append(": ").Append(text).Append('\n');
        }
        foreach (string drawn in Host.GuiDrawn)
        {
            string text = string.Join(" ", drawn.Split(new char[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            sb.Append("gui ").Append(text.Length > 100 ? text.Substring(0, 100) + "..." : text).Append('\n');
        }
        GameObject core = GameObject.Find("core");
        if (core != null)
        {
            game_director director = core.GetComponent<game_director>();
            foreach (slot s in director.slots)
            {
                if (s.cylinders == null) continue;
                List<string> reels = new List<string>();
                foreach (cylind c in s.cylinders)
                {
                    Texture t = c.mesh.renderer.material.GetTexture("_MainTex");
                    reels.Add(c.rolling ? "rolling" : (t == null ? "-" : t.name));
                }
                sb.Append("reels ").Append(s.name).Append(s.is_locked() ? " (locked)" : string.Empty).Append(": ").Append(string.Join(" ", reels)).Append('\n');
            }
        }
        Camera cam = Camera.main;
        foreach (SphereCollider c in Resources.FindObjectsOfTypeAll(typeof(SphereCollider)) as SphereCollider[])
        {
            if (!c.enabled || !c.gameObject.activeInHierarchy || cam == null) continue;
            Vector3 p = cam.WorldToScreenPoint(c.transform.position);
            if (p.z <= 0 || p.x < 0 || p.y < 0 || p.x > UnityEngine.Screen.width || p.y > UnityEngine.Screen.height) continue;
            duck d = c.GetComponent<duck>();
            string coin = d != null && d.coin != null && d.coin.parent_duck == d && d.is_flying() ? " (carries a coin)" : string.Empty;
            sb.Append("target ").Append(c.name).Append(coin).Append(" at ").Append(Math.Round(p.x)).Append(' ').Append(Math.Round(p.y)).Append('\n');
        }
        return sb.ToString();
    }

    /// <summary>A panel that ngui_show_element has moved away from where it started is off screen.</summary>
    static bool OnScreen(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            ngui_show_element e = t.GetComponent<ngui_show_element>();
            if (e != null && (t.position - e.get_original_world_position()).magnitude > 1f) return false;
        }
        return true;
    }
}
