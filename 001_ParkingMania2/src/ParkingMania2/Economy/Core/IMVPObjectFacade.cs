/*
 * Groups a model with its views and presenters. Typed lookups return either one match or all of
 * them, Add returns the facade so calls can chain, and Remove drops a presenter-view pair.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using System.Collections.Generic;

namespace ParkingMania2.Economy.Core {

    public interface IMVPObjectFacade {
        IEntity Model { get; set; }

        IEnumerable<T> GetViews<T>() where T : IView;

        T GetView<T>() where T : IView;

        IEnumerable<T> GetPresenters<T>() where T : IEntityPresenter;

        T GetPresenter<T>() where T : IEntityPresenter;

        IMVPObjectFacade Add(IEntityPresenter presenter, IView view);

        void Remove(IEntityPresenter presenter, IView view);
    }

}
