/*
 * Window contract for creating and destroying its view.
 */
namespace ParkingMania2.UGUI.Windows
{
    public interface IAbstractWindow
    {
        void CreateWindowView();

        void DestroyWindowView();
    }
}
