/*
 * setup textures the first meshes from symbolLibrary by symbol id and moves unused ones far below
 * view; arrange_symbols spaces them along x.
 */
using UnityEngine;

public class payout : MonoBehaviour {
	
	public MeshFilter[] symbols;

	public symbol_library symbolLibrary;

	public bool reposition_symbols;

	public UILabel l_total;

	public float arrange_seperation = -1.5f;
	
	void Start()
	{
		if (reposition_symbols)
		arrange_symbols ();
	}


	public void setup(int[] symbol_script)
	{
		for (int i=0; i<symbol_script.Length; i++)
		{
			symbols[i].renderer.material.SetTexture("_MainTex",symbolLibrary.library[symbol_script[i]]);
		}
		for (int i=symbol_script.Length; i<symbols.Length; i++)
		{
			symbols[i].transform.localPosition = new Vector3(0f,-30000f,0f);
		}
	}

	public void arrange_symbols()
	{
		for (int i=0; i<symbols.Length; i++)
		{
			// With -1.5 the meshes sit at x 0, -1.5, -3 and so on.
			symbols[i].transform.localPosition = new Vector3((arrange_seperation*i),0f,0f);
		}
	}

}
