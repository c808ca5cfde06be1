/*
 * Adds typed access to a card's ordered upgrade levels: the whole list plus the previous, current,
 * next and last entries.
 */
using System.Collections.Generic;
using System.Diagnostics.Contracts;

namespace ParkingMania2.Economy.Cards
{
    public interface ICardUpgradable<T> : ICardUpgradable
        where T : IUpgradeLevel
    {

        List<T>  Levels { get; }

        T PreviousLevel { get; }

        T CurrentLevel { get; }

        T NextLevel { get; }

        T LastLevel { get; }

    }
}
