namespace ParkingMania2.Algorithms.Strings
{
    /// <summary>
    /// Parenthesis token. The parser pushes '(' and unwinds to it on ')'; it is never applied as
    /// an operator.
    /// </summary>
    public class Bracket : IOperator
    {
        private BracketType _type;

        public Bracket(BracketType type)
        {
            _type = type;
        }

        public BracketType Type
        {
            get { return _type; }
        }

        public int Priority
        {
            // Below every operator, so no operator pops an open bracket off the stack.
            get { return int.MinValue; }
        }
    }
}
