using System.Collections.Generic;

namespace ParkingMania2.Algorithms.Strings
{
    /// <summary>
    /// Applies a function operator to its argument list each time it is evaluated.
    /// </summary>
    public class FunctionExpression<TResult> : AbstractExpession<TResult>
    {
        private IFunction<TResult> _function;
        private ExpessionList _arguments;

        public FunctionExpression(IFunction<TResult> function, ExpessionList arguments)
        {
            _function = function;
            _arguments = arguments;
        }

        public override TResult Evaluate()
        {
            return _function.Apply(_arguments);
        }

        public override IEnumerable<IExpression> GetChildren()
        {
            return _arguments.GetChildren();
        }
    }
}
