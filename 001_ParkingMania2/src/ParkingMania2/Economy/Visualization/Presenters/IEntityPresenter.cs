/*
 * Presenter lifecycle keyed by a string id, with Initalize, Uninitalize and an IsInitialized flag,
 * plus RegisterDisposable for handing it IDisposable objects.
 */
using System;

namespace ParkingMania2.Economy.Visualization.Presenters
{
		public interface IEntityPresenter
		{
				void Initalize(string id);
				void Uninitalize();
				void RegisterDisposable(IDisposable disposable);
				bool IsInitialized { get; }
		}
}
