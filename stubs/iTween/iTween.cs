// Stand-in for the iTween plug-in (the plug-in itself is not here), with only what the scripts in
// src/ call. Each tween is an iTween component added to the object it moves: it waits its delay,
// then reads its start values and runs over the frames in Update with Time.deltaTime, easing from
// the start to the end value. At the end it sets the exact end value, sends its oncomplete message
// (to oncompletetarget, by default the tweened object) and destroys itself. When a tween begins it
// stops any tween of the same kind already running on that object, so the newest one wins.
// Stop(GameObject) stops every tween on the object at once, without oncomplete.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInCubic, easeOutCubic, easeInOutCubic, easeOutSine, easeInBounce, easeOutBounce }

    enum Kind { Move, Rotate, PunchPosition, PunchRotation, Shake }

    // Set when the tween is made.
    Kind kind;
    float delay, duration = 1f;
    EaseType? ease;        // none: ease out expo
    bool isLocal;
    string onComplete;
    GameObject onCompleteTarget;
    bool hasX, hasY, hasZ, hasVector;
    float endX, endY, endZ;
    Vector3 vector;         // position / rotation for MoveTo and RotateTo, the amplitude for punch and shake

    // Running state.
    bool firstUpdate = true;
    float createdAt, clock;
    bool begun, done;
    float runTime;
    Vector3 from, to;

    // ---- making tweens ----

    /// <summary>A Hashtable from key, value pairs.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        if (args.Length % 2 != 0) Debug.LogError("iTween.Hash: the keys and values are not in pairs");
        return h;
    }

    /// <summary>Moves to "position" and/or "x", "y", "z"; local position when "islocal" is true.</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }

    /// <summary>Rotates to the euler angles "rotation" and/or "x", "y", "z", each axis the short way round.</summary>
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }

    /// <summary>A decaying shake of the local position by the amplitudes "x", "y", "z" (or "amount").</summary>
    public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, Kind.PunchPosition, args); }

    /// <summary>A decaying shake of the local euler angles by the degrees "x", "y", "z" (or "amount").</summary>
    public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, Kind.PunchRotation, args); }

    /// <summary>Random local offsets within ±amount that die away over time seconds.</summary>
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Kind.Shake, Hash("amount", amount, "time", time));
    }

    /// <summary>Stops and removes every tween on the object now; no oncomplete is sent.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween t in target.GetComponents<iTween>()) t.Halt();
    }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        if (target == null)
        {
            Debug.LogError("iTween: no object to tween");
            return;
        }
        if (args == null) args = new Hashtable();
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.createdAt = Time.time;
        t.duration = Mathf.Max(0f, Number(args, "time", 1f));
        t.delay = Mathf.Max(0f, Number(args, "delay", 0f));
        t.isLocal = args["islocal"] is bool && (bool)args["islocal"];
        t.onComplete = args["oncomplete"] as string;
        t.onCompleteTarget = args["oncompletetarget"] as GameObject;
        if (t.onCompleteTarget == null) t.onCompleteTarget = target;

        if (args["easetype"] is EaseType) t.ease = (EaseType)args["easetype"];

        t.hasX = args.ContainsKey("x");
        t.hasY = args.ContainsKey("y");
        t.hasZ = args.ContainsKey("z");
        t.endX = Number(args, "x", 0f);
        t.endY = Number(args, "y", 0f);
        t.endZ = Number(args, "z", 0f);
        string vectorKey = kind == Kind.Move ? "position" : kind == Kind.Rotate ? "rotation" : "amount";
        object v = args[vectorKey];
        if (v is Vector3) { t.hasVector = true; t.vector = (Vector3)v; }
        if (!t.hasVector && (kind == Kind.PunchPosition || kind == Kind.PunchRotation))
            t.vector = new Vector3(t.endX, t.endY, t.endZ);
    }

    static float Number(Hashtable args, string key, float fallback)
    {
        object v = args[key];
        if (v == null) return fallback;
        try { return Convert.ToSingle(v); }
        catch (Exception) { return fallback; }
    }

    // ---- running ----

    void Update()
    {
        if (done) return;
        float dt = Time.deltaTime;
        // A tween made earlier in this same frame (from a Start) has had no time yet.
        if (firstUpdate) { firstUpdate = false; dt = Mathf.Min(dt, Time.time - createdAt); }
        clock += dt;
        if (!begun)
        {
            if (clock < delay) return;
            Begin();
            runTime = clock - delay;
        }
        else runTime += dt;

        if (runTime >= duration) Finish();
        else Apply(runTime / duration);
    }

    void Begin()
    {
        begun = true;
        foreach (iTween other in gameObject.GetComponents<iTween>())
            if (!ReferenceEquals(other, this) && other.kind == kind && other.begun && !other.done) other.Halt();

        switch (kind)
        {
            case Kind.Move:
                from = isLocal ? transform.localPosition : transform.position;
                to = Target(from);
                break;
            case Kind.Rotate:
                from = isLocal ? transform.localEulerAngles : transform.eulerAngles;
                to = Target(from);
                break;
            case Kind.PunchPosition:
            case Kind.Shake:
                from = transform.localPosition;
                to = from;
                break;
            case Kind.PunchRotation:
                from = transform.localEulerAngles;
                to = from;
                break;
        }
    }

    /// <summary>The end values: the given vector and axes, the other axes as they start.</summary>
    Vector3 Target(Vector3 start)
    {
        Vector3 end = hasVector ? vector : start;
        if (hasX) end.x = endX;
        if (hasY) end.y = endY;
        if (hasZ) end.z = endZ;
        return end;
    }

    void Apply(float t)
    {
        switch (kind)
        {
            case Kind.Move:
                SetPosition(Vector3.LerpUnclamped(from, to, Ease(t)));
                break;
            case Kind.Rotate:
                {
                    float e = Ease(t);
                    Vector3 r = new Vector3(
                        from.x + ShortWay(from.x, to.x) * e,
                        from.y + ShortWay(from.y, to.y) * e,
                        from.z + ShortWay(from.z, to.z) * e);
                    SetEuler(r);
                }
                break;
            case Kind.PunchPosition:
                transform.localPosition = from + vector * Punch(t);
                break;
            case Kind.PunchRotation:
                transform.localEulerAngles = from + vector * Punch(t);
                break;
            case Kind.Shake:
                {
                    float fade = 1f - t;
                    transform.localPosition = from + new Vector3(
                        UnityEngine.Random.Range(-vector.x, vector.x) * fade,
                        UnityEngine.Random.Range(-vector.y, vector.y) * fade,
                        UnityEngine.Random.Range(-vector.z, vector.z) * fade);
                }
                break;
        }
    }

    void Finish()
    {
        done = true;
        switch (kind)
        {
            case Kind.Move: SetPosition(to); break;
            case Kind.Rotate: SetEuler(to); break;
            case Kind.PunchPosition:
            case Kind.Shake: transform.localPosition = from; break;
            case Kind.PunchRotation: transform.localEulerAngles = from; break;
        }
        Destroy(this);
        if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget != null)
            onCompleteTarget.SendMessage(onComplete, null);
    }

    void Halt()
    {
        if (done) return;
        done = true;
        Destroy(this);
    }

    void SetPosition(Vector3 p)
    {
        if (isLocal) transform.localPosition = p;
        else transform.position = p;
    }

    void SetEuler(Vector3 e)
    {
        if (isLocal) transform.localEulerAngles = e;
        else transform.eulerAngles = e;
    }

    /// <summary>The change from a to b in degrees, between -180 and 180.</summary>
    static float ShortWay(float a, float b)
    {
        float d = (b - a) % 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return d;
    }

    // ---- curves ----

    /// <summary>
    /// Three swings that start at full size and die away to nothing at the end: a sine whose first
    /// quarter reaches the amplitude, then shrinks with the square of the time left.
    /// </summary>
    static float Punch(float t)
    {
        const float cycles = 3f;
        const float peak = 1f / (4f * cycles);
        float wave = Mathf.Sin(2f * Mathf.PI * cycles * t);
        if (t <= peak) return wave;
        float left = (1f - t) / (1f - peak);
        return wave * left * left;
    }

    float Ease(float t)
    {
        if (!ease.HasValue) return EaseOutExpo(t);
        switch (ease.Value)
        {
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: { float u = t - 1f; return u * u * u + 1f; }
            case EaseType.easeInOutCubic:
                {
                    if (t < 0.5f) return 4f * t * t * t;
                    float u = t - 1f;
                    return 4f * u * u * u + 1f;
                }
            case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI * 0.5f);
            case EaseType.easeInBounce: return 1f - EaseOutBounce(1f - t);
            case EaseType.easeOutBounce: return EaseOutBounce(t);
        }
        return t;
    }

    static float EaseOutExpo(float t)
    {
        return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
    }

    static float EaseOutBounce(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
