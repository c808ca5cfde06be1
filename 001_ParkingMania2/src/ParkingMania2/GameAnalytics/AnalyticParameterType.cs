/*
 * Value type of an analytics parameter: bool, 64-bit integer, double or string.
 */
namespace ParkingMania2.GameAnalytics
{
    public enum AnalyticParameterType
    {
        Boolean,

        Int64,

        Double,

        /// <summary>
        ///     Строка.
        /// </summary>
        String
    }
}
