namespace ParkingMania2.Algorithms.Strings
{
    /// <summary>
    /// Marks expressions that hold no named game value, so CompareCommandData moves them to the
    /// second operand.
    /// </summary>
    public interface IConstantExpression : IExpression
    {
    }
}
