/*
 * Lists which atlases the loaded NGUI sprites and labels use, as a debug aid. Start gathers one
 * "atlas&name" entry per component, then logs each distinct atlas once. If atlas_to_detail is set,
 * it also lists every entry for that atlas. It then pauses the editor with Debug.Break.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class debug_atlas_check : MonoBehaviour
{
	public string atlas_to_detail = string.Empty;

	private List<string> unique_names;

	private string log;

	private List<string> search_results;

	private void Start()
	{
		this.check_atlas();
		this.count_results();
		Debug.Log(this.log);
		Debug.Break();
	}

	public void check_atlas()
	{
		this.search_results = new List<string>();
		// FindObjectsOfTypeAll also returns inactive objects and loaded assets, not only
		// components in the scene.
		UISprite[] sprites = Resources.FindObjectsOfTypeAll(typeof(UISprite)) as UISprite[];
		foreach (UISprite sprite in sprites)
		{
			// '&' separates the atlas from the object name; count_results splits on it to get the
			// atlas back.
			this.search_results.Add(sprite.atlas.name + "&" + sprite.name);
		}
		UISlicedSprite[] sliced_sprites = Resources.FindObjectsOfTypeAll(typeof(UISlicedSprite)) as UISlicedSprite[];
		foreach (UISlicedSprite sliced_sprite in sliced_sprites)
		{
			this.search_results.Add(sliced_sprite.atlas.name + "&" + sliced_sprite.name);
		}
		UILabel[] labels = Resources.FindObjectsOfTypeAll(typeof(UILabel)) as UILabel[];
		for (int k = 0; k < labels.Length; k++)
		{
			UILabel label = labels[k];
			// Labels add their font instead of an atlas, so fonts show up in the list as though
			// they were atlases.
			this.search_results.Add(label.font + "&" + label.name);
		}
	}

	public void count_results()
	{
		this.unique_names = new List<string>();
		this.add_to_log("// atlas search results ----");
		for (int i = 0; i < this.search_results.Count; i++)
		{
			string atlas_name = this.search_results[i].Split('&')[0];
			if (!this.unique_names.Contains(atlas_name))
			{
				this.unique_names.Add(atlas_name);
				this.add_to_log("atlas found " + atlas_name);
			}
		}
		// The detail pass runs only when an atlas name has been set in the inspector.
		if (this.atlas_to_detail != string.Empty)
		{
			for (int j = 0; j < this.search_results.Count; j++)
			{
				string atlas_name = this.search_results[j].Split('&')[0];
				if (atlas_name == this.atlas_to_detail)
				{
					this.add_to_log(this.search_results[j]);
				}
			}
		}
	}

	public void add_to_log(string s)
	{
		if (this.log == null)
		{
			this.log = string.Empty;
		}
		// Each entry begins with a newline and a space, so the log also starts with a blank line.
		this.log = this.log + "\n " + s;
	}
}
