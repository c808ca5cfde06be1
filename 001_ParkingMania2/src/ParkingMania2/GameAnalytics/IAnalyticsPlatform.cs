namespace ParkingMania2.GameAnalytics
{
    /// <summary>
    /// Per-platform limits that analytics events must fit before they are sent.
    /// </summary>
    public interface IAnalyticsPlatform
    {
        /// <summary>
        ///     Лимит на количество атрибутов для события.
        /// </summary>
        int AttributesLimit { get; }

        /// <summary>
        ///     Лимит на количество символов в названии атрибута.
        /// </summary>
        int KeyCharactersLimit { get; }

        /// <summary>
        ///     Лимит на количество символов в названии события.
        /// </summary>
        int EventNameCharactersLimit { get; }

        /// <summary>
        ///     Лимит на количество символов в параметре .
        /// </summary>
        int ValueCharactersLimit { get; }

        /// <summary>
        ///     Отправляет событие аналитики.
        /// </summary>
        /// <param name="analyticEvent"></param>
        void SendEvent(AnalyticEvent analyticEvent);
    }
}
