/*
 * Animates a burst of UI image particles flying from a start transform to a target transform. The
 * particles are this object's children: copies of a prefab are added, or extra children hidden,
 * until the active count matches the requested count. Each particle gets its own paused sequence
 * of three blended moves that start together: out to a random point around the start, on to the
 * target, and a sideways yoyo wobble. All particle sequences are inserted at time zero into one
 * parent sequence, and the setters rebuild it at once. A particle hides itself when done and, in
 * play mode, raises ChildAnimationCompleted.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using ParkingMania2.UGUI.Extension;

namespace ParkingMania2.UGUI.Tweens
{
    [ExecuteInEditMode]
    public class FireworkTween : AbstractDOSequence
    {
        [SerializeField]
        private Image _particlePrefab;
        [SerializeField]
        [Header("Main")]
        private int _particleCount = 20;

        [SerializeField]
        private Transform _startPosition;
        [SerializeField]
        private Transform _targetPosition;

        [Header("SplashTweener")]
        [SerializeField]
        private FloatRandomValue _splashDuration;
        [SerializeField]
        private TweenSettings _splashParams;
        [SerializeField]
        private float _splashRadius;

        [Header("MoveTweener")]
        [SerializeField]
        private FloatRandomValue _moveDuration;
        [SerializeField]
        private TweenSettings _moveParams;

        [SerializeField]
        private TweenSettings _yoyoOffsetParams;
        [SerializeField]
        private float _yoyoOffsetDistance = 10f;
        [SerializeField]
        private int _yoyoTimes = 3;

        /// <summary>
        /// Raised once per particle, so a full burst raises it once for each animated particle; it
        /// is not raised in edit mode.
        /// </summary>
        public event Action ChildAnimationCompleted;

        #region animation methods 

        public void SetStartPosition(Transform startPosition)
        {
            _startPosition = startPosition;

            // Rebuilds right away, even while disabled, so the new start takes effect at the
            // current normalized time.
            _tween = GetOrCreateTweener();
        }

        public void SetTargetPosition(Transform targetPosition)
        {
            _targetPosition = targetPosition;

            _tween = GetOrCreateTweener();
        }

        public void SetParticleCount(int count)
        {
            _particleCount = count;

            _tween = GetOrCreateTweener();
        }

        public void ChangeParticleSprite(Sprite sprite)
        {
            // Covers active and inactive particles alike; every child must carry an Image, or
            // GetComponent returns null and the assignment fails.
            var particles = transform.Cast<Transform>().ToArray();
            foreach (var particle in particles)
            {
                particle.GetComponent<Image>().sprite = sprite;
            }
        }

        #endregion

        protected override Sequence GetOrCreateTweener()
        {
            // Without both ends, all particles are hidden and an empty paused sequence is
            // returned, so the base class still has a tween to drive.
            if (_startPosition == null || _targetPosition == null)
            {
                UpdateParticleCount(0);
                return DOTween.Sequence().Pause();
            }

            UpdateParticleCount(_particleCount);

            var sequence = DOTween.Sequence().Pause();

            // Only the children UpdateParticleCount left active are animated; for example, with 30
            // children and a count of 20, the first 20 are used.
            var childs = transform.Cast<Transform>()
                .Where(x => x.gameObject.activeSelf)
                .ToArray();

            for (int index = 0; index < childs.Length; ++index)
            {
                var item = childs[index];
                item.gameObject.SetActive(true);
                // Each rebuild puts the particle back on the start point.
                item.transform.position = _startPosition.position;

                var startPosition = _startPosition.position;
                var splashPoint = GetSpalshPoint(index);
                var targetPosition = _targetPosition.position;
                var rotation = Quaternion.AngleAxis(90f, Vector3.forward);
                // The offset is perpendicular to the start-to-target direction, with a length of
                // 5..10 times _yoyoOffsetDistance (50..100 at the default of 10). The integer
                // Random.Range(-1, 1) gives -1 or 0, and Mathf.Sign turns 0 into 1, so the side is
                // either way.
                var normal = rotation * (targetPosition - startPosition).normalized * UnityEngine.Random.Range(5f, 10f) * Mathf.Sign(UnityEngine.Random.Range(-1, 1)) * _yoyoOffsetDistance;

                var splashDuration = _splashDuration.Value;
                var moveDuration = _moveDuration.Value;

                var itemSequence = DOTween.Sequence().Pause();
                // All three moves start at time 0 and are blendable, so their offsets add up. The
                // first two sum to target minus start, and the wobble loops an even number of
                // times, so each particle ends on the target once its longest move finishes.
                itemSequence.Insert(0, item.DOBlendableMoveBy(splashPoint - startPosition, splashDuration).SetAs(_splashParams.GeTweenParams()));
                itemSequence.Insert(0, item.DOBlendableMoveBy(targetPosition - splashPoint, moveDuration).SetAs(_moveParams.GeTweenParams()));
                // Each leg lasts moveDuration / (2 × _yoyoTimes) over 2 × _yoyoTimes yoyo loops,
                // so the wobble spans the move; for example, 3 times over 1.2 s gives six 0.2 s
                // legs.
                itemSequence.Insert(0, item.DOBlendableMoveBy(normal, moveDuration / (_yoyoTimes * 2)).SetAs(_yoyoOffsetParams.GeTweenParams()).SetLoops(_yoyoTimes * 2, LoopType.Yoyo));

                itemSequence.OnUpdate(() =>
                {
                    // Keeps the particle's local scale at the root's local scale divided by its
                    // parent's world scale; a zero parent axis yields NaN or infinity, which is
                    // replaced by 0.
                    var q = item.root.localScale;
                    var p = item.parent.lossyScale;
                    var x = q.x / p.x;
                    var y = q.y / p.y;
                    var z = q.z / p.z;
                    item.localScale = new Vector3(!float.IsNaN(x) && !float.IsInfinity(x) ? x : 0f,
                                                  !float.IsNaN(y) && !float.IsInfinity(y) ? y : 0f,
                                                  !float.IsNaN(z) && !float.IsInfinity(z) ? z : 0f);
                });

                itemSequence.OnComplete(() =>
                {
                    item.gameObject.SetActive(false);

                    if (Application.isPlaying && ChildAnimationCompleted != null)
                    {
                        ChildAnimationCompleted();
                    }
                });

                sequence.Insert(0, itemSequence);
            }
            // Puts the new sequence at the current normalized time so a rebuild keeps its place.
            sequence.fullPosition = sequence.Duration() * Mathf.Clamp01(_normalizedTime);

            return sequence;
        }

        protected Vector3 GetSpalshPoint(int index)
        {
            // The circle is split into one equal sector per child, active or not, and each
            // particle gets a random angle within its own sector; with 20 children, particle 3
            // lands between 54° and 72°.
            var angle = UnityEngine.Random.Range(0f, 360f / transform.childCount) + (360f / transform.childCount) * index;

            // The radius is 75–100% of _splashRadius, in the XY plane around the start.
            var radius = UnityEngine.Random.Range(_splashRadius * 0.75f, _splashRadius);

            return
                _startPosition.position +
                Quaternion.AngleAxis(angle, Vector3.forward) * (Vector3)Vector2.right * radius;
        }

        #region private methods 

        protected void UpdateParticleCount(int count)
        {
            // Adds prefab copies when more are needed but never destroys any; children beyond the
            // count are deactivated, so a count of 0 hides them all.
            var newChildCount = count;
            var oldChildCount = transform.childCount;

            if (oldChildCount < newChildCount)
            {
                for (int index = 0; index < newChildCount - oldChildCount; ++index)
                {
                    var spark = Instantiate(_particlePrefab);
                    UGUITools.AddChild(transform, spark.transform, false);
                }

                // After growing, exactly newChildCount children exist, so the loop below activates
                // every one.
                oldChildCount = newChildCount;
            }

            for (int index = 0; index < oldChildCount; ++index)
            {
                var child = transform.GetChild(index);
                if (index < newChildCount)
                {
                    child.gameObject.SetActive(true);
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
        }

        #endregion
    }
}
