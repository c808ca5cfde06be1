/*
 * Names gameObject and transform in lowercase, so any Unity Component that implements this
 * interface satisfies both members with its built-in properties.
 */
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    public interface IBaseWidget
    {
        GameObject gameObject { get; }

        Transform transform { get; }
    }
}
