/*
 * Declares the loading window: it updates the tip, with a nullable ad flag, and sets the loading
 * progress.
 */
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.Windows
{
    public interface ILoadingWindowView : IAbstractWindowView, IAndroidBackButtonProcessView
    {
        void UpdateTip(bool? forceAd);

        void SetLoadingProgress(float progress);
    }
}
