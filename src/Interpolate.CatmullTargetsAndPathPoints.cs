using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class Interpolate
{

	/////
	//   Make a new array of nodes to be used for interpolation with
	//   an unlimited number of target nodes and an unlimited number
	//   of points per segment

	public static IEnumerable<Vector3> CatmullTargets<T>(IList<T> nodes, int steps, Func<T, Vector3> toVector3, Func<float, float, float, float> ease, bool maxStep = false)
	{
		// Fewer than two nodes yields nothing.
		if(nodes.Count < 2) yield break;

		yield return toVector3(nodes[0]);

		// Catmull requires creating curves from multiple nodes,
		// so we start at index 0 and iterate through count - 1

		int end = nodes.Count - 1;

		int s = 0;
		// Runs once per segment between two nodes. Each pass yields steps + 1 points, so 3 nodes
		// with steps 2 give 1 + 2 × 3 = 7 points.
		while(s < end)
		{
			// At the ends, indices are clamped to repeat the first or last node.
			int p0 = (s == 0) ? s : s - 1;
			int p1 = s;
			int p2 = (s != end) ? s + 1 : s;
			int p3 = (p2 != end) ? p2 + 1 : p2;
			int slices = steps + 1;

			// draw a bunch of Vector3 in between two sets
			// of nodes to make a smooth curve.
			
			for(int i = 1; i <= slices; ++i) 
			{
				yield return CatmullRom(toVector3(nodes[p0]), toVector3(nodes[p1]), toVector3(nodes[p2]),
					toVector3(nodes[p3]), i, slices);
			}

			++s;
		}
	}

	public static IEnumerable<Vector3> PathPoints<T>(IList<T> nodes, bool loop, int slices, Func<T, Vector3> toVector3)
	{
		if(nodes.Count < 2) yield break;

		yield return toVector3(nodes[0]);

		int end = nodes.Count - 1;

		int s = 0; 
		// With loop set, the sequence never ends, so callers must stop enumerating themselves.
		while(loop || s < end)
		{
			// Wraps back to the first node after passing the last.
			if(loop && s > end) s = 0;

			int p0 = (s == 0) ? s : s - 1;
			int p1 = s;

			int p2 = (s != end) ? s + 1 : ((loop) ? 0 : s);
			int p3 = (p2 != end) ? p2 + 1 : ((loop) ? 0 : p2);

			int c = slices + 1;

			for(int i = 1; i <= c; ++i)
			{
				yield return CatmullRom(toVector3(nodes[p0]), toVector3(nodes[p1]), toVector3(nodes[p2]),
					toVector3(nodes[p3]), i, c);
			}

			++s;

		}

	}
}
