/*
 * Draws a coin in coin_camera's view over a duck seen by duck_camera, then plays a collection
 * effect. assign starts tracking, and Update repositions the coin while the duck moves. touched
 * stops tracking and shows the bonus. hide and detach_and_hide park the coin and restore its
 * distant look.
 */
using UnityEngine;

public class duck_coin : MonoBehaviour
{
	private bool track = false;
	public duck parent_duck;
	public Texture2D[] coin_normals;
	public Texture2D coin_normal_close, coin_normal_distant;
	public Camera coin_camera, duck_camera;
	public Vector3 screen_pos;
	public Vector3 original_scale;
	public int coin_value = 500;
	public UILabel bonus_label;
	public UISprite bonus_label_background;
	public simple_tween bonus_label_background_tween;
	public GameObject[] glow_meshes;
	public bool collected_display;
	public coin_value_handler coin_display;
	public ParticleSystem sparks;
	
	public Vector3 particle_original_scale = Vector3.one;
	public simple_tween shine;
	
	private void Start()
	{
		// Saved so reset can undo the 3x scale that touched sets.
		original_scale = transform.localScale;
		
		bonus_label.enabled = false;
		bonus_label_background.enabled = false;
		show_glow(false);
		
		if(sparks != null)
		{
			// This is the base for sparks_scale's multiplier: 0.75 is the resting size and 1.0 the
			// size while collected.
			particle_original_scale = sparks.transform.localScale;
			sparks_scale(0.75f);
		}
		
	}
	
	private void Update()
	{
		if(!track)
			return;
		
		if(parent_duck.is_moving())
			reposition();
	}
	
	public void assign(duck d)
	{
		parent_duck = d;
		track = true;
		
		parent_duck.sphere_collider.radius = 1.46f;
		
		shine.stop_tween();
		shine.transform.localScale = new Vector3(2.848204f, 2.848204f, 1.0f);
	}
	/// <summary>
	/// The coin is in use while its collected display shows, or while it has a duck that is flying.
	/// </summary>
	public bool in_use()
	{
		if(collected_display)
			return true;
		
		if(parent_duck == null)
			return false;
		
		if(parent_duck.is_flying() == false)
			return false;
		
		return true;
	}
	public void reposition()
	{
		// The viewport z keeps the distance from duck_camera, so the coin lands at the same screen
		// point and depth in coin_camera's space.
		screen_pos = duck_camera.WorldToViewportPoint(parent_duck.transform.position);
		transform.position = coin_camera.ViewportToWorldPoint(screen_pos);
	}
	
	public void reset()
	{
		transform.localScale = original_scale;
	}
	
	public void touched()
	{
		track = false;
		
		transform.localScale = new Vector3(3f, 3f, 3f);
		
		collected_anim();
		
		bonus_label.enabled = true;
		bonus_label.text = "BONUS " + coin_value.ToString();
		bonus_label_background.enabled = true;
		
		bonus_label_background_tween.play();
	}
	public void collected_anim()
	{
		// The pose is set at once, then iTween moves the coin to local (0,0,4) and turns local y
		// to 0 over one second.
		transform.localEulerAngles = new Vector3(90,90,0); 
		
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0,0,4), "islocal", true, "space", Space.Self, "time", 1.0f));
		iTween.RotateTo(gameObject, iTween.Hash("y", 0, "islocal", true, "space", Space.Self, "time", 1.0f));
		
		collected_display = true;
		show_glow(true);
		sparks_scale(1.0f);
		shine.restart_tween();
		set_coin_texture(coin_normal_close);
	}
	
	public void detach_and_hide()
	{
		parent_duck = null;
		track = false;
		hide();
	}
	
	public void hide()
	{
		// Parks the coin at a fixed distant x position rather than deactivating the object.
		transform.position = new Vector3(3000.0f, 4.0f, 0.0f);
		bonus_label.enabled = false;
		bonus_label_background.enabled = false;
		show_glow(false);
		sparks_scale(0.75f);
		set_coin_texture(coin_normal_distant);
	}
	public void show_glow(bool show)
	{
		if(glow_meshes == null || glow_meshes.Length == 0)
			return;
		for(int i=0; i<glow_meshes.Length; i++)
			glow_meshes[i].renderer.enabled = show;
	}
	
	public void value_display(int v)
	{
		coin_display.display(v);
	}
	
	public void sparks_scale(float scale_offset)
	{
		if(sparks == null)
			return;
		
		sparks.transform.localScale = particle_original_scale * scale_offset;
	}
	public void sparks_off()
	{
		if(sparks == null)
			return;
		
		sparks.Stop();
	}
	public void shine_off()
	{
		if(shine == null)
			return;
		
		Destroy(shine.gameObject);
	}
	
	public void set_coin_texture(Texture2D texture)
	{
		renderer.material.SetTexture("_BumpMap", texture);
	}
}
