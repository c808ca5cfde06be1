using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Items;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.Presenter;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    /// <summary>
    /// Dialog shown in the game when the vehicle breaks: its health and the repair cards, the
    /// crystal repair (or, when it can't be done, a block button explaining why), and the back,
    /// garage and restart buttons. The repair part shows only while the vehicle is broken.
    /// </summary>
    public class VehicleBrokenDialogView : AbstractDialogView, IVehicleBrokenDialogView
    {
        [SerializeField] private SimpleButton _backButton;
        [SerializeField] private SimpleButton _garageButton;
        [SerializeField] private SimpleButton _repairButton;
        [SerializeField] private SimpleButton _blockRepairButton;
        [SerializeField] private SimpleButton _restartButton;
        [SerializeField] private Transform _vehicleSaleInfoRepairViewRoot;
        [SerializeField] private Transform _itemStorageRepairCardViewRoot;
        [SerializeField] private RequiredConditionWidget _requiredItemConditionWidget;
        [SerializeField] private GameObject _repairRoot;

        public IViewButton BackButton
        {
            get { return _backButton; }
        }

        public IViewButton GarageButton
        {
            get { return _garageButton; }
        }

        public IViewButton RepairButton
        {
            get { return _repairButton; }
        }

        public IViewButton BlockRepairButton
        {
            get { return _blockRepairButton; }
        }

        public IViewButton RestartButton
        {
            get { return _restartButton; }
        }

        protected override IEntityPresenter CreatePresenter()
        {
            return new VehicleBrokenDialogPresenter(this);
        }

        public void SetVehicleSaleInfoRepairView(IVehicleSaleInfoRepairView view)
        {
            _vehicleSaleInfoRepairViewRoot.AddChild(view.ToAbstractView().transform, false);
        }

        public void SetItemStorageRepairCardView(IVehicleBrokenItemStorageRepairCardView view)
        {
            _itemStorageRepairCardViewRoot.AddChild(view.ToAbstractView().transform, false);
        }

        /// <summary>
        /// The repair button shows while the repair can be paid, or lacks crystals (its click then
        /// offers them); otherwise the block button takes its place. The crystal cost is shown
        /// when the data carries it.
        /// </summary>
        public void SetCanRepair(ICommandData commandData)
        {
            bool canClickRepair = commandData.IsOk() || commandData.CommandStatus == CommandStatus.NotEnoughItems;
            _repairButton.gameObject.SetActive(canClickRepair);
            _repairButton.IsPrepare = commandData.IsOk();
            _blockRepairButton.gameObject.SetActive(!canClickRepair);

            var itemQuantityCommandData = commandData as ItemQuantityCommandData;
            _requiredItemConditionWidget.gameObject.SetActive(itemQuantityCommandData != null);
            if (itemQuantityCommandData != null)
            {
                _requiredItemConditionWidget.SetContent(itemQuantityCommandData.ItemType.ToString(),
                    itemQuantityCommandData.Total, itemQuantityCommandData.Delta == 0);
            }
        }

        public void SetIsBrokenForGui(bool isBrokenForGui)
        {
            _repairRoot.SetActive(isBrokenForGui);
        }
    }
}
