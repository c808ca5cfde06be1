/*
 * Base of every operator; its integer priority ranks operators against each other.
 */
namespace ParkingMania2.Algorithms.Strings
{
    public interface IOperator
    {
        int Priority { get; }
    }
}
