/*
 * The time remaining until expiry, as a float, with an event for when it changes.
 */
using System;

namespace ParkingMania2.Economy
{

    public interface IExpiring
    {
        float ExpireRemainTime { get; }

        event EventHandler<EventArgs> ExpireRemainTimeChanged;
    }

}
