// Stands in for the SuperSplines plug-in's Spline component; the plug-in itself is not here.
// A Spline is a smooth cubic (Hermite, Catmull-Rom style) curve through the world positions of
// the SplineNodes that are its direct children, in hierarchy order; each node's tangent is scaled
// by its tension. The parameter t runs from 0 at the first node to 1 at the last (at the first
// again when autoClose is set) and is spread by arc length, so equal steps of t cover equal
// distances. The nodes' transforms are read afresh on every call, so a spline follows its nodes
// however they have been moved, reparented or mirrored since. Only what the game's scripts call
// is here.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour
{
	/// <summary>How the curve runs between nodes; this stand-in has the one curve it uses.</summary>
	public enum InterpolationMode { Hermite }

	/// <summary>How GetOrientationOnSpline turns: along the curve's tangent.</summary>
	public enum RotationMode { Tangent }

	/// <summary>How node tangents are made: from the neighbouring nodes, scaled by tension.</summary>
	public enum TangentMode { UseTangents }

	/// <summary>When the spline refreshes itself. Evaluation always reads the nodes as they stand,
	/// so only UpdateSpline (called by hand) refreshes the nodes' stored parameters.</summary>
	public enum UpdateMode { DontUpdate }

	public InterpolationMode interpolationMode = InterpolationMode.Hermite;
	public RotationMode rotationMode = RotationMode.Tangent;
	public TangentMode tangentMode = TangentMode.UseTangents;
	public UpdateMode updateMode = UpdateMode.DontUpdate;

	/// <summary>When set, the curve goes on from the last node back to the first.</summary>
	public bool autoClose = false;

	// Arc length is measured with this many chords per segment.
	const int SamplesPerSegment = 32;

	/// <summary>
	/// The spline's nodes: the SplineNode of each direct child, in hierarchy order, read now.
	/// Empty for a Spline that has no GameObject.
	/// </summary>
	public SplineNode[] SplineNodes
	{
		get { return CollectNodes(); }
	}

	/// <summary>
	/// Reads the nodes again and stores, for each, where its segment starts along the spline and
	/// how long it is, both as fractions of the whole length, in node.Parameters[this]. The last
	/// node of an open spline starts at 1 with length 0; a single node gets 0 and 0.
	/// </summary>
	public void UpdateSpline()
	{
		Curve c = new Curve(this);
		int n = c.nodes.Length;
		for (int i = 0; i < n; i++)
		{
			float start, length;
			if (c.segCount == 0)
			{
				start = 0;
				length = 0;
			}
			else if (i < c.segCount)
			{
				start = c.segStart[i] / c.total;
				length = c.segLen[i] / c.total;
			}
			else
			{
				start = 1;
				length = 0;
			}
			// The register's own indexer only reads, so the entry is written through the dictionary.
			Dictionary<Spline, NodeParameters> register = c.nodes[i].Parameters;
			register[this] = new NodeParameters(this, start, length);
		}
	}

	/// <summary>
	/// Makes a new GameObject with a SplineNode, as the spline's last child, and returns it. It
	/// starts where the last node is (at the spline's origin when there is none).
	/// </summary>
	public GameObject AddSplineNode()
	{
		SplineNode[] existing = CollectNodes();
		GameObject go = new GameObject((existing.Length + 1).ToString("0000"));
		go.AddComponent<SplineNode>();
		if (ReferenceEquals(gameObject, null)) return go;
		go.transform.SetParent(transform, false);
		if (existing.Length > 0)
		{
			Transform last = existing[existing.Length - 1].transform;
			go.transform.position = last.position;
			go.transform.rotation = last.rotation;
		}
		return go;
	}

	/// <summary>The world position at t (clamped to 0..1).</summary>
	public Vector3 GetPositionOnSpline(float param)
	{
		Curve c = new Curve(this);
		if (c.nodes.Length == 0) return OwnPosition();
		if (c.segCount == 0) return c.p[0];
		int seg;
		float u, f;
		c.Locate(param, out seg, out u, out f);
		return c.Position(seg, u);
	}

	/// <summary>
	/// The world rotation at t (clamped to 0..1): looking along the curve's tangent, with up taken
	/// from the segment's two node normals (TransformedNormal) blended linearly.
	/// </summary>
	public Quaternion GetOrientationOnSpline(float param)
	{
		Curve c = new Curve(this);
		if (c.nodes.Length == 0) return OwnRotation();
		if (c.segCount == 0) return c.nodes[0].Rotation;
		int seg;
		float u, f;
		c.Locate(param, out seg, out u, out f);
		return c.Orientation(seg, u, f);
	}

	/// <summary>
	/// The nodes' customValue at t (clamped to 0..1), blended linearly between the segment's two
	/// nodes, so it never leaves the range of the node values. 0 with no nodes.
	/// </summary>
	public float GetCustomValueOnSpline(float param)
	{
		Curve c = new Curve(this);
		if (c.nodes.Length == 0) return 0f;
		if (c.segCount == 0) return c.nodes[0].customValue;
		int seg;
		float u, f;
		c.Locate(param, out seg, out u, out f);
		float a = c.nodes[seg].customValue, b = c.nodes[c.Next(seg)].customValue;
		return a + (b - a) * f;
	}

	/// <summary>
	/// The parameter in [start, end] whose curve point is nearest to point: every step from start
	/// to end is tried, then each of the iterations passes searches around the best so far at a
	/// fifth of the previous spacing. Ties go to the smaller parameter.
	/// </summary>
	public float GetClosestPointParam(Vector3 point, int iterations, float start, float end, float step)
	{
		if (float.IsNaN(start)) start = 0;
		if (float.IsNaN(end)) end = 1;
		if (start > end) { float s = start; start = end; end = s; }
		float range = end - start;
		if (!(range > 0) || float.IsInfinity(range)) return start;

		Curve c = new Curve(this);
		Func<float, float> dist = delegate(float t)
		{
			Vector3 d = c.PositionAt(t, OwnPosition()) - point;
			return Vector3.Dot(d, d);
		};

		// Coarse pass; a step that is not positive, or would take too many samples, is replaced.
		if (!(step > 0)) step = range / 100f;
		if (range / step > 100000f) step = range / 100000f;
		int count = (int)Math.Ceiling(range / step);
		float best = start, bestD = dist(start);
		for (int i = 1; i <= count; i++)
		{
			float t = Math.Min(start + i * step, end);
			float d = dist(t);
			if (d < bestD) { bestD = d; best = t; }
		}

		// Refinement: eleven samples across best +- window, then a window of the new spacing.
		float window = step;
		const int divisions = 10;
		for (int pass = 0; pass < iterations; pass++)
		{
			float lo = Math.Max(start, best - window), hi = Math.Min(end, best + window);
			for (int j = 0; j <= divisions; j++)
			{
				float t = lo + (hi - lo) * j / divisions;
				float d = dist(t);
				if (d < bestD || (d == bestD && t < best)) { bestD = d; best = t; }
			}
			window = 2f * window / divisions;
		}
		return best;
	}

	// ---- internals ----

	SplineNode[] CollectNodes()
	{
		List<SplineNode> list = new List<SplineNode>();
		if (ReferenceEquals(gameObject, null)) return list.ToArray();
		Transform tr = transform;
		for (int i = 0; i < tr.childCount; i++)
		{
			SplineNode node = tr.GetChild(i).GetComponent<SplineNode>();
			if (node != null) list.Add(node);
		}
		return list.ToArray();
	}

	Vector3 OwnPosition() { return ReferenceEquals(gameObject, null) ? Vector3.zero : transform.position; }
	Quaternion OwnRotation() { return ReferenceEquals(gameObject, null) ? Quaternion.identity : transform.rotation; }

	/// <summary>
	/// The curve as the nodes stand at one moment: world positions, tangents and an arc-length
	/// table per segment. Built for each call, so nothing is kept between calls.
	/// </summary>
	sealed class Curve
	{
		public readonly SplineNode[] nodes;
		public readonly Vector3[] p, tan;
		public readonly bool closed;
		public readonly int segCount;
		public readonly float[] segStart, segLen;
		public readonly float total;
		// cum[k][j]: length along segment k up to curve parameter j / SamplesPerSegment.
		readonly float[][] cum;
		// Set when the whole curve has no length: t is then spread evenly over the segments.
		readonly bool uniform;

		public Curve(Spline spline)
		{
			nodes = spline.CollectNodes();
			int n = nodes.Length;
			p = new Vector3[n];
			tan = new Vector3[n];
			for (int i = 0; i < n; i++) p[i] = nodes[i].Position;
			closed = spline.autoClose && n >= 2;
			segCount = n < 2 ? 0 : (closed ? n : n - 1);

			for (int i = 0; i < n && n >= 2; i++)
			{
				Vector3 d;
				if (closed) d = (p[(i + 1) % n] - p[(i - 1 + n) % n]) * 0.5f;
				else if (i == 0) d = p[1] - p[0];
				else if (i == n - 1) d = p[n - 1] - p[n - 2];
				else d = (p[i + 1] - p[i - 1]) * 0.5f;
				tan[i] = d * nodes[i].tension;
			}

			segStart = new float[segCount + 1];
			segLen = new float[segCount];
			cum = new float[segCount][];
			float sum = 0;
			for (int k = 0; k < segCount; k++)
			{
				float[] c = new float[SamplesPerSegment + 1];
				Vector3 prev = Position(k, 0);
				for (int j = 1; j <= SamplesPerSegment; j++)
				{
					Vector3 cur = Position(k, (float)j / SamplesPerSegment);
					c[j] = c[j - 1] + (cur - prev).magnitude;
					prev = cur;
				}
				cum[k] = c;
				segLen[k] = c[SamplesPerSegment];
				sum += segLen[k];
			}
			uniform = segCount > 0 && !(sum > 1e-6f);
			if (uniform)
			{
				for (int k = 0; k < segCount; k++) segLen[k] = 1f;
				sum = segCount;
			}
			float acc = 0;
			for (int k = 0; k < segCount; k++)
			{
				segStart[k] = acc;
				acc += segLen[k];
			}
			segStart[segCount] = acc;
			total = sum;
		}

		public int Next(int k) { return (k + 1) % nodes.Length; }

		/// <summary>
		/// Finds, for t clamped to 0..1, the segment, the cubic's own parameter u in it, and the
		/// fraction f of the segment's length covered so far. Needs segCount > 0.
		/// </summary>
		public void Locate(float t, out int seg, out float u, out float f)
		{
			if (!(t > 0)) t = 0;
			else if (t > 1) t = 1;
			float d = t * total;
			seg = segCount - 1;
			for (int k = 0; k < segCount; k++)
				if (d < segStart[k + 1]) { seg = k; break; }

			float len = segLen[seg];
			float ld = Math.Min(Math.Max(d - segStart[seg], 0f), len);
			f = len > 0 ? ld / len : 1f;
			if (uniform) { u = f; return; }

			float[] c = cum[seg];
			u = 1f;
			for (int j = 0; j < SamplesPerSegment; j++)
			{
				if (ld < c[j + 1])
				{
					float span = c[j + 1] - c[j];
					float r = span > 0 ? (ld - c[j]) / span : 0f;
					u = (j + r) / SamplesPerSegment;
					break;
				}
			}
		}

		/// <summary>The cubic Hermite of segment k at its own parameter u in 0..1.</summary>
		public Vector3 Position(int k, float u)
		{
			int a = k, b = Next(k);
			float u2 = u * u, u3 = u2 * u;
			float h00 = 2 * u3 - 3 * u2 + 1, h10 = u3 - 2 * u2 + u, h01 = -2 * u3 + 3 * u2, h11 = u3 - u2;
			return p[a] * h00 + tan[a] * h10 + p[b] * h01 + tan[b] * h11;
		}

		/// <summary>The derivative of segment k's cubic at u.</summary>
		public Vector3 Derivative(int k, float u)
		{
			int a = k, b = Next(k);
			float u2 = u * u;
			float d00 = 6 * u2 - 6 * u, d10 = 3 * u2 - 4 * u + 1, d01 = -6 * u2 + 6 * u, d11 = 3 * u2 - 2 * u;
			return p[a] * d00 + tan[a] * d10 + p[b] * d01 + tan[b] * d11;
		}

		/// <summary>The position at t, or fallback when there are no nodes.</summary>
		public Vector3 PositionAt(float t, Vector3 fallback)
		{
			if (nodes.Length == 0) return fallback;
			if (segCount == 0) return p[0];
			int seg;
			float u, f;
			Locate(t, out seg, out u, out f);
			return Position(seg, u);
		}

		public Quaternion Orientation(int k, float u, float f)
		{
			Vector3 forward = Derivative(k, u);
			// A zero tangent (tension 0 at a node, or coincident nodes) falls back to the chord.
			if (forward.magnitude < 1e-5f) forward = p[Next(k)] - p[k];
			if (forward.magnitude < 1e-5f) return nodes[k].Rotation;
			Vector3 na = nodes[k].TransformedNormal, nb = nodes[Next(k)].TransformedNormal;
			Vector3 up = na + (nb - na) * f;
			if (up.magnitude < 1e-5f) up = na;
			return Quaternion.LookRotation(forward, up.normalized);
		}
	}
}
