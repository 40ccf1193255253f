/*
 * Plays the game automatically for testing. When on is set, Start runs a coroutine that presses
 * the menu buttons and then pulls the handle once a second. It buys a refill whenever currency
 * falls below the pull cost and records the time of each refill and level-up. For the duck app, a
 * second coroutine taps ducks carrying coins near the centre of the screen. The record is printed
 * when the application quits.
 */
using System.Collections;
using UnityEngine;

public class debug_play : MonoBehaviour
{
	public float time_scale = 1f;

	public bool on;

	private touch_handler touchHandler;

	private float play_timer;

	private game_director director;

	private string play_record = string.Empty;

	private int refill_count;

	private d_assistant_director D_Assistant_Director;

	private void Start()
	{
		this.touchHandler = GameObject.Find("core").GetComponent<touch_handler>();
		this.director = GameObject.Find("core").GetComponent<game_director>();
		if (app_build.get_app() == app_build.app.duck)
		{
			// The assistant director is looked up only for the duck app; the duck coroutine and
			// the quit record both depend on it.
			this.D_Assistant_Director = GameObject.Find("assistant_director").GetComponent<d_assistant_director>();
		}
		// The level-up event is subscribed to even when on is false, so level times are still
		// recorded during manual play.
		game_director.memo_level_up += this.l_level;
		if (this.on)
		{
			base.StartCoroutine(this.play_routine_1());
			if (app_build.get_app() == app_build.app.duck)
			{
				base.StartCoroutine(this.duck_shoot());
			}
		}
	}

	private void Update()
	{
	}

	public void record(string s)
	{
		this.play_record = this.play_record + "\n" + s;
		Debug.Log(s);
	}

	private void OnApplicationQuit()
	{
		string header = "------- play record -------- \n";
		if (app_build.get_app() == app_build.app.duck)
		{
			this.record("coins aquired: " + this.D_Assistant_Director.log_coins_shot);
		}
		Debug.Log(header + this.play_record);
	}

	private IEnumerator play_routine_1()
	{
		this.play_timer = Time.time;
		Debug.Log("__starting ai play");
		yield return new WaitForSeconds(1.5f);
		this.button("Sprite_play");
		if (app_build.get_app() == app_build.app.duck)
		{
			yield return new WaitForSeconds(0.7f);
			this.button("Sprite_start_button");
		}
		while (this.on)
		{
			yield return new WaitForSeconds(1f);
			this.pull();
			// The time scale is reapplied on every loop, so inspector changes take effect while
			// the game is running.
			Time.timeScale = this.time_scale;
			// A refill is bought after the pull, as soon as the balance falls below what the next
			// pull costs.
			if (this.director.currency < this.director.calculate_pull_cost())
			{
				this.refill();
				this.record("__purchasing refill " + this.refill_count + " at " + this.get_time());
				this.refill_count++;
			}
		}
	}

	public string get_time()
	{
		float elapsed = Time.time - this.play_timer;
		// 125 seconds gives minutes 2 and seconds 5, formatted as "02:05".
		int minutes = (int)(elapsed / 60f);
		int seconds = (int)(elapsed % 60f);
		string minutes_text = minutes.ToString();
		if (minutes < 10)
		{
			minutes_text = "0" + minutes_text;
		}
		string seconds_text = seconds.ToString();
		if (seconds < 10)
		{
			seconds_text = "0" + seconds_text;
		}
		return minutes_text + ":" + seconds_text;
	}

	public void button(string title)
	{
		GameObject.Find(title).GetComponent<ngui_button_send_message>().test_press();
	}

	public void pull()
	{
		// Each app keeps its handle under a different parent object, so the path depends on the
		// app.
		if (app_build.get_app() == app_build.app.crawl)
		{
			this.touchHandler.fake_press(GameObject.Find("slot1").transform.Find("handle").gameObject);
		}
		if (app_build.get_app() == app_build.app.duck)
		{
			this.touchHandler.fake_press(GameObject.Find("handle_container").transform.Find("handle").gameObject);
		}
	}

	public void refill()
	{
		GameObject.Find("b_unlock").GetComponent<ngui_button_send_message>().test_press();
	}

	public void l_level(int level)
	{
		this.record("__level " + level + " at " + this.get_time());
	}

	private IEnumerator duck_shoot()
	{
		while (true)
		{
			duck_coin coin = this.D_Assistant_Director.ducks.coin;
			float x = coin.transform.localPosition.x;
			// A duck is shot only when its coin is in use, still attached to a duck, and has local
			// x strictly between -5 and 5.
			if (x > -5f && x < 5f && coin.in_use() && coin.parent_duck != null)
			{
				this.director.touchHandler.fake_press(coin.parent_duck.gameObject);
			}
			yield return new WaitForSeconds(0.7f);
		}
	}
}
