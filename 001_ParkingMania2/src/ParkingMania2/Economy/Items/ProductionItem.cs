/*
 * Caps an item quantity and raises it by one unit every _productionTimePerCount seconds of
 * UpdateTime until it is full. TimeToProduceChanged reports the seconds left until the next unit
 * after each update.
 */
using System;
using FullSerializer;

namespace ParkingMania2.Economy.Items
{
    /// <summary>
    /// Capped item that produces one unit every _productionTimePerCount seconds while not full.
    /// </summary>
    [fsObject]
    public class ProductionItem : ItemLimitedQuantity, ITimeDependent
    {
        public float _productionPerHour;
        public float _currentProduceTime;
        public float _productionTimePerCount;

        public ProductionItem()
        {
        }

        public event Action<float> TimeToProduceChanged;

        /// <summary>
        /// Seconds until the next unit.
        /// </summary>
        public float TimeToProduce
        {
            get { return Math.Max(0f, _productionTimePerCount - _currentProduceTime); }
        }

        public void UpdateTime(float deltaTime)
        {
            // A full item, or a production time of zero or less, neither accumulates time nor
            // raises TimeToProduceChanged.
            if (IsFull || _productionTimePerCount <= 0f)
                return;

            _currentProduceTime += deltaTime;
            // Several units can be produced in one large step. With 10 s per unit, 8 s already
            // accumulated and a step of 25 s, the total is 33: three units are added and 3 s
            // remain, so TimeToProduce is 7.
            while (_currentProduceTime >= _productionTimePerCount && !IsFull)
            {
                _currentProduceTime -= _productionTimePerCount;
                Add(1);
            }
            // Time is not carried over while full, so production starts again from zero once a
            // unit is taken out.
            if (IsFull)
                _currentProduceTime = 0f;

            if (TimeToProduceChanged != null)
                TimeToProduceChanged(TimeToProduce);
        }
    }
}
