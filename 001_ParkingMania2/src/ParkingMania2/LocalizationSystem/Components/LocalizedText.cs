/*
 * Shows a localized, parameterized string on a TMP_Text component on the same GameObject. The
 * source string and a key-value parameter map are passed to TextParameters.LocalizeString, and the
 * result becomes the label's text.
 */
using System.Collections.Generic;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.LocalizationSystem.Components
{
    /// <summary>
    /// RequireComponent makes sure a TMP_Text exists, so LocalizableComponent's lookup finds one.
    /// </summary>
    [RequireComponent(typeof(TMP_Text))]
    public class LocalizedText : AbstractLocalizedComponent<TMP_Text>
    {
        [TextArea( 2, 5 )]
        [SerializeField]
        private string _sourceString;

        /// <summary>
        /// Created in Awake and also in AddParameter, so parameters can be added even before Awake
        /// has run.
        /// </summary>
        private Dictionary<string, object> _parameters;

        private void Awake()
        {
            if (_parameters == null)
            {
                _parameters = new Dictionary<string, object>();
            }
        }

        public TMP_Text TextComponent { get { return LocalizableComponent; } }

        public string SourceString
        {
            get
            {
                return _sourceString;
            }
            // Assigning the same string again does nothing, so it doesn't rebuild the text.
            set
            {
                if (_sourceString != value)
                {
                    _sourceString = value;
                    Localize();
                }
            }
        }

        public override void Localize()
        {
            LocalizableComponent.text = TextParameters.LocalizeString(_sourceString, _parameters);
        }

        /// <summary>
        /// Adding or replacing a parameter does not refresh the text. The new value shows only on
        /// the next Localize, for example after a SourceString change or a language switch.
        /// </summary>
        public void AddParameter(string key, object value)
        {
            if (_parameters == null)
            {
                _parameters = new Dictionary<string, object>();
            }

            object currentValue;
            if (!_parameters.TryGetValue(key, out currentValue) || value != currentValue)
            {
                _parameters[key] = value;
            }
        }

        public void RemoveParameter(string key)
        {
            if (_parameters == null)
            {
                return;
            }

            // Removing a key that isn't present is a no-op.
            if (_parameters.Remove(key))
            {
            }
        }

        public void RemoveAllParameters()
        {
            if (_parameters == null || _parameters.Count == 0)
            {
                return;
            }

            _parameters.Clear();
        }

    }
}
