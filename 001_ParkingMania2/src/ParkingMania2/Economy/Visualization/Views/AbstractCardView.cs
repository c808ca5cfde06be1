using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// Base of card views. Clicking the card's select button selects it, which raises Selected.
    /// </summary>
    public abstract class AbstractCardView : AbstractView, IAbstractCardView
    {
        [SerializeField]
        protected SimpleButton _selectButton;

        public event Action<IAbstractCardView> Selected;

        public IViewButton SelectButton
        {
            get { return _selectButton; }
        }

        public abstract void SetCardViewState(CardViewState state);

        public abstract void SetCardCount(long cardCount);

        public abstract void SetIsJobCard(bool isJobCard);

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
