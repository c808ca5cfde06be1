/*
 * A multicast event with three arguments that tolerates listeners removing themselves during
 * Invoke. The list is its own lock. The operators change this instance and return it, so `e += a`
 * keeps the same object.
 */
namespace ParkingMania2.Economy.Core.Abstract
{
	using System;
	using System.Collections.Generic;

	public class CustomEvent<T1, T2, T3> {

		private List<Action<T1, T2, T3>> _listners = new List<Action<T1, T2, T3>>();
		/// <summary>
		/// Position of the listener being called. Set to 0 when Invoke starts, so RemoveListner can
		/// shift it back.
		/// </summary>
		private int index = -1;

		public static CustomEvent<T1, T2, T3> operator +(CustomEvent<T1, T2, T3> customEvent, Action<T1, T2, T3> action) {
			customEvent.AddListner(action);
			return customEvent;
		}

		public static CustomEvent<T1, T2, T3> operator -(CustomEvent<T1, T2, T3> customEvent, Action<T1, T2, T3> action) {
			customEvent.RemoveListner(action);
			return customEvent;
		}

		public bool Contains(Action<T1, T2, T3> action) {
			return _listners.Contains (action);
		}

		public void AddListner(Action<T1, T2, T3> action)
		{
			lock(_listners) 
				_listners.Add(action);
		}

		public void RemoveListner(Action<T1, T2, T3> action)
		{
			lock (_listners) {
				var removeAt = _listners.IndexOf (action);
				if (removeAt >= 0) {
					// For [A, B, C], if B removes itself while index is 1, index drops to 0. The
					// loop's increment then reaches C instead of skipping it.
					if (removeAt <= index) {
						index--;
					}
					_listners.RemoveAt (removeAt);
				}
			}
		}

		/// <summary>
		/// Count is re-read on each pass, so listeners added during Invoke run in the same pass. An
		/// exception from one listener is logged and the rest still run.
		/// </summary>
		public void Invoke(T1 arg1, T2 arg2, T3 arg3)
		{
			lock (_listners) {
				index = 0;
				for (; index < _listners.Count;) {
					try {
						_listners [index](arg1, arg2, arg3);
					} catch (Exception e) {

						TorralioLogger.Exception(e);
					}
					index++;
				}
			}
		}
	}
}
