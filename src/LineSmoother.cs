using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns a polyline into a smooth curve for line renderers.
/// </summary>
public static class LineSmoother
{
	/// <summary>
	/// Returns a Catmull-Rom curve through all the points, sampled about every segmentSize
	/// world units. The first and last points are kept exactly; fewer than two points come back
	/// unchanged.
	/// </summary>
	public static Vector3[] SmoothLine(Vector3[] points, float segmentSize)
	{
		if (points.Length < 2)
			return points;
		List<Vector3> smooth = new List<Vector3>();
		for (int i = 0; i < points.Length - 1; i++)
		{
			// The ends are repeated where a segment has no neighbour before or after it.
			Vector3 p0 = points[Mathf.Max(i - 1, 0)];
			Vector3 p1 = points[i];
			Vector3 p2 = points[i + 1];
			Vector3 p3 = points[Mathf.Min(i + 2, points.Length - 1)];
			int steps = Mathf.Max(1, Mathf.CeilToInt(Vector3.Distance(p1, p2) / segmentSize));
			for (int s = 0; s < steps; s++)
			{
				float t = (float)s / steps;
				float t2 = t * t;
				float t3 = t2 * t;
				smooth.Add(0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3));
			}
		}
		smooth.Add(points[points.Length - 1]);
		return smooth.ToArray();
	}
}
