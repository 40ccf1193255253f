/*
 * Draws an on-screen debug overlay with IMGUI. It shows the app and build, a running log count and
 * a frame rate. It also collects every Unity log message through a callback registered in OnEnable
 * and removed in OnDisable. A toggle button shows or hides the log and a column of tools. These
 * tools clear the log or the store transactions, dump the purchase handler state, wipe saved data
 * and quit, and, outside the editor, change the screen resolution. Each tool finds the "core"
 * object again when its button is pressed.
 */
using UnityEngine;

public class debug_console : MonoBehaviour
{
	private string app = "app?";

	public float label_width = 0.8f;

	public float label_height = 0.7f;

	private bool log_display_on;

	private string mylog = "log:";

	private int logcalled;

	private GUIStyle style;

	private Vector2 temp_pos;

	private void OnEnable()
	{
		// The callback is set up in OnEnable and cleared in OnDisable, so messages are captured
		// only while this component is enabled.
		Application.RegisterLogCallback(this.MyCallback);
		this.app = app_build.get_app().ToString();
	}

	private void OnDisable()
	{
		Application.RegisterLogCallback(null);
	}

	private void MyCallback(string condition, string stacktrace, LogType type)
	{
		// Only the message text is kept; the stack trace and log type are dropped. The text keeps
		// growing until "clear" is pressed.
		this.mylog = this.mylog + "\n" + condition;
		this.logcalled++;
	}

	private void OnGUI()
	{
		GUI.Label(new Rect(10f, 10f, 100f, 100f), this.app);
		GUI.Label(new Rect(10f, 40f, 100f, 100f), this.logcalled.ToString());
		GUI.Label(new Rect(10f, 70f, 100f, 100f), app_build.get_build().ToString());
		// The frame rate is the reciprocal of the last frame time, so 0.02 s shows "f 50.00".
		GUI.Label(new Rect(10f, 25f, 100f, 100f), "f " + (1f / Time.deltaTime).ToString("N2"));
		// label_width and label_height are fractions of the screen, so 0.8 on a 1000 px wide
		// screen gives 800 px.
		float label_width_px = this.label_width * Screen.width;
		float label_height_px = this.label_height * Screen.height;
		GUI.Label(new Rect(40f, 40f, label_width_px, label_height_px * 0.3f), this.get_debug_readout());
		if (this.log_display_on)
		{
			GUI.Label(new Rect(40f, label_height_px * 0.3f + 20f, label_width_px, label_height_px), this.mylog);
		}
		// Buttons are square, one tenth of the screen width. The right column sits at width minus
		// (size + 20), and row n is at 40 + (size + 20) * n.
		float button_size = Screen.width * 0.1f;
		if (this.log_display_on && GUI.Button(new Rect(Screen.width - (button_size + 20f), 40f, button_size, button_size), "clear"))
		{
			this.mylog = string.Empty;
		}
		if (this.log_display_on)
		{
			if (GUI.Button(new Rect(Screen.width - (button_size + 20f), 40f + (button_size + 20f) * 2f, button_size, button_size), "unbill \n clear"))
			{
				Unibiller.clearTransactions();
				Debug.Log("tranactions clear");
			}
			if (GUI.Button(new Rect(Screen.width - (button_size + 20f), 40f + (button_size + 20f) * 3f, button_size, button_size), "ulog"))
			{
				game_director director = GameObject.Find("core").GetComponent<game_director>();
				this.mylog = string.Empty;
				Debug.Log("unibiller state:");
				Debug.Log(director.purchaseHandler.get_initialize_result());
				Debug.Log("\n");
				director.purchaseHandler.debug_log_items();
				for (int i = 0; i < Unibiller.Errors.Length; i++)
				{
					Debug.Log(i + ": " + Unibiller.Errors[i]);
				}
			}
			if (GUI.Button(new Rect(Screen.width - (button_size + 20f), 40f + (button_size + 20f) * 4f, button_size, button_size), "data \n clear"))
			{
				game_director director = GameObject.Find("core").GetComponent<game_director>();
				director.debug_clear_data();
				Debug.Log("cleared");
				// The app quits right after the wipe, so nothing in memory can write the old
				// values back.
				Application.Quit();
			}
			// The resolution buttons appear only in player builds, not in the editor.
			if (!Application.isEditor)
			{
				if (GUI.Button(new Rect(button_size + 20f, 40f + (button_size + 20f) * 2f, button_size, button_size), "screen \n 1/1"))
				{
					game_director director = GameObject.Find("core").GetComponent<game_director>();
					screen_helper.native_resolution(director);
				}
				if (GUI.Button(new Rect(button_size + 20f, 40f + (button_size + 20f) * 3f, button_size, button_size), "screen \n 1/2"))
				{
					screen_helper.divide_resolution();
				}
				if (GUI.Button(new Rect(button_size + 20f, 40f + (button_size + 20f) * 4f, button_size, button_size), "screen \n 2/3"))
				{
					screen_helper.two_thirds_resolution();
				}
			}
		}
		string toggle_label = "show";
		if (this.log_display_on)
		{
			toggle_label = "hide";
		}
		// The show/hide toggle is placed at 85% across and 90% down the screen.
		Vector2 screen_pos_relative = this.get_screen_pos_relative(0.85f, 0.9f);
		if (GUI.Button(new Rect(screen_pos_relative.x, screen_pos_relative.y, button_size, button_size), toggle_label))
		{
			this.log_display_on = !this.log_display_on;
		}
	}

	public string get_debug_readout()
	{
		return string.Empty;
	}

	public Vector2 get_screen_pos_relative(float x, float y)
	{
		return new Vector2(Screen.width * x, Screen.height * y);
	}
}
