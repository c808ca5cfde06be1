/*
 * Expression that converts a source expression's value to another type with Convert.ChangeType,
 * and exposes the source as its only child.
 */
using System;
using System.Collections.Generic;

namespace ParkingMania2.Algorithms.Strings
{
    public class CastExpression<SourceType, TargetType> : AbstractExpession<TargetType>
	{
        private IExpression<SourceType> _source;

        public CastExpression( IExpression<SourceType> source )
        {
            _source = source;
        }

        public override TargetType Evaluate()
        {
            // The source value must be convertible; for example, a long 5 becomes 5f, while an
            // incompatible value throws.
            return (TargetType) Convert.ChangeType( _source.Evaluate( ), typeof( TargetType ) );
        }

        public override IEnumerable<IExpression> GetChildren()
        {
            List<IExpression> list = new List<IExpression>( );
            list.Add( _source );

            return list;
        }
    }
}
