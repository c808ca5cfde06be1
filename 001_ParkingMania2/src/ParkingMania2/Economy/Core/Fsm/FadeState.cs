using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Darkens the screen on entry and lightens it again on exit. The fade manager sends
    /// FadeInControlEvent when the screen is dark, which is what leaves this state.
    /// </summary>
    public class FadeState : State
    {
        private readonly float _fadeInDuration;
        private readonly float _fadeOutDuration;
        private readonly float _alpha;

        public FadeState(float fadeInDuration, float fadeOutDuration, float alpha) : base(false)
        {
            _fadeInDuration = fadeInDuration;
            _fadeOutDuration = fadeOutDuration;
            _alpha = alpha;
        }

        protected override void OnActivated()
        {
            UGUIRoot.Instance.FadeManager.FadeIn(_fadeInDuration, _alpha);
        }

        protected override void OnDeactivated()
        {
            UGUIRoot.Instance.FadeManager.FadeOut(_fadeOutDuration, _alpha);
        }
    }
}
