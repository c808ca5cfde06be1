namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.Award;
    using ParkingMania2.Economy.Existing;
    using ParkingMania2.Events;
    using ParkingMania2.Economy.Items;
    using ParkingMania2.Economy.MVPFramework.View;
    using ParkingMania2.Economy.Missions;
    using ParkingMania2.Economy.Visualization.Views.Windows;
    using ParkingMania2.Geometry.Primitives;
    using ParkingMania2.MissionLogic.Campaign;


    public class FadeInControlEvent : AbstractControlEvent
    {
    }

    public class FadeOutControlEvent : AbstractControlEvent
    {
    }

    /// <summary>
    /// Carries the vehicle component whose category upgrade was confirmed.
    /// </summary>
    public class ConfirmCategoryUpgradeButtonClick : AbstractControlEvent
    {
        public readonly VehicleComponent VehicleComponent;
        public ConfirmCategoryUpgradeButtonClick(VehicleComponent vehicleComponent)
        {
            VehicleComponent = vehicleComponent;
        }
    }

    /// <summary>
    /// Show tells showing apart from hiding the given dialog type.
    /// </summary>
    public class ShowedHidedDialogControlEvent : AbstractControlEvent 
    {
        public DialogType DialogType;
        public bool Show;

        public ShowedHidedDialogControlEvent(
            DialogType dialogType,
            bool show) : base()
        {
            DialogType = dialogType;
            Show = show;
        }
    }

    public class VisualCardsButtonClickEvent : AbstractControlEvent
    {
    }

    public class CampaignButtonClickEvent : AbstractControlEvent
    {
    }

    public class FreerideButtonClickEvent : AbstractControlEvent
    {
    }

    public class GarageStartButtonClickEvent : AbstractControlEvent
    {
    }

    public class CarsButtonClickEvent : AbstractControlEvent
    {
    }

    public class InGamePauseButtonClickEvent : AbstractControlEvent
    {
    }

    public class SettingsButtonClickEvent : AbstractControlEvent
    {
    }

    public class PauseButtonClickEvent : AbstractControlEvent
    {
    }

    public class BackButtonClickEvent : AbstractControlEvent
    {
    }



    public class GameSettingsButtonClickEvent : AbstractControlEvent
    {
    }

    /// <summary>
    /// Carries the view state the store opens with.
    /// </summary>
    public class StoreButtonClickEvent : AbstractControlEvent
    {
        public readonly StoreViewState StoreViewState;

        public StoreButtonClickEvent(StoreViewState storeViewState)
        {
            StoreViewState = storeViewState;
        }
    }
    // для старта туториала в IndustralRegionScene
    public class StartTutorialControlEvent : AbstractControlEvent
    {
        public readonly TutorialType TutorialType;

        public StartTutorialControlEvent(TutorialType tutorialType)
        {
            TutorialType = tutorialType;
        }
    }

    public class CompleteTutorialControlEvent : AbstractControlEvent
    {
    }

    // Для сброса состояния туториала. Используется для того чтобы туториал начался сначала при следующей миссии
    public class ResetTutorialControlEvent : AbstractControlEvent
    {
    }

    // Был добавлен для того, чтобы ожидать начало туториала(анимация открытия туториального окошка), до того как игрок на выбирает другую миссию и ломает туториал
    public class WaitTutorialControlEvent : AbstractControlEvent
    {
    }

    /// <summary>
    /// Туториал начался
    /// </summary>
    /// <example>В туториале в IndustrialRegionScene случился MissionStartedControlEvent. На этот случай Fsm после завершения миссии выходит из состояния туториала, т.к. tutorial неактивен и выбрана миссия Freeride.</example>
    public class InTutorialControlEvent : AbstractControlEvent
    {
        /// <summary>
        /// The event that occurred while the tutorial was active, passed on wrapped.
        /// </summary>
        public readonly IControlEvent NestedControlEvent;

        public InTutorialControlEvent(IControlEvent nestedControlEvent)
        {
            NestedControlEvent = nestedControlEvent;
        }
    }

    #region Car and upgrades

    /// <summary>
    /// Represents an event which occurs when player clicks on the control settings button in the "Config"(Frag) dialog
    /// </summary>
    public class ControlSettingsButtonClickEvent : AbstractControlEvent
    {
    }


    public class SelectVehicleControlEvent : AbstractControlEvent
    {
        public readonly VehicleSaleInfo VehicleSaleInfo;

        public SelectVehicleControlEvent(VehicleSaleInfo vehicleSaleInfo)
        {
            VehicleSaleInfo = vehicleSaleInfo;
        }
    }

    /// <summary>
    /// Represents an event which occurs when player clicks on the vehicle component skin button
    /// </summary>
    public class SelectVehicleComponentControlEvent : AbstractControlEvent
    {
        public readonly VehicleComponent VehicleComponent;

        public SelectVehicleComponentControlEvent(VehicleComponent vehicleComponent)
        {
            VehicleComponent = vehicleComponent;
        }
    }

    /// <summary>
    /// Represents an event which occurs when player clicks on the skin color button.
    /// It does not mean that player purchases the skin color. It will be done in the View.
    /// </summary>
    public class SelectSkinColorControlEvent : AbstractControlEvent
    {
        public readonly VehicleUpgradeColor VehicleUpgradeColor;

        public SelectSkinColorControlEvent(VehicleUpgradeColor vehicleUpgradeColor)
        {
            VehicleUpgradeColor = vehicleUpgradeColor;
        }
    }

    public class EnableVehicleUpgradeControlEvent : AbstractControlEvent
    {
        public readonly VehicleUpgrade VehicleUpgrade;

        public EnableVehicleUpgradeControlEvent(VehicleUpgrade vehicleUpgrade)
        {
            VehicleUpgrade = vehicleUpgrade;
        }
    }

    public class VehicleComponentsButtonClickEvent : AbstractControlEvent
    {
    }

    public class CustomizeButtonClickEvent : AbstractControlEvent
    {
    }

    /// <summary>
    /// Derives from ShowUpgradesButtonClickEvent, so handlers that match the base type also receive
    /// this event.
    /// </summary>
    public class UpgradeTypeButtonClickEvent : ShowUpgradesButtonClickEvent
    {
        public UpgradeTypeButtonClickEvent(UpgradeType upgradeType) : base(upgradeType)
        {
            
        }
    }

    #endregion Car and upgrades

    public class SelectRepairCardControlEvent : AbstractControlEvent
    {
        public readonly ItemQuantity RepairCard;

        public SelectRepairCardControlEvent(ItemQuantity repairCard)
        {
            RepairCard = repairCard;
        }
    }

    public class RewardedAdvertisementControlEvent : AbstractControlEvent
    {
        public readonly IAward Award;

        public RewardedAdvertisementControlEvent(IAward award)
        {
            this.Award = award;
        }
    }

    // Clicks on GameHudMissionTool UI controls
    public class SelectedMissionGameControlEvent : AbstractControlEvent
    {
    }
    public class SelectedMissionPauseControlEvent : AbstractControlEvent
    {
    }

    #region CarAndUpgrades

    // Clicks on Car button in VisualRegion Ui. 
    // Instead of separate click on Customize or Upgrade
    public class ShowUpgradesButtonClickEvent : AbstractControlEvent
    {
        /// <summary>
        /// Public mutable field, unlike the readonly fields of most events here.
        /// </summary>
        public UpgradeType UpgradeType;
        public ShowUpgradesButtonClickEvent(UpgradeType upgradeType)
        {
            UpgradeType = upgradeType;
        }
    }

    #endregion CarAndUpgrade

    /// <summary>
    /// Subclasses supply the destination and the rotation around Y. The vehicle is set once by the
    /// base constructor.
    /// </summary>
    public abstract class AbstractTeleportControlEvent : AbstractControlEvent
    {
        public abstract Vector3g Target { get; }
        public abstract float YAngle { get; }

        protected AbstractTeleportControlEvent(VehicleSaleInfo vehicle)
        {
            Vehicle = vehicle;
        }

        public VehicleSaleInfo Vehicle { get; protected set; }
    }

    public class TeleportToPositionControlEvent : AbstractTeleportControlEvent
    {
        private Vector3g _target;
        private float _angle;

        /// <summary>
        /// Target and angle are stored as given.
        /// </summary>
        public TeleportToPositionControlEvent(VehicleSaleInfo vehicle, Vector3g target, float angle) : base(vehicle)
        {
            _angle = angle;
            _target = target;
        }

        public override Vector3g Target
        {
            get { return _target; }
        }

        public override float YAngle
        {
            get { return _angle; }
        }
    }

    public class TeleportToMissionControlEvent : AbstractTeleportControlEvent
    {
        private Vector3g _target;
        private float _yAngle;

        /// <summary>
        /// Only campaign and freeride missions are accepted. Any other mission, including null,
        /// throws InvalidOperationException.
        /// </summary>
        public TeleportToMissionControlEvent(VehicleSaleInfo vehicle, IMission mission) : base(vehicle)
        {
            if (mission is ICampaignMission)
            {
                // Campaign missions supply the start position and rotation directly. Freeride
                // missions supply them through StartPlace.
                _target = ((ICampaignMission)mission).StartPosition;
                _yAngle = ((ICampaignMission)mission).StartRotation;
            }
            else if (mission is IFreerideMission)
            {
                _target = ((IFreerideMission)mission).StartPlace.Position;
                _yAngle = ((IFreerideMission)mission).StartPlace.Angle;
            }
            else
            {
                throw new System.InvalidOperationException("Check TODO label");
            }
        }

        public override Vector3g Target
        {
            get { return _target; }
        }

        public override float YAngle
        {
            get { return _yAngle; }
        }
    }

    // Is used to start timer for the out of area indicator.
    public class EnableRestartMissionControlEvent : AbstractControlEvent
    {
    }
}
