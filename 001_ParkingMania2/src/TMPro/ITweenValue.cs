/*
 * Internal tween target: it applies a float percentage, reports its duration and time-scale
 * handling, and checks whether its target is valid.
 */
namespace TMPro
{
    internal interface ITweenValue
    {
        void TweenValue(float floatPercentage);

        bool ignoreTimeScale { get; }

        float duration { get; }

        bool ValidTarget();
    }
}
