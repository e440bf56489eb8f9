/*
 * Geometry helpers for path points: near-equality of positions and a clockwise turn angle in the
 * horizontal plane.
 */
using UnityEngine;

namespace SimpleAI
{
public static class PathUtils
    {
        public static bool AreVertsTheSame(Vector3 v1, Vector3 v2)
        {
            // The squared length is compared, so points match when they are closer than 0.001
            // units.
            float tolerance = 1.0e-3f * 1.0e-3f;

            Vector3 dVec = v1 - v2;
            if(dVec.sqrMagnitude < tolerance)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The result lies in [0, 2π). With dir1 (0,0,1), a dir2 of (1,0,0) gives π/2 and a dir2 of
        /// (-1,0,0) gives 3π/2.
        /// </summary>
        public static float CalcClockwiseAngle(Vector3 dir1, Vector3 dir2)
        {
            // Ignore the y component
            dir1.y = 0;
            dir2.y = 0;

            dir1.Normalize();
            dir2.Normalize();

            Vector3 dir1Right = Vector3.Cross(dir1, Vector3.up);
            dir1Right.Normalize();

            float dirDotRightDir1 = Vector3.Dot(dir2, dir1Right);
            float angle = 0;

            float dot = Vector3.Dot(dir1, dir2);

            if(dirDotRightDir1 > 0)
            {
                angle = 2.0f*Mathf.PI - Mathf.Acos(dot);
            }
            else {
                angle = Mathf.Acos(dot);
            }

            return angle;
        }
    }
}
