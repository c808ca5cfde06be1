/*
 * Builds localization keys for dialog elements as strings wrapped in '&' delimiters. Most methods
 * put an enum value, a tutorial index or an element key into a fixed path, so the key depends on
 * the enum member's name as returned by ToString. Methods that take ICommandData pass a base path
 * without delimiters to HelperKeyBuilder.BuildCommandDataKey, which builds the final key. The
 * vehicle-upgrade warning is the exception: it returns text produced by
 * TextParameters.LocalizeString rather than a key. All members are static and keep no state, so
 * calls can come in any order.
 */
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Items;
using ParkingMania2.MissionLogic.Campaign.Commands;
using System.Collections.Generic;
using ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Cards;

namespace ParkingMania2.LocalizationSystem
{
    /// <summary>
    /// Содержит методы формирования строковых ключей для элементов диалоговых окон,
    /// которые не инкапсулированы опах-файлах диалоговых окон
    /// 
    /// EN Assets/Content/EditorResources/LocalizationText/Dialogs/
    /// </summary>
    public static class DialogsKeyBuilder
    {
        /// <summary>
        /// Picks one of two fixed garage-warning keys: true gives the link-device button key and
        /// false gives the load-player-save button key.
        /// </summary>
        public static string BuildOnlyInGarageKey(bool link)
        {
            return link ? "&windows.settings.link_device_button.garage_warning&" :
                "&windows.settings.load_player_save_button.garage_warning&";
        }

        public static string BuildWarningDialogTitleKey(WarningDialogViewState state)
        {
            // The enum member's name becomes part of the key, so a state named X yields
            // "&prefabs.dialogs.warningDialog.title_X&". Renaming an enum member changes the key
            // that has to exist in the localization files.
            return $"&prefabs.dialogs.warningDialog.title_{state}&";
        }

        public static string BuildWarningDialogDescriptionKey(WarningDialogViewState state)
        {
            return $"&prefabs.dialogs.warningDialog.description_{state}&";
        }

        public static string BuildUseRepairDialogDescriptionKey(ItemType itemType)
        {
            return $"&prefabs.dialogs.useRepairDialog.description_{itemType}&";
        }

        public static string BuildMissionCompleteTitleKey(MissionCompletesDialogViewState state)
        {
            // This path uses the segment "dialog", not "dialogs" as in the other keys, so
            // localization entries must match it exactly.
            return $"&prefabs.dialog.missionCompleteDialog.title_{state}&";
        }

        public static string BuildConfirmApplySuitcaseAwardDialogDescriptionKey(AwardType awardType)
        {
            return $"&prefabs.dialogs.сonfirmApplySuitcaseAwardDialogView.description_{awardType}&";
        }

        public static string BuildConfirmWatchAdItemsAwardDialogDescriptionKey(AwardType awardType)
        {
            return $"&prefabs.dialogs.сonfirmWatchAdItemsAwardDialogView.description_{awardType}&";
        }

        public static string BuildMessageTutorialDialogTextKey(TutorialType tutorialType, int index)
        {
            // With tutorial type T and index 2 this gives
            // "&prefabs.dialogs.messageTutorialDialogView.T_2&". The index is written as given,
            // with no range check.
            return $"&prefabs.dialogs.messageTutorialDialogView.{tutorialType}_{index}&";
        }

        public static string BuildFadeTutorialDialogTextKey(TutorialType tutorialType, string elementKey)
        {
            // The element key is inserted verbatim. C# interpolation writes a null string as
            // empty, so a null element key produces a key ending in "T_&".
            return $"&prefabs.dialogs.fadeTutorialDialogView.{tutorialType}_{elementKey}&";
        }

        public static string BuildChangeVehicleUpgradeWarningUseRandomKey(UpgradeType upgradeType)
        {
            // Passes the template key and a #TEXT1# parameter to TextParameters.LocalizeString and
            // returns its result, not a bare key. The parameter value is the upgrade-type key
            // built by GarageKeyBuilder.
            return TextParameters.LocalizeString(
                "&prefabs.garage.vehicleUpgradeView.enable_button_RandomIsUsed&",
                new Dictionary<string, object>
                    {
                        {"#TEXT1#", GarageKeyBuilder.BuildVehicleUpgradeTypeKey(upgradeType)},
                    });
        }

        public static string BuildConfirmUpgradeButtonKey(ICommandData commandData)
        {
            // The base paths in this group carry no '&' delimiters. BuildCommandDataKey combines
            // the path with the command data to form the final key.
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.dialogs.confirmUpgradeDialog.confirm_button", commandData);
        }

        public static string BuildConfirmRepairWatchAdButtonKey(ICommandData commandData)
        {
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.dialogs.confirmRepairDialog.show_video_ads", commandData);
        }

        public static string BuildSpeedUpRepairWatchAdButtonKey(ICommandData commandData)
        {
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.dialogs.speedUpRepairCardView.advertisement_button", commandData);
        }

        public static string BuildConfirmCategoryUpgradeButtonKey(ICommandData commandData)
        {
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.dialogs.confirmCategoryUpgradeDialog.confirm_button", commandData);
        }

        /// <summary>
        /// Builds its key the same way as the other command-data methods, even though its name
        /// lacks the Build prefix.
        /// </summary>
        public static string ConfirmCategoryUpgradeDescriptionKey(ICommandData commandData)
        {
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.dialogs.confirmCategoryUpgradeDialog.description", commandData);
        }

        public static string BuildOfferBuyCardsDescriptionKey(CardType cardType)
        {
            return $"&prefabs.dialogs.offerBuyCardsDialog.description_{cardType}&";
        }
        public static string BuildVehicleSaleInfoOfferConvertCrystalsTitleTextKey(ICommandData commandData)
        {
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.dialogs.vehicleSaleInfoConvertCrystalsDialog.title", commandData);
        }

        public static string BuildVehicleUpgradeCategoryConvertCrystalsTitleKey(ICommandData commandData)
        {
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.dialogs.vehicleUpgradeCategoryConvertCrystalsDialog.title", commandData);
        }

        public static string BuildCardPurchaseConvertCrystalsTitleKey(ICommandData commandData)
        {
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.dialogs.cardPurchaseConvertCrystalsDialog.title", commandData);
        }
    }
}
