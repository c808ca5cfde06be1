/*
 * Base for containers that load a modification date and data asynchronously. Subclasses set
 * ModifyDateLoaded and DataLoaded once the matching value has been fetched.
 */
namespace ParkingMania2.Economy.Core.Containers
{
    using System;
    using UniRx;

    public abstract class DataContainer<T> : IDataContainer<T>
    {
        public virtual bool ModifyDateLoaded { get; protected set; }

        public virtual bool DataLoaded { get; protected set; }

        public virtual DateTime ModifyDate { get; set; }

        public virtual T Data { get; set; }

        public abstract IObservable<DateTime> GetModifyDateAsync();

        public abstract IObservable<T> GetDataAsync();

        public abstract IObservable<T> GetDataAsync(IProgress<float> progress);


    }
}
