/*
 * Marks an expression that exposes a string name.
 */
namespace ParkingMania2.Algorithms.Strings
{
    public interface IExpressionWithName
    {
        string Name { get; }
    }
}
