/*
 * Gives dialog views a common base that passes visibility, dialog type and visibility-change
 * events to the DialogWindow component on the same object. The view adds only the sibling
 * reordering when the dialog is shown.
 */
using System;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Visualization.Views;
using UnityEngine;

namespace ParkingMania2.Economy.MVPFramework.View
{
    /// <summary>
    /// Base of dialog views. Showing, hiding and the dialog type go through the DialogWindow on
    /// the same object.
    /// </summary>
    [RequireComponent(typeof(DialogWindow))]
    public abstract class AbstractDialogView : AbstractView, IAbstractDialogView
    {
        /// <summary>
        /// Cached on first access. RequireComponent ensures the object has the component for
        /// GetComponent to find.
        /// </summary>
        private DialogWindow _dialogWindow;

        protected DialogWindow DialogWindow
        {
            get
            {
                if (_dialogWindow == null)
                {
                    // A Unity null check is used, so a destroyed component also leads to a fresh
                    // GetComponent lookup.
                    _dialogWindow = GetComponent<DialogWindow>();
                }
                return _dialogWindow;
            }
        }

        #region IDialogWindow

        public DialogType DialogType
        {
            get { return DialogWindow.DialogType; }
            set { DialogWindow.DialogType = value; }
        }

        public bool Visible
        {
            get { return DialogWindow.Visible; }
        }

        /// <summary>
        /// Handlers are attached to the window's event itself, so the sender they receive is the
        /// DialogWindow, not this view.
        /// </summary>
        public event EventHandler<SingleEventArgs<bool>> ActiveChanged
        {
            add { DialogWindow.ActiveChanged += value; }
            remove { DialogWindow.ActiveChanged -= value; }
        }

        /// <summary>
        /// A shown dialog is drawn above its siblings.
        /// </summary>
        public virtual void ShowDialog()
        {
            // The object is moved to the end of its parent's children before being shown, so it
            // renders above its siblings.
            transform.SetAsLastSibling();
            DialogWindow.ShowDialog();
        }

        public virtual void HideDialog()
        {
            DialogWindow.HideDialog();
        }

        #endregion

        #region IAbstractDialogView

        public virtual void HideDialogImmediate()
        {
            // In this class it only hides the dialog, the same as HideDialog. It is virtual so a
            // view with an animated hide can skip the animation.
            DialogWindow.HideDialog();
        }

        #endregion
    }
}
