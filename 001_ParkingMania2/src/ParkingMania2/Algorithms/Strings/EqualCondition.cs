/*
 * Defines the token enums for string expressions: bracket direction, comparison, arithmetic and
 * boolean operators. None has explicit values, so declared order sets each number.
 */
namespace ParkingMania2.Algorithms.Strings
{
    public enum BracketType
    {
        Open,
        Close 
    }

    public enum CompareOperation
    {
        GREATER,
        GREATER_OR_EQUAL,
        LOWER,
        LOWER_OR_EQUAL,
        EQUAL,
        NOT_EQUAL
    }

    public enum ArithmeticOperation
    {
        ADD,
        SUBTRACT,
        MULTIPLY,
        DIVIDE,
        MOD
    }

    public enum BooleanOperation
    {
        AND,
        OR,
        XOR
    }
}
