using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Development report: lists every atlas used by loaded sprites and label fonts, then pauses the
/// editor.
/// </summary>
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
		// Pauses the editor so the log can be read before play continues.
		Debug.Break();
	}

	public void check_atlas()
	{
		this.search_results = new List<string>();
		// FindObjectsOfTypeAll also returns inactive and asset objects, not only those in the
		// scene.
		UISprite[] array = Resources.FindObjectsOfTypeAll(typeof(UISprite)) as UISprite[];
		foreach (UISprite current in array)
		{
			// Entries are "<atlas>&<object name>"; count_results splits on '&' to get the atlas
			// back.
			this.search_results.Add(current.atlas.name + "&" + current.name);
		}
		UISlicedSprite[] array2 = Resources.FindObjectsOfTypeAll(typeof(UISlicedSprite)) as UISlicedSprite[];
		foreach (UISlicedSprite current2 in array2)
		{
			this.search_results.Add(current2.atlas.name + "&" + current2.name);
		}
		UILabel[] array3 = Resources.FindObjectsOfTypeAll(typeof(UILabel)) as UILabel[];
		UILabel[] array4 = array3;
		for (int k = 0; k < array4.Length; k++)
		{
			UILabel current3 = array4[k];
			// For labels the first field holds the font, not an atlas name.
			this.search_results.Add(current3.font + "&" + current3.name);
		}
	}

	public void count_results()
	{
		this.unique_names = new List<string>();
		string text = string.Empty;
		this.add_to_log("// atlas search results ----");
		for (int i = 0; i < this.search_results.Count; i++)
		{
			string text2 = this.search_results[i].Split(new char[]
			{
				'&'
			})[0];
			if (!this.unique_names.Contains(text2))
			{
				this.unique_names.Add(text2);
				this.add_to_log("atlas found " + text2);
			}
		}
		// An empty atlas_to_detail skips the per-object listing, and only the unique atlas names
		// are logged.
		if (this.atlas_to_detail != string.Empty)
		{
			for (int j = 0; j < this.search_results.Count; j++)
			{
				string text3 = this.search_results[j].Split(new char[]
				{
					'&'
				})[0];
				if (text3 == this.atlas_to_detail)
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
		this.log = this.log + "\n " + s;
	}
}
