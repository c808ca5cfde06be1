/*
 * Shows a store group for cards, with a one-time visibility flag and a state that drives both the
 * animator and the title text. On each LateUpdate, until the flag is set, it checks whether its
 * rect overlaps the UI root's rect, and it sets IsShowed on the first frame they overlap. Enabling
 * the widget clears the flag without raising the event, so each time it is re-enabled the overlap
 * check starts again. SetWidgetState swaps the animator trigger and the title key, and
 * SetGenerationCardsTimeRemain writes a formatted countdown.
 */
namespace ParkingMania2.UGUI.Widgets
{
    using System;

    using TMPro;

    using UnityEngine;

    using ParkingMania2.Economy.Core.Abstract;
    using ParkingMania2.LocalizationSystem;
    using ParkingMania2.LocalizationSystem.Components;
    using ParkingMania2.UGUI.Extension;
    using ParkingMania2.UGUI.Helper;

    #region Requirements
    #endregion


    public class CardsStoreGroupWidget : StoreGroupWidget, IShowable
    {
        #region Non-public variables
        [SerializeField]
        protected LocalizedText _weekendTitleLabel;
        [SerializeField]
        protected TextMeshProUGUI _generationCardsTimeRemainLabel;
        private Action<bool> _isShowedChanged;
        private CardsStoreGroupWidgetState _state;
        private bool _isShowed;
        #endregion

        #region Events
        /// <summary>
        /// Subscription uses a compare-exchange retry loop: it reads the current delegate, builds
        /// the combined one, and stores it only if no other thread replaced the field in the
        /// meantime; otherwise it retries with the newer value.
        /// </summary>
        public event Action<bool> IsShowedChanged
        {
            add
            {
                Action<bool> handler;
                Action<bool> newhandle = this._isShowedChanged;
                do
                {
                    handler = newhandle;
                    newhandle = System.Threading.Interlocked.CompareExchange(
                            ref this._isShowedChanged,
                            handler + value,
                            handler);
                }
                while (newhandle != handler);
            }
            remove
            {
                Action<bool> handler;
                Action<bool> newhandle = this._isShowedChanged;
                do
                {
                    handler = newhandle;
                    newhandle = System.Threading.Interlocked.CompareExchange(
                            ref this._isShowedChanged,
                            handler - value,
                            handler);
                }
                while (newhandle != handler);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setter notifies only on an actual change, so assigning true on several frames raises
        /// IsShowedChanged once.
        /// </summary>
        public bool IsShowed
        {
            get
            {
                return this._isShowed;
            }
            set
            {
                if (this._isShowed != value)
                {
                    this._isShowed = value;
                    if (this._isShowedChanged != null)
                        this._isShowedChanged(this._isShowed);
                }
            }
        }
        #endregion

        #region Non-public methods

        #region MonoBehaviour
        protected override void OnEnable()
        {
            base.OnEnable();
            // Writes the field directly rather than through the setter, so re-enabling raises no
            // false notification.
            this._isShowed = false;
        }
        protected virtual void LateUpdate()
        {
            if (this.IsShowed == false)
            {
                this.IsShowed = UGUITools.RectTransformIntersects(this.RectTransform, UGUIRoot.Instance.transform as RectTransform);
            }
        }
        #endregion

        public void SetWidgetState(CardsStoreGroupWidgetState state)
        {
            // Resetting the previous state's trigger before setting the new one stops a trigger
            // that has not yet been used from firing a stale transition later. Trigger names are
            // the enum member names.
            this.AnimatorStateSaver.ResetTrigger(this._state.ToString());
            this._state = state;
            this.AnimatorStateSaver.SetTrigger(this._state.ToString());
            this._titleLabel.SourceString = StoreKeyBuilder.BuildCardsStoreGroupWidgetTitleKey(state);
        }

        public void SetGenerationCardsTimeRemain(float time)
        {
            this._generationCardsTimeRemainLabel.text = TextFormatter.Instance.FormatTimeHhMmSs(time);
        }
        #endregion
    }
}
