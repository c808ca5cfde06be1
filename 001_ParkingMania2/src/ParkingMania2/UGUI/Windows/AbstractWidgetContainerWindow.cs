/*
 * Keeps one widget per window, instantiated from a prefab link the first time a view is created
 * and reused afterwards. Destroying the view removes the widget right away if the window is
 * inactive. Otherwise the _viewDestroyed flag is set so that OnDisable removes it when the window
 * is disabled.
 */
using ParkingMania2.PrefabManagement;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;

namespace ParkingMania2.UGUI.Windows
{
    public abstract class AbstractWidgetContainerWindow<U> : AbstractWindow where U : BaseWidget
    {
        [SerializeField]
        private Transform _windowWidgetRoot;

        [SerializeField]
        private ResourceLink _widgetPrefabLink;

        /// <summary>
        /// Marks that the widget should be destroyed on the next disable. CreateWindowView clears
        /// it.
        /// </summary>
        private bool _viewDestroyed;

        protected U _windowWidget;

        protected override void OnDisable()
        {
            base.OnDisable();

            if (_viewDestroyed && _windowWidget != null)
            {
                Destroy(_windowWidget.gameObject);
                _windowWidget = null;
            }
        }

        protected virtual void OnDestroy()
        {
            _viewDestroyed = true;
        }

        public override void CreateWindowView()
        {
            _viewDestroyed = false;

            if (_windowWidget == null)
            {
                _windowWidget = ResourceManager.Instance.Instantiate<U>(_widgetPrefabLink.gameObject);
            }

            // Checked again because Instantiate may return null. In that case nothing is parented.
            if (_windowWidget != null)
            {
                _windowWidgetRoot.AddChild(_windowWidget.transform, false);
            }
        }

        public override void DestroyWindowView()
        {
            _viewDestroyed = true;

            // While the window is still active, destruction is left to OnDisable through the flag
            // set above.
            if (!gameObject.activeInHierarchy && _windowWidget != null)
            {
                Destroy(_windowWidget.gameObject);
                _windowWidget = null;
            }
        }
    }
}
