/*
 * Control features as bit flags that combine, for example AttachTrailer | PitchUpDown = 5.
 */
using System;

namespace ParkingMania2.Settings
{
    [Flags]
    public enum EnumControlFeature
    {
        None = 0,
        AttachTrailer = 1,
        DetachTrailer = 2,
        PitchUpDown = 4
    }
}
