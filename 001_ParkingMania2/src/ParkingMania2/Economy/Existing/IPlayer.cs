/*
 * Exposes a player's inventory, campaign, city, garage, store and suitcases, along with the last
 * save time, the elapsed time since that save, level queries and change events. The experience,
 * money, crystal and star events each carry two long values, while LevelChanged carries one.
 */
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Store;
using ParkingMania2.MissionLogic.Campaign;
using System;
using System.Collections.Generic;

namespace ParkingMania2.Economy.Existing {

    public interface IPlayer {
        ItemStorage<ItemQuantity> Inventory { get; }

        Campaign Campaign { get; }

        City City { get; }

        Garage Garage { get; }

        GameStore GameStore { get; }

        /// <summary>
        /// Nullable, so a player can have no recorded save time.
        /// </summary>
        DateTime? LastSaveTime { get; set; }

        float ElapsedTimeFromLastSave { get; }

        List<Suitcase> Suitcases { get; }


        event Action<long, long> AfterExperienceChanged;
        event Action<long, long> AfterMoneyChanged;
        event Action<long, long> AfterCrystalChanged;
        event Action<long> LevelChanged;
        event Action<long, long> AfterStarChanged;

        event EventHandler<EventArgs> Changed;

        event Action<Suitcase> SuitcaseAdded;

        event Action<Suitcase> SuitcaseRemoved;

        event Action<IAward> AwardAdded;

        event Action<IAward> AwardRemoved;

        /// <summary>
        /// The level is unsigned here, while LevelChanged passes a long.
        /// </summary>
        uint GetLevel();
        float GetLevelProgress();
    }

}
