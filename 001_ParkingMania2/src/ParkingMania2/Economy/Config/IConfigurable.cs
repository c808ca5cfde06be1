/*
 * An object that reads its settings from an IConfig when one is passed to it.
 */
namespace ParkingMania2.Economy.Config {

    public interface IConfigurable {
        void ApplyConfig(IConfig config);
    }

}
