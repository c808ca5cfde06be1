using UnityEngine.Purchasing;

namespace ParkingMania2.Engine
{
    /// <summary>
    /// The Apple extensions the test purchasing module binds; the test store needs none of them.
    /// </summary>
    public class TestAppleExtensions : IAppleExtensions
    {
    }
}
