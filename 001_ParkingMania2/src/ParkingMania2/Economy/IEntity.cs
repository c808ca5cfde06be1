/*
 * An entity with an id that registers into an entity container. It has an initialize and
 * uninitialize pair, both returning bool, and events for registration.
 */
using System;

namespace ParkingMania2.Economy {

    public interface IEntity {

        string Id { get; set; }
        void SetId(string id);

        void Register(IEntityContainer container);
        void Unregister(IEntityContainer container);

        bool Initialize();
        bool Uninitialize();

        bool IsInitialized { get; }

        event Action<IEntity> Registered;
        event Action<IEntity> Unregistered;
    }

}
