/*
 * Builds a paused DOTween sequence that moves this transform from a start position to an end
 * position while scaling it, with a sideways back-and-forth wobble layered on the path. The
 * setters store new values through the base class's SetTweenParameter. GetOrCreateTweener builds a
 * fresh sequence on each call, resets the transform to the start state and seeks to the stored
 * normalized time.
 */
using DG.Tweening;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.UGUI.Tweens
{
    [ExecuteInEditMode]
    public class ScaleYoyoMoveTween : AbstractDOSequence
    {
        [Header("ScaleTweener")]
        [SerializeField] private FloatRandomValue _scaleDuration;
        [SerializeField] private TweenSettings _scaleParams;
        
        [Header("MoveTweener")]
        [SerializeField] private FloatRandomValue _moveDuration;
        [SerializeField] private TweenSettings _moveParams;
        [SerializeField] private TweenSettings _yoyoOffsetParams;
        
        [Header("Parameters")]
        [SerializeField] private Vector3 _startPosition;
        [SerializeField] private Vector3 _endPosition;
        /// <summary>
        /// Multiplied by a random factor between 5 and 10, so the default of 10 gives a sideways
        /// swing of 50 to 100 units.
        /// </summary>
        [SerializeField] private float _yoyoOffsetDistance = 10f;
        /// <summary>
        /// Each swing is one loop out and one loop back, so the wobble tween runs twice this many
        /// loops.
        /// </summary>
        [SerializeField] private int _yoyoTimes = 3;
        [SerializeField] private Vector3 _startScale = Vector3.one;
        [SerializeField] private Vector3 _endScale = Vector3.one;
        
        
        public void SetStartPosition(Transform startPosition)
        {
            SetStartPosition(startPosition.position);
        }
        
        public void SetEndPosition(Transform targetPosition)
        {
            SetEndPosition(targetPosition.position);
        }
        
        public void SetStartScale(float startScale)
        {
            SetStartScale(Vector3.one * startScale);
        }
        
        public void SetEndScale(float endScale)
        {
            SetEndScale(Vector3.one * endScale);
        }
        
        public void SetStartScale(Vector3 startScale)
        {
            SetTweenParameter(() =>
            {
                _startScale = startScale;
            });
        }
        
        public void SetEndScale(Vector3 endScale)
        {
            SetTweenParameter(() =>
            {
                _endScale = endScale;
            });
        }
        
        public void SetStartPosition(Vector3 startPosition)
        {
            SetTweenParameter(() =>
            {
                _startPosition = startPosition;
            });
        }
        
        public void SetEndPosition(Vector3 targetPosition)
        {
            SetTweenParameter(() =>
            {
                _endPosition = targetPosition;
            });
        }

        protected override Sequence GetOrCreateTweener()
        {
            // Auto-kill is off so the sequence can be sought and replayed, and OnKill clears the
            // shared _tween reference.
            var sequence = DOTween.Sequence().SetAutoKill(false).OnKill(() => _tween = null).Pause();
            // The transform is reset first so that the relative moves start from _startPosition
            // and the scale starts from _startScale.
            transform.position = _startPosition;
            transform.localScale = _startScale;

            // Rotating the travel direction 90 degrees about Z gives a perpendicular in the XY
            // plane: (1, 0, 0) becomes (0, 1, 0).
            var manualRotation = Quaternion.AngleAxis(90, Vector3.forward);
            var directionToTarget = (_endPosition - _startPosition);
            // The int overload returns -1 or 0, and Mathf.Sign(0) is 1, so this picks -1 or +1 and
            // decides which side the wobble takes.
            var positiveOrNegative = Mathf.Sign(Random.Range(-1, 1));
            var yoyoOffsetPosition = manualRotation
                                         * directionToTarget.normalized
                                         * Random.Range(5f, 10f)
                                         * positiveOrNegative
                                         * _yoyoOffsetDistance;
            
            var scaleDur = _scaleDuration.Value;
            var moveDur = _moveDuration.Value;

            sequence
                .Insert(0,
                    transform.DOScale(_endScale, scaleDur)
                        .SetAs(_scaleParams.GeTweenParams()))
                .Insert(0,
                    transform.DOBlendableMoveBy(_endPosition - _startPosition, moveDur)
                        .SetAs(_moveParams.GeTweenParams()))
                .Insert(0,
                    transform.DOBlendableMoveBy(yoyoOffsetPosition, moveDur / (_yoyoTimes * 2))
                        .SetAs(_yoyoOffsetParams.GeTweenParams())
                        .SetLoops(_yoyoTimes * 2, LoopType.Yoyo));

            // Duration(true) includes loops, so a 2 s sequence with _normalizedTime 0.25 is placed
            // at 0.5 s.
            sequence.fullPosition = sequence.Duration(true) * Mathf.Clamp01(_normalizedTime);
            return sequence;
        }

    }
}
