/*
 * Shared base for store entries that can be bought. While the view is enabled, it connects its
 * purchase Button to the PurchaseButtonClicked event. It also shows or hides a required-item
 * condition widget depending on a command result. Subclasses supply their own presenter and
 * override the virtual purchase-id and incoming-count setters to fill their own icons and labels.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters.Store;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Store
{
    public abstract class AbstractGamePurchaseStoreView : AbstractView, IAbstractGamePurchaseStoreView
    {
        #region ParkingMania2.Economy.Visualization.Views.Store.IAbstractGamePurchaseStoreView

        /// <summary>
        /// Raised with this view as sender and EventArgs.Empty on each purchase click while the
        /// view is enabled.
        /// </summary>
        public event EventHandler PurchaseButtonClicked;

        #endregion

        #region IAbstractGamePurchaseStoreView

        [SerializeField]
        protected Button _purchaseButton;

        [SerializeField]
        protected RequiredConditionWidget _requiredItemConditionWidget;

        #endregion

        #region Overrider

        /// <summary>
        /// Always forwards true, so destroying a store entry also requests that it be disabled,
        /// whatever flag the caller passed.
        /// </summary>
        public override void DestroyView(bool andDisable = false)
        {
            base.DestroyView(true);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // The listener is added on enable and removed on disable, so clicks report only while
            // the view is active and re-enabling does not stack duplicate listeners.
            _purchaseButton.onClick.AddListener(OnPurchaseButtonClicked);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            _purchaseButton.onClick.RemoveListener(OnPurchaseButtonClicked);
        }

        #endregion

        public virtual void SetGamePurchaseId(string gamePurchaseId)
        {

        }

        public virtual void SetCanPurchase(ICommandData commandData)
        {
            switch (commandData.CommandStatus)
            {
		        // Only these two statuses show the widget, and both are expected to carry item
		        // quantity data; every other status hides it.
		        case CommandStatus.NotEnoughItems:
                case CommandStatus.RequiredOk:
                    {
                        // Precondition: for these statuses commandData must be an
                        // ItemQuantityCommandData, because the cast result is used below without a
                        // null check.
                        var itemQuantityCommandData = commandData as ItemQuantityCommandData;
                        _requiredItemConditionWidget.gameObject.SetActive(true);
                        // The last argument is true only when Delta is 0. For example, Total 5
                        // with Delta 0 passes true, while Delta 2 passes false.
                        _requiredItemConditionWidget.SetContent(itemQuantityCommandData.ItemType.ToString(), itemQuantityCommandData.Total, itemQuantityCommandData.Delta == 0);
                    }
                    break;
                default:
                    {
                        _requiredItemConditionWidget.gameObject.SetActive(false);
                    }
                    break;
            }
        }

        public virtual void SetIncomingItemCount(long count)
        {

        }

        /// <summary>
        /// The handler is copied to a local first so a subscriber leaving between the null check
        /// and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnPurchaseButtonClicked()
        {
            var handler = PurchaseButtonClicked;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
