/*
 * Moves every child of this object, active or not, from where it is to the target transform. Each
 * child follows a two-point Catmull-Rom path bent by a random angle, and each child starts 0.05 s
 * later than the one before. All child tweens are inserted at time zero into one paused sequence.
 */
using UnityEngine;

using DG.Tweening;

using ParkingMania2.UGUI.Extension;

namespace ParkingMania2.UGUI.Tweens
{
    [ExecuteInEditMode]
    public class MoveTween : AbstractDOSequence
    {
        [SerializeField]
        private Transform _targetPosition;

        protected override Sequence GetOrCreateTweener()
        {
            var sequence = DOTween.Sequence().Pause();

            for (int index = 0; index < transform.childCount; ++index)
            {
                var child = transform.GetChild(index);
                var start = child.transform.position;
                var end = _targetPosition.position;

                var dir = (end - start).normalized;
                var curveLength = 2f;
                // The bend point lies half the XY distance out from the start, along the
                // start-to-target direction turned by a random -25..25°; a child 4 units away gets
                // a point 2 units out.
                var distance = Vector2.Distance(end, start) / curveLength;
                var curvePoint = start + (Quaternion.AngleAxis(Random.Range(-25f, 25f), Vector3.forward) * dir) * distance;

                var points = new[] { curvePoint, end };

                // Each path lasts 1 s after its delay, so ten children give a sequence of 0.45 + 1
                // = 1.45 s.
                var itemTweener = child.DOPath(points, 1.0f, PathType.CatmullRom, PathMode.TopDown2D, 10)
                    .SetDelay(index * 0.05f);

                sequence.Insert(0, itemTweener);
            }

            // Start positions are read at build time, so a rebuild starts from wherever the
            // children currently are.
            sequence.fullPosition = sequence.Duration() * Mathf.Clamp01(_normalizedTime);

            return sequence;
        }
    }
}
