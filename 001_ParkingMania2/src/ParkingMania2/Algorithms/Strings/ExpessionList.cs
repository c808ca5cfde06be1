/*
 * Expression that wraps a mutable list of expressions. Evaluating it takes a snapshot of the list
 * as an array, and the same list serves as the children searched by FindExpression.
 */
using System.Collections.Generic;
using System.Linq;

namespace ParkingMania2.Algorithms.Strings
{
    public class ExpessionList : AbstractExpession<IExpression[]>
	{
        private List<IExpression> _expressions;

        public ExpessionList( ) : this( new List<IExpression>( ) ) { }

        public ExpessionList( List<IExpression> expressions )
        {
            // The given list reference is stored, not copied, so later changes the caller makes to
            // that list show through here.
            _expressions = expressions;
        }

        public ExpessionList AddExpression( IExpression expression )
        {
            _expressions.Add( expression );
            return this;
        }

        public override IExpression[] Evaluate()
        {
            // A new array is made on each call, so a later AddExpression does not alter an array
            // already returned.
            return _expressions.ToArray( );
        }

        public static ExpessionList ToExpessionList( IExpression expression )
        {
            // An existing list is returned as is; any other expression is wrapped in a one-element
            // list.
            if( expression is ExpessionList )
                return (ExpessionList) expression;
            
            List<IExpression> list = new List<IExpression>( );
            list.Add( expression );

            return new ExpessionList( list );
        }

        public override IEnumerable<IExpression> GetChildren()
        {
            return _expressions;
        }
    }
}
