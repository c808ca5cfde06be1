/*
 * Queues suitcase dialogs by pushing ShowSuitcaseDialogControlEvent onto GameEventSystem. Awake
 * subscribes to PlayerManager's static load and unload events, and OnDestroy removes those
 * subscriptions. When a player loads, the manager hooks that player's suitcase events and the
 * OnActivate of three empty dialog states in FsmHelper.FsmInfo; before the player unloads, it
 * detaches the same handlers. Adding a suitcase queues its dialog at once, and removing one saves
 * the player state. Whenever one of the empty states activates, the first unused suitcase, if
 * there is one, is queued.
 */
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Events;

namespace ParkingMania2.UGUI.Managers
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class DialogManager : Economy.MVPFramework.View.DialogWindow
    {
        /// <summary>
        /// Resolves through UGUIRoot on every access, so it returns the dialog manager of whichever
        /// window is currently shown, not this instance.
        /// </summary>
        public Economy.MVPFramework.View.DialogWindow CurrentManager
        {
            get { return UGUIRoot.Instance.CurrentShownWindow.WindowDialogManager; }
        }

        #region Init

        #region Init methods

        protected virtual void Awake()
        {
            // These events are static, so the matching removals in OnDestroy stop a destroyed
            // manager from still receiving them.
            PlayerManager.PlayerLoaded += OnPlayerLoaded;
            PlayerManager.PlayerBeforeUnloaded += OnPlayerBeforeUnloaded;

        }

        protected virtual void OnDestroy()
        {
            PlayerManager.PlayerLoaded -= OnPlayerLoaded;
            PlayerManager.PlayerBeforeUnloaded -= OnPlayerBeforeUnloaded;
        }
        #endregion

        #region Event subscription

        private void SubscribePlayerEvents(IPlayer player)
        {
            // Lets a load with no player pass without subscribing anything.
            if (player == null)
            {
                return;
            }

            

            player.SuitcaseAdded += OnSuitcaseAdded;
            player.SuitcaseRemoved += OnSuitcaseRemoved;

            // One local variable is reused for all three states. This list of states and handlers
            // must stay mirrored in UnsubscribePlayerEvents so that each += has a matching -=.
            var emptyStateMachine = FsmHelper.FsmInfo.GameDialogEmptyState;
            emptyStateMachine.OnActivate += OnGameDialogEmptyStateActivate;
            emptyStateMachine = FsmHelper.FsmInfo.GamePauseDialogEmptyState;
            emptyStateMachine.OnActivate += OnGamePauseDialogEmptyStateActivate;
            emptyStateMachine = FsmHelper.FsmInfo.GarageDialogEmptyState;
            emptyStateMachine.OnActivate += OnGarageDialogEmptyStateActivate;
        }
        private void UnsubscribePlayerEvents(IPlayer player)
        {
            if (player == null)
            {
                return;
            }

            

            player.SuitcaseAdded -= OnSuitcaseAdded;
            player.SuitcaseRemoved -= OnSuitcaseRemoved;

            var emptyDialogStateMachine = FsmHelper.FsmInfo.GameDialogEmptyState;
            emptyDialogStateMachine.OnActivate -= OnGameDialogEmptyStateActivate;
            emptyDialogStateMachine = FsmHelper.FsmInfo.GamePauseDialogEmptyState;
            emptyDialogStateMachine.OnActivate -= OnGamePauseDialogEmptyStateActivate;
            emptyDialogStateMachine = FsmHelper.FsmInfo.GarageDialogEmptyState;
            emptyDialogStateMachine.OnActivate -= OnGarageDialogEmptyStateActivate;
        }

        #endregion

        #region Event handlers

        void OnPlayerBeforeUnloaded(Player player)
        {
            // Runs before the unload, so the handlers are removed from the player that is still
            // loaded.
            UnsubscribePlayerEvents(player);
        }

        void OnPlayerLoaded(Player player, bool isNew)
        {
            SubscribePlayerEvents(player);
        }

        private void OnSuitcaseRemoved(Suitcase suitcase)
        {
            // Saves the player state after each suitcase removal so the change is stored.
            WorldContainer.Instance.SavePlayerState(true);
        }

        private void OnSuitcaseAdded(Suitcase suitcase)
        {
            // A newly added suitcase is queued directly, without the IsUsed check that the
            // empty-state handlers apply.
            PushShowSuitcaseEvent(suitcase);
        }

        private void OnGarageDialogEmptyStateActivate()
        {
            // Takes the first suitcase in collection order whose IsUsed is false; with none,
            // nothing is queued. The game-pause and game empty-state handlers below repeat this
            // same logic.
            var suitcase = PlayerManager.Instance.Player.Suitcases.FirstOrDefault(s => !s.IsUsed);

            if (suitcase == null)
            {
                return;
            }
            
            PushShowSuitcaseEvent(suitcase);
        }

        private void OnGamePauseDialogEmptyStateActivate()
        {
            var suitcase = PlayerManager.Instance.Player.Suitcases.FirstOrDefault(s => !s.IsUsed);

            if (suitcase == null)
            {
                return;
            }
            
            PushShowSuitcaseEvent(suitcase);
        }

        private void OnGameDialogEmptyStateActivate()
        {
            var suitcase = PlayerManager.Instance.Player.Suitcases.FirstOrDefault(s => !s.IsUsed);

            if (suitcase == null)
            {
                return;
            }

            PushShowSuitcaseEvent(suitcase);
        }

        private void PushShowSuitcaseEvent(Suitcase suitcase)
        {
            // The dialog is not opened here; the event is queued on GameEventSystem for its
            // handler to process.
            GameEventSystem.Instance.AddEvent(new ShowSuitcaseDialogControlEvent(suitcase));
        }

        #endregion
        #endregion
    }
}
