/*
 * Supplies render settings for map markers, keyed by a type string, from an asset loaded out of
 * Resources. The asset is cached in a static field, and a lookup dictionary is built from the
 * serialized array on the first query. Each lookup also fills the entry's two icons from the
 * sprite manager by its icon tag, so the icons are never stored in the asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using ParkingMania2.UGUI.Extension;

namespace ParkingMania2.UGUI.Settings
{
    [Serializable]
    public class MapMarkerSettings : ScriptableObject
    {
        [SerializeField]
        private MarkerRenderSettings[] _settings;

        #region settings 

        protected static MapMarkerSettings _instance;
        protected Dictionary<string, MarkerRenderSettings> _markerRenderSettings;

        /// <summary>
        /// Every access goes through LoadDefaultSettings, so this returns null while the
        /// "MapMarkerSettings" resource can't be loaded, and the load is tried again on the next
        /// access.
        /// </summary>
        public static MapMarkerSettings Instance { get { return LoadDefaultSettings(); } }

        public MarkerRenderSettings GetMarkerRenderSettings(string type)
        {
            if (_markerRenderSettings == null)
            {
                // Built once. Distinct compares whole struct values, so only fully identical
                // entries collapse; two entries sharing a Type but differing elsewhere make
                // ToDictionary throw on the duplicate key.
                _markerRenderSettings = _settings.Distinct()
                    .ToDictionary(x => x.Type, y => y);
            }

            MarkerRenderSettings result;
            if (_markerRenderSettings.TryGetValue(type, out result))
            {
                // result is a copy of the stored struct, so these icons reach only the returned
                // value and are fetched again on every call.
                result.SmallIcon = UGUIRoot.Instance.SpriteManager.GetMiniMapMarkerIcon(result.IconTag);
                result.BigIcon = UGUIRoot.Instance.SpriteManager.GetWorldMapMarkerIcon(result.IconTag);

                return result;
            }

            // For an unknown type this is default(MarkerRenderSettings): a null Type, tag and
            // icons, and a Color of all zeros.
            return result;
        }

        public static MapMarkerSettings LoadDefaultSettings()
        {
            if (_instance == null)
            {
                MapMarkerSettings settings = Resources.Load("MapMarkerSettings") as MapMarkerSettings;
                if (settings != null)
                {
                    _instance = settings;
                }
            }
            return _instance;
        }

        #endregion

        [Serializable]
        public struct MarkerRenderSettings
        {
            public string Type;

            /// <summary>
            /// Kept out of the asset; both icons are filled at lookup time from IconTag.
            /// </summary>
            [NonSerialized]
            public ExtendedSprite SmallIcon;
            [NonSerialized]
            public ExtendedSprite BigIcon;
            public string IconTag;
            public Color ArrowColor;
        }
    }
}
