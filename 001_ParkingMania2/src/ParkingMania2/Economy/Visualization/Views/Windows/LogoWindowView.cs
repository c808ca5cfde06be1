/*
 * Logo splash window with no behaviour of its own; it only creates a LogoWindowPresenter, which
 * drives the window through the base view.
 */
using UnityEngine;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Windows;

namespace ParkingMania2.Economy.Visualization.Views.Windows
{
    public class LogoWindowView : AbstractWindowView, ILogoWindowView 
    {
        #region Methods

        protected override IEntityPresenter CreatePresenter()
        {
            return new LogoWindowPresenter(this);
        }

        #endregion
    }
}
