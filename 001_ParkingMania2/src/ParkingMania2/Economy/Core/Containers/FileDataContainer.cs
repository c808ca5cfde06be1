/*
 * Stores a container's data in a file, by default under Application.persistentDataPath. Subclasses
 * supply byte conversion and a default date and data, usually from a bundled container. A file
 * written earlier than the default date is ignored in favour of the default data, so newer bundled
 * defaults replace a stale saved copy. The raw bytes read or downloaded are kept in BinaryData,
 * and Save writes them back unchanged when present.
 */
namespace ParkingMania2.Economy.Core.Containers
{
	using System;
	using System.IO;
	using UniRx;
	using UnityEngine;
	using ParkingMania2.Economy;


	public abstract class FileDataContainer<T> : DataContainer<T>, IInstantDataContainer<T>, IRawBinaryDataContainer
    {
        public byte[] BinaryData { get; set; }

        public string RelativePath { get; set; }

        public string FullPath { get; protected set; }

        protected FileDataContainer(string relativePath) : this(Application.persistentDataPath, relativePath)
        {
        }

        protected FileDataContainer(string dataPath, string relativePath)
        {
            RelativePath = relativePath;
            FullPath = Path.Combine(dataPath, RelativePath);
        }

        /// <summary>
        /// Returns the later of the file's last write time and the default date. It returns only
        /// the default date when the file is missing.
        /// </summary>
        public DateTime GetModifyDate()
        {
            var fileInfo = new FileInfo(FullPath);
            ModifyDate = GetDefaultModifyDate();
            if (fileInfo.Exists) {
                if (fileInfo.LastWriteTime >= ModifyDate) {
                    ModifyDate = fileInfo.LastWriteTime;
                }
            }
            ModifyDateLoaded = true;
            return ModifyDate;
        }

        public override IObservable<DateTime> GetModifyDateAsync()
        {
            return Observable.Start(() => this.GetModifyDate());
        }

        public T GetData()
        {
            var fileInfo = new FileInfo(FullPath);

            // Both the missing-file case and the older-than-default case fall back to
            // GetDefaultData. So do read or parse errors, after logging.
            if (fileInfo.Exists) {
                if (fileInfo.LastWriteTime >= GetDefaultModifyDate()) {
                    try {
                        BinaryData = File.ReadAllBytes(FullPath);
	                    Data = this.FromByteArray(BinaryData);
                    } catch (Exception e) {
                        TorralioLogger.Exception("Unable to read and load data from " + FullPath, e);
                        // Dropping the unreadable bytes makes a later Save serialize Data instead
                        // of rewriting them.
                        BinaryData = null;
                        Data = GetDefaultData();
                    }
                } else {
                    Data = this.GetDefaultData();
                }
            } else {
                Data = this.GetDefaultData();
            }
            DataLoaded = true;
            return Data;
        }

        public override IObservable<T> GetDataAsync()
        {
            return Observable.Start(() => this.GetData());
        }

        /// <summary>
        /// The progress argument is ignored; the read is a single synchronous call.
        /// </summary>
        public override IObservable<T> GetDataAsync(IProgress<float> progress)
        {
            return Observable.Start(() => this.GetData());
        }

        /// <summary>
        /// Calls method ToByteArray.
        /// </summary>
        public void Save()
        {
            using (var stream = File.Create(FullPath)) {
                // Preferring BinaryData keeps downloaded bytes exact. ToByteArray runs only when
                // no bytes are held.
                var binaryData = BinaryData ?? ToByteArray(Data);
                stream.Write(binaryData, 0, binaryData.Length);
                TorralioLogger.LogFormat("File created: {0}", FullPath);
            }
        }

        /// <summary>
        /// Removes the file and the held bytes but leaves Data as it is.
        /// </summary>
        public void Clear()
        {
            var fileInfo = new FileInfo(FullPath);

            if (fileInfo.Exists) {
                File.Delete(FullPath);
            }

            BinaryData = null;
        }

        public abstract byte[] ToByteArray(T data);

        public abstract T FromByteArray(byte[] bytes);

        /// <summary>
        /// Data for first install, using in method GetData();
        /// </summary>
        /// <returns>Returns default data.</returns>
        public abstract T GetDefaultData();

        /// <summary>
        /// Data modify date for first install.
        /// </summary>
        /// <returns>Returns default modify date.</returns>
        public abstract DateTime GetDefaultModifyDate();
    }
}
