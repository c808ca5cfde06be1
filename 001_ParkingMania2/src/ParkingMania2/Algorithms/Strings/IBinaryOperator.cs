/*
 * A two-argument operator; the variance lets one taking a broader argument type stand in where a
 * narrower one is expected.
 */
namespace ParkingMania2.Algorithms.Strings
{
    public interface IBinaryOperator<out TResult, in TArgument> : IOperator
    {
        TResult Apply(TArgument first, TArgument second);
    }
}
