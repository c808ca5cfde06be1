/*
 * Shows the player's top panel view. The view is created when the panel is enabled and created
 * again each time a player is loaded. After every creation, PlayerViewCreated fires so subscribers
 * can act on the new view.
 */
namespace ParkingMania2.UGUI.Widgets
{
    using System;

    using ParkingMania2.Economy;
    using ParkingMania2.Economy.Core;
    using ParkingMania2.Economy.Existing;
    using ParkingMania2.Economy.Visualization.Views;
    using ParkingMania2.UGUI.Windows;


    public class TopPanelWidget : AbstractViewContainerWindow<IPlayerTopPanelView>
    {
        #region Non-public variables
        private Action _playerViewCreated;
        #endregion

        #region Events
        /// <summary>
        /// Uses the same compare-exchange retry loop for subscription as elsewhere.
        /// </summary>
        public event Action PlayerViewCreated
        {
            add
            {
                Action handler;
                Action newhandle = this._playerViewCreated;
                do
                {
                    handler = newhandle;
                    newhandle = System.Threading.Interlocked.CompareExchange(
                            ref this._playerViewCreated,
                            handler + value,
                            handler);
                }
                while (newhandle != handler);
            }
            remove
            {
                Action handler;
                Action newhandle = this._playerViewCreated;
                do
                {
                    handler = newhandle;
                    newhandle = System.Threading.Interlocked.CompareExchange(
                            ref this._playerViewCreated,
                            handler - value,
                            handler);
                }
                while (newhandle != handler);
            }
        }
        #endregion

        #region Non-public methods

        #region MonoBehaviour
        protected override void OnEnable()
        {
            // Creates the view at once, without waiting for the next player load.
            this.CreateWindowView();
            // Unsubscribed in OnDisable, so a disabled panel does not rebuild its view.
            PlayerManager.PlayerLoaded += this.OnPlayerLoaded;
        }
        protected override void OnDisable()
        {
            PlayerManager.PlayerLoaded -= this.OnPlayerLoaded;
        }
        #endregion

        public override void CreateWindowView()
        {
            base.CreateWindowView();

            // Raised only after the base has finished building, so handlers see the new view.
            if (this._playerViewCreated != null)
                this._playerViewCreated();
        }

        #region Handlers
        private void OnPlayerLoaded(Player player, bool isNew)
        {
            // A loaded player, new or not, always triggers a full rebuild of the view.
            this.CreateWindowView();
        }
        #endregion

        #endregion
    }
}
