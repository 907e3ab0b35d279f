using UnityEngine;

/// <summary>
/// Cubic Bezier curve through four control points: it starts at p0, ends at p3 and is pulled
/// towards p1 and p2.
/// </summary>
[System.Serializable]
public class Bezier
{
	public Vector3 p0;
	public Vector3 p1;
	public Vector3 p2;
	public Vector3 p3;

	public Bezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
	{
		this.p0 = p0;
		this.p1 = p1;
		this.p2 = p2;
		this.p3 = p3;
	}

	/// <summary>
	/// t runs from 0 (p0) to 1 (p3).
	/// </summary>
	public Vector3 GetPointAtTime(float t)
	{
		float u = 1f - t;
		return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
	}
}
