/*
 * Base for window views. Destroying a window always also requests that it be disabled, and the
 * Android back key does nothing unless a subclass overrides the handler.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization.Views.Windows
{
    public abstract class AbstractWindowView : AbstractView, IAbstractWindowView, IAndroidBackButtonProcessView
	{
		public override void DestroyView(bool andDisable = false)
		{
			base.DestroyView(true);
		}

        public virtual void OnAndroidBackButtonClick()
        {
        }
	}
}
