/*
 * Defines a family of control events that each name one dialog. Every class derives from
 * ShowDialogControlEvent, and its single constructor passes a fixed DialogType value plus a typed
 * model to the base constructor. The classes add no fields or logic of their own. The concrete
 * event type therefore fixes both the dialog requested and the compile-time type of model a caller
 * must supply. Several events share a model type, such as Player, IFreerideMission or IEntity, and
 * differ only in the DialogType they pass. Each DialogType used here appears in exactly one class.
 */
namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.Award;
    using ParkingMania2.Economy.Existing;
    using ParkingMania2.Economy.Items;
    using ParkingMania2.Economy.MVPFramework.View;
    using ParkingMania2.Economy.Missions;
    using ParkingMania2.Economy.Store;
    using ParkingMania2.Economy.Visualization.Presenters.Dialogs;


    /// <summary>
    /// Pairs ConfirmApplyAward with an IAward. ShowConfirmWatchAdControlEvent below takes the same
    /// model type with ConfirmWatchAd, so the award alone does not determine the dialog.
    /// </summary>
    public class ShowConfirmApplyAwardDialogControlEvent : ShowDialogControlEvent
    {
        public ShowConfirmApplyAwardDialogControlEvent(IAward model) : base(DialogType.ConfirmApplyAward, model)
        {
        }
    }


    public class ShowVehicleComponentMenuTooltipDialogControlEvent : ShowDialogControlEvent
    {
        public ShowVehicleComponentMenuTooltipDialogControlEvent(VehicleComponent model) : base(DialogType.VehicleComponentMenuTooltip, model)
        {
        }
    }


    public class ShowMissionMenuTooltipDialogControlEvent : ShowDialogControlEvent
    {
        public ShowMissionMenuTooltipDialogControlEvent(IMission model) : base(DialogType.MissionMenuTooltip, model)
        {
        }
    }


    /// <summary>
    /// First of five events that take a Player. PlayerLevelUp, GameFinish, ConfirmResetProgress,
    /// ConfirmResetTutorial and InGamePause are told apart only by the DialogType passed to the
    /// base.
    /// </summary>
    public class ShowPlayerLevelUpDialogControlEvent : ShowDialogControlEvent
    {
        public ShowPlayerLevelUpDialogControlEvent(Player model) : base(DialogType.PlayerLevelUp, model)
        {
        }
    }


    public class ShowGameFinishDialogControlEvent : ShowDialogControlEvent
    {
        public ShowGameFinishDialogControlEvent(Player model) : base(DialogType.GameFinish, model)
        {
        }
    }


    public class ShowConfirmResetProgressDialogControlEvent : ShowDialogControlEvent
    {
        public ShowConfirmResetProgressDialogControlEvent(Player model) : base(DialogType.ConfirmResetProgress, model)
        {
        }
    }


    public class ShowConfirmResetTutorialDialogControlEvent : ShowDialogControlEvent
    {
        public ShowConfirmResetTutorialDialogControlEvent(Player model) : base(DialogType.ConfirmResetTutorial, model)
        {
        }
    }


    /// <summary>
    /// Carries a PlayerMetaInfoEntity rather than the Player, with the ConfirmApplySave dialog
    /// type.
    /// </summary>
    public class ShowConfirmApplySaveDialogControlEvent : ShowDialogControlEvent
    {
        public ShowConfirmApplySaveDialogControlEvent(PlayerMetaInfoEntity model) : base(DialogType.ConfirmApplySave, model)
        {
        }
    }


    public class ShowConfirmCategoryUpgradeDialogControlEvent : ShowDialogControlEvent
    {
        public ShowConfirmCategoryUpgradeDialogControlEvent(VehicleComponent model) : base(DialogType.ConfirmCategoryUpgrade, model)
        {
        }
    }


    /// <summary>
    /// First of four events over an IFreerideMission, covering game quit, game restart, mission
    /// restart and next mission. The same mission object can back any of them.
    /// </summary>
    public class ShowConfirmGameQuitDialogControlEvent : ShowDialogControlEvent
    {
        public ShowConfirmGameQuitDialogControlEvent(IFreerideMission model) : base(DialogType.ConfirmGameQuit, model)
        {
        }
    }


    public class ShowConfirmGameRestartDialogControlEvent : ShowDialogControlEvent
    {
        public ShowConfirmGameRestartDialogControlEvent(IFreerideMission model) : base(DialogType.ConfirmGameRestart, model)
        {
        }
    }


    public class ShowConfirmMissionRestartDialogControlEvent : ShowDialogControlEvent
    {
        public ShowConfirmMissionRestartDialogControlEvent(IFreerideMission model) : base(DialogType.ConfirmMissionRestart, model)
        {
        }
    }


    public class ShowConfirmMissionNextDialogControlEvent : ShowDialogControlEvent
    {
        public ShowConfirmMissionNextDialogControlEvent(IFreerideMission model) : base(DialogType.ConfirmMissionNext, model)
        {
        }
    }


    /// <summary>
    /// Uses an ItemQuantity as the model for the UseRepair dialog.
    /// </summary>
    public class ShowUseRepairDialogControlEvent : ShowDialogControlEvent
    {
        public ShowUseRepairDialogControlEvent(ItemQuantity model) : base(DialogType.UseRepair, model)
        {
        }
    }


    /// <summary>
    /// First of four offer events typed on the general IEntity, so any entity may be passed. Their
    /// dialog types are OfferBuyCrystals, OfferBuyMoney, ConvertCrystals and OfferBuyCards.
    /// </summary>
    public class ShowOfferBuyCrystalsDialogControlEvent : ShowDialogControlEvent
    {
        public ShowOfferBuyCrystalsDialogControlEvent(IEntity model) : base(DialogType.OfferBuyCrystals, model)
        {
        }
    }

    
    public class ShowOfferBuyMoneyDialogControlEvent : ShowDialogControlEvent
    {
        public ShowOfferBuyMoneyDialogControlEvent(IEntity model) : base(DialogType.OfferBuyMoney, model)
        {
        }
    }


    /// <summary>
    /// Passes DialogType.ConvertCrystals, not an Offer-prefixed value as the sibling offer events
    /// do.
    /// </summary>
    public class ShowOfferConvertCrystalsDialogControlEvent : ShowDialogControlEvent
    {
        public ShowOfferConvertCrystalsDialogControlEvent(IEntity model) : base(DialogType.ConvertCrystals, model)
        {
        }
    }

    
    public class ShowOfferBuyCardsDialogControlEvent : ShowDialogControlEvent
    {
        public ShowOfferBuyCardsDialogControlEvent(IEntity model) : base(DialogType.OfferBuyCards, model)
        {
        }
    }


    public class ShowConfirmWatchAdControlEvent : ShowDialogControlEvent
    {
        public ShowConfirmWatchAdControlEvent(IAward model) : base(DialogType.ConfirmWatchAd, model)
        {
        }
    }
    
    
    public class ShowSuitcaseDialogControlEvent : ShowDialogControlEvent
    {
        public ShowSuitcaseDialogControlEvent(Suitcase model) : base(DialogType.Suitcase, model)
        {
        }
    }
    
    
    /// <summary>
    /// This and the next event take the concrete AbstractMission class rather than IMission, with
    /// ConfirmGoToGarageUpgrades and SpeedupMission respectively.
    /// </summary>
    public class ShowConfirmGoToGarageUpgradesMissionDialogControlEvent : ShowDialogControlEvent
    {
        public ShowConfirmGoToGarageUpgradesMissionDialogControlEvent(AbstractMission model) : base(DialogType.ConfirmGoToGarageUpgrades, model)
        {
        }
    }
    
    
    public class ShowSpeedupMissionDialogControlEvent : ShowDialogControlEvent
    {
        public ShowSpeedupMissionDialogControlEvent(AbstractMission model) : base(DialogType.SpeedupMission, model)
        {
        }
    }
    
    
    /// <summary>
    /// Uses the Garage as the model for the VehicleBroken dialog.
    /// </summary>
    public class ShowVehicleBrokenDialogControlEvent : ShowDialogControlEvent
    {
        public ShowVehicleBrokenDialogControlEvent(Garage model) : base(DialogType.VehicleBroken, model)
        {
        }
    }


    public class ShowInGamePauseDialogControlEvent : ShowDialogControlEvent
    {
        public ShowInGamePauseDialogControlEvent(Player model) : base(DialogType.InGamePause, model)
        {
        }
    }


    /// <summary>
    /// ConfirmPurchase takes a GamePurchase, while the next event's ConfirmVehiclePurchase takes a
    /// CardPurchase, so the two purchase confirmations need different model types.
    /// </summary>
    public class ShowConfirmPurchaseDialogControlEvent : ShowDialogControlEvent
    {
        public ShowConfirmPurchaseDialogControlEvent(GamePurchase model) : base(DialogType.ConfirmPurchase, model)
        {
        }
    }
    
    
    public class ShowConfirmVehiclePurchaseDialogControlEvent : ShowDialogControlEvent
    {
        public ShowConfirmVehiclePurchaseDialogControlEvent(CardPurchase model) : base(DialogType.ConfirmVehiclePurchase, model)
        {
        }
    }
    
    
    public class ShowDailyAwardDialogControlEvent : ShowDialogControlEvent
    {
        public ShowDailyAwardDialogControlEvent(ItemsAward model) : base(DialogType.DailyAward, model)
        {
        }
    }
    
    
    /// <summary>
    /// Takes an IMissionPack for the MissionPackComplete dialog.
    /// </summary>
    public class ShowMissionPackCompleteDialogControlEvent : ShowDialogControlEvent
    {
        public ShowMissionPackCompleteDialogControlEvent(IMissionPack model) : base(DialogType.MissionPackComplete, model)
        {
        }
    }


    /// <summary>
    /// Like ShowMissionMenuTooltipDialogControlEvent, this takes an IMission, but it passes
    /// ConfirmStartMission.
    /// </summary>
    public class ShowConfirmStartMissionDialogControlEvent : ShowDialogControlEvent
    {
        public ShowConfirmStartMissionDialogControlEvent(IMission model) : base(DialogType.ConfirmStartMission, model)
        {
        }
    }
}
