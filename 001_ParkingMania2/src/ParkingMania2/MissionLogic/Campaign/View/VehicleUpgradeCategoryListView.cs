/*
 * Garage list of the vehicle upgrades in one category, with a buy button and a use-random toggle.
 * Upgrade button views are parented under a scroll root, and the presenter marks one of them as
 * selected. ResetScroll waits for the scroll rect to reset, then snaps to the selected view or to
 * the first child. Button and toggle listeners are added in OnEnable and removed in OnDisable, and
 * their events are raised again as BuyButtonClicked and UseRandomToggleValueChanged. SetCanBuy
 * turns command data into the button state and a required-cards indicator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.Presenter;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using ParkingMania2.UGUI.Widgets.Garage;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Space = ParkingMania2.Geometry.Primitives.Space;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public class VehicleUpgradeCategoryListView : AbstractAnimatorView, IVehicleUpgradeCategoryListView
    {
        [SerializeField]
        private Transform _vehicleUpgradeViewsRoot;

        [SerializeField]
        private ResetScrollRectWidget _scrollRectWidget;

        [SerializeField]
        private ScrollSnap _scrollSnap;

        [SerializeField]
        private SimpleButton _buyButton;

        [SerializeField]
        private RequiredCardsConditionWidget _buyCommandDataConditionWidget;

        [SerializeField]
        private ToggleButton _useRandomButtonToggle;

        /// <summary>
        /// Stored by SetSelectedVehicleUpgradeView and read when ResetScroll's callback runs, so it
        /// must be set before the reset completes to be focused.
        /// </summary>
        private IVehicleUpgradeButtonView _selectedVehicleUpgradeButtonView;
        /// <summary>
        /// Holds the pending wait for the scroll reset. Assigning a new disposable disposes the
        /// previous one, so repeated ResetScroll calls leave one pending callback.
        /// </summary>
        private SerialDisposable _scrollSnapDisposable;

        public event Action BuyButtonClicked;

        public event Action<bool> UseRandomToggleValueChanged;
        
        protected Button BuyButton => _buyButton.Button;

        protected Toggle UseRandomToggleButton => _useRandomButtonToggle.Toggle;

        protected override IEntityPresenter CreatePresenter()
        {
            return new VehicleUpgradeCategoryListPresenter<VehicleUpgradeCategory, IVehicleUpgradeCategoryListView>(this);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            BuyButton.onClick.AddListener(OnBuyButtonClick);
            UseRandomToggleButton.onValueChanged.AddListener(OnUseRandomToggleValueChanged);
        }

        protected override void OnDisable()
        {
            UseRandomToggleButton.onValueChanged.RemoveListener(OnUseRandomToggleValueChanged);
            BuyButton.onClick.RemoveListener(OnBuyButtonClick);

            // Disposes any pending scroll-reset wait when the view is disabled.
            if (_scrollSnapDisposable != null)
            {
                _scrollSnapDisposable.Disposable = null;
            }

            base.OnDisable();
        }

        protected override void Awake()
        {
            // Created before base.Awake runs, so the field is ready for ResetScroll and OnDisable.
            _scrollSnapDisposable = new SerialDisposable();
            base.Awake();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            if (_scrollSnapDisposable != null)
            {
                _scrollSnapDisposable.Dispose();
                _scrollSnapDisposable = null;
            }
        }
        
        public void SetVehicleUpgradeViews(IEnumerable<IVehicleUpgradeButtonView> views)
        {
            // Appends the views' transforms under the root. Each view must be an AbstractView, or
            // the cast fails.
            _vehicleUpgradeViewsRoot.AddChilds(views.Cast<AbstractView>().Select(x => x.transform));
        }

        public void SetSelectedVehicleUpgradeView(IVehicleUpgradeButtonView view)
        {
            _selectedVehicleUpgradeButtonView = view;
        }

        public void ResetScroll()
        {
            _scrollRectWidget.ResetScroll();
            // Focusing waits for the reset to finish, so the snap works on the reset layout. With
            // no selected view it falls back to the first child, and with no children it does
            // nothing.
            _scrollSnapDisposable.Disposable = _scrollRectWidget.WaitWhileResetScrollRectComplete(() =>
            {
                var unityFocusView = _selectedVehicleUpgradeButtonView as AbstractView;
                if (unityFocusView != null)
                {
                    _scrollSnap.FocusTarget(unityFocusView.transform, ScrollSnapFocusType.Lerp);
                }
                else
                {
                    if (_scrollSnap.ChildsTransform.childCount > 0)
                    {
                        _scrollSnap.FocusTarget(_scrollSnap.ChildsTransform.GetChild(0), ScrollSnapFocusType.Lerp);
                    }
                }
            });
        }
        
        /// <summary>
        /// Readiness and validity start from IsOk. For NotEnoughItems or RequiredOk, the item type
        /// then decides the result. A shortfall of any item other than cards keeps the button valid
        /// and hides the widget. A card requirement marks the button invalid and shows the widget
        /// with the current and total counts. For example, needing 10 cards while holding 4 shows 4
        /// of 10. Any other status only hides the widget.
        /// </summary>
        public void SetCanBuy(ICommandData commandData)
        {
            _buyButton.IsValid = commandData.IsOk();
            _buyButton.IsPrepare = commandData.IsOk();
            
            var itemQuantityCommandData = commandData as ItemQuantityCommandData;
            if (commandData.CommandStatus == CommandStatus.NotEnoughItems)
            {
                if (itemQuantityCommandData.ItemType != ItemType.Cards)
                {
                    _buyButton.IsValid = true;
                }
            }
            
            switch (commandData.CommandStatus)
            {
                case CommandStatus.RequiredOk:
                case CommandStatus.NotEnoughItems:
                {
                    var icd = commandData as ItemQuantityCommandData;
                    if (icd.ItemType != ItemType.Cards)
                    {
                        _buyButton.IsValid = true;
                    
                        _buyCommandDataConditionWidget.gameObject.SetActive(false);
                    }
                    else
                    {
                        _buyButton.IsValid = false;

                        _buyCommandDataConditionWidget.gameObject.SetActive(true);
                        _buyCommandDataConditionWidget.SetContent(icd.ItemType.ToString(), icd.Current, icd.Total, true);
                    }
                    break;
                }
                
                default:
                {
                    _buyCommandDataConditionWidget.gameObject.SetActive(false);
                    break;
                }
            }
        }
        
        /// <summary>
        /// Setting isOn can raise onValueChanged when the value changes, and so
        /// UseRandomToggleValueChanged while the view is enabled.
        /// </summary>
        public void SetIsUseRandom(bool isUseRandom)
        {
            UseRandomToggleButton.isOn = isUseRandom;
        }

        /// <summary>
        /// Puts the same localized key, built from the upgrade type, into the #TEXT1# parameter of
        /// the title, on and off texts. Any of these texts that is not assigned is skipped.
        /// </summary>
        public void SetUseRandomToggleTextUpgradeType(UpgradeType upgradeType)
        {
            if (_useRandomButtonToggle.LocalizedTextTitle != null)
            {
                _useRandomButtonToggle.LocalizedTextTitle.AddParameter("#TEXT1#", GarageKeyBuilder.BuildVehicleUpgradeTypeKey(upgradeType));
                _useRandomButtonToggle.LocalizedTextTitle.Localize();
            }
            
            if (_useRandomButtonToggle.LocalizedTextOn != null)
            {
                _useRandomButtonToggle.LocalizedTextOn.AddParameter("#TEXT1#", GarageKeyBuilder.BuildVehicleUpgradeTypeKey(upgradeType));
                _useRandomButtonToggle.LocalizedTextOn.Localize();
            }
            
            if (_useRandomButtonToggle.LocalizedTextOff != null)
            {
                _useRandomButtonToggle.LocalizedTextOff.AddParameter("#TEXT1#", GarageKeyBuilder.BuildVehicleUpgradeTypeKey(upgradeType));
                _useRandomButtonToggle.LocalizedTextOff.Localize();
            }
        }
        
        protected virtual void OnUseRandomToggleValueChanged(bool value)
        {
            UseRandomToggleValueChanged?.Invoke(value);
        }
        
        private void OnBuyButtonClick()
        {
            BuyButtonClicked?.Invoke();
        }
    }
}
