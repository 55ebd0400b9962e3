/*
 * Turns a screen tap into an ARKit hit. It converts the tap to viewport coordinates, queries the
 * AR session with each result type in s_resultTypes in order, and returns the position and
 * rotation of the first hit found.
 */
using UnityEngine;

namespace UnityEngine.XR.iOS
{
    public static partial class ARHitTest
    {
        /// <summary>
        /// Queried in array order; the first type that returns any hit ends the search.
        /// </summary>
        private static ARHitTestResultType[] s_resultTypes = new ARHitTestResultType[]
        {
            ARHitTestResultType.ARHitTestResultTypeExistingPlaneUsingExtent,

            ARHitTestResultType.ARHitTestResultTypeExistingPlane,
            ARHitTestResultType.ARHitTestResultTypeExistingPlaneUsingExtent,
        };

        public static bool HitTestWithResultType(ARPoint point, ARHitTestResultType resultTypes, ref HitResult result)
        {
            var arSessionNativeInterface = UnityARSessionNativeInterface.GetARSessionNativeInterface();

            var hitResults = arSessionNativeInterface.HitTest(point, resultTypes);
            // Only the first returned hit is used. When there is none, result is left unchanged
            // and false is returned.
            if (hitResults.Count > 0)
            {
                result = new HitResult
                {
                    Position = UnityARMatrixOps.GetPosition(hitResults[0].worldTransform),
                    Rotation = UnityARMatrixOps.GetRotation(hitResults[0].worldTransform)
                };

                return true;
            }

            return false;
        }

        /// <summary>
        /// Hits are only attempted for an active drag with exactly one finger.
        /// </summary>
        public static bool HitTest(TouchDrag touchDrag, ref HitResult result)
        {
            if (!touchDrag.IsDragging)
            {
                return false;
            }

            if (touchDrag.Fingers.Count != 1)
            {
                return false;
            }   

            return HitTest(touchDrag.Fingers[0].LastPosition, ref result);
        }

        public static bool HitTest(Vector2 tapPosition, ref HitResult result)
        {
            // Viewport coordinates run from 0 to 1 across the camera's view, which is the
            // normalised form ARPoint takes.
            Vector3 vp = Camera.main.ScreenToViewportPoint(new Vector3(tapPosition.x, tapPosition.y, 0f));

            // Convert screen space to normalized image space
            ARPoint point = new ARPoint
            {
                x = vp.x,
                y = vp.y
            };

            for (int i = 0; i < s_resultTypes.Length; i++)
            {
                if (HitTestWithResultType(point, s_resultTypes[i], ref result))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
