/*
 * A view that handles a press of the Android back button.
 */
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.MVPFramework.View {

    public interface IAndroidBackButtonProcessView : IView {

        void OnAndroidBackButtonClick();
    }

}
