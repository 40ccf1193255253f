using UnityEngine;
using System.Collections.Generic;

public class Mesh_Helper {

	/// <summary>
	/// Sets every vertex colour of the object's mesh; reading MeshFilter.mesh gives the object its own
	/// copy, so other objects sharing the mesh keep their colours.
	/// </summary>
	public static void adjust_mesh_colors(GameObject g, Color c)
	{
		Mesh mesh = g.GetComponent<MeshFilter>().mesh;
		Color[] colors = new Color[mesh.vertices.Length];
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i] = c;
		}
		mesh.colors = colors;
	}

	/// <summary>
	/// Every GameObject below g, depth first, g itself left out.
	/// </summary>
	public static GameObject[] getChildrenGameObjectArray(GameObject g)
	{
		List<GameObject> children = new List<GameObject>();
		add_children(g.transform, children);
		return children.ToArray();
	}

	static void add_children(Transform t, List<GameObject> children)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			children.Add(child.gameObject);
			add_children(child, children);
		}
	}
}
