using UnityEngine;

/// <summary>
/// On-screen developer console: shows app, build, log count and frame rate, with buttons to view or
/// clear the log, purchases, save data and resolution.
/// </summary>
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
		// Every Unity log message, including the ones this console writes, is added to mylog.
		Application.RegisterLogCallback(new Application.LogCallback(this.MyCallback));
		this.app = app_build.get_app().ToString();
	}

	private void OnDisable()
	{
		Application.RegisterLogCallback(null);
	}

	private void MyCallback(string condition, string stacktrace, LogType type)
	{
		this.mylog = this.mylog + "\n" + condition;
		this.logcalled++;
	}

	private void OnGUI()
	{
		GUI.Label(new Rect(10f, 10f, 100f, 100f), this.app);
		GUI.Label(new Rect(10f, 40f, 100f, 100f), this.logcalled.ToString());
		GUI.Label(new Rect(10f, 70f, 100f, 100f), app_build.get_build().ToString());
		// Frame rate is estimated from the last frame only, so it jitters from frame to frame.
		GUI.Label(new Rect(10f, 25f, 100f, 100f), "f " + (1f / Time.deltaTime).ToString("N2"));
		float num = this.label_width * (float)Screen.width;
		float num2 = this.label_height * (float)Screen.height;
		GUI.Label(new Rect(40f, 40f, num, num2 * 0.3f), this.get_debug_readout());
		if (this.log_display_on)
		{
			GUI.Label(new Rect(40f, num2 * 0.3f + 20f, num, num2), this.mylog.ToString());
		}
		// Buttons are square, one tenth of the screen width, and spaced by their size plus 20
		// pixels.
		float num3 = (float)Screen.width * 0.1f;
		if (this.log_display_on && GUI.Button(new Rect((float)Screen.width - (num3 + 20f), 40f, num3, num3), "clear"))
		{
			this.mylog = string.Empty;
		}
		if (this.log_display_on)
		{
			if (GUI.Button(new Rect((float)Screen.width - (num3 + 20f), 40f + (num3 + 20f) * 2f, num3, num3), "unbill \n clear"))
			{
				Unibiller.clearTransactions();
				Debug.Log("tranactions clear");
			}
			if (GUI.Button(new Rect((float)Screen.width - (num3 + 20f), 40f + (num3 + 20f) * 3f, num3, num3), "ulog"))
			{
				game_director component = GameObject.Find("core").GetComponent<game_director>();
				this.mylog = string.Empty;
				Debug.Log("unibiller state:");
				Debug.Log(component.purchaseHandler.get_initialize_result());
				Debug.Log("\n");
				component.purchaseHandler.debug_log_items();
				for (int i = 0; i < Unibiller.Errors.Length; i++)
				{
					Debug.Log(i + ": " + Unibiller.Errors[i]);
				}
			}
			if (GUI.Button(new Rect((float)Screen.width - (num3 + 20f), 40f + (num3 + 20f) * 4f, num3, num3), "data \n clear"))
			{
				// The app quits right after wiping, so the game starts fresh on the next launch.
				game_director component2 = GameObject.Find("core").GetComponent<game_director>();
				component2.debug_clear_data();
				Debug.Log("cleared");
				Application.Quit();
			}
			// Resolution buttons appear only on devices, never in the editor.
			if (!Application.isEditor)
			{
				if (GUI.Button(new Rect(num3 + 20f, 40f + (num3 + 20f) * 2f, num3, num3), "screen \n 1/1"))
				{
					game_director component3 = GameObject.Find("core").GetComponent<game_director>();
					screen_helper.native_resolution(component3);
				}
				if (GUI.Button(new Rect(num3 + 20f, 40f + (num3 + 20f) * 3f, num3, num3), "screen \n 1/2"))
				{
					screen_helper.divide_resolution();
				}
				if (GUI.Button(new Rect(num3 + 20f, 40f + (num3 + 20f) * 4f, num3, num3), "screen \n 2/3"))
				{
					screen_helper.two_thirds_resolution();
				}
			}
		}
		string text = "show";
		if (this.log_display_on)
		{
			text = "hide";
		}
		Vector2 screen_pos_relative = this.get_screen_pos_relative(0.85f, 0.9f);
		if (GUI.Button(new Rect(screen_pos_relative.x, screen_pos_relative.y, num3, num3), text))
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
		return new Vector2((float)Screen.width * x, (float)Screen.height * y);
	}
}
