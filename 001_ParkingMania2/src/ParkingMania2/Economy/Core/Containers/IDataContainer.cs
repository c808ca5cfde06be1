/*
 * Containers hold data together with a modification date. Both are fetched asynchronously as UniRx
 * observables, and the data fetch can optionally report progress. The instant variant adds
 * synchronous getters, and a separate interface exposes the data as raw bytes.
 */
using System;
using UniRx;

namespace ParkingMania2.Economy.Core.Containers
{
    public interface IDataContainer
    {
        bool ModifyDateLoaded { get; }

        bool DataLoaded { get; }

        DateTime ModifyDate { get; set; }

        IObservable<DateTime> GetModifyDateAsync();
    }

    public interface IDataContainer<T> : IDataContainer
    {
        T Data { get; set; }

        IObservable<T> GetDataAsync();

        IObservable<T> GetDataAsync(IProgress<float> progress);
    }

    public interface IInstantDataContainer<T> : IDataContainer<T>
    {
        T GetData();
        DateTime GetModifyDate();
    }

    public interface IRawBinaryDataContainer
    {
        byte[] BinaryData { get; set; }
    }

}
