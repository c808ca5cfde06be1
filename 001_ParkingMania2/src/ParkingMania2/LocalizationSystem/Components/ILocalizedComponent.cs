/*
 * A component that applies its localized content when Localize is called.
 */
namespace ParkingMania2.LocalizationSystem.Components
{
    public interface ILocalizedComponent
    {
        void Localize();
    }
}
