/*
 * Evaluates quadratic and cubic Bezier curves and their first derivatives, and estimates the
 * horizontal length of a cubic curve by integrating its derivative.
 */
using UnityEngine;

namespace ParkingMania2.Geometry
{
    public static class Bezier
    {
        private const int IntegrateSteps = 2000;

        public static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, float t)
        {
            t = Mathf.Clamp01 (t);
            float oneMinusT = 1f - t;
            return
    		  oneMinusT * oneMinusT * p0 +
    		  2f * oneMinusT * t * p1 +
    		  t * t * p2;
        }

        /// <summary>
        /// Unlike the point methods, this quadratic derivative does not clamp t.
        /// </summary>
        public static Vector3 GetFirstDerivative (Vector3 p0, Vector3 p1, Vector3 p2, float t) {
    		return
            2f * (1f - t) * (p1 - p0) +
            2f * t * (p2 - p1);
    	}

        public static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            t = Mathf.Clamp01(t);
            float oneMinusT = 1f - t;

            Vector3 p = oneMinusT * oneMinusT * oneMinusT * p0 +
                3f * oneMinusT * oneMinusT * t * p1 +
                3f * oneMinusT * t * t * p2 +
                t * t * t * p3;

            // The height is replaced by a straight blend from p1.y at t = 0 to p2.y at t = 1, so
            // p0.y and p3.y have no effect.
            p.y = p1.y * oneMinusT + p2.y * t;

            return p;
        }

        public static Vector3 GetFirstDerivative(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            t = Mathf.Clamp01(t);
            float oneMinusT = 1f - t;

            return
    		  3f * oneMinusT * oneMinusT * (p1 - p0) +
    		  6f * oneMinusT * t * (p2 - p1) +
    		  3f * t * t * (p3 - p2);
        }

        public static float GetLength(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            float step = 1.0f / IntegrateSteps;
            float sum = 0.0f;

            for (int i = 0; i <= IntegrateSteps; i++)
            {
                Vector3 dPoint = GetFirstDerivative(p0, p1, p2, p3, i * step);
                dPoint.y = 0f;

                // Composite Simpson's rule over 2000 intervals: the weights run 1, 4, 2, 4, …, 4,
                // 1 and the sum is scaled by step / 3. With y zeroed, a straight curve from
                // (0,0,0) to (3,0,0) with inner points at 1 and 2 has a constant speed of 3, which
                // gives length 3.
                sum += dPoint.magnitude * (i == 0 || i == IntegrateSteps ? 1 : (i % 2 == 0 ? 2 : 4));
            }

            return sum * step / 3;
        }
    }
}
