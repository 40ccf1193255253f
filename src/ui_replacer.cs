/*
 * Restyles labels and sprites across all loaded objects. Every UILabel gets the base font,
 * optional upper-casing and its scale multiplied by text_scale. Every sprite that shares
 * test_original's name takes test_replacement's atlas, name and color.
 */
using UnityEngine;

public class ui_replacer : MonoBehaviour {
	public UIAtlas base_atlas;
	public UIFont base_font;
	public bool replace_on_boot;
	public bool captilize;

	public UISprite test_original;
	public UISprite test_replacement;

	public Vector3 text_scale = Vector3.one;

	void Start () {
		if(replace_on_boot) {
			current_replace();
		}
	}

	public void current_replace() {
		replace();
		sprite_replace_test();
	}
	
	public void replace() {
		int l = 0;

		// FindObjectsOfTypeAll also returns inactive objects and loaded assets, not just active
		// scene objects.
		UILabel[] labels = Resources.FindObjectsOfTypeAll (typeof(UILabel)) as UILabel[];
		foreach (UILabel label in labels) {
			l++;
			label.font = base_font;
			if(captilize) {
				label.text = label.text.ToUpper();
			}
			// Scale is multiplied, not set, so each call compounds, e.g. a text_scale of 0.5
			// applied twice gives 0.25.
			label.transform.localScale = new Vector3(label.transform.localScale.x * text_scale.x, label.transform.localScale.y * text_scale.y, label.transform.localScale.z * text_scale.z);
		}

		if(Debug.isDebugBuild) {
			Debug.Log("labels replaced: " + l);
		}
	}

	public void sprite_replace_test() {
		UISprite[] sprites = Resources.FindObjectsOfTypeAll (typeof(UISprite)) as UISprite[];
		// The name is read once: test_original is swapped too, and the sprites after it must still
		// be matched against its old name.
		string original_name = test_original.spriteName;
		foreach (UISprite sprite in sprites) {
			if(sprite.spriteName == original_name) {
				sprite.atlas = test_replacement.atlas;
				sprite.spriteName = test_replacement.spriteName;
				sprite.color = test_replacement.color;
			}
		}
	}
}
