using System;
using System.Collections.Generic;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    /// <summary>
    /// Binds the model registered under an id to a view. Initalize runs Initialize, UpdateViewCache,
    /// SetViewFields and SubscribeEvents, and OnIsActiveChanged(true) for a view that is already
    /// active; Uninitalize undoes them. View fields set while the view is inactive are kept
    /// and applied once it becomes active.
    /// </summary>
    public abstract class AbstractPresenter<TModel, TView> : IEntityPresenter
        where TModel : IEntity
        where TView : IView
    {
        protected TModel _model;
        protected TView _view;

        private string _id;
        private readonly List<IDisposable> _disposables = new List<IDisposable>();
        private readonly List<Action> _pendingViewFields = new List<Action>();

        protected AbstractPresenter(TView view)
        {
            _view = view;
        }

        #region IEntityPresenter

        public bool IsInitialized { get; private set; }

        public void Initalize(string id)
        {
            if (IsInitialized)
            {
                Uninitalize();
            }

            var model = EntityContainer.Instance.GetAndSetById<TModel>(id, _view, this);
            if (model == null)
            {
                return;
            }

            _id = id;
            _model = model;
            IsInitialized = true;

            Initialize(_model, _view);
            UpdateViewCache(_model);
            SetViewFields();
            SubscribeEvents(_model, _view);

            _view.IsActiveChanged += OnIsActiveChanged;
            if (_view.IsViewActive)
                OnIsActiveChanged(true);
        }

        public void Uninitalize()
        {
            if (!IsInitialized)
            {
                return;
            }

            _view.IsActiveChanged -= OnIsActiveChanged;

            UnsubscribeEvents(_model, _view);
            Uninitialize(_model, _view);

            EntityContainer.Instance.RemoveById<TModel>(_id, _view, this);

            foreach (var disposable in _disposables)
            {
                disposable.Dispose();
            }
            _disposables.Clear();
            _pendingViewFields.Clear();

            IsInitialized = false;
            _model = default(TModel);
            _id = null;
        }

        public void RegisterDisposable(IDisposable disposable)
        {
            _disposables.Add(disposable);
        }

        #endregion

        #region Template methods

        protected virtual void Initialize(TModel model, TView view)
        {
        }

        protected virtual void Uninitialize(TModel model, TView view)
        {
        }

        protected virtual void SubscribeEvents(TModel model, TView view)
        {
        }

        protected virtual void UnsubscribeEvents(TModel model, TView view)
        {
        }

        protected abstract void UpdateViewCache(TModel model);

        protected abstract void SetViewFields(TModel model);

        /// <summary>
        /// Becoming active applies the view fields that were set while the view was inactive, in
        /// the order they were set.
        /// </summary>
        protected virtual void OnIsActiveChanged(bool isActive)
        {
            if (isActive)
            {
                var pending = _pendingViewFields.ToArray();
                _pendingViewFields.Clear();
                foreach (var setter in pending)
                {
                    setter();
                }
            }
        }

        #endregion

        #region View field helpers

        protected bool CanSet()
        {
            return IsInitialized && _view.IsViewActive;
        }

        protected void SetViewField(Action setter)
        {
            if (CanSet())
            {
                setter();
            }
            else
            {
                // The same setter queued twice runs once, at its latest place.
                _pendingViewFields.Remove(setter);
                _pendingViewFields.Add(setter);
            }
        }

        protected void SetViewFields()
        {
            SetViewField(() => SetViewFields(_model));
        }

        #endregion
    }
}
