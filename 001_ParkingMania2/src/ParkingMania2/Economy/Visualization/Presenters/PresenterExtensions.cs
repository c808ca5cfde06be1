using System;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    public static class PresenterExtensions
    {
        /// <summary>
        /// Ties the disposable to the presenter: it is disposed when the presenter is
        /// uninitialized.
        /// </summary>
        public static void RegisterInPresenter(this IDisposable disposable, IEntityPresenter presenter)
        {
            presenter.RegisterDisposable(disposable);
        }
    }
}
