/*
 * An object that can be bought, with a purchased flag and a Purchased event.
 */
using System;

namespace ParkingMania2.MissionLogic.Campaign
{
    public interface IPurchasable
    {
        event EventHandler Purchased;

        bool IsPurchased { get; }

        void Purchase();
    }
}
