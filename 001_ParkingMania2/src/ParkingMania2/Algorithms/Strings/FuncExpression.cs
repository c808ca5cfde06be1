/*
 * Expression whose value comes from a delegate run on every Evaluate, yet it is flagged as
 * constant for operand ordering.
 */
using System;

namespace ParkingMania2.Algorithms.Strings
{
	public class FuncExpression<T> : AbstractExpession<T>, IConstantExpression
	{
        private Func<T> _func;

        public FuncExpression( Func<T> func )
        {
            _func = func;
        }

        public override T Evaluate()
        {
            return _func( );
        }
    }
}
