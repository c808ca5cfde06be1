/*
 * Operator with priority 0 that joins expressions into an ExpessionList, extending the left side
 * in place when the left side is already a list.
 */
using System.Collections.Generic;

using ParkingMania2.Economy;

namespace ParkingMania2.Algorithms.Strings
{
    public class ConcatinationOperator : IBinaryOperator<ExpessionList, IExpression>, IOperator
    {
        public ConcatinationOperator( )
        {
        }

        public int Priority
        {
            get { return 0; }
        }

        public ExpessionList Apply(IExpression first, IExpression second)
        {
            ExpessionList firstCasted = first as ExpessionList;
            if( firstCasted != null)
                return firstCasted.AddExpression( second );

            List<IExpression> list = new List<IExpression>( );
            list.Add( first );
            list.Add( second );

            return new ExpessionList( list );
        }
    }
}
