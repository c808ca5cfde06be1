/*
 * Tracks collected cards against level requirements. AddCards grows the collection, Upgrade raises
 * the level, and events report changes to the level, the potential level and the collected count.
 */
using System;

namespace ParkingMania2.Economy.Cards
{
    public interface ICardUpgradable
    {

        int CurrentLevelIndex { get; }

        int MaxLevel { get; }

        /// <summary>
        /// Unlike the current level, the potential level can be set from outside.
        /// </summary>
        int PotentialLevelIndex { get; set; }

        int CardsCollected { get; }

        int CardsRemain { get; }

        int RemainToNextLevel { get; }

        int RequiredToNextLevel { get; }

        int CollectedToNextLevel { get; }

        int CollectedAfterLastLevel { get; }

        bool CanUpgrade { get; }

        event Action<int> LevelChanged;

        event Action<int, int> PotentialLevelChanged;

        event Action<int> CardsCollectedChanged;

        void AddCards(int count);

        void Upgrade();

        int GetFirstRequiredCardToNextLevelZeroFree();

    }
}
