using UnityEngine;
using System.Collections;

public class fps_displayer : MonoBehaviour
{
	public float frequency = 0.2f;
	public int nbDecimal = 1;

	float accum = 0f;
	int frames = 0;
	
	string sFPS = string.Empty;

	public UILabel label;
	public GUIText gui_text;
	
	void Start()
	{
		StartCoroutine(FPS());
	}

	void Update()
	{
		accum += Time.timeScale/ Time.deltaTime;
		++frames;
	}

	IEnumerator FPS()
	{
		for(;;){
			
			// Get fps
			// The first pass runs from Start, before any frame is counted, and shows 0.
			float fps = frames > 0 ? accum/frames : 0;
			// Builds a format such as "f1"; clamping keeps the decimal count between f0 and f10.
			sFPS = fps.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));
			
			// Reset so each interval averages only its own frames.
			accum = 0;
			frames = 0;
			
			if(label != null)
			{
			// Update label
			label.text = sFPS;
			}
			
			if(gui_text != null)
			{
			// Update GUIText
			gui_text.text = sFPS;
			} 

			
			yield return new WaitForSeconds(frequency);
			
			
		}
	}
}
