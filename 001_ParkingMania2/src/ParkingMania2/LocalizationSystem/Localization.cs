using System;
using System.Collections.Generic;
using System.Linq;

using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Containers;
using ParkingMania2.Economy.Persistance;
using ParkingMania2.Engine;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.Settings;

using UnityEngine;

namespace ParkingMania2.LocalizationSystem
{
    /// <summary>
    /// Singleton that holds every language and the enabled localized components. It is created on
    /// first access to Instance.
    /// </summary>
    public class Localization
    {
        private const string KeyName = "KEY";

        /// <summary>
        /// Static and filled before the constructor runs, because the constructor may already pick
        /// a language from loaded settings.
        /// </summary>
        private static List<Language> _availableLanguages;

        /// <summary>
        /// Container for language data. <see cref="Economy.Core.Containers.ResourceDataContainer{TData}"/>
        /// </summary>
        public static ResourceDataContainer<List<Language>> LanguagesDefaultContainer = new ResourceDataContainer<List<Language>>("languages");

        /// <summary>
        /// Container for language for delta data. <see cref="Economy.Core.Containers.ResourceDataContainer{TData}"/>
        /// </summary>
        public static ResourceDataContainer<Dictionary<LanguageCode, Language>> DeltaLanguagesDefaultContainer = new ResourceDataContainer<Dictionary<LanguageCode, Language>>("languages_delta");

        /// <summary>
        /// Downloaded deltas are persisted as JSON, with the bundled "languages_delta" resource as
        /// the default.
        /// </summary>
        public static JsonFileDataContainer<Dictionary<LanguageCode, Language>> DeltaLanguagesContainer = new JsonFileDataContainer<Dictionary<LanguageCode, Language>>("languages_delta", DeltaLanguagesDefaultContainer);

        private Localization()
        {
            _activeLocalizedComponents = new HashSet<ILocalizedComponent>();
            // Subscribes first, so settings loaded later still set the language. If settings are
            // already loaded, they are applied now.
            PlayerManager.SettingsLoaded += PlayerManagerOnSettingsLoaded;
            if (PlayerManager.Settings != null)
            {
                PlayerManagerOnSettingsLoaded( PlayerManager.Settings, null );
            }
        }

        private static Localization _instance;
        private HashSet<ILocalizedComponent> _activeLocalizedComponents;

        /// <summary>
        /// Instance of <see cref="Localization"/>. Applies stored deltas on first access.
        /// </summary>
        public static Localization Instance
        {
            get
            {
                // The language list must exist before construction, since SetLanguage falls back
                // to its first entry. Deltas are applied after that, so they overwrite bundled
                // texts and can add languages.
                if (_instance == null)
                {
                    _availableLanguages = LanguagesDefaultContainer.GetData() ?? new List<Language>();
                    _instance = new Localization();

                    DeltaLanguagesContainer.GetModifyDate();
                    _instance.ApplyDelta( DeltaLanguagesContainer.GetData() );
                }
                return _instance;
            }
        }

        ~Localization()
        {

        }
        public Language Language { get; protected set; }


        public string Lang { get { return Language != null ? Language.Name : null; } }

        /// <summary>
        /// Get localized token
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="defaultValue">Text when can not found localization</param>
        /// <returns>Localized token</returns>
        public string GetLangText(string key, string defaultValue = null)
        {
            // Lookup order is current language, then English, then defaultValue, then the key. A
            // missing key therefore needs a language with code EN, and a language must be set.
            return Language.GetText(key, () => GetLanguageByCode( LanguageCode.EN ).GetText( key, () => defaultValue ?? key ));

        }

        /// <summary>
        /// Same fallback order as GetLangText, applied to random variants.
        /// </summary>
        public string GetRandomText(string key, string defaultValue = null)
        {
            return Language.GetRandomText(key, () => GetLanguageByCode(LanguageCode.EN).GetRandomText(key, () => defaultValue ?? key));

        }

        public int GetStartWithKeyCount(string prefix)
        {
            // If the current language has no keys under the prefix, the count comes from English
            // and may still be 0.
            return Language.GetStartWithKeyCount(prefix, () => GetLanguageByCode(LanguageCode.EN).GetStartWithKeyCount(prefix));
        }


        /// <summary>
        /// Get available languages in string array
        /// </summary>
        public string[] GetAvailableLangs()
        {
            return _availableLanguages.Select( l => l.Name ).ToArray();
        }

        /// <summary>
        /// Get language by its name
        /// </summary>
        /// <param name="name">Name of language</param>
        /// <returns>The language</returns>
        public Language GetLanguageByName(string name)
        {
            // Exact, case-sensitive match. Returns null when nothing matches.
            return _availableLanguages.FirstOrDefault( l => l.Name.Equals( name ) );
        }

        /// <summary>
        /// Get language by its code
        /// </summary>
        /// <param name="code">Country code of language</param>
        /// <returns>The language</returns>
        public Language GetLanguageByCode(LanguageCode code)
        {
            return _availableLanguages.FirstOrDefault( l => l.Code.Equals( code ) );
        }

        /// <summary>
        /// Set current language by name
        /// </summary>
        /// <param name="languageName">Name of language</param>
        public void SetLanguage(string languageName)
        {
            SetLanguage(GetLanguageByName(languageName));
        }

        /// <summary>
        /// Set current language by code
        /// </summary>
        /// <param name="code">Code of language</param>
        public void SetLanguage(LanguageCode code)
        {
            SetLanguage(GetLanguageByCode(code));
        }

        /// <summary>
        /// Set current language
        /// </summary>
        /// <param name="language">The language</param>
        public void SetLanguage(Language language)
        {
            // Reselecting the current language is a no-op, and components are not refreshed. An
            // unknown language goes on to the fallback below, also while none is set yet.
            if (Language == language && language != null)
            {
                return;
            }

            Language = language;
            // An unknown name or code falls back to the first available language. The list must
            // not be empty.
            if (Language == null)
            {
                Language = _availableLanguages.First();
            }
            UpdateComponents();
        }

        /// <summary>
        /// Save languages in internal storage
        /// </summary>
        public static void SaveLanguages()
        {
            // Saves the in-memory list, including any merged deltas.
            GameEngine.ResourcePersistanceService.Save<List<Language>>("languages", _availableLanguages, true);
        }

        /// <summary>
        /// Register <see cref="ILocalizedComponent"/>
        /// </summary>
        /// <param name="component">Register component</param>
        public void RegisterComponent(ILocalizedComponent component)
        {
            _activeLocalizedComponents.Add( component );
        }

        /// <summary>
        /// Unregister <see cref="ILocalizedComponent"/>
        /// </summary>
        /// <param name="component">Unregister component</param>
        public void UnregisterComponent( ILocalizedComponent component )
        {
            _activeLocalizedComponents.Remove( component );
        }

        /// <summary>
        /// Update all localized components
        /// </summary>
        private void UpdateComponents()
        {
            // Localize must not enable or disable localized components. Changing the set during
            // this loop throws.
            foreach (var component in _activeLocalizedComponents)
            {
                component.Localize();
            }
        }

        /// <summary>
        /// Parse delta token from json
        /// </summary>
        /// <param name="json">Json</param>
        /// <returns>Key - country code. Value - <see cref="Language"/></returns>
        public Dictionary<LanguageCode, Language> ParseDeltaFromJson(string json, bool useSavedData = true)
        {
            // Each JSON entry is one phrase: "KEY" holds the key, and each LanguageCode name holds
            // that language's text. Only texts that differ from the bundled ones end up in the
            // result.
            var phrases = GetPhrasesFromJson(json);
            // When useSavedData is false, every text counts as changed.
            var savedLanguages = useSavedData ? ArrayToDictionary(LanguagesDefaultContainer.GetData()) : new Dictionary<LanguageCode, Language>();
            var deltaDict = new Dictionary<LanguageCode, Language>();
            foreach (var phraseDict in phrases)
            {
                if (!phraseDict.ContainsKey(KeyName))
                {
                    continue;
                }
                var key = phraseDict[KeyName];

                foreach (LanguageCode code in Enum.GetValues(typeof(LanguageCode)))
                {
                    string text;
                    if (!phraseDict.TryGetValue(code.ToString(), out text))
                    {
                        continue;
                    }
                    // Texts equal to the bundled ones are dropped. Example:
                    // {"KEY":"start","EN":"Start","DE":"Los"} with bundled EN "Start" yields a
                    // delta holding only DE.
                    if (savedLanguages.ContainsKey(code) && text.Equals(savedLanguages[code].GetText(key)))
                    {
                        continue;
                    }
                    if (!deltaDict.ContainsKey(code))
                    {
                        // A language first seen in the delta gets its code as both name and
                        // country.
                        deltaDict[code] = new Language(code.ToString(), code.ToString(), code);
                    }
                    deltaDict[code].SetText(key, text);

                }
            }
           

            return deltaDict;
        }

        /// <summary>
        /// <see cref="ParseDeltaFromJson"/>
        /// </summary>
        /// <param name="delta"></param>
        public void ApplyDelta(Dictionary<LanguageCode, Language> delta)
        {
            // A null delta, meaning nothing is stored, leaves all languages unchanged.
            if (delta == null)
            {
                return;
            }
            foreach (var pair in delta)
            {
                var language = GetLanguageByCode(pair.Key);
                if (language == null)
                {
                    // For an unknown code, the delta language is added as a whole.
                    AddAvailableLanguage(pair.Value);
                }
                else
                {
                    var keys = pair.Value.GetKeys();
                    foreach (var key in keys)
                    {
                        // Overwrites key by key. Keys absent from the delta keep their current
                        // text.
                        language.SetText(key, pair.Value.GetText(key));
                    }
                }
            }

            // Visible texts are refreshed to show the merged values.
            UpdateComponents();
        }

        /// <summary>
        /// Get dictionaries of key-value phrases from json string
        /// </summary>
        /// <param name="json">Json string</param>
        /// <returns>Dictionaries key-value phrases</returns>
        private Dictionary<string, string>[] GetPhrasesFromJson(string json)
        {
            var delta = new Dictionary<string, string>[0];
            // Escaped "\n" sequences become real line breaks before parsing.
            json = json.Replace("\\n", "\n");
            // Starts as an empty array, so if it is left unassigned the caller's loop has nothing
            // to do.
            JsonSerializer.TryDeserialize<Dictionary<string, string>[]>(json, ref delta);
            return delta;
        }

        /// <summary>
        /// Convert list of languages to dictionary
        /// </summary>
        /// <param name="languages">Languages. Can be null</param>
        /// <returns>Key - <see cref="LanguageCode"/>. Value - <see cref="Language"/></returns>
        private static Dictionary<LanguageCode, Language> ArrayToDictionary(List<Language> languages)
        {
            var dict = new Dictionary<LanguageCode, Language>();
            if (languages != null)
            {
                foreach (var item in languages)
                {
                    // When codes repeat, the last language wins.
                    dict[item.Code] = item;
                }
            }

            return dict;
        }

        private void PlayerManagerOnSettingsLoaded(GameSettings gameSettings, GameSettings oldSettings)
        {
            SetLanguage(gameSettings.Locale);

            // The handler moves from the old settings to the new ones, so only the current
            // settings drive locale changes and nothing is subscribed twice.
            if (gameSettings != oldSettings)
            {
                if (oldSettings != null)
                {
                    oldSettings.LocaleChanged -= SetLanguage;
                }
                gameSettings.LocaleChanged += SetLanguage;
            }

        }

        /// <summary>
        /// Add language
        /// </summary>
        /// <param name="language">Language to add</param>
        private void AddAvailableLanguage(Language language)
        {
            // A language whose code already exists is ignored.
            if (GetLanguageByCode(language.Code) != null)
            {
                return;
            }
            _availableLanguages.Add( language );
        }
    }
}
