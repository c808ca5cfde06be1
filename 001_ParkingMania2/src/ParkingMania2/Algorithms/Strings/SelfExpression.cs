/*
 * Base class for named live values. Evaluating returns the expression itself rather than its
 * value, so comparison operators receive the object and reach the current Value through these
 * CompareTo overloads.
 */
using System;

namespace ParkingMania2.Algorithms.Strings
{
    public abstract class SelfExpression<T> : AbstractExpession<IExpression>, IComparable, IComparable<T>, IComparable<SelfExpression<T>> where T : IComparable<T>
    {
        public abstract T Value { get; }

        protected SelfExpression() { }

        public override IExpression Evaluate()
        {
            return this;
        }

        public int CompareTo(object obj)
        {
            // The same reference compares as equal; null and unrelated types make this compare as
            // greater (result 1).
            if (ReferenceEquals(obj, this))
                return 0;

            if (ReferenceEquals(obj, null))
                return 1;

            // A raw T, such as a boxed long 5, is compared against the current Value; another self
            // expression is compared by its own Value.
            if (obj is T)
                return CompareTo((T)obj);

            if (obj is SelfExpression<T>)
                return CompareTo((SelfExpression<T>)obj);

            return 1;
        }

        public int CompareTo(T other)
        {
            if (other == null)
                return 1;

            return Value.CompareTo(other);
        }

        public int CompareTo(SelfExpression<T> other)
        {
            // The other.Value == null test can only be true for a reference-type T; for a value
            // type such as long it is always false.
            if (other == null || other.Value == null)
                return 1;

            return Value.CompareTo(other.Value);
        }
    }
}
