using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.UGUI.Extension;
using TMPro;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// Base of card views. Clicking the card's select button selects it, which raises Selected.
    /// The card shows how many copies it holds and a job mark; its side and store animations are
    /// the animator triggers named after the CardViewState.
    /// </summary>
    public abstract class AbstractCardView : AbstractView, IAbstractCardView
    {
        [SerializeField]
        protected SimpleButton _selectButton;

        [SerializeField]
        protected TextMeshProUGUI _cardCountLabel;

        [SerializeField]
        protected GameObject _jobCardMark;

        public event Action<IAbstractCardView> Selected;

        public IViewButton SelectButton
        {
            get { return _selectButton; }
        }

        /// <summary>
        /// StorePurchased followed at once by None plays the purchase once and returns to rest.
        /// </summary>
        public virtual void SetCardViewState(CardViewState state)
        {
            AnimatorStateSaver.SetTrigger(state.ToString());
        }

        /// <summary>
        /// Shows the count prefixed with "x", so 3 becomes "x3".
        /// </summary>
        public virtual void SetCardCount(long cardCount)
        {
            _cardCountLabel.text = string.Format("x{0}", cardCount);
        }

        public virtual void SetIsJobCard(bool isJobCard)
        {
            _jobCardMark.SetActive(isJobCard);
        }

        public virtual void Select()
        {
            var handler = Selected;
            if (handler != null)
            {
                handler(this);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _selectButton.ButtonClicked += Select;
        }

        protected override void OnDisable()
        {
            _selectButton.ButtonClicked -= Select;
            base.OnDisable();
        }
    }
}
