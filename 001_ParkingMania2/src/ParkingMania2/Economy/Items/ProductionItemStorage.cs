using System.Linq;
using FullSerializer;

namespace ParkingMania2.Economy.Items
{
    /// <summary>
    /// Storage of produced items; time passed on to each item.
    /// </summary>
    [fsObject]
    public class ProductionItemStorage : LimitedItemStorage<ProductionItem>, ITimeDependent
    {
        public void UpdateTime(float deltaTime)
        {
            foreach (var item in Items.Values.ToList())
            {
                item.UpdateTime(deltaTime);
            }
        }
    }
}
