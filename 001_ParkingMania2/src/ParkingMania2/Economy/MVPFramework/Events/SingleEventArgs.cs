using System;

namespace ParkingMania2.Economy.MVPFramework.Events
{
    /// <summary>
    /// Event arguments that carry a single value.
    /// </summary>
    public class SingleEventArgs<T> : EventArgs
    {
        public SingleEventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
    }
}
