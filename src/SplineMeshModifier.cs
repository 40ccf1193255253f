using UnityEngine;

/// <summary>
/// A class that can be hooked to a spline mesh to modify its vertices and UVs.
/// </summary>
public abstract class SplineMeshModifier : MonoBehaviour {

	/// <summary>
	/// Called before each vertex is computed.
	/// </summary>
	/// <param name="vertex">the untransformed vertex</param>
	/// <param name="splineParam">the spline normalized position of the vertex</param>
	public abstract Vector3 ModifyVertex(SplineMesh splineMesh, Vector3 vertex, float splineParam);

	/// <summary>
	/// Called before each point's UV coordinates are computed.
	/// </summary>
	/// <param name="uvCoord">the UV coordinates if a regular SplineMesh</param>
	/// <param name="splineParam">the spline normalized position of the point</param>
	public abstract Vector2 ModifyUV(SplineMesh splineMesh, Vector2 uvCoord, float splineParam);

	/// <summary>
	/// Called before each point's normal is computed.
	/// </summary>
	/// <param name="normal">the normal to the spline curve in local coordinates</param>
	/// <param name="splineParam">the spline normalized position of the point</param>
	public abstract Vector3 ModifyNormal(SplineMesh splineMesh, Vector3 normal, float splineParam);

	/// <summary>
	/// Called before each point's tangent is computed.
	/// </summary>
	/// <param name="tangent">the tangent to the spline curve in local coordinates</param>
	/// <param name="splineParam">the spline normalized position of the point</param>
	public abstract Vector4 ModifyTangent(SplineMesh splineMesh, Vector4 tangent, float splineParam);

}
