/*
 * Presents a vehicle upgrade category as a list of upgrade button views, with a selected entry and
 * a use-random toggle. The type parameters let subclasses such as the skin list narrow the model
 * and view. Initialize builds one button view per upgrade, and UpdateViewCache replaces that list,
 * destroying views that are no longer produced. SetViewFields fills each button from its upgrade's
 * position and lock state. Event handlers keep the toggle, the lock state and the selection
 * current between full refreshes.
 */
using System.Collections.Generic;
using System.Linq;

using ParkingMania2.Economy;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.MissionLogic.Campaign.Presenter
{
    public class VehicleUpgradeCategoryListPresenter<T, U> : AbstractPresenter<T, U>
        where T : VehicleUpgradeCategory
        where U : IVehicleUpgradeCategoryListView
    {

        /// <summary>
        /// Button views in the same order as _model.Upgrades. Set in Initialize and nulled in
        /// Uninitialize.
        /// </summary>
        protected List<IVehicleUpgradeButtonView> _upgradeViews;


        public VehicleUpgradeCategoryListPresenter(U view) : base(view)
        {
        }

        protected override void Initialize(T model, U view)
        {
            base.Initialize(model, view);
            _upgradeViews = GetOrCreateUpgradeViews(_model.Upgrades);
            view.SetUseRandomToggleTextUpgradeType(model.UpgradeType);
        }

        protected override void Uninitialize(T model, U view)
        {
            foreach (IVehicleUpgradeButtonView buttonView in _upgradeViews)
            {
                buttonView.DestroyView(false);
            }

            _upgradeViews = null;

            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(T model)
        {
            UpdateUpgradeMenuViews(model.Upgrades);
        }

        protected override void SetViewFields(T model)
        {
            _view.SetVehicleUpgradeViews(_upgradeViews);

            foreach (IVehicleUpgradeButtonView buttonView in _upgradeViews)
            {
                // The button is linked back to its model only through its Id, looked up in the
                // shared EntityContainer.
                VehicleUpgrade vehicleUpgrade = EntityContainer.Instance.GetModelById<VehicleUpgrade>(buttonView.Id);

                // The upgrade's position in the category doubles as its required level. For
                // example, the third upgrade gets 2, and an upgrade not found in the list gets -1
                // from FindIndex.
                int upgradeIndex = _model.Upgrades.FindIndex(x => Equals(x, vehicleUpgrade));

                // Card counts are fixed here at 0 collected and -1 required for every button in
                // this list.
                buttonView.SetCollectedCards(0);
                buttonView.SetRequiredCards(-1);
                buttonView.SetRequiredLevel(upgradeIndex);
                // Locked upgrades are hidden rather than shown disabled.
                buttonView.SetActive(!vehicleUpgrade.IsLocked);
            }

            _view.SetSelectedVehicleUpgradeView(GetSelectedVehicleUpgradeView());
            _view.SetIsUseRandom(_model.IsUseRandom);
        }

        protected override void SubscribeEvents(T model, U view)
        {
            base.SubscribeEvents(model, view);

            // Handlers are attached to the upgrades present now. Unsubscribe walks model.Upgrades
            // again, so it must hold the same upgrades for every handler to be removed.
            foreach (VehicleUpgrade upgrade in model.Upgrades)
            {
                upgrade.Unlocked += OnVehicleUpgradeUnlocked;
                upgrade.IsShowedChanged += OnVehicleUpgradeIsShowedChanged;
            }

            model.IsUseRandomChanged += ModelOnIsUseRandomChanged;
            // A toggle change on the view sets _model.IsUseRandom, whose change event then calls
            // back into ModelOnIsUseRandomChanged to update the view.
            view.UseRandomToggleValueChanged += ViewOnUseRandomToggleValueChanged;
        }

        protected override void UnsubscribeEvents(T model, U view)
        {
            view.UseRandomToggleValueChanged -= ViewOnUseRandomToggleValueChanged;
            model.IsUseRandomChanged -= ModelOnIsUseRandomChanged;

            foreach (VehicleUpgrade upgrade in model.Upgrades)
            {
                upgrade.Unlocked -= OnVehicleUpgradeUnlocked;
                upgrade.IsShowedChanged -= OnVehicleUpgradeIsShowedChanged;
            }

            base.UnsubscribeEvents(model, view);
        }

        protected List<IVehicleUpgradeButtonView> GetOrCreateUpgradeViews(IEnumerable<VehicleUpgrade> vehicleUpgrades)
        {
            // One view is requested per upgrade with no filtering, so the result matches the input
            // order and count.
            return vehicleUpgrades.Select(ViewFactory.GetOrCreateView<IEntity, IVehicleUpgradeButtonView>).ToList();
        }

        protected void UpdateUpgradeMenuViews(IEnumerable<VehicleUpgrade> vehicleUpgrades)
        {
            List<IVehicleUpgradeButtonView> oldViews = _upgradeViews;
            List<IVehicleUpgradeButtonView> newViews = GetOrCreateUpgradeViews(vehicleUpgrades);

            // Views that the factory returns again are kept, and only those missing from the new
            // list are destroyed.
            foreach (IVehicleUpgradeButtonView vehicleUpgradeButtonView in oldViews)
            {
                if (!newViews.Contains(vehicleUpgradeButtonView))
                {
                    vehicleUpgradeButtonView.DestroyView(false);
                }
            }

            _upgradeViews = newViews;
        }

        protected virtual IVehicleUpgradeButtonView GetSelectedVehicleUpgradeView()
        {
            // The first unlocked upgrade in category order that has not been shown is selected. When
            // every unlocked upgrade has been shown, the selection is null.
            VehicleUpgrade selectedVehicleUpgrade = _model.Upgrades.FirstOrDefault(m =>
            {
                return !m.IsShowed && !m.IsLocked;
            });

            if (selectedVehicleUpgrade == null)
            {
                return null;
            }

            return ViewFactory.GetView<IEntity, IVehicleUpgradeButtonView>(selectedVehicleUpgrade);
        }


        #region EventHandlers

        protected virtual void ViewOnUseRandomToggleValueChanged(bool newValue)
        {
            _model.IsUseRandom = newValue;
        }

        protected virtual void ModelOnIsUseRandomChanged(bool b)
        {
            SetViewField(() =>
            {
                _view.SetIsUseRandom(b);
            });
        }

        protected virtual void OnVehicleUpgradeUnlocked(object sender, System.EventArgs e)
        {
            // Senders that are not a VehicleUpgrade, and upgrades that have no button view in this
            // list, are ignored.
            VehicleUpgrade upgrade = sender as VehicleUpgrade;
            if (upgrade == null)
            {
                return;
            }

            IVehicleUpgradeButtonView buttonView = _upgradeViews.FirstOrDefault(v => string.Equals(v.Id, upgrade.Id));
            if (buttonView == null)
            {
                return;
            }

            // Only the button's visibility changes here. The selected view is recomputed only when
            // an IsShowed flag changes or on a full SetViewFields.
            buttonView.SetActive(!upgrade.IsLocked);
        }

        protected virtual void OnVehicleUpgradeIsShowedChanged(bool isShowed)
        {
            // The isShowed argument is not used, because the selection depends on the flags of all
            // upgrades, not just the one that changed.
            SetViewField(() =>
            {
                _view.SetSelectedVehicleUpgradeView(GetSelectedVehicleUpgradeView());
            });
        }

        #endregion
    }
}
