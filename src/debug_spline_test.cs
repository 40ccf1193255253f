/*
 * Loads the spline named in load_spline from the spline database, one second after Start, to test
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class debug_spline_test : MonoBehaviour
{
	public spline_database spline_data;

	public string load_spline;

	private void Start()
	{
		base.StartCoroutine(this.load_spline_test());
	}

	private IEnumerator load_spline_test()
	{
		// Waits one second before the lookup, then discards its result.
		yield return new WaitForSeconds(1f);
		this.spline_data.get_spline(this.load_spline);
	}
}
