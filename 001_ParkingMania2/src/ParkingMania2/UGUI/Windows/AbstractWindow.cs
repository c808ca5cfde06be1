/*
 * Base for UI windows: enabling a window builds its view and reports a "WindowShowed" analytics
 * event carrying the GameObject name. Subclasses decide how the view is created and destroyed.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Events;
using ParkingMania2.GameAnalytics;
using UnityEngine;

namespace ParkingMania2.UGUI.Windows
{
    public abstract class AbstractWindow : MonoBehaviour, IAbstractWindow
    {
        [SerializeField]
        private DialogWindow _windowDialogManager;
        
        public DialogWindow WindowDialogManager
        {
            get { return _windowDialogManager; }
        }

        protected virtual void OnEnable()
        {
            CreateWindowView();

            Analytics.SendToAllPlatformEvent(
                new AnalyticEvent("WindowShowed")
                .AddParameter("Window", name));
        }
        /// <summary>
        /// Empty so that overrides can safely call base.OnDisable().
        /// </summary>
        protected virtual void OnDisable()
        {
        }

        /// <summary>
        /// Toggling active state runs OnEnable, which means showing a window rebuilds its view and
        /// sends the analytics event each time.
        /// </summary>
        public void SetVisible(bool visible)
        {
            gameObject.SetActive(visible);
        }
        
        public abstract void CreateWindowView();

        public abstract void DestroyWindowView();

        public virtual void ProcessGameEvent(IGameEvent gameEvent)
        {
            
        }
    }
}
