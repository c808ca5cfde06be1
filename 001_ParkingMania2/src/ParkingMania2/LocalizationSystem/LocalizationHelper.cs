/*
 * Expands &key& markers in a string into localized text, and expands markers inside that text
 * recursively.
 */
using System.Text;

namespace ParkingMania2.LocalizationSystem
{
    public static class LocalizationHelper
    {
        public const char SPECIFIC_SYMBOL = '&';
        public const char SKIP_SYMBOL = '\\';
        
        /// <summary>
        /// Example: "Go &amp;btn_ok&amp; now" becomes "Go " + the localized btn_ok text + " now".
        /// Beyond depth 10 every &amp; becomes a space, so text whose keys refer back to each other
        /// stops expanding.
        /// </summary>
        public static string LocalizeString(string source, int deep = 0)
        {
            if (deep > 10)
            {
                source = source.Replace(SPECIFIC_SYMBOL, ' ');
            }

            if (string.IsNullOrEmpty(source))
            {
                return source;
            }

            var result = new StringBuilder();
            var buff = new StringBuilder();
            bool specific = false;
            for (int i = 0; i < source.Length; i++)
            {
                // A backslash copies the next character literally, including & or another
                // backslash. A trailing backslash is dropped.
                if (source[i] == SKIP_SYMBOL)
                {
                    if (i + 1 < source.Length) result.Append(source[i + 1]);
                    i++;
                }
                else if (source[i] == SPECIFIC_SYMBOL)
                {
                    // The closing & sends the buffered key to GetLangText. Text after an & that is
                    // never closed stays in the buffer and is left out of the result.
                    if (specific)
                    {
                        result.Append(LocalizeString(Localization.Instance.GetLangText(buff.ToString()), deep + 1));
                        buff.Remove(0, buff.Length);
                    }
                    specific = !specific;
                }
                else if (specific)
                {
                    buff.Append(source[i]);
                }
                else
                {
                    result.Append(source[i]);
                }
            }

            return result.ToString();
        }
    }
}
