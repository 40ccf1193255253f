/*
 * Shows one multiplier choice and stores slot and multiplier in the button's extra values, which
 * are forwarded to game_director on press.
 */
using UnityEngine;

public class multiplier_button : MonoBehaviour {

	public ngui_button_send_message button;
	public UILabel label;
	public UISprite background;
	public UILabel new_label;

	public GameObject lock_mesh;
	public bool unlocked;

	public UISprite extra_sprite1;
	public UISprite extra_sprite2;
	public UISprite extra_sprite3;

	public void set(int slot, int multiplier)
	{
		label.text = multiplier.ToString ();
		button.extra_value_1 = slot;
		button.extra_value_2 = multiplier;
	}

	public void locked (bool is_locked)
	{
		unlocked = !is_locked;
		// Unlocking moves the lock mesh 3000 units up instead of disabling it.
		if (is_locked)
			lock_mesh.transform.localPosition = new Vector3(0f,0f,0.0448f);
		else 
			lock_mesh.transform.localPosition = new Vector3(0f,3000f,0f);
	}
}
