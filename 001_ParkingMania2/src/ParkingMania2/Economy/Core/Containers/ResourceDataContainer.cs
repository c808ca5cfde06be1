/*
 * Loads data and its modification date once from the game's resource persistence service, then
 * serves cached copies. Both async methods run on the main thread scheduler.
 */
namespace ParkingMania2.Economy.Core.Containers
{
    using System;
    using UniRx;
    using UnityEngine;
    using ParkingMania2.Engine;


    public class ResourceDataContainer<T> : DataContainer<T>, IInstantDataContainer<T>
    {
        public ResourceDataContainer(string dataKey)
        {
            DataKey = dataKey;
        }

        public string DataKey { get; set; }

        /// <summary>
        /// Derived key: a DataKey of "cars" gives "cars_modify_date".
        /// </summary>
        public string ModifyDateKey {
            get { return DataKey + "_modify_date"; }
        }

        public DateTime GetModifyDate()
        {
            if (ModifyDateLoaded) {
                return ModifyDate;
            } else {
                DateTime modifyDate = DateTime.MinValue;
                // A date that cannot be loaded becomes DateTime.MinValue and is still cached as
                // loaded.
                if (!GameEngine.ResourcePersistanceService.TryLoad(ModifyDateKey, out modifyDate)) {
                    modifyDate = DateTime.MinValue;
                }

                ModifyDateLoaded = true;
                ModifyDate = modifyDate;
                return modifyDate;
            }
        }

        public override IObservable<DateTime> GetModifyDateAsync()
        {
            return Observable.Start(() => this.GetModifyDate(), Scheduler.MainThreadDateTimeUtc);
        }

        public T GetData()
        {
            if (DataLoaded) {
                return Data;
            } else {
                // The flag is set before loading, so every later call returns the cached Data.
                DataLoaded = true;
                var data = GameEngine.ResourcePersistanceService.Load<T>(DataKey);
                Data = data;
                return data;
            }
        }

        public override IObservable<T> GetDataAsync()
        {
            return this.GetDataAsync(null);
        }

        public override IObservable<T> GetDataAsync(IProgress<float> progress)
        {
            return Observable.Start(() => this.GetData(), Scheduler.MainThreadDateTimeUtc);
        }

        public void Save()
        {

        }
    }
}
