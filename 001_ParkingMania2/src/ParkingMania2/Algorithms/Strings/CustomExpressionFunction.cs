using System;

namespace ParkingMania2.Algorithms.Strings
{
    /// <summary>
    /// Function that receives its arguments unevaluated, so it decides itself how many it reads
    /// and when.
    /// </summary>
    public class CustomExpressionFunction<TResult> : IFunction<TResult>
    {
        private Func<IExpression[], TResult> _function;

        public CustomExpressionFunction(Func<IExpression[], TResult> function)
        {
            _function = function;
        }

        public int Priority
        {
            // Above every binary operator (8), so a function binds to the bracket right after it.
            get { return 10; }
        }

        public TResult Apply(ExpessionList args)
        {
            return _function(args.Evaluate());
        }
    }
}
