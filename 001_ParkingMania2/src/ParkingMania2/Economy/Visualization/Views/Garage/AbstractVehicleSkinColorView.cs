using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.UGUI.Extension;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Garage
{
    /// <summary>
    /// Skin colour swatch: an image in the colour and a select button whose clicks are passed on
    /// as Clicked. An inactive swatch shows its button as not valid.
    /// </summary>
    public abstract class AbstractVehicleSkinColorView : AbstractView, IAbstractVehicleSkinColorView
    {
        [SerializeField]
        protected Image _image;

        [SerializeField]
        protected SimpleButton _selectButton;

        public event EventHandler Clicked;

        public IViewButton SelectButton
        {
            get { return _selectButton; }
        }

        /// <summary>
        /// The swatch keeps the colour its image already has; custom colours paint it.
        /// </summary>
        public virtual void SetColorIndex(int colorIndex)
        {
        }

        public virtual void SetIsInactive(bool isInactive)
        {
            _selectButton.IsValid = !isInactive;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _selectButton.ButtonClicked += OnSelectButtonClicked;
        }

        protected override void OnDisable()
        {
            _selectButton.ButtonClicked -= OnSelectButtonClicked;
            base.OnDisable();
        }

        private void OnSelectButtonClicked()
        {
            var handler = Clicked;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
