/*
 * Raises Changed with typed event args through Change, called with or without args.
 */
using System;

namespace ParkingMania2.Economy {

    public interface IChangable<T> where T : EventArgs {
        event EventHandler<T> Changed;

        void Change();
        void Change(T args);
    }

}
