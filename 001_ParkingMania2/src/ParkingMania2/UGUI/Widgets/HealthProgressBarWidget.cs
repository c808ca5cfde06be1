//( ParkingMania )

using System;

using UnityEngine;
using UnityEngine.UI;

using ParkingMania2.UGUI.Extension;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Shows a health bar and re-raises clicks. SetHealth writes a fill value to the progress bar
    /// and shows the point count followed by an inline sprite tag. SetState swaps animator triggers
    /// named after HealthBarState. Clicks on an optional SimpleButton on the same GameObject are
    /// raised again as Clicked, with the widget as the sender.
    /// </summary>
    public class HealthProgressBarWidget : BaseWidget
    {
        public enum HealthBarState
        {
            None,

            Regeneration
        }

        [SerializeField]
        private ProgressBar _progressBar;

        [SerializeField]
        private TMPro.TextMeshProUGUI _healthPercentLabel;

        private HealthBarState _state = HealthBarState.None; 

        //	Events

        public event Action<HealthProgressBarWidget> Clicked;

        // Private

        private SimpleButton _simpleButton;

        //	MonoBehaviour

        protected override void Awake()
        {
            _simpleButton = gameObject.GetComponent<SimpleButton>();

            base.Awake();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // The handler is added on enable and removed on disable, so it is never attached twice
            // and a disabled widget raises no Clicked. The null check covers a GameObject without
            // a SimpleButton.
            if (_simpleButton != null)
                _simpleButton.ButtonClicked += OnButtonClick;
        }

        protected override void OnDisable()
        {
            if (_simpleButton != null)
                _simpleButton.ButtonClicked -= OnButtonClick;

            base.OnDisable();
        }

        //	Events

        protected void OnButtonClick()
        {
            if (Clicked != null)
                Clicked(this);
        }

        //	Publilc

        public void SetState(HealthBarState state)
        {
            // Resets the previous state's trigger before setting the new one, so an unconsumed old
            // trigger cannot fire after the change. Trigger names are the enum names.
            AnimatorStateSaver.ResetTrigger(_state.ToString());

            _state = state;

            AnimatorStateSaver.SetTrigger(_state.ToString());
        }

        public void SetHealth(float health, int healthPoints)
        {
            _progressBar.Value = health;

            // The number comes before a TextMeshPro sprite tag, so the icon follows the value. The
            // float health only drives the bar.
            _healthPercentLabel.text = (string.Format("{0}<sprite =\"ItemType\" name=\"HealthPoint\">", healthPoints));
        }
    }
}
