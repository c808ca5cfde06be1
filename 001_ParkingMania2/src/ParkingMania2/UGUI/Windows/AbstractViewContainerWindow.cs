/*
 * Hosts one window view per window and builds it for a player through ViewFactory. Creating a view
 * reuses or replaces the previous one and parents it under the serialized root. Destroying it
 * releases the view and clears the field.
 */
using ParkingMania2.Economy;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.UGUI.Windows
{
    public abstract class AbstractViewContainerWindow<U> : AbstractWindow where U : IView
    {
        [SerializeField]
        private Transform _windowViewRoot;

        protected U _windowView;

        public void CreateWindowView(Player player)
        {
            var prevView = _windowView;
            var newView = GetOrCreateWindowView(player);

            // The old view is destroyed only when the factory returned a different instance, so a
            // reused view survives re-creation.
            if (!Equals(prevView, newView) && _windowView != null)
            {
                _windowView.DestroyView(true);
            }

            _windowView = newView;
            // The view must be an AbstractView component. Otherwise the cast yields null and
            // reading transform fails.
            _windowViewRoot.AddChild(((object)_windowView as AbstractView).transform, false);
        }

        /// <summary>
        /// Enabling the window (see AbstractWindow.OnEnable) builds the view for the current
        /// player.
        /// </summary>
        public override void CreateWindowView()
        {
            CreateWindowView(PlayerManager.Instance.Player);
        }

        public override void DestroyWindowView()
        {
            if (_windowView != null)
            {
                _windowView.DestroyView(false);
            }

            // Resetting to default lets the next CreateWindowView treat the window as empty.
            _windowView = default(U);
        }

        private U GetOrCreateWindowView(Player player)
        {
            return ViewFactory.GetOrCreateView<IEntity, U>(player);
        }
    }
}
