using System;
using System.Collections.Generic;

namespace ParkingMania2.LocalizationSystem
{
    /// <summary>
    /// Localizes a source string and fills its placeholders. Placeholder names carry their own
    /// marks, e.g. "#NUM1#", and are replaced literally.
    /// </summary>
    public static class TextParameters
    {
        private static Dictionary<string, object> _tempParameters = new Dictionary<string, object>();

        /// <summary>
        /// Shared scratch dictionary for call sites that build parameters just before a call; clear
        /// it first, since earlier callers leave their entries.
        /// </summary>
        public static Dictionary<string, object> TempParameters
        {
            get { return _tempParameters; }
        }

        /// <summary>
        /// The '&amp;' keys of the source are expanded first, then each placeholder is replaced. A
        /// string value is localized too, so it may itself be a key such as a vehicle name key;
        /// any other value is written with ToString.
        /// </summary>
        public static string LocalizeString(string source, Dictionary<string, object> parameters)
        {
            string result = LocalizationHelper.LocalizeString(source);
            if (parameters == null || string.IsNullOrEmpty(result))
            {
                return result;
            }
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
                string value = parameter.Value is string
                    ? LocalizationHelper.LocalizeString((string) parameter.Value)
                    : Convert.ToString(parameter.Value);
                result = result.Replace(parameter.Key, value);
            }
            return result;
        }
    }
}
