// Stand-ins for GoKit's GoSpline (a straight-line path through its nodes) and GoSplineCubicBezierSolver.
using System.Collections.Generic;
using UnityEngine;

public class GoSpline
{
	public readonly List<Vector3> nodes;

	// The game asks only for straight-line paths, so the nodes are always joined by straight lines.
	public GoSpline(List<Vector3> nodes, bool forceStraightLinePath = false)
	{
		this.nodes = new List<Vector3>(nodes);
	}

	// The point at fraction t (0..1) of the path's length.
	public Vector3 getPointOnPath(float t)
	{
		float length = 0f;
		for (int i = 1; i < nodes.Count; i++)
			length += Vector3.Distance(nodes[i - 1], nodes[i]);
		float left = Mathf.Clamp01(t) * length;
		for (int i = 1; i < nodes.Count; i++)
		{
			float segment = Vector3.Distance(nodes[i - 1], nodes[i]);
			if (segment > 0f && left <= segment)
				return nodes[i - 1] + (nodes[i] - nodes[i - 1]) * (left / segment);
			left -= segment;
		}
		return nodes[nodes.Count - 1];
	}
}

public class GoSplineCubicBezierSolver
{
	readonly Vector3 p0, p1, p2, p3;

	public GoSplineCubicBezierSolver(List<Vector3> nodes)
	{
		p0 = nodes[0];
		p1 = nodes[1];
		p2 = nodes[2];
		p3 = nodes[3];
	}

	public Vector3 getPoint(float t)
	{
		float u = 1f - t;
		return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
	}
}
