// Small replacement for DOTween, written from the game's calls: the Catmull-Rom path that DOPath follows.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>
    /// A Catmull-Rom curve through the start and the waypoints. Each segment is sampled resolution times to
    /// measure its length, so a percentage of the path is a percentage of its length.
    /// </summary>
    internal sealed class Path
    {
        private readonly List<Vector3> _points = new List<Vector3>();
        private readonly float[] _lengths;
        private readonly float _length;

        internal Path(Vector3 start, Vector3[] waypoints, int resolution)
        {
            _points.Add(start);
            _points.AddRange(waypoints);
            _lengths = new float[_points.Count - 1];
            resolution = Mathf.Max(1, resolution);
            for (int i = 0; i < _lengths.Length; i++)
            {
                var previous = _points[i];
                for (int step = 1; step <= resolution; step++)
                {
                    var point = SegmentPoint(i, (float)step / resolution);
                    _lengths[i] += Vector3.Distance(previous, point);
                    previous = point;
                }
                _length += _lengths[i];
            }
        }

        internal Vector3 GetPoint(float percentage)
        {
            if (_lengths.Length == 0)
                return _points[0];
            var distance = Mathf.Clamp01(percentage) * _length;
            for (int i = 0; i < _lengths.Length; i++)
            {
                if (distance <= _lengths[i] || i == _lengths.Length - 1)
                    return SegmentPoint(i, _lengths[i] > 0 ? Mathf.Clamp01(distance / _lengths[i]) : 1f);
                distance -= _lengths[i];
            }
            return _points[_points.Count - 1];
        }

        // The ends are extended by repeating the first and last points.
        private Vector3 SegmentPoint(int segment, float t)
        {
            var p0 = _points[Mathf.Max(segment - 1, 0)];
            var p1 = _points[segment];
            var p2 = _points[segment + 1];
            var p3 = _points[Mathf.Min(segment + 2, _points.Count - 1)];
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t) + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
        }
    }
}
