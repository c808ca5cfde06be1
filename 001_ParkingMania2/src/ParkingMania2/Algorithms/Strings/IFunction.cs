namespace ParkingMania2.Algorithms.Strings
{
    /// <summary>
    /// Function operator taking an argument list; it also implements the non-generic IFunction.
    /// </summary>
    public interface IFunction<out TResult> : IFunction, IOperator
    {
        TResult Apply(ExpessionList args);
    }

    /// <summary>
    /// Untyped base of every function operator.
    /// </summary>
    public interface IFunction : IOperator
    {
    }
}
