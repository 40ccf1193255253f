/*
 * Shows an integer as a row of digit meshes. Each shown digit's bump and mask textures come from
 * arrays indexed by digit value, and any meshes left over are hidden.
 */
using UnityEngine;
using System.Collections;

public class coin_value_handler : MonoBehaviour
{
	public Texture2D[] digit_textures;
	public Texture2D[] digit_mask_textures;
	
	private int digits_to_create = 4;
	public MeshFilter[] display_digits;
	private bool display_set = false;
	
	
	private void Start()
	{
		// Blanks the digits only if display has not already run, so a value set before Start is
		// kept.
		if(!display_set)
			blank_display();
	}
	
	
	public void display(int val)
	{
		string val_s = val.ToString();
		
		// Digits fill meshes from index 0 on the left: 300 gives meshes 0 to 2 the textures for 3,
		// 0 and 0, and hides the rest.
		for(int i=0; i<val_s.Length; i++)
		{
			display_digits[i].renderer.enabled = true;
			int digit_val = int.Parse(val_s[i].ToString());
			
			display_digits[i].renderer.material.SetTexture("_BumpMap", digit_textures[digit_val]);
			display_digits[i].renderer.material.SetTexture("_Mask", digit_mask_textures[digit_val]);
			
		}
		for(int i=val_s.Length; i<display_digits.Length; i++)
			display_digits[i].renderer.enabled = false;
		
		display_set = true;
	}
	
	public void blank_display()
	{
		for(int i=0; i<display_digits.Length; i++)
			display_digits[i].renderer.enabled = false;
	}
	
	IEnumerator digit_test()
	{
		int[] test_values = new int[] { 25, 50, 75, 300, 500, 3000, 5000};
		int int_count = 0;
		
		while(true)
		{
			yield return new WaitForSeconds(1.0f);
			
			display(test_values[int_count]);
			int_count++;
			if(int_count > (test_values.Length - 1))
				int_count = 0;
		}
	}
	
}
