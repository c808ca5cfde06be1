using ParkingMania2.Economy.Visualization.Views;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Visualizer whose phases are timed: Show lasts _showDuration, Wait lasts WaitDuration and
    /// Hide lasts _hideDuration, after which it is Idle again. Each new phase is sent to the
    /// animator as a trigger of the same name, and the object is shown only while not Idle. Time
    /// is real time, so messages run on while the game is paused; Pause stops them.
    /// </summary>
    public class AnimatorVisualizerWidget : AbstractVisualizerWidget
    {
        #region Fields
        [SerializeField]
        private float _showDuration = 0.3f;
        [SerializeField]
        private float _waitDuration = 2f;
        [SerializeField]
        private float _hideDuration = 0.3f;

        private bool _isPlaying = true;
        private float _stateTime;
        #endregion

        public float WaitDuration
        {
            get { return _waitDuration; }
            set { _waitDuration = value; }
        }

        public override bool IsPlaying { get { return _isPlaying; } }

        public override void Play()
        {
            _isPlaying = true;
            if (AnimatorStateSaver != null)
            {
                AnimatorStateSaver.Animator.speed = 1f;
            }
        }

        public override void Pause()
        {
            _isPlaying = false;
            if (AnimatorStateSaver != null)
            {
                AnimatorStateSaver.Animator.speed = 0f;
            }
        }

        protected virtual void Update()
        {
            if (!_isPlaying || State == VisualizerState.Idle)
            {
                return;
            }

            _stateTime += Time.unscaledDeltaTime;
            switch (State)
            {
                case VisualizerState.Show:
                    if (_stateTime >= _showDuration)
                        State = VisualizerState.Wait;
                    break;
                case VisualizerState.Wait:
                    if (_stateTime >= _waitDuration)
                        State = VisualizerState.Hide;
                    break;
                case VisualizerState.Hide:
                    if (_stateTime >= _hideDuration)
                        State = VisualizerState.Idle;
                    break;
            }
        }

        protected override void DoStateChanged()
        {
            _stateTime = 0f;
            gameObject.SetActive(State != VisualizerState.Idle);

            if (AnimatorStateSaver != null)
            {
                // Only the trigger of the new phase stays set.
                foreach (VisualizerState state in System.Enum.GetValues(typeof(VisualizerState)))
                {
                    AnimatorStateSaver.ResetTrigger(state.ToString());
                }
                AnimatorStateSaver.SetTrigger(State.ToString());
            }

            base.DoStateChanged();
        }
    }
}
