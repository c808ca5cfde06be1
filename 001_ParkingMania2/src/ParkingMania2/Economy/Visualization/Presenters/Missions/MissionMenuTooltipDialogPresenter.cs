/*
 * Fills a mission tooltip dialog with the mission's award views and the state of each condition
 * for starting it. Initialize builds views for the main and extra awards and a cached level-bar
 * view for the required vehicle, and pulls each condition expression from the model once;
 * Uninitialize destroys those views and clears every field. SetViewFields passes each condition to
 * the view, and a null expression is shown as CommandData.Ok. The model's Changed event re-pushes
 * every field, while the remaining-time event refreshes only the time condition. When the dialog
 * becomes active, the selected pack's menu is asked to show this mission's button, which is also
 * the tooltip target.
 */
using System.Linq;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.MVPFramework.Presenter;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu;
using ParkingMania2.Economy.Visualization.Views.Awards;

namespace ParkingMania2.Economy.Visualization.Presenters.Missions
{
    /// <summary>
    /// Every condition field below may be null when the model has no such requirement, so each use
    /// is guarded and falls back to CommandData.Ok.
    /// </summary>
    public class MissionMenuTooltipDialogPresenter<T,U> : AbstractTooltipDialogPresenter<T,U>, IMissionMenuTooltipDialogPresenter
        where T : IFreerideMission
        where U : IMissionMenuTooltipDialogView
    {
        #region views

        /// <summary>
        /// The level-bar view for the vehicle named by the model's required vehicle id; it is
        /// refreshed in UpdateViewCache and handed to the view in SetViewFields.
        /// </summary>
        private ViewCache<VehicleSaleInfo, IVehicleSaleInfoLevelBarView> _vehicleSaleInfoLevelBarView;

        #endregion views

        #region nodes

        /// <summary>
        /// Node expressions are fetched from the model once per Initialize and evaluated again on
        /// each SetViewFields, so their results follow game state, but a model that swaps
        /// expressions is only picked up after re-initializing.
        /// </summary>
        private BinaryOperatorExpression<ICommandData, IExpression> _luxuryNodeExpression;
        private BinaryOperatorExpression<ICommandData, IExpression> _requiredLevelNoneExpression;
        /// <summary>
        /// Protected, unlike its neighbours, so subclasses can read the time condition that
        /// OnRemainTimeSinceParentMissionFinishedChanged evaluates.
        /// </summary>
        protected BinaryOperatorExpression<ICommandData, IExpression> _timeSinceParentMissionFinishedNodeExpression;
        private BinaryOperatorExpression<ICommandData, IExpression> _completeMissionCountNodeExpression;
        private BinaryOperatorExpression<ICommandData, IExpression> _itemTotalCountNodeExpression;
        private BinaryOperatorExpression<ICommandData, IExpression> _itemTotalSpentCountNodeExpression;
        private VehicleIsSelected _selectedVehicleNodeExpression;
        private BinaryOperatorExpression<ICommandData, IExpression> _vehicleLevelNodeExpression;
        private BinaryOperatorExpression<ICommandData, IExpression> _vehicleComponentLevelNodeExpression;
        private BinaryOperatorExpression<ICommandData, IExpression> _vehicleComponentUpgradedNodeExpression;
        private BinaryOperatorExpression<ICommandData, IExpression> _totalAnyComponentUpgradedNodeExpression;
        private BinaryOperatorExpression<ICommandData, IExpression> _totalPickupComponentUpgradedNodeExpression;
        private BinaryOperatorExpression<ICommandData, IExpression> _totalLightweightComponentUpgradedNodeExpression;

        #endregion nodes

        #region fields

        /// <summary>
        /// Either view stays null when its award is not one of the three types that
        /// GetOrCreateAwardView maps.
        /// </summary>
        protected IAwardView _awardView;
        protected IAwardView _extraAwardView;

        #endregion fields

        #region constructors

        public MissionMenuTooltipDialogPresenter(U view) : base(view)
        {
        }

        #endregion constructors

        #region initializer

        /// <summary>
        /// The node lookups below are IMission members, which every IFreerideMission model has
        /// because IFreerideMission extends IMission.
        /// </summary>
        protected override void Initialize(T model, U view)
        {
            // The lines below read _model rather than the model argument, so they come after the
            // base call.
            base.Initialize(model, view);

            _awardView = GetOrCreateAwardView(_model.MissionAward);
            _extraAwardView = GetOrCreateExtraAwardView(_model.ExtraAward);

            // The lambda reads the required vehicle id again each time it runs, so the cached
            // vehicle follows the model's current requirement.
            _vehicleSaleInfoLevelBarView = new ViewCache<VehicleSaleInfo, IVehicleSaleInfoLevelBarView>(
                () => PlayerManager.Instance.Player.Garage.GetVehicleById(_model.GetRequiredVehicleId()), null);

            _luxuryNodeExpression = _model.GetLuxuryNodeExpression();
            _requiredLevelNoneExpression = _model.GetRequiredLevelNodeExpression();
            _timeSinceParentMissionFinishedNodeExpression = _model.GetTimeSinceParentMissionFinishedNodeExpression();
            _completeMissionCountNodeExpression = _model.GetCompleteMissionCountNodeExpression();
            // The two item-count fields are filled from the model's money expressions and feed the
            // money conditions in SetViewFields.
            _itemTotalCountNodeExpression = _model.GetMoneyTotalCountNodeExpression();
            _itemTotalSpentCountNodeExpression = _model.GetMoneyTotalSpentCountNodeExpression();
            _selectedVehicleNodeExpression = _model.GetSelectedVehicleNodeExpression();
            _vehicleLevelNodeExpression = _model.GetVehicleLevelNodeExpression();
            _vehicleComponentLevelNodeExpression = _model.GetVehicleComponentLevelNodeExpression();
            _vehicleComponentUpgradedNodeExpression = _model.GetVehicleComponentUpgradedNodeExpression();
            _totalAnyComponentUpgradedNodeExpression = _model.GetTotalAnyComponentUpgradedNodeExpression();
            _totalLightweightComponentUpgradedNodeExpression = _model.GetTotalLightweightComponentUpgradedNodeExpression();
            _totalPickupComponentUpgradedNodeExpression = _model.GetTotalPickupComponentUpgradedNodeExpression();
        }

        protected override void Uninitialize(T model, U view)
        {
            // The cached view is destroyed before the reference is dropped, so it is not left
            // alive with no owner.
            _vehicleSaleInfoLevelBarView.DestroyView();
            _vehicleSaleInfoLevelBarView = null;

            _luxuryNodeExpression = null;
            _requiredLevelNoneExpression = null;
            _timeSinceParentMissionFinishedNodeExpression = null;
            _completeMissionCountNodeExpression = null;
            _itemTotalCountNodeExpression = null;
            _itemTotalSpentCountNodeExpression = null;
            _selectedVehicleNodeExpression = null;
            _vehicleLevelNodeExpression = null;
            _vehicleComponentLevelNodeExpression = null;
            _vehicleComponentUpgradedNodeExpression = null;
            _totalAnyComponentUpgradedNodeExpression = null;
            _totalLightweightComponentUpgradedNodeExpression = null;
            _totalPickupComponentUpgradedNodeExpression = null;

            // Award views can be null (see GetOrCreateAwardView), hence the guards.
            if (_awardView != null)
            {
                _awardView.DestroyView(false);
            }

            if (_extraAwardView != null)
            {
                _extraAwardView.DestroyView(false);
            }

            // Base teardown runs last, mirroring Initialize, where the base setup runs first.
            base.Uninitialize(model, view);
        }

        #endregion initializer

        #region view triggers
        
        /// <summary>
        /// Refreshes the level bar, then swaps in new award views if the model's awards now map to
        /// different views.
        /// </summary>
        protected override void UpdateViewCache(T model)
        {
            _vehicleSaleInfoLevelBarView.UpdateViewCache();
            
            UpdateAwardView(model.MissionAward);
            UpdateExtraAwardView(model.ExtraAward);
        }
        
        protected override void SetViewFields(T model)
        {
            base.SetViewFields(model);

            _view.SetAwardView(_awardView, _extraAwardView);

            // Indices are shown 1-based: MissionIndex 2 with parent index 0 shows 3 and 1. With no
            // parent, the parent number is 0 and the condition counts as met; the last flag is
            // true for any mission but the first.
            _view.SetRequiredCompleteMissionIndexCondition(_model.MissionIndex + 1, _model.ParentMission == null ? 0 : _model.ParentMission.MissionIndex + 1, (_model.ParentMission == null || _model.ParentMission.IsFinished), _model.MissionIndex > 0);
            // Vehicle kinds are bit flags: the condition is met when the selected kind shares any
            // bit with the required kind, e.g. 0b01 & 0b11 = 0b01, which is not 0.
            _view.SetRequiredVehicleTypeCondition(GetCurrentVehicleType(), GetRequiredVehicleType(), (GetCurrentVehicleType() & GetRequiredVehicleType()) != 0);
            // With no item data from CanStart both quantities are 0, so the condition reads as met
            // (0 >= 0); with current 50 and required 100 it is unmet.
            _view.SetRequiredItemCondition(GetRequiredItemType(), GetCurrentItemQuantity(), GetRequiredItemQuantity(), GetCurrentItemQuantity() >= GetRequiredItemQuantity());
            _view.SetRequiredLuxuryCondition(_luxuryNodeExpression == null ? CommandData.Ok : _luxuryNodeExpression.Evaluate());
            _view.SetRequiredRankCondition(_requiredLevelNoneExpression == null ? CommandData.Ok : _requiredLevelNoneExpression.Evaluate());
            // IsFinished is passed along so the view can treat the wait as over once the mission
            // itself is finished.
            _view.SetRequiredTimeSinceParentFinishedCondtion(_timeSinceParentMissionFinishedNodeExpression == null ? CommandData.Ok : _timeSinceParentMissionFinishedNodeExpression.Evaluate(), _model.IsFinished);
            _view.SetRequiredCompletedMissionCountCondition(_completeMissionCountNodeExpression == null ? CommandData.Ok : _completeMissionCountNodeExpression.Evaluate());
            _view.SetRequiredMoneyTotalCondition(_itemTotalCountNodeExpression == null ? CommandData.Ok : _itemTotalCountNodeExpression.Evaluate());
            _view.SetRequiredMoneyTotalSpentCondition(_itemTotalSpentCountNodeExpression == null ? CommandData.Ok : _itemTotalSpentCountNodeExpression.Evaluate());
            // Combines whether the required vehicle is selected with its level result, plus the
            // highest levels reachable by the required vehicle and by any garage vehicle of the
            // selected kind.
            _view.SetRequiredVehicleLevelCondition(
                _selectedVehicleNodeExpression == null ? CommandData.Ok : _selectedVehicleNodeExpression.Evaluate(),
                _vehicleLevelNodeExpression == null ? CommandData.Ok : _vehicleLevelNodeExpression.Evaluate(),
                GetRequiredVehicleSaleInfoId(),
                GetVehicleKind(),
                GetRequiredVehicleSaleInfoMaxLevel(),
                GetVehicleKindMaxLevel(GetVehicleKind())
            );
            _view.SetRequiredVehicleComponentLevelCondition(_vehicleComponentLevelNodeExpression == null ? CommandData.Ok : _vehicleComponentLevelNodeExpression.Evaluate(), GetRequiredVehicleComponentType(), GetSelectedVehicleSaleMaxComponentLevel());
            // The level bar from the cache is passed in so the view can show the required
            // vehicle's component progress.
            _view.SetRequiredVehicleComponentUpgradedCondition(_vehicleComponentUpgradedNodeExpression == null ? CommandData.Ok : _vehicleComponentUpgradedNodeExpression.Evaluate(), model.GetRequiredVehicleId(), _vehicleSaleInfoLevelBarView.View);
            _view.SetRequiredTotalAnyComponentUpgradedCondition(_totalAnyComponentUpgradedNodeExpression == null ? CommandData.Ok : _totalAnyComponentUpgradedNodeExpression.Evaluate());
            _view.SetRequiredTotalLightweightComponentUpgradedCondition(_totalLightweightComponentUpgradedNodeExpression == null ? CommandData.Ok : _totalLightweightComponentUpgradedNodeExpression.Evaluate());
            _view.SetRequiredTotalPickupComponentUpgradedCondition(_totalPickupComponentUpgradedNodeExpression == null ? CommandData.Ok : _totalPickupComponentUpgradedNodeExpression.Evaluate());
        }

        #endregion view triggers

        #region events

        protected override void SubscribeEvents(T model, U view)
        {
            base.SubscribeEvents(model, view);

            // Both handlers are detached in UnsubscribeEvents; a missed pairing would keep this
            // presenter updating a torn-down view.
            _model.Changed += OnChanged;
            _model.RemainTimeSinceParentMissionFinishedChanged += OnRemainTimeSinceParentMissionFinishedChanged;
        }

        protected override void UnsubscribeEvents(T model, U view)
        {
            // Detached in the reverse order of SubscribeEvents, before the base teardown.
            _model.RemainTimeSinceParentMissionFinishedChanged-= OnRemainTimeSinceParentMissionFinishedChanged;
            _model.Changed -= OnChanged;

            base.UnsubscribeEvents(model, view);
        }

        #endregion events

        #region protected methods

        protected IMissionPackMissionsMenuView GetMissionMenuButtonPackView()
        {
            // Looks up the existing menu view of the pack currently selected in the city.
            return ViewFactory.GetView<IEntity, IMissionPackMissionsMenuView>(PlayerManager.Instance.Player.City.GetSelectedMissionPack());
        }

        protected IMissionMissionsMenuButtonView GetMissionMenuButtonView()
        {
            // The menu button view of this mission; it also serves as the tooltip's anchor via
            // GetTarget.
            return ViewFactory.GetView<IEntity, IMissionMissionsMenuButtonView>(_model);
        }

        protected override ITooltipTarget GetTarget()
        {
            return GetMissionMenuButtonView();
        }

        protected virtual VehicleKind GetVehicleKind()
        {
            // Reads the selected vehicle, like GetCurrentVehicleType, not the mission's required
            // kind.
            return PlayerManager.SelectedVehicleSaleInfo.VehicleKind;
        }

        protected virtual string GetRequiredVehicleSaleInfoId()
        {
            return _model.GetRequiredVehicleId();
        }

        protected virtual int GetRequiredVehicleSaleInfoMaxLevel()
        {
            VehicleSaleInfo v = PlayerManager.Instance.Player.Garage.GetVehicleById(GetRequiredVehicleSaleInfoId());
            // Returns 0 when the garage has no vehicle with the required id.
            return v == null ? 0 : v.Upgradable.MaxLevel;
        }

        protected virtual int GetVehicleKindMaxLevel(VehicleKind vehicleKind)
        {
            // At least one garage vehicle must share a bit with the kind, since LINQ Max on an
            // empty int sequence throws InvalidOperationException.
            return PlayerManager.Instance.Player.Garage.VehiclesSaleInfos.Where(v => (v.VehicleKind & vehicleKind) != 0).Max(v => v.Upgradable.MaxLevel);
        }

        protected virtual int GetSelectedVehicleSaleMaxComponentLevel()
        {
            VehicleComponentType vehicleComponentType = GetRequiredVehicleComponentType();

            // None gives 0, Any gives the highest component maximum on the selected vehicle, and
            // any other type takes the first matching component; First throws if the selected
            // vehicle has no component of that type.
            switch (vehicleComponentType)
            {
                case VehicleComponentType.None:
                    return 0;

                case VehicleComponentType.Any:
                    return PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.Components.Max(c => c.Upgradable.MaxLevel);

                default:
                    return PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.Components.First(c => c.ComponentType == vehicleComponentType).Upgradable.MaxLevel;
            }
        }

        protected virtual VehicleComponentType GetRequiredVehicleComponentType()
        {
            return _model.GetRequiredVehicleComponentType();
        }

        protected virtual VehicleKind GetCurrentVehicleType()
        {
            return PlayerManager.SelectedVehicleSaleInfo.VehicleKind;
        }

        protected virtual VehicleKind GetRequiredVehicleType()
        {
            return _model.VehicleKind;
        }

        protected virtual ItemType GetRequiredItemType()
        {
            // Each item getter calls CanStart again and uses its data only when it is
            // ItemQuantityCommandData; otherwise it yields ItemType.None or 0.
            ItemQuantityCommandData current = _model.CanStart().CommandData as ItemQuantityCommandData;
            return current == null ? ItemType.None : current.ItemType;
        }

        protected virtual long GetCurrentItemQuantity()
        {
            ItemQuantityCommandData current = _model.CanStart().CommandData as ItemQuantityCommandData;
            return current == null ? 0 : current.Current;
        }

        protected virtual long GetRequiredItemQuantity()
        {
            ItemQuantityCommandData current = _model.CanStart().CommandData as ItemQuantityCommandData;
            return current == null ? 0 : current.Total;
        }

        /// <summary>
        /// Left empty, so a close click has no effect in this presenter.
        /// </summary>
        protected override void CloseButtonClicked()
        {
        }

        protected virtual IAwardView GetOrCreateAwardView(IAward award)
        {
            // The award's runtime type picks the view interface, checked in this order; any other
            // award type, or a null award (for which "is" is false), gives null.
            if (award is SuitcaseAward)
            {
                return ViewFactory.GetOrCreateView<IEntity, ISuitcaseAwardView>(award);
            }
            else if (award is ItemsAward)
            {
                return ViewFactory.GetOrCreateView<IEntity, IMissionItemsAwardView>(award);
            }
            else if (award is ComplexAward)
            {
                return ViewFactory.GetOrCreateView<IEntity, IMissionComplexAwardView>(award);
            }

            return null;
        }

        protected virtual IAwardView GetOrCreateExtraAwardView(IAward extraAward)
        {
            // Extra awards use the same mapping unless a subclass overrides this.
            return GetOrCreateAwardView(extraAward);
        }

        protected virtual void UpdateAwardView(IAward award)
        {
            IAwardView previousAwardView = _awardView;
            IAwardView newAwardView = GetOrCreateAwardView(award);

            // GetOrCreateView may hand back the same view for an unchanged award, so the old view
            // is destroyed only when it is actually replaced.
            if (previousAwardView != null && previousAwardView != newAwardView)
            {
                previousAwardView.DestroyView(false);
            }

            _awardView = newAwardView;
        }

        protected virtual void UpdateExtraAwardView(IAward extraAward)
        {
            IAwardView previousExtraAwardView = _extraAwardView;
            IAwardView newExtraAwardView = GetOrCreateExtraAwardView(extraAward);

            // Same rule as UpdateAwardView: a reused view must not be destroyed.
            if (previousExtraAwardView != null && previousExtraAwardView != newExtraAwardView)
            {
                previousExtraAwardView.DestroyView(false);
            }

            _extraAwardView = newExtraAwardView;
        }

        #endregion protected methods

        #region event handlers

        protected override void OnIsActiveChanged(bool isActive)
        {
            // Base handling runs first; the menu is touched only on activation, not on
            // deactivation.
            base.OnIsActiveChanged(isActive);

            if (isActive)
            {
                IMissionPackMissionsMenuView missionMenuButtonPackView = GetMissionMenuButtonPackView();
                IMissionMissionsMenuButtonView missionMenuButtonView = GetMissionMenuButtonView();

                // Brings this mission's button into view in the pack menu so the tooltip has a
                // visible target.
                missionMenuButtonPackView.ShowMissionsMenuButtonView(missionMenuButtonView);
            }
        }

        protected virtual void OnChanged(object sender, System.EventArgs eventArgs)
        {
            // Any model change re-pushes every condition and award to the view.
            SetViewFields();
        }

        protected virtual void OnRemainTimeSinceParentMissionFinishedChanged()
        {
            // Only the time condition is updated here, so frequent countdown ticks skip
            // re-evaluating every other expression.
            SetViewField(() => { _view.SetRequiredTimeSinceParentFinishedCondtion(_timeSinceParentMissionFinishedNodeExpression == null ? CommandData.Ok : _timeSinceParentMissionFinishedNodeExpression.Evaluate(), _model.IsFinished); });
        }

        #endregion event handlers
    }
}
