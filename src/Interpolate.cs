using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Various interpolation methods.
/// </summary>
public partial class Interpolate
{
  /// <summary>
  /// Interpolate between nodes in a Catmull-Rom curve.
  /// </summary>
  /// <typeparam name="T">Node type</typeparam>
  /// <param name="nodes">Nodes</param>
  /// <param name="toVector3">Function to create a Vector3</param>
  /// <param name="loop">Whether or not to loop</param>
  /// <param name="slices">
  /// Number of slices between each node. Increase this to make the interpolated
  /// values smoother.
  /// </param>
  public static IEnumerable<Vector3> CatmullRom<T>(IList<T> nodes,
    Func<T, Vector3> toVector3, bool loop, int slices = 25)
  {
    // Need at least 2 nodes to interpolate.
    if(nodes.Count >= 2)
    {
      // The first node is emitted directly. Each segment then yields steps 1..count, so a
      // segment's start point is never repeated.
      yield return toVector3(nodes[0]);

      for(int nodeIndex = 0, lastNode = nodes.Count - 1;
        loop || nodeIndex < lastNode;
        nodeIndex++)
      {
        // With loop the enumeration never ends, because the index wraps to 0 after the last node.
        // The caller must stop taking points.
        if(loop && nodeIndex > lastNode)
        {
          nodeIndex = 0;
        }

        // Without loop, the end nodes are reused as their own outer control points.
        int idx0 = nodeIndex != 0 ? nodeIndex - 1 : !loop ? nodeIndex : lastNode;
        int idx1 = nodeIndex;
        int idx2 = nodeIndex != lastNode ? nodeIndex + 1 : !loop ? nodeIndex : 0;
        int idx3 = idx2 != lastNode ? idx2 + 1 : !loop ? idx2 : 0;
        // slices 25 gives 26 points per segment.
        int count = slices + 1;
        for(int step = 1; step <= count; step++)
        {
          yield return CatmullRom(toVector3(nodes[idx0]), toVector3(nodes[idx1]),
            toVector3(nodes[idx2]), toVector3(nodes[idx3]), step, count);
        }
      }
    }
  }
}
