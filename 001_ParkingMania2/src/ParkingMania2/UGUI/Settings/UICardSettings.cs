/*
 * Supplies per-upgrade-type visual settings for upgrade cards, currently an icon scale multiplier,
 * from a Resources asset cached in a static field. A lookup tries the requested type first, then
 * the entry for UpgradeType.None, then a shared default whose multiplier is 1. Group equality
 * rests only on UpgradeType, so duplicate types are dropped before the dictionary is built.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.UGUI.Settings
{
    [Serializable]
    public class UICardSettings : ScriptableObject
    {
        #region settings 

        public event Action Changed;

        [Serializable]
        public class VisualUpgradeCardSettingsGroup
        {
            public UpgradeType UpgradeType;
            public VisualUpgradeCardSettings VisualUpgradeCardSettings;

            /// <summary>
            /// Two groups are equal when their UpgradeType matches, whatever their settings hold;
            /// together with GetHashCode, this lets Distinct keep only the first group listed for
            /// each type.
            /// </summary>
            public override bool Equals(object obj)
            {
                var group = obj as VisualUpgradeCardSettingsGroup;

                return group != null && UpgradeType.Equals(group.UpgradeType);
            }

            public override int GetHashCode()
            {
                // The hash is the enum's underlying value, which matches Equals since both depend
                // only on UpgradeType.
                return (int)UpgradeType;
            }
        }

        [Serializable]
        public class VisualUpgradeCardSettings
        {
            public float IconScaleMultiplier = 1f;
        }

        [SerializeField]
        protected List<VisualUpgradeCardSettingsGroup> _settings;

        /// <summary>
        /// Static, so one default instance is created lazily and shared by every UICardSettings
        /// object.
        /// </summary>
        protected static VisualUpgradeCardSettings _defaultVisualUpgradeCardSettings;
        protected static UICardSettings _instance;
        protected Dictionary<UpgradeType, VisualUpgradeCardSettingsGroup> _upgradeTypeSettings;

        protected VisualUpgradeCardSettings EmptyVisualUpgradeCardSettings
        {
            get { return _defaultVisualUpgradeCardSettings ?? (_defaultVisualUpgradeCardSettings = new VisualUpgradeCardSettings()); }
        }

        public static UICardSettings Instance { get { return LoadDefaultSettings(); } }

        public VisualUpgradeCardSettings GetVisualUpgradeCardSettings(UpgradeType upgradeType)
        {
            if (_upgradeTypeSettings == null)
            {
                // Because equality looks only at UpgradeType, repeated types collapse to the first
                // entry, and ToDictionary never meets a repeated key.
                _upgradeTypeSettings = _settings.Distinct()
                                                .ToDictionary(x => x.UpgradeType, y => y);
            }

            VisualUpgradeCardSettingsGroup result;
            if (_upgradeTypeSettings.TryGetValue(upgradeType, out result))
            {
                return result.VisualUpgradeCardSettings;
            }

            // Fallback: a type with no entry of its own gets the None group's settings when the
            // list has one.
            if (_upgradeTypeSettings.TryGetValue(UpgradeType.None, out result))
            {
                return result.VisualUpgradeCardSettings;
            }

            // Reached only when neither the requested type nor None is listed; this gives a
            // multiplier of 1.
            return EmptyVisualUpgradeCardSettings;
        }

        public static UICardSettings LoadDefaultSettings()
        {
            if (_instance == null)
            {
                // The asset must be named "UICardSettings" inside a Resources folder; if it isn't
                // found, Instance stays null and the load is retried on each access.
                UICardSettings settings = Resources.Load("UICardSettings") as UICardSettings;
                if (settings != null)
                {
                    _instance = settings;
                }
            }
            return _instance;
        }

        #endregion
    }
}
