/*
 * Holds an entity's model together with the presenter–view pairs attached to it, and grows its
 * storage as pairs are added. MVPObjectFacade keeps a private container and forwards every call to
 * it. The container starts as EmptyMVPObject, and each Add replaces it with whatever the current
 * container returns. One pair moves it to SingleMVPObject, and a second, different view moves it
 * to MultiMVPObject. Remove never swaps the container back, so a facade that has grown keeps its
 * larger form.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using System.Linq;

namespace ParkingMania2.Economy.Core
{
    public class MVPObjectFacade : IMVPObjectFacade
    {
        /// <summary>
        /// Current storage strategy, reassigned only by Add, so callers keep holding the same
        /// facade while the inner object changes.
        /// </summary>
        IMVPObjectFacade _container;
        public MVPObjectFacade(IEntity model)
        {
            // Starting empty means the first Add creates a SingleMVPObject that carries this
            // model.
            _container = new EmptyMVPObject(model);
        }
        #region IMVPObject implementation

        public IEntity Model {
            get {
                return _container.Model;
            }
            set {
                // Only the current container gets the value, but each container built by Add
                // copies the model from the one in use at that moment, so the value carries
                // forward.
                _container.Model = value;
            }
        }

        public IEnumerable<T> GetViews<T>()
            where T : IView
        {
            return _container.GetViews<T>();
        }

        public T GetView<T>()
            where T : IView
        {
            return _container.GetView<T>();
        }

        public IEnumerable<T> GetPresenters<T>()
            where T : IEntityPresenter
        {
            return _container.GetPresenters<T>();
        }

        public T GetPresenter<T>()
            where T : IEntityPresenter
        {
            return _container.GetPresenter<T>();
        }

        public IMVPObjectFacade Add(IEntityPresenter presenter, IView view)
        {
            // Example: an empty facade given Add(p1, v1) holds a SingleMVPObject; a following
            // Add(p2, v2), with v2 not equal to v1, leaves it holding a MultiMVPObject with both
            // pairs. Returning this lets calls chain on the facade rather than on the inner
            // container.
            _container = _container.Add(presenter, view);
            return this;
        }

        public void Remove(IEntityPresenter presenter, IView view)
        {
            _container.Remove(presenter, view);
        }

        #endregion
    }

    /// <summary>
    /// Null-object state: queries find nothing, and Add hands back a new single-pair container
    /// instead of changing itself.
    /// </summary>
    public class EmptyMVPObject : IMVPObjectFacade
    {
        public EmptyMVPObject() : this(null) {}

        public EmptyMVPObject(IEntity model) { Model = model; }
        #region IMVPObject implementation

        public IEntity Model { get; set; }

        public IEnumerable<T> GetViews<T>()
            where T : IView
        {
            return Enumerable.Empty<T>();
        }

        public T GetView<T>()
            where T : IView
        {
            // default(T) is null for reference-type views, so callers must check the result.
            return default(T);
        }

        public IEnumerable<T> GetPresenters<T>()
            where T : IEntityPresenter
        {
            return Enumerable.Empty<T>();
        }

        public T GetPresenter<T>()
            where T : IEntityPresenter
        {
            return default(T);
        }

        /// <summary>
        /// There is nothing to remove, so the call is ignored.
        /// </summary>
        public void Remove(IEntityPresenter presenter, IView view) { }

        public IMVPObjectFacade Add(IEntityPresenter presenter, IView view)
        {
            return new SingleMVPObject(Model, presenter, view);
        }
        #endregion
    }

    /// <summary>
    /// Holds at most one view and its presenter, and hands back a larger container when a second,
    /// distinct view arrives.
    /// </summary>
    public class SingleMVPObject : IMVPObjectFacade
    {
        public SingleMVPObject(IEntity model, IView view) : this(model, null, view) { }
        public SingleMVPObject(IEntity model, IEntityPresenter presenter, IView view)
        {
            Model = model;
            View = view;
            Presenter = presenter;
        }
        #region IMVPObject implementation

        public IEntity Model { get; set; }

        public IView View { get; set; }

        public IEntityPresenter Presenter { get; set; }

        public IEnumerable<T> GetViews<T>()
            where T : IView
        {
            // A null View fails the is-test, so an emptied container yields an empty sequence.
            return View is T ? Enumerable.Repeat((T)View, 1) : Enumerable.Empty<T>();
        }

        public T GetView<T>()
            where T : IView
        {
            return View is T ? (T)View : default(T);
        }

        public IEnumerable<T> GetPresenters<T>()
            where T : IEntityPresenter
        {
            return Presenter is T ? Enumerable.Repeat((T)Presenter, 1) : Enumerable.Empty<T>();
        }

        public T GetPresenter<T>()
            where T : IEntityPresenter
        {
            return Presenter is T ? (T)Presenter : default(T);
        }

        public IMVPObjectFacade Add(IEntityPresenter presenter, IView view)
        {
            // A free slot, or the same view by Equals, is overwritten in place, so re-adding a
            // view swaps its presenter without growing the container.
            if (View == null || view.Equals(View))
            {
                View = view;
                Presenter = presenter;
                return this;
            }
            // The existing pair is added first, so the multi container lists it before the new one
            // and GetView's first match stays the same.
            var mvp = new MultiMVPObject(Model);
            mvp.Add(Presenter, View);
            mvp.Add(presenter, view);
            return mvp;
        }

        public void Remove(IEntityPresenter presenter, IView view)
        {
            // Matching is by view only; clearing both fields leaves an empty slot that the next
            // Add refills.
            if (view.Equals(View))
            {
                View = null;
                Presenter = null;
                return;
            }
        }
        #endregion
    }

    /// <summary>
    /// Keeps views and presenters in two parallel lists, where index i of each comes from the same
    /// Add call.
    /// </summary>
    public class MultiMVPObject : IMVPObjectFacade
    {
        public MultiMVPObject(IEntity model)
        {
            Model = model;
            Views = new List<IView>(2);
            Presenters = new List<IEntityPresenter>(2);
        }
        #region IMVPObject implementation

        public IEntity Model { get; set; }

        public List<IView> Views { get; set; }

        public List<IEntityPresenter> Presenters { get; set; }

        public IEnumerable<T> GetViews<T>()
            where T : IView
        {
            return Views.OfType<T>();
        }

        public T GetView<T>()
            where T : IView
        {
            // Returns the first view of type T in insertion order, or null when none matches.
            return (T)Views.FirstOrDefault(v => v is T);
        }

        public IEnumerable<T> GetPresenters<T>()
            where T : IEntityPresenter
        {
            return Presenters.OfType<T>();
        }

        public T GetPresenter<T>()
            where T : IEntityPresenter
        {
            return (T)Presenters.FirstOrDefault(p => p is T);
        }

        public IMVPObjectFacade Add(IEntityPresenter presenter, IView view)
        {
            // A view that is already present is not added again, so its first presenter stays.
            if (!Views.Contains(view))
            {
                Views.Add(view);
                Presenters.Add(presenter);
            }
            return this;
        }

        public void Remove(IEntityPresenter presenter, IView view)
        {
            // Each list is searched on its own, so the view and the presenter are each removed
            // wherever they are found, even if they came from different Add calls.
            Views.Remove(view); Presenters.Remove(presenter);
        }

        #endregion
    }

}
