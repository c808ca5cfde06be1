/*
 * Transition that accepts every skin colour choice and writes it onto the skin that owns that
 * colour.
 */
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Paints the skin in the chosen colour, which ends its random colours.
    /// </summary>
    public class SelectSkinColorTransition : AbstractTypedTransition<SelectSkinColorControlEvent>
    {
        public SelectSkinColorTransition(IState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(SelectSkinColorControlEvent controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(SelectSkinColorControlEvent controlEvent)
        {
            // The skin is reached through the chosen colour, so the event needs no separate skin
            // reference. Clearing IsUseRandom before storing the colour stops the skin from using
            // random colours.
            VehicleSkin skin = controlEvent.VehicleUpgradeColor.VehicleSkin;
            skin.IsUseRandom = false;
            skin.SelectedColor = controlEvent.VehicleUpgradeColor;
        }
    }
}
