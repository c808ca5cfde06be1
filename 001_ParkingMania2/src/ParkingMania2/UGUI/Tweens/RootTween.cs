/*
 * Drives the AbstractTween components on its active direct children as one sequence. Each child's
 * NormalizedTime is tweened from 0 to 1 over one second, starting at the delay read from
 * _childDelay. Enabling or disabling this component enables or disables those children too.
 */
using System.Linq;

using UnityEngine;

using DG.Tweening;

using ParkingMania2.UGUI.Extension;

namespace ParkingMania2.UGUI.Tweens
{
    [ExecuteInEditMode]
    public class RootTween : AbstractDOSequence
    {
        [SerializeField]
        private FloatRandomValue _childDelay;

        protected override void OnEnable()
        {
            base.OnEnable();

            // Children are enabled after the base has built this sequence and fired this object's
            // start callback, so their own start callbacks follow it.
            foreach (var childTween in GetChildTweens())
            {
                childTween.enabled = true;
            }
        }

        protected override void OnDisable()
        {
            // Children are disabled first, so their complete callbacks fire before this one's.
            foreach (var childTween in GetChildTweens())
            {
                childTween.enabled = false;
            }

            base.OnDisable();
        }
    
        protected override Sequence GetOrCreateTweener()
        {
            // With auto-kill off, the sequence survives completion and can be scrubbed again;
            // OnKill clears _tween when DestroyTween or OnDestroy kills it.
            var sequence = DOTween.Sequence()
                .SetAutoKill(false)
                .OnKill(() => _tween = null)
                .Pause();

            var tweens = GetChildTweens();
            foreach (var childTween in tweens)
            {
                // _childDelay.Value is read once per child, so each child can start at its own
                // offset; the sequence lasts the largest of these delays plus one second.
                sequence.Insert(
                    _childDelay.Value, 
                    DOTween.To(() => childTween.NormalizedTime, (value) => childTween.NormalizedTime = value, 1f, 1f).ChangeStartValue(0f));
            }

            sequence.fullPosition = sequence.Duration() * Mathf.Clamp01(_normalizedTime);

            return sequence;
        }

        protected AbstractTween[] GetChildTweens()
        {
            // Only active direct children with an AbstractTween on the same object are included;
            // deeper descendants are reached only through a nested RootTween.
            return transform.Cast<Transform>()
                .Where(t => t.gameObject.activeSelf)
                .Select(t => t.GetComponent<AbstractTween>())
                .Where(tw => tw != null)
                .ToArray();
        }
    }
}
