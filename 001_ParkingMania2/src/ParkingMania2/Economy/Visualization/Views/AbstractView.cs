using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
    /// <summary>
    /// Base of all views. SetId creates the view's presenter on first use and binds it to the
    /// entity with that id; DestroyView unbinds it and, for a view made for its id, destroys the
    /// object. Enabling and disabling raise IsActiveChanged.
    /// </summary>
    public abstract class AbstractView : MonoBehaviour, IView
    {
        [SerializeField]
        private AnimatorStateSaver _animatorStateSaver;

        private IEntityPresenter _presenter;

        #region IView

        public event Action<bool> IsActiveChanged;

        public string Id { get; set; }

        public string FullInterfaceTypeName { get; set; }

        public bool IsInstantiated { get; private set; }

        public bool IsInitialized
        {
            get { return _presenter != null && _presenter.IsInitialized; }
        }

        public bool IsViewDestroyed { get; private set; }

        public int UsageCounter { get; set; }

        public bool IsViewActive
        {
            get { return !IsViewDestroyed && isActiveAndEnabled; }
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        /// <summary>
        /// A view that is already bound is first unbound from its old id.
        /// </summary>
        public virtual void SetId(string id, bool isInstantiated = true)
        {
            if (_presenter == null)
            {
                _presenter = CreatePresenter();
            }
            else if (_presenter.IsInitialized)
            {
                _presenter.Uninitalize();
            }

            Id = id;
            IsInstantiated = isInstantiated;
            IsViewDestroyed = false;

            _presenter.Initalize(id);
        }

        /// <summary>
        /// Unbinds the presenter. A view made for its id is destroyed, or, when it carries a
        /// DestroyWhenInvisible component, left to destroy itself once it is out of sight.
        /// </summary>
        public virtual void DestroyView(bool andDisable = false)
        {
            if (IsViewDestroyed)
            {
                return;
            }

            IsViewDestroyed = true;
            UsageCounter = 0;

            if (_presenter != null)
            {
                _presenter.Uninitalize();
            }

            if (andDisable)
            {
                gameObject.SetActive(false);
            }

            if (IsInstantiated)
            {
                var destroyWhenInvisible = DestroyWhenInvisibleComponent;
                if (destroyWhenInvisible != null)
                {
                    destroyWhenInvisible.Activate();
                }
                else
                {
                    Destroy(gameObject);
                }
            }
        }

        public virtual ITooltipTutorialTarget GetTooltipTutorialTarget()
        {
            return GetComponentInChildren<ITooltipTutorialTarget>();
        }

        #endregion

        protected abstract IEntityPresenter CreatePresenter();

        /// <summary>
        /// Plays the view's animated states: the saver set on the view, else the one on its object.
        /// </summary>
        protected AnimatorStateSaver AnimatorStateSaver
        {
            get
            {
                if (_animatorStateSaver == null)
                {
                    _animatorStateSaver = GetComponent<AnimatorStateSaver>();
                }
                return _animatorStateSaver;
            }
        }

        protected virtual DestroyWhenInvisible DestroyWhenInvisibleComponent
        {
            get { return null; }
        }

        #region Unity event methods

        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
            OnIsActiveAndEnabled();
            RaiseIsActiveChanged(true);
        }

        protected virtual void OnDisable()
        {
            RaiseIsActiveChanged(false);
        }

        protected virtual void LateUpdate()
        {
        }

        /// <summary>
        /// Runs each time the view becomes active and enabled, before IsActiveChanged is raised.
        /// </summary>
        protected virtual void OnIsActiveAndEnabled()
        {
        }

        protected virtual void OnDestroy()
        {
            if (!IsViewDestroyed && _presenter != null)
            {
                IsViewDestroyed = true;
                _presenter.Uninitalize();
            }
        }

        #endregion

        private void RaiseIsActiveChanged(bool isActive)
        {
            var handler = IsActiveChanged;
            if (handler != null)
            {
                handler(isActive);
            }
        }
    }
}
