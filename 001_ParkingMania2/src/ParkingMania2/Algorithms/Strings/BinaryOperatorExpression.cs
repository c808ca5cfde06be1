using System.Collections.Generic;

namespace ParkingMania2.Algorithms.Strings
{
    /// <summary>
    /// Applies a binary operator to two sub-expressions; mission code inspects Operator and the
    /// operands to read requirements out of a parsed condition.
    /// </summary>
    public class BinaryOperatorExpression<TResult, TArgument> : AbstractExpession<TResult>
    {
        private IBinaryOperator<TResult, TArgument> _operator;
        private IExpression<TArgument> _leftExpression;
        private IExpression<TArgument> _rightExpression;

        public BinaryOperatorExpression(IBinaryOperator<TResult, TArgument> op, IExpression<TArgument> left, IExpression<TArgument> right)
        {
            _operator = op;
            _leftExpression = left;
            _rightExpression = right;
        }

        public IBinaryOperator<TResult, TArgument> Operator
        {
            get { return _operator; }
        }

        public IExpression<TArgument> LeftExpression
        {
            get { return _leftExpression; }
        }

        public IExpression<TArgument> RightExpression
        {
            get { return _rightExpression; }
        }

        /// <summary>
        /// Both operands are evaluated on every call, left first.
        /// </summary>
        public override TResult Evaluate()
        {
            return _operator.Apply(_leftExpression.Evaluate(), _rightExpression.Evaluate());
        }

        public override IEnumerable<IExpression> GetChildren()
        {
            return new IExpression[] { _leftExpression, _rightExpression };
        }
    }
}
