/*
 * A transition whose active flag can be set.
 */
namespace ParkingMania2.Economy.Core.Fsm {

    public interface IControlTransition : ITransition {
        bool IsActive { get; set; }
    }
}
