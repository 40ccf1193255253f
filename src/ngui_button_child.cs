/*
 * Lets another object trigger the parent's send, skipping toggle handling.
 */
using UnityEngine;

public class ngui_button_child : MonoBehaviour {

	public ngui_button_send_message parent_button;

	public void press()
	{
		parent_button.sendButtonMessage ();
	}
}
