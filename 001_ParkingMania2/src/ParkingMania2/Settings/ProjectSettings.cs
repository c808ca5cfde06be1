/*
 * Provides a single ScriptableObject asset that holds remote link strings and default
 * GameSettings. The asset is loaded lazily from Resources and cached in a static field.
 */
namespace ParkingMania2.Settings
{
    using UnityEngine;

    [System.Serializable]
    public class ProjectSettings : ScriptableObject
    {
        public string CONFIG_LINK;
        public string PRIMARY_CONFIG_LINK;
        public string DELTA_TRANSLATION_LINK;
        public string TRANSLATION_LINK;
        public string DISTRIBUTION_CONFIG_LINK;
        public string DISTRIBUTION_PRIMARY_CONFIG_LINK;
        public string DISTRIBUTION_DELTA_TRANSLATION_LINK;
        public string DISTRIBUTION_TRANSLATION_LINK;
        private static ProjectSettings _instance;
        public GameSettings GameSettings = new GameSettings();

        public static ProjectSettings Instance
        {
            get
            {
                return LoadDefaultSettings();
            }
        }

        /// <summary>
        /// Loads the asset named ProjectSettings from a Resources folder on first use. If the asset
        /// is missing, the cache stays null, null is returned, and the load is retried on the next
        /// call. Unity's null check also treats a destroyed asset as null, which triggers a reload.
        /// </summary>
        public static ProjectSettings LoadDefaultSettings()
        {
            if (_instance == null)
            {
                var objectResource = Resources.Load("ProjectSettings") as ProjectSettings;
                if (objectResource != null)
                {
                    _instance = objectResource;
                }
            }
            return _instance;
        }
    }
}
