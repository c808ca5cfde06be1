/*
 * A state that receives control events directly and returns nothing.
 */
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    public interface IProcessEventState : IState
    {
        void ProcessEvent(IControlEvent controlEvent);
    }
}
