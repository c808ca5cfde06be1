/*
 * A freeride mission is a changeable, expiring, showable entity with a type, a start parking place
 * and a destination parking place.
 */
using ParkingMania2.Economy.Core.Abstract;

namespace ParkingMania2.Economy.Missions {

    public interface IFreerideMission : IMission, IEntity, IChangable<System.EventArgs>, IExpiring, IShowable {

        FreerideMissionType FreerideMissionType { get; }

        ParkingPlace StartPlace { get; }

        ParkingPlace Destination { get; }
    }
}
