/*
 * Base for small effects that are activated once and then updated every frame. The static helpers
 * apply either step across an array.
 */
using UnityEngine;

public abstract class jBit : MonoBehaviour {

    protected bool activated = false;
    public GameObject targetGameObject;


    // Use this for initialization
    void Start () {

	}
	
    public virtual void activate() {
        Debug.Log("base class!");
        this.activated = true;
    }

    public virtual void update_jBit() {

        //base class does nada
    }

    /// <summary>
    /// Calls each element in order, so every element must be non-null.
    /// </summary>
    public static void update_jBits(jBit[] JBITS) {
        for (int i = 0; i < JBITS.Length; i++) {
            JBITS[i].update_jBit();
        }

    }

    public static void activate_jBits(jBit[] JBITS) {
        for (int i = 0; i < JBITS.Length; i++) {
            JBITS[i].activate();
        }
    }

  

}
