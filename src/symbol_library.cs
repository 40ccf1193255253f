/*
 * Scene holder for symbol textures and a blur texture, found by name through
 * soup_engine.get_symbol_library.
 */
using UnityEngine;

public class symbol_library : MonoBehaviour {
	
	public Texture2D[] library;
	public Texture2D blur;

}
