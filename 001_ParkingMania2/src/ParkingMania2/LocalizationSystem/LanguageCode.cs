/*
 * Supported languages, with implicit values from EN = 0 to PT = 6.
 */
using System;

namespace ParkingMania2.LocalizationSystem
{
    [Serializable]
    public enum LanguageCode
    {
        EN,

        RU,

        FR,

        IT,

        DE,

        ES,

        PT
    }
}
