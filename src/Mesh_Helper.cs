using UnityEngine;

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
	/// Every GameObject below g, inactive ones too, depth first; g itself is left out.
	/// </summary>
	public static GameObject[] getChildrenGameObjectArray(GameObject g)
	{
		Transform[] all = g.GetComponentsInChildren<Transform>(true);
		GameObject[] children = new GameObject[all.Length - 1];
		// The first entry is g's own transform.
		for (int i = 1; i < all.Length; i++)
		{
			children[i - 1] = all[i].gameObject;
		}
		return children;
	}
}
