namespace ParkingMania2.Algorithms.Strings
{
    /// <summary>
    /// Typed expression; this Evaluate hides the untyped IExpression.Evaluate, which stays
    /// reachable through the base interface.
    /// </summary>
    public interface IExpression<T> : IExpression
    {
        T Evaluate();
    }
}
