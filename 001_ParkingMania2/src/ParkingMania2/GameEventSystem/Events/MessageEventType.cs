/*
 * Bit flags that combine, so Accept | Cancel is 0x5; None is 0.
 */
using System;

namespace ParkingMania2.GameEventSystem.Events
{
    [Flags]
    public enum MessageEventType
    {
        None = 0x0,

        Accept = 0x1,

        Reject = 0x2,

        Cancel = 0x4
    }
}
