using FullSerializer;
using ParkingMania2.Geometry.Primitives;

namespace ParkingMania2.Economy.Items
{
    /// <summary>
    /// Where an item is placed in the world (e.g. a garbage barrel spot).
    /// </summary>
    [fsObject]
    public class ItemQuantityWorldObjectInfo
    {
        public string Id;
        public ItemType ItemType;
        public long Quantity;
        public Vector3g Position;
        public float YRotation;
    }
}
