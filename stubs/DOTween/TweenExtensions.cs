// Small replacement for DOTween, written from the game's calls: controlling a tween (play, pause, rewind, complete, kill).
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active && !(t.isComplete && !t.isBackwards))
                t.isPlaying = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.isPlaying = false;
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            t.isBackwards = false;
            t.Play();
        }

        /// <summary>Plays towards the start; on reaching it the tween pauses and OnRewind fires.</summary>
        public static void PlayBackwards(this Tween t)
        {
            if (!t.active)
                return;
            t.isBackwards = true;
            if (t.fullTime > 0)
                t.isPlaying = true;
        }

        /// <summary>Goes back to the start with the start values applied, pauses, and fires OnRewind.</summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (!t.active)
                return;
            t.Rewind(true);
            t.onRewind?.Invoke();
        }

        /// <summary>Goes to the end (OnComplete fires) and, with autoKill on, kills the tween.</summary>
        public static void Complete(this Tween t)
        {
            t.Complete();
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            t.Kill(complete);
        }

        public static bool IsPlaying(this Tween t)
        {
            return t.active && t.isPlaying;
        }

        public static bool IsComplete(this Tween t)
        {
            return t.active && t.isComplete;
        }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            return includeLoops ? t.FullDuration : t.duration;
        }
    }
}
