/*
 * Keeps a list of views in step with a model collection. The models come from a function that is
 * run again on every query and filtered to non-null, initialized entries; each view comes from a
 * creator function, by default ViewFactory.GetOrCreateView. AddModel and RemoveModel do their work
 * inside the SetViewFieldAction callback supplied by the owner, and report additions through
 * AddViewAction or, if that is absent, SetViewsAction. UpdateViewsCache rebuilds the list from the
 * current models and destroys views that are no longer produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    public class ViewCacheList<T, U> where T : IEntity
                                     where U : IView
    {
        public ViewCacheList(Func<IEnumerable<T>> initModelListFunc, Action<Action> setViewFieldAction, Action<List<U>> setViewsAction = null, Action<U> addViewAction = null, Func<T, U> viewCreaterFunc = null)
        {
            SetViewFieldAction = setViewFieldAction;
            AddViewAction = addViewAction;
            SetViewsAction = setViewsAction;

            // Wrapping the source in a lambda means every later call sees the current models, not
            // a snapshot taken at construction.
            ModelListFunc = () => initModelListFunc()
                .Where(arg1 => arg1 != null && arg1.IsInitialized);
            ViewCreaterFunc = viewCreaterFunc ?? ViewFactory.GetOrCreateView<T, U>;
            ViewList = ModelListFunc().Select(ViewCreaterFunc)
                                      .ToList();
            // A creator may return null for a model; dropping those lets the Id lookups below read
            // v.Id without null checks.
            ViewList.RemoveAll(u => u == null);
        }

        public Action<Action> SetViewFieldAction { get; private set; }

        public Action<U> AddViewAction { get; private set; }

        public Action<List<U>> SetViewsAction { get; private set; }

        public Func<IEnumerable<T>> ModelListFunc { get; private set; }

        public List<U> ViewList { get; private set; }

        public Func<T, U> ViewCreaterFunc { get; private set; }

        public void AddModel(T model)
        {
            // The body runs only when and if the owner's delegate invokes it.
            SetViewFieldAction(() =>
            {
                // A model that is null, uninitialized or not in the current source gets no view.
                if (ModelListFunc().Contains(model))
                {
                    var view = ViewCreaterFunc(model);

                    // Prevent adding cached view twice.
                    if (ViewList.Contains(view) == false)
                    {
                        ViewList.Add(view);
                        // AddViewAction takes precedence; SetViewsAction receives the whole list
                        // only when no per-view callback was given.
                        if (AddViewAction != null)
                            AddViewAction(view);
                        else if (SetViewsAction != null)
                            SetViewsAction(ViewList);
                    }
                }
            });
        }

        public void RemoveModel(T model)
        {
            SetViewFieldAction(() =>
            {
                // Views are matched by Id, so any model instance with the same Id removes the same
                // view.
                var view = GetViewById(model.Id);
                if (view != null)
                {
                    view.DestroyView();
                    ViewList.Remove(view);
                }
                else
                {
                    // Remove not initialized views.
                    foreach (var v in ViewList.ToList())
                    {
                        // Iterating a ToList copy lets ViewList be changed inside the loop; these
                        // entries are dropped without DestroyView.
                        if (v == null || !v.IsInitialized)
                            ViewList.Remove(v);
                    }
                }
            });
        }

        public bool ContainsViewId(string id)
        {
            return ViewList.Any(v => v.Id == id);
        }

        public U GetViewById(string id)
        {
            return ViewList.FirstOrDefault(v => v.Id == id);
        }

        public void SetViews()
        {
            if (SetViewsAction != null)
                SetViewsAction(ViewList);
        }

        public void UpdateViewsCache()
        {
            // The new list is built first so that an old view the creator returns again stays
            // alive: old [a,b] and new [b,c] destroy only a.
            var views = ModelListFunc().Select(ViewCreaterFunc).ToList();

            foreach (var v in ViewList)
            {
                if (v == null)
                    continue;

                if (views.Contains(v) == false)
                    v.DestroyView();
            }

            // Nulls are removed only after the comparison, since they never match a live view.
            views.RemoveAll(u => u == null);
            ViewList = views;
        }

        public void DestroyViews()
        {
            foreach (var v in ViewList)
            {
                if (v != null)
                    v.DestroyView();
            }
            // The same list object is emptied, so anyone holding a reference to it also sees it
            // cleared.
            ViewList.Clear();
        }
    }
}
