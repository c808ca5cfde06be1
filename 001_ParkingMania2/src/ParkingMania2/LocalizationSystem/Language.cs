/*
 * Holds one language's key-to-text table in a trie and answers lookups with a caller-supplied
 * fallback. Missing keys fall back to the result of the default delegate, or to the key itself
 * when no delegate is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ParkingMania2.LocalizationSystem
{
    public class Language
    {
        public string Name;
        public string Country;
        public LanguageCode Code;
        
        public global::Algorithms.Strings.TrieDictionary<string> _localization;

        /// <summary>
        /// This constructor leaves _localization unset, so every lookup below needs it to be
        /// assigned some other way first.
        /// </summary>
        public Language(){}

        public Language(string name, string country, LanguageCode code)
        {
            Name = name;
            Country = country;
            Code = code;
            _localization = new global::Algorithms.Strings.TrieDictionary<string>();
        }

        /// <summary>
        /// With no entry and no default, GetText("menu_play") returns "menu_play".
        /// </summary>
        public string GetText(string key, Func<string> defaultValue = null)
        {
            if (_localization.ContainsKey(key))
            {
                return _localization[key];
            }
            return defaultValue == null ? key : defaultValue();
        }

        /// <summary>
        /// The key gets a "_" suffix before the prefix search. For example, "hint" matches "hint_1"
        /// and "hint_2", and one of their values is returned.
        /// </summary>
        public string GetRandomText(string key, Func<string> defaultValue = null)
        {
            string value;
            if (_localization.TryGetRandomValueWithPrefix(key + "_", out value))
            {
                return value;
            }

            return defaultValue == null ? key : defaultValue();
        }

        public List<string> GetKeys()
        {
            return _localization.Keys.ToList();
        }

        public void SetText(string key, string text)
        {
            _localization[key] = text;
        }

        public void ClearLocalization()
        {
            _localization.Clear();
        }

        /// <summary>
        /// Only keys strictly longer than the prefix count. With keys "hint_", "hint_1" and
        /// "hint_2", the prefix "hint_" gives 2. A count of zero falls to the default, or returns 0
        /// when no default is given.
        /// </summary>
        public int GetStartWithKeyCount(string prefix, Func<int> defaultValue = null)
        {
            int count = _localization.Keys.Count( key => key.StartsWith( prefix ) && key.Length > prefix.Length );
            return count > 0 ? count : (defaultValue == null ? count : defaultValue());
        }

    }
}
