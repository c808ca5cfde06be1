/*
 * Holds one view for a model read through ModelFunc, creating the view on construction and
 * replacing it on UpdateViewCache. A null model gives the default view. Creation goes through the
 * supplied factory, or through ViewFactory.GetOrCreateView when none is given. An update destroys
 * the old view only when a different view comes back, so a factory that returns the same cached
 * view keeps it alive.
 */
using System;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    public class ViewCache<T, U> where T : IEntity where U : IView
    {
        public Func<T> ModelFunc { get; protected set; }
        public U View { get; protected set; }
        public Func<T, U> ViewCreaterFunc { get; protected set; }

        public ViewCache(Func<T> initModelFunc, Func<T, U> viewCreaterFunc = null)
        {
            ModelFunc = initModelFunc;
            ViewCreaterFunc = new Func<T, U>((model) => { return (model == null ? default(U) : viewCreaterFunc == null ? ViewFactory.GetOrCreateView<T, U>(model) : viewCreaterFunc(model)); });

            View = ViewCreaterFunc.Invoke(ModelFunc.Invoke());
        }

        public void UpdateViewCache()
        {
            var oldView = View;
            var model = ModelFunc.Invoke();
            var view = ViewCreaterFunc.Invoke(model);
            if (!object.Equals(oldView, view) && oldView != null)
            {
                oldView.DestroyView();
            }
            View =  view;
        }

        public void DestroyView()
        {
            if (View != null)
            {
                View.DestroyView();
            }
            View = default(U);
        }
    }
}
