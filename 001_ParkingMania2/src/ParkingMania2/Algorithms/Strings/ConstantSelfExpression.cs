/*
 * Self expression holding a fixed comparable value; because it is an IConstantExpression,
 * CompareCommandData moves it to the second operand.
 */
using ParkingMania2.Economy;
using System;

namespace ParkingMania2.Algorithms.Strings
{
    public class ConstantSelfExpression<T> : SelfExpression<T>, IConstantExpression where T : IComparable<T>
    {
        private T _value;

        public ConstantSelfExpression(T value)
        {
            _value = value;
        }

        public override T Value
        {
            get { return _value; }
        }
    }
}
