/*
 * Sends a UI action with two integer arguments and an unlockable to the game_director on the
 * object named core. In toggle mode each press flips toggle_on, picks alt_toggle_UI_Action while
 * on and UI_Action while off, updates the toggle object, then sends. Before Start runs the
 * director is null and nothing is sent.
 */
using UnityEngine;

public class ngui_button_send_message : MonoBehaviour {

	private game_director director;

	public unlockables unlockable;

	public ui_action UI_Action = ui_action.none;

	public int extra_value_1 = 111111;
	public int extra_value_2 = 111111;


	public bool toggle_mode;
	public bool toggle_on;
	public GameObject toggle_object;

	public ui_action alt_toggle_UI_Action = ui_action.none;
	ui_action current_action;

	void Start()
	{
		//added for optimization
		director = GameObject.Find ("core").GetComponent<game_director>();
		current_action = UI_Action;
		apply_toggle_visuals ();
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			if (toggle_mode)
			{
				toggle();
				if (toggle_on)
					current_action = alt_toggle_UI_Action;
				else
					current_action = UI_Action;
				apply_toggle_visuals();

			}
			sendButtonMessage ();
		}
	}

	public void sendButtonMessage()
	{
		Debug.Log ("sent message: " + UI_Action);

		//added for optimization
		if (director != null)
		director.send_button_message (current_action, extra_value_1, extra_value_2, unlockable);
	}

	public void toggle()
	{
		if (toggle_on)
			toggle_on = false;
		else
			toggle_on = true;
	}

	public void apply_toggle_visuals()
	{
		if (toggle_object != null)
		{
			// Objects with a renderer are only hidden; others are deactivated entirely.
			if (toggle_object.renderer!=null)
				toggle_object.renderer.enabled = toggle_on;
			else
				toggle_object.active = toggle_on;
		}
	}

	public void show_toggle_object(bool show)
	{
		toggle_on = show;
		apply_toggle_visuals ();
	}

	/// <summary>
	/// Sets both fields so the new action applies without another press.
	/// </summary>
	public void reset_ui_action(ui_action a)
	{
		UI_Action = a;
		current_action = a;
	}


	// responder for outside classes
	public void touchHandler_press()
	{
		OnPress (true);
	}

	public void test_press()
	{
		if (Application.isEditor)
			OnPress (true);
	}

}
