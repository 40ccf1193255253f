/*
 * Turns finger-down events into actions on the touched object. A camera raycast picks the object,
 * and handle_touch routes it by its name to an interactor, a static event or a button component. A
 * time buffer filled in Update drops finger-downs that come too soon, while fake_press goes
 * straight to handle_touch without that check.
 */
using System;
using UnityEngine;

public class touch_handler : MonoBehaviour
{

    /// <summary>
    /// Raised with the touched object for every selection whose name starts with "touch" before the
    /// first underscore.
    /// </summary>
    public static event Action<GameObject> touchable_touched;

    bool debug_log_touched_object;
    private game_director gameplayDirector;

    // used for preventing fast double pressing, arcade related 
    float touch_wait_buffer;
    /// <summary>
    /// A finger-down counts only once touch_wait_buffer reaches 0.3 seconds; the buffer grows in
    /// Update and changes otherwise only through reset_wait_buffer or set_wait_buffer.
    /// </summary>
    float wait_time = 0.3f;

    // Use this for initialization
    private void Start ()
    {
        gameplayDirector = GetComponent<game_director> ();

    }

    private void Update(){
        touch_wait_buffer += Time.deltaTime;
    }

    public void reset_wait_buffer(){
        touch_wait_buffer = 0;
    }

    public void set_wait_buffer(float w ){
        touch_wait_buffer = w;

    }

    // can call this to just start the game without physically touching the screen
    public void fake_press(GameObject target_g){
        handle_touch(target_g);
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a disabled handler from receiving
    /// finger events.
    /// </summary>
    void OnEnable ()
    {
        FingerGestures.OnFingerDown += HandleFingerGesturesOnFingerDown;
        
    }

    void OnDisable ()
    {
        FingerGestures.OnFingerDown -= HandleFingerGesturesOnFingerDown;
        
    }

    
    private void HandleFingerGesturesOnFingerDown(int fingerIndex, Vector2 fingerPos)
    {


        // The buffer is not reset here, so every later touch passes as well until
        // reset_wait_buffer is called.
        if (touch_wait_buffer < wait_time) return;
        // pick the touched object and send a message to it
        GameObject target = PickObject(fingerPos);
        if (target)
          handle_touch(target);
        

        
    }

    public void handle_touch(GameObject selection)
    {
        if (Debug.isDebugBuild && debug_log_touched_object)
            Debug.Log (selection.name + " touched");

        // Each of the four checks runs on its own, not as an else chain. A name like "touch_coin"
        // matches only the prefix "touch", and the exact name "handle" goes to the interactor.
        if (selection.name == "handle") {
            interactor selectionInteractor = selection.gameObject.GetComponent<interactor> ();
            
            selectionInteractor.handle_touch ();
        }

        // Split('_')[0] is the whole name when there is no underscore, so a name of just "touch"
        // also fires the event.
        if (selection.name.Split('_')[0] == "touch") {
            if (touchable_touched != null)
                touchable_touched (selection.gameObject);
        }

        if (selection.name.Split ('_') [0] == "nbutton") {

            selection.GetComponent<ngui_button_child>().press ();
        }

        if(selection.name.Split ('_') [0] == "mb"){

            ngui_button_send_message button_send_message_script = selection.GetComponent<ngui_button_send_message>();
            button_send_message_script.touchHandler_press();
        }


    }

    private GameObject PickObject(Vector2 screenPos)
    {
        // Construct a ray from the current touch coordinates
        Ray ray = Camera.main.ScreenPointToRay(screenPos);

        RaycastHit hit;
        // Only the first collider hit by the main camera's ray is returned, or null when nothing
        // is hit.
        if(Physics.Raycast(ray, out hit))
        {
            return hit.collider.gameObject;
                        
        }
        
        return null;
    }

    public static Vector3 GetWorldPos(Vector2 screenPos)
    {
        // Construct a ray from the current touch coordinates
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        // Solves origin.z + t*direction.z = 0 so the point lies on the z=0 plane. For example,
        // origin z=-10 and direction z=1 give t=10.
        float t = -ray.origin.z / ray.direction.z;
        return ray.GetPoint(t);
        
    }
    
}
