/*
 * Random.Range excludes 101, so percent 100 succeeds 100 times in 101.
 */
using UnityEngine;

public class odds : MonoBehaviour {
	
	public static bool percent(int percent)
	{
		int chance = Random.Range (0,101);
		if (percent>chance)
			return true;
		else
			return false;
	}
}
