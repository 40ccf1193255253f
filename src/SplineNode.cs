using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("SuperSplines/Spline Node")]
public class SplineNode : MonoBehaviour {
	/// <summary>
	/// Keyed by spline, so one node can sit on several splines and keep a separate position and
	/// length for each.
	/// </summary>
	public sealed class NodeParameterRegister: Dictionary<Spline, NodeParameters> 
	{
		/// <summary>
		/// Hides the dictionary indexer, so a missing spline gets a zeroed entry instead of
		/// throwing. Reads through a plain Dictionary reference skip this.
		/// </summary>
		public new NodeParameters this[Spline spline]
		{
			get
			{
				if(!ContainsKey(spline))this.Add(spline, new NodeParameters(spline, 0, 0));
				return base[spline];
			}
		}
	}
	
	
	/// <summary>
	/// The node position in world space.
	/// </summary>
	public Vector3 Position {
		get { return this.transform.position; }
		set { this.transform.position = value; }
	}

	/// <summary>
	/// The node rotation in world space.
	/// </summary>
	public Quaternion Rotation {
		get { return this.transform.rotation; }
		set { this.transform.rotation = value; }
	}
	
	public float customValue = 0;
	/// <summary>
	/// Custom scale factor for spline segments near that node.
	/// </summary>
	public float CustomValue {
		get { return this.customValue; }
		set { this.customValue = value; } 
	}

	/// <summary>
	/// The tangent vector is the direction multiplied by tension.
	/// It defines the shape of the spline segments before and after the node (Cubic Bezier as tangents are not symmetrical, see also Catmull-Rom Spline).
	/// </summary>
	public float tension = 1.0f;
	
	/// <summary>
	/// Stored in local space. TransformedNormal applies the node rotation only, because
	/// TransformDirection ignores scale.
	/// </summary>
	public Vector3 normal = Vector3.up;
	
	/// <summary>
	/// The node normal vector in world space.
	/// It defines the spline normal near the node (normals are currently linearly interpolated between nodes).
	/// </summary>
	public Vector3 TransformedNormal {
		get { return this.transform.TransformDirection(this.normal); }
	}
	
	
	private NodeParameterRegister parameters = new NodeParameterRegister();
	public NodeParameterRegister Parameters {
		get { return this.parameters; }
	}
}

public class NodeParameters 
{
	public NodeParameters(Spline spline, float position, float length)
	{
		this.position = position; 
		this.length = length;
		this.spline = spline;
	}
	/// <summary>
	/// Kept as double and exposed as float through PosInSpline and Length.
	/// </summary>
	public double position = 0;
	public float PosInSpline
	{
		get { return (float)this.position; }
	}
	
	public double length = 0;
	public float Length
	{ get { return (float)this.length; }  }
	public Spline spline;
	
	/// <summary>
	/// Zeroes position and length but keeps the spline reference.
	/// </summary>
	public void Reset()
	{
		this.position = 0;
		this.length = 0;
	}
}
