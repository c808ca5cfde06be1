/*
 * Base class for expression nodes. A subclass supplies the typed Evaluate, the untyped
 * IExpression.Evaluate boxes that result, and Evaluate<U> casts the boxed value back.
 * FindExpression searches the node tree through GetChildren, which is empty unless a subclass
 * overrides it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ParkingMania2.Algorithms.Strings
{
    public abstract class AbstractExpession<T> : IExpression<T>, IExpression
    {
        public U Evaluate<U>( )
        {
            // This is an unboxing cast, so U must match the runtime result type exactly; for
            // example, a long result read as int throws.
            return (U) (this as IExpression).Evaluate( );
        }

        public IExpression FindExpression( Func<IExpression, bool> condition )
        {
            // The node itself is tested before its children, and the first match found in child
            // order wins; null means nothing matched anywhere below.
            if( condition.Invoke( this ) )
                return this;

            foreach( IExpression child in GetChildren( ) )
            {
                IExpression findedChild = child.FindExpression( condition );
                if( findedChild != null )
                    return findedChild;
            }

            return null;
        }

        public virtual IEnumerable<IExpression> GetChildren( )
        {
            return Enumerable.Empty<IExpression>( );
        }

        object IExpression.Evaluate( )
        {
            return Evaluate( );
        }

        public abstract T Evaluate( );
    }
}
