// Stand-in for the FingerGestures plug-in: the finger-down event. There is no touch screen here;
// the host raises the event for a tap.
using UnityEngine;

public static class FingerGestures
{
    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);

    public static event FingerDownEventHandler OnFingerDown;

    /// <summary>The host's tap: a finger down at a screen point (origin bottom left).</summary>
    public static void RaiseFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        if (OnFingerDown != null) OnFingerDown(fingerIndex, fingerPos);
    }
}
