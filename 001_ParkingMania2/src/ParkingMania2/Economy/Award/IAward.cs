/*
 * An award is an entity that applies itself, announces this through AwardApplied, and carries its
 * source type and an extra flag.
 */
using System;

namespace ParkingMania2.Economy.Award {

    public interface IAward : IEntity {
        event Action<IAward> AwardApplied;

        AwardType AwardType { get; set; }

        void ApplyAward();

        bool IsExtra { get; set; }

        void Clear();
    }

}
