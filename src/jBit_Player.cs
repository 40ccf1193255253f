/*
 * Drives a set of jBits: once active, or once auto_play sets active in Start, it activates them
 * all once and then updates them every frame.
 */
using UnityEngine;

public class jBit_Player : MonoBehaviour {

    public bool auto_play;
    public bool active;
    /// <summary>
    /// Latched after the first activation and never reset here, so turning active off and on again
    /// does not activate the jBits again.
    /// </summary>
    bool activated;

    public jBit[] jBits;

    public bool in_editor_update;

    // Use this for initialization
    void Start () {
        // Reset when play starts, so OnDrawGizmos drives play only in the editor before that.
        in_editor_update = false;

        if(auto_play) {
            this.active = true;
        }
	}
	
	// Update is called once per frame
	void Update () {
        play();
    }

    void play() {

        if(this.active || in_editor_update) {
            if(!this.activated) {
                jBit.activate_jBits(jBits);
                this.activated = true;
            }
            jBit.update_jBits(jBits);
        }

    }

    void OnDrawGizmos() {
        if(in_editor_update) {
            play();
        }

    }


}
