/*
 * Forwards touches on a scene object to the game director. A handle routes to
 * controls_handle_touch along with its attached slot, and the pull animation is played from there.
 */
using UnityEngine;

public class interactor : MonoBehaviour {

    public enum type {
        handle // 0
    }

    public type i_type;
    public slot attached_slot;
    public game_director director;
    public bool default_animation = true;
    // Use this for initialization

    void Start() {
        // Found in Start through the object named "core", so handle_touch needs Start to have run
        // first.
        director = GameObject.Find("core").GetComponent<game_director>();
    }

    public void handle_touch() {
        if (i_type == type.handle) {
            director.controls_handle_touch(this, attached_slot);
        }
    }

    public void animation_handle_pull() {
        // Rotates to x 280 over 1 s in local space. The "oncomplete" string calls
        // animation_handle_raise by name, which rotates back to 0, so that method name must stay
        // the same.
        iTween.RotateTo(gameObject, iTween.Hash(
     "x", 280f, "time", 1f,
     "easetype", iTween.EaseType.easeInOutCubic,
      "space", Space.Self,
     "oncomplete", "animation_handle_raise"
     ));
    }

    public void animation_handle_raise() {
        iTween.RotateTo(gameObject, iTween.Hash(
 "x", 0f,
  "space", Space.Self,
 "time", 1f,
 "easetype", iTween.EaseType.easeOutCubic
 ));
    }
}
