/*
 * Accepts every event of type T and does nothing while processing. When finishing, it asks the
 * UGUI load manager to start unloading unused assets, so the unload begins only after the state
 * change.
 */
using ParkingMania2.Events;
using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class UnloadUnusedAssetsTransition<T> : AbstractTypedTransition<T> where T : IControlEvent
    {
        public UnloadUnusedAssetsTransition(IState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(T controlEvent) { }

        public override void FinishTypedEvent(T controlEvent)
        {
            UGUIRoot.Instance.LoadManager.StartUnloadUnusedAssets();
        }
    }
}
