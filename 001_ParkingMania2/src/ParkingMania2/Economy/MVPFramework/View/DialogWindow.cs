/*
 * Shows and hides its own GameObject through SetActive and keeps the dialog type in a serialized
 * field set in the editor.
 */
using System;
using ParkingMania2.Economy.MVPFramework.Events;
using UnityEngine;

namespace ParkingMania2.Economy.MVPFramework.View
{
    /// <summary>
    /// Shows and hides the object it sits on; each change of visibility raises ActiveChanged.
    /// </summary>
    public class DialogWindow : MonoBehaviour, IDialogWindow
    {
        [SerializeField]
        private DialogType _dialogType;

        public DialogType DialogType
        {
            get { return _dialogType; }
            set { _dialogType = value; }
        }

        public bool Visible
        {
            // Uses activeSelf, so a dialog whose parent is inactive still counts as visible if its
            // own flag is set.
            get { return gameObject.activeSelf; }
        }

        public event EventHandler<SingleEventArgs<bool>> ActiveChanged;

        public virtual void ShowDialog()
        {
            SetVisible(true);
        }

        public virtual void HideDialog()
        {
            SetVisible(false);
        }

        protected void SetVisible(bool visible)
        {
            // Asking for the current state does nothing and raises no event, so listeners only see
            // real changes.
            if (Visible == visible)
            {
                return;
            }

            gameObject.SetActive(visible);

            // The handler is copied to a local so that an unsubscription between the check and the
            // call cannot leave it null.
            var handler = ActiveChanged;
            if (handler != null)
            {
                handler(this, new SingleEventArgs<bool>(visible));
            }
        }
    }
}
