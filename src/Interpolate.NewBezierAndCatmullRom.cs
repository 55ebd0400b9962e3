using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Interpolate {

    /// <summary>
    /// Interpolates between a series of points
    /// </summary>
    /// <returns>The array of vector3 points</returns>
    /// <param name="nodes">The array of points</param>
    /// <param name="steps">How many steps each arc will be divided to</param>
    /// <param name="toVector3">An expression that takes an item of the collection and returns it as a Vector3</param>
    /// <param name="ease">An easing function to be applied to each part of the bezier</param>
    public static IEnumerable<Vector3> NewBezier<T>(IList<T> nodes, int steps, System.Func<T, Vector3> toVector3, Ease ease, int maxStep = -1)
    {
        //Exit if no nodes were provided
        if (nodes.Count < 2) yield break;
        
        //Calculate nodes
        Vector3 lastNode = toVector3(nodes[0]);

        //If it wasn't canceled on the way
        if (maxStep == 0)
            yield break;

        // Setting maxStep to 0 ends the sequence before this first point is returned.
        yield return lastNode;
        
        //Iterate every node; each pass reads nodes n to n + 2
        for (var n = 0; n < nodes.Count - 2; n++)
            for (var i = 0; i < steps; i++)
            {
                var easing = 1;
                if (ease != Ease.Linear) { //Evaluate easing
                    // This is the position along the whole path. With steps = 4, n = 1 and i = 2,
                    // it gives 0.5 + 1 = 1.5.
                    var curPoint = 1f / steps * i + 1f / steps * n;
                    var point = 1f - curPoint;
                    easing = (int)(Interpolate.NewEase(ease)(1f, 0f, point) * steps);
                }
                
                // t never reaches 1. With steps = 4, it takes the values 0, 0.25, 0.5 and 0.75.
                var t = 1f / steps * i;
                yield return Vector3.Lerp(Vector3.Lerp(toVector3(nodes[n]), toVector3(nodes[n+1]), easing * t), 
                                          Vector3.Lerp(toVector3(nodes[n + 1]), toVector3(nodes[n+2]), easing * t), t);
            }
        
    }

    
    /// <summary>
    /// Interpolates between a series of points using the CatmullRom function
    /// </summary>
    /// <returns>The array of vector3 points</returns>
    /// <param name="nodes">The array of points</param>
    /// <param name="slices">How many slices formed between each control point</param>
    /// <param name="toVector3">The action to convert the collection item type to Vector3</param>
    public static IEnumerable<Vector3> CatmullRom<T>(IList<T> nodes, int slices, System.Func<T, Vector3> toVector3, bool loop)
    {
        //Exit if no nodes were provided
        if (nodes.Count < 2) yield break;
        
        //Calculate nodes
        yield return toVector3(nodes[0]);
        
        // nodeLimit is the index of the last node.
        int nodeLimit = nodes.Count-1;
        //Iterate every node
        for (int j = 0; loop || j < nodeLimit; j++)
        {
            // With loop set, j wraps back to the first node, so the sequence never ends. The
            // caller has to stop taking points.
            if (loop && j > nodeLimit)
                j = 0;
            
            // Without loop, neighbours beyond either end are clamped to the end node. With loop
            // and 4 nodes, j = 3 gives pre 2, cur 3, next 0 and post 1.
            int preNodeIndex = j != 0 ? j - 1 : loop ? nodeLimit : j;
            int curNodeIndex = j;
            int nextNodeIndex = j != nodeLimit ? j + 1 : loop ? 0 : j;
            int postNodeIndex = nextNodeIndex != nodeLimit ? nextNodeIndex + 1 : loop ? 0 : nextNodeIndex;
            
            // i runs from 1 to slices + 1, so each segment yields slices + 1 points.
            int slicesCount = slices + 1;
            for (int i = 1; i <= slicesCount; i++)
                yield return CatmullRom(toVector3(nodes[preNodeIndex]), 
                                        toVector3(nodes[curNodeIndex]), 
                                        toVector3(nodes[nextNodeIndex]), 
                                        toVector3(nodes[postNodeIndex]), i, slicesCount);
        }
    }
}
