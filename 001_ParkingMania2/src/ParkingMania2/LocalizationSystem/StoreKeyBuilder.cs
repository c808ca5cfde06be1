/*
 * Builds store localization keys. Titles interpolate a purchase id or a widget state name into an
 * ampersand-wrapped path, while button keys go through HelperKeyBuilder with the command data.
 */
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.UGUI.Widgets;

namespace ParkingMania2.LocalizationSystem
{
    /// <summary>
    /// Keys for store texts: purchase titles, group titles and the warnings of refused purchases.
    /// </summary>
    public static class StoreKeyBuilder
    {
        public static string BuildGamePurchaseTitleKey(string gamePurchaseId)
        {
            return $"&store.purchases.{gamePurchaseId}.title&";
        }

        public static string BuildGamePurchaseButtonKey(ICommandData commandData)
        {
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.store.purchase_button", commandData);
        }

        public static string BuildTopPanelWatchAdButtonKey(ICommandData commandData)
        {
            return HelperKeyBuilder.BuildCommandDataKey("prefabs.topPanel.watch_ad_button", commandData);
        }

        public static string BuildCardsStoreGroupWidgetTitleKey(CardsStoreGroupWidgetState state)
        {
            // The state's enum name follows "title_", so each CardsStoreGroupWidgetState member
            // needs its own localized entry.
            return $"&prefabs.store.cardsStoreGroup.title_{state}&";
        }
    }
}
