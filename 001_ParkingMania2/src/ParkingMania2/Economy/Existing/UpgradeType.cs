/*
 * Slots for visual vehicle upgrades.
 */
namespace ParkingMania2.Economy.Existing
{
    public enum UpgradeType
    {
        None,
        Skin,
        Wheels,
        FrontBumper,
        RearBumper,
        /// <summary>
        /// Set to 6, so no member has the value 5, and the members after it run from 7 to 15.
        /// </summary>
        Headlights = 6,
        Spoilers,
        Fenders,
        HoodVents,
        AirIntake,
        RoofRack,
        BedCapsAndRails,
        SpareWheel,
        Footboards,
        Rooflights
    }
}
