/*
 * A shown flag paired with an event that carries a bool.
 */
using System;
namespace ParkingMania2.Economy.Core.Abstract
{
    public interface IShowable
    {
        event Action<bool> IsShowedChanged;
        bool IsShowed { get; set; }
    }
}
