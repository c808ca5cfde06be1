/*
 * Cards store group widget layouts; None is 0 and so is the default value.
 */
namespace ParkingMania2.UGUI.Widgets
{
    public enum CardsStoreGroupWidgetState
    {
        None,
        WeekendOffer,
        Small,
        Big
    }
}
