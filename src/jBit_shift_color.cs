/*
 * On activation, sets a scaled color on the target's mesh and, if asked, on its children's meshes;
 * only objects with a MeshFilter are changed.
 */
using UnityEngine;

public class jBit_shift_color : jBit {

    public Color color = Color.white;
    public float amount = 1f;

    public bool includeChildren = false;

    // Use this for initialization
    void Start() {
        if (!targetGameObject) {
            // The target defaults to this object.
            targetGameObject = gameObject;
        }
    }

    public override void activate() {
        this.activated = true;

        this.shift_color();
    }

    public void shift_color() {

        // Each channel is scaled by amount and alpha is 1. For example, color (1, 0.5, 0) with
        // amount 0.5 gives (0.5, 0.25, 0).
        Color new_color = new Color(color.r * amount, color.g * amount, color.b * amount);

        if (targetGameObject.GetComponent<MeshFilter>()) {
            Mesh_Helper.adjust_mesh_colors(targetGameObject, new_color);
        }

        if(includeChildren) {
            GameObject[] children_objects = Mesh_Helper.getChildrenGameObjectArray(targetGameObject);
            if(children_objects != null && children_objects.Length > 0) {
                for(int i = 0; i < children_objects.Length; i++) {
                    if(children_objects[i].GetComponent<MeshFilter>()) {
                        Mesh_Helper.adjust_mesh_colors(children_objects[i], new_color);
                    }
                }
            }
            Debug.Log(gameObject.name + " children found: " + (children_objects != null ? children_objects.Length : 0));
        }

    }


}
