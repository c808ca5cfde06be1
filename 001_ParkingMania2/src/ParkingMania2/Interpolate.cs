namespace ParkingMania2
{
    /// <summary>
    /// Easing helpers for the camera.
    /// </summary>
    public static class Interpolate
    {
        /// <summary>
        /// Goes from <paramref name="from"/> at t = 0 to <paramref name="to"/> at t = toT and stays
        /// there beyond it.
        /// </summary>
        public static float Linear(float from, float to, float t, float toT)
        {
            var k = toT == 0f ? 1f : t / toT;
            if (k < 0f)
                k = 0f;
            else if (k > 1f)
                k = 1f;
            return from + (to - from) * k;
        }

        /// <summary>
        /// Quadratic ease in and out: start at time 0, start + change at time = duration.
        /// </summary>
        public static float EaseInOutQuad(float start, float change, float time, float duration)
        {
            if (duration == 0f)
                return start + change;
            time /= duration / 2f;
            if (time < 1f)
                return change / 2f * time * time + start;
            time--;
            return -change / 2f * (time * (time - 2f) - 1f) + start;
        }
    }
}
