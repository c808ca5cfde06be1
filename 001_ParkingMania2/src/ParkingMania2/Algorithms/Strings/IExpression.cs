/*
 * Expression tree nodes can be evaluated untyped or as a requested type, searched with a
 * predicate, and asked for their children; the generic form adds a typed Evaluate.
 */
using System.Collections.Generic;

namespace ParkingMania2.Algorithms.Strings
{
    public interface IExpression
    {
        object Evaluate();
        U Evaluate<U>();
        IExpression FindExpression(System.Func<IExpression, bool> condition);
        IEnumerable<IExpression> GetChildren();
    }

    public interface IExpression<T> : IExpression
    {
        T Evaluate();
    }
}
