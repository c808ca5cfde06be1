namespace ParkingMania2.Algorithms.Loading
{
    /// <summary>
    /// Work of the map loader's queue: each queued object is either loaded (activated) or
    /// unloaded (deactivated).
    /// </summary>
    public class LoadingQueue
    {
        public enum LoadAction
        {
            Load,
            Unload
        }
    }
}
