using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Catmull-Rom curve through key points, sampled every Precision of each segment's parameter.
/// </summary>
public class Spline
{
	public float Precision = 0.01f;

	/// <summary>
	/// The curve passes through every key; the first and last keys also stand in for the missing
	/// neighbours at the ends.
	/// </summary>
	public Vector3[] Interpolate(Vector3[] keys)
	{
		List<Vector3> points = new List<Vector3>();
		float step = (Precision > 0) ? Precision : 0.01f;

		for (int i = 0; i + 1 < keys.Length; i++)
		{
			Vector3 p0 = keys[(i > 0) ? i - 1 : 0];
			Vector3 p1 = keys[i];
			Vector3 p2 = keys[i + 1];
			Vector3 p3 = keys[(i + 2 < keys.Length) ? i + 2 : keys.Length - 1];

			for (float t = 0; t < 1; t += step)
			{
				points.Add(GetPoint(p0, p1, p2, p3, t));
			}
		}

		if (keys.Length > 0)
			points.Add(keys[keys.Length - 1]);

		return points.ToArray();
	}

	public static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float t2 = t * t;
		float t3 = t2 * t;

		return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
	}
}
