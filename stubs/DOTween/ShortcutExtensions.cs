// Small replacement for DOTween, written from the game's calls: tweens of Transform and Light values.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(() => target.localScale, x => target.localScale = x, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.position.x, x => target.position = new Vector3(Snap(x, snapping), target.position.y, target.position.z), endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.position.y, y => target.position = new Vector3(target.position.x, Snap(y, snapping), target.position.z), endValue, duration);
        }

        /// <summary>
        /// Moves by the given amount, adding only each step's change to the position, so several such
        /// tweens on one transform add up.
        /// </summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            var applied = Vector3.zero;
            return To(() => applied, x =>
            {
                target.position += x - applied;
                applied = x;
            }, byValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return To(() => StartAngles(target.eulerAngles, endValue, mode), x => target.rotation = Quaternion.Euler(x), endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return To(() => StartAngles(target.localEulerAngles, endValue, mode), x => target.localRotation = Quaternion.Euler(x), endValue, duration);
        }

        /// <summary>Moves along a path from the position at the start through the waypoints.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            Path curve = null;
            return DOTween.To(() =>
            {
                curve = new Path(target.position, path, resolution);
                return 0f;
            }, p => target.position = curve.GetPoint(p), 1f, duration);
        }

        public static Tweener DOIntensity(this Light target, float endValue, float duration)
        {
            return DOTween.To(() => target.intensity, x => target.intensity = x, endValue, duration);
        }

        private static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        /// <summary>
        /// Fast mode starts each angle within half a turn of its end, so it turns the short way round;
        /// FastBeyond360 starts from the angles as they are.
        /// </summary>
        private static Vector3 StartAngles(Vector3 start, Vector3 end, RotateMode mode)
        {
            if (mode == RotateMode.FastBeyond360)
                return start;
            return new Vector3(end.x - Mathf.DeltaAngle(start.x, end.x), end.y - Mathf.DeltaAngle(start.y, end.y), end.z - Mathf.DeltaAngle(start.z, end.z));
        }

        private static float Snap(float value, bool snapping)
        {
            return snapping ? Mathf.Round(value) : value;
        }
    }
}
