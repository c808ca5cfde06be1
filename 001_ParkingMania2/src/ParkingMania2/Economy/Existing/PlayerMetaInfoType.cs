/*
 * Where player meta info comes from: none, local or cloud.
 */
namespace ParkingMania2.Economy.Existing
{

    public enum PlayerMetaInfoType
    {
        None,
        Local,
        Cloud
    }

}
