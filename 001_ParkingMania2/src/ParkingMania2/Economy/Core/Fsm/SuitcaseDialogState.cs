/*
 * Suitcase opening dialog. CreateView chooses the view interface from the suitcase's kind, so one
 * dialog type covers several presentations. Shuffle and WheelOfFortune suitcases get their own
 * views, and every other kind uses the store view.
 */
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Suitcases;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Opening a suitcase; the dialog follows how the suitcase is presented.
    /// </summary>
    public class SuitcaseDialogState : DialogState
    {
        public SuitcaseDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.Suitcase, canProcessReturn, nestedFsm)
        {
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            // The model must be a Suitcase; any other entity throws InvalidCastException here.
            switch (((Suitcase)model).SuitcaseKind)
            {
                case SuitcaseKind.Shuffle:
                    return ViewFactory.GetOrCreateView<IEntity, IShuffleSuitcaseDialogView>(model);
                case SuitcaseKind.WheelOfFortune:
                    return ViewFactory.GetOrCreateView<IEntity, IRouletteSuitcaseDialogView>(model);
                // Any kind not listed above, including kinds added later, falls back to the store
                // suitcase view.
                default:
                    return ViewFactory.GetOrCreateView<IEntity, IStoreSuitcaseDialogView>(model);
            }
        }
    }
}
