/*
 * Names four worksheets: config, primary config, default translation and translation.
 */
namespace ParkingMania2.Economy.Config
{
    public enum ConfigWorkSheet
    {
        Config,
        PrimaryConfig,
        DefaultTranslation,
        Translation
    }
}
