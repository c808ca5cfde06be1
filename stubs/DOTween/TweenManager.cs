// Small replacement for DOTween, written from the game's calls: the list of live tweens, advanced once a frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal static class TweenManager
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static DOTweenComponent _component;

        internal static void Add(Tween tween)
        {
            _tweens.Add(tween);
            if (_component == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                _component = go.AddComponent<DOTweenComponent>();
            }
        }

        internal static void Remove(Tween tween)
        {
            _tweens.Remove(tween);
        }

        /// <summary>
        /// Playing tweens advance by scaled time, or by unscaled time after SetUpdate(true). As in DOTween's
        /// safe mode, a tween that throws (its target destroyed, say) is logged and dropped.
        /// </summary>
        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var tween in _tweens.ToArray())
            {
                if (!tween.active || !tween.isPlaying)
                    continue;
                try
                {
                    tween.Update(tween.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    tween.active = false;
                    Remove(tween);
                }
            }
        }

        internal static int KillAll(bool complete)
        {
            var tweens = _tweens.ToArray();
            foreach (var tween in tweens)
                tween.Kill(complete);
            return tweens.Length;
        }
    }

    /// <summary>The hidden runner that lets the player loop update the tweens every frame.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}
