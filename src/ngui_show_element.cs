/*
 * Hides a UI element by moving it to hide_y_value on local y and shows it by restoring the
 * position captured in Awake; with disable_widgets_on_hidden it also deactivates or activates
 * every descendant. The hidden flag makes repeated calls no-ops.
 */
using UnityEngine;

public class ngui_show_element : MonoBehaviour {

	public bool start_hidden;

	Vector3 original_pos;
	Vector3 original_world_pos;

	public bool disable_widgets_on_hidden;

	bool hidden;
	public float hide_y_value = -500f;

	void Awake()
	{
		// Captured in Awake, before Start may hide the element, so the visible position is kept.
		original_pos = transform.localPosition;
		original_world_pos = transform.position;
	}
	void Start()
	{
		hidden = false;
		if (start_hidden)
		{
			hide();
			hidden = true;
		}
	}

	public void show()
	{
		if (hidden)
		{
			hidden = false;
			transform.localPosition = original_pos;
			if (disable_widgets_on_hidden)
				Activate_Children(transform);
		}
	}

	public void hide()
	{
		if (!hidden)
		{
			hidden = true;
			transform.localPosition = new Vector3(original_pos.x, hide_y_value, original_pos.z);
			if (disable_widgets_on_hidden)
				Deactivate_Children(transform);
		}
	}

	public void toggle()
	{
		if (hidden)
		{
			show ();
			hidden = false;
		}
		else
		{
			hide ();
			hidden = true;
		}
	}

	public Vector3 get_original_world_position()
	{
		return original_world_pos;
	}

	/// <summary>
	/// Activates every descendant, including ones inactive before hiding.
	/// </summary>
	public void Activate_Children(Transform t)
	{
		for (int i=0; i<t.GetChildCount(); i++)
		{
			Transform trans =  t.GetChild(i);
			trans.gameObject.active = true;
			Activate_Children(trans);
		}
	}

	public void Deactivate_Children(Transform t)
	{
		for (int i=0; i<t.GetChildCount(); i++)
		{
			Transform trans =  t.GetChild(i);
			trans.gameObject.active = false;
			Deactivate_Children(trans);
		}
	}
}
