/*
 * A window presenter for the logo view that adds nothing to the shared base presenter behaviour.
 */
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views.Windows;

namespace ParkingMania2.Economy.Visualization.Presenters.Windows
{
    public class LogoWindowPresenter : AbstractWindowPresenter<ILogoWindowView>
    {
        public LogoWindowPresenter(ILogoWindowView view) : base(view)
        {
        }
    }
}
