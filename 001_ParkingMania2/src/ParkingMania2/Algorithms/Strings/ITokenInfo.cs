namespace ParkingMania2.Algorithms.Strings
{
    /// <summary>
    /// Value stored in the parser's token trie: an operator (OperatorTokenInfo) or an operand
    /// (ExpressionTokenInfo).
    /// </summary>
    public interface ITokenInfo
    {
    }
}
