/*
 * Animates one reel of the slot display. set_rolling swaps in the blur texture and starts a roll.
 * While rolling is true, Update scrolls the mesh UVs every frame. set_option ends the roll, puts
 * back the UVs captured in Awake and shows the chosen symbol's texture from the symbol library.
 * Awake must run before restore_uvs, because original_uvs is only filled there.
 */
using UnityEngine;

public class cylind : MonoBehaviour
{
	public int option_count;

	private int option;

	public bool rolling;

	public bool rolling_complete;

	public float roll_timer;

	public float roll_length = 1f;

	private int roll_option;

	private Vector3 original_rotation;

	public MeshFilter mesh;

	public Material symbol_material;

	public symbol_library symbolLibrary;

	public Vector2[] original_uvs;

	private void Awake()
	{
		original_rotation = base.transform.localEulerAngles;
		// Keeps the unscrolled UVs so that restore_uvs can undo the scrolling that animate_uvs
		// adds up over a roll.
		original_uvs = mesh.mesh.uv;
	}

	private void Update()
	{
		if (rolling)
		{
			this.roll();
		}
	}

	public void set_rolling(float duration)
	{
		this.rolling = true;
		this.rolling_complete = false;
		this.roll_timer = 0f;
		this.roll_length = duration;
		// The blur texture is shown for the whole roll and is replaced only when set_option picks
		// a symbol.
		this.mesh.renderer.material.SetTexture("_MainTex", this.symbolLibrary.blur);
	}

	public void roll()
	{
		this.roll_timer += Time.deltaTime;
		// Scrolls 20 UV units per second whatever the frame rate, so a 0.02 s frame shifts by 0.4.
		// roll_timer only counts here; the roll ends only when set_option is called.
		this.animate_uvs(20f * Time.deltaTime);
	}

	public void set_option(int o)
	{
		this.option = o;
		this.rolling = false;
		this.rolling_complete = true;
		this.restore_uvs();
		this.mesh.renderer.material.SetTexture("_MainTex", this.symbolLibrary.library[o]);
	}

	public void set_color(Color c)
	{
		this.mesh.renderer.material.SetColor("_Color", c);
	}

	public int get_option()
	{
		return this.option;
	}

	public void animate_uvs(float amount)
	{
		Vector2[] uv = this.mesh.mesh.uv;
		for (int i = 0; i < this.mesh.mesh.uv.Length; i++)
		{
			// Every vertex gets the same vertical offset, so the whole texture slides as one
			// strip.
			uv[i].y += amount;
		}
		this.mesh.mesh.uv = uv;
	}

	public void restore_uvs()
	{
		this.mesh.mesh.uv = this.original_uvs;
	}
}
