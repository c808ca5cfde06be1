/*
 * SpriteManager instantiates UGUI atlas prefabs from serialized resource links on demand, keeps
 * one instance per AtlasName parented under its own transform, and resolves sprites by building
 * names from a prefix plus a lowercased enum name or id. Every public lookup goes through
 * TryGetExtendedSprite, which returns the default ExtendedSprite when the target atlas has not
 * been loaded, so callers must call LoadAtlas (or LoadAllAtlases) for the right atlas first.
 * Several lookups retry with a shorter name, a default name or a second atlas when the first
 * result has a null Sprite. The two atlas dictionaries are built lazily by Initialize, which every
 * private accessor calls before touching them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views.MapMarkers;
using ParkingMania2.PrefabManagement;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.World;
using UnityEngine;
using UnityEngine.Serialization;

namespace ParkingMania2.UGUI.Managers
{
    public class SpriteManager : MonoBehaviour
    {
        #region Public properties
        /// <summary>
        /// Each value is paired with one serialized link in Initialize, and LoadAllAtlases and
        /// UnloadAllAtlases walk every value, so a new value also needs an entry in the link
        /// dictionary or loading it finds no resource link.
        /// </summary>
        public enum AtlasName
        {
            MainAtlas,
            MenuAtlas,
            GameAtlas,
            CardAtlas,
            LoadingAtlas
        }
        #endregion


        #region Settings variables
        // ATLASES
        [Header("Atlases")]
        [SerializeField] private ResourceLink _mainAtlasAtlasLink;
        [SerializeField] private ResourceLink _menuAtlasLink;
        [SerializeField] private ResourceLink _gameAtlasLink;
        [SerializeField] private ResourceLink _cardAtlasLink;
        [SerializeField] private ResourceLink _loadingAtlasLink;
        #endregion


        #region Static variables
        /// <summary>
        /// Raw sprite names used without a prefix; the pizza, campaign and pickup names follow the
        /// same pattern as the default item prefix plus a lowercased name.
        /// </summary>
        public const string TAXI_PARKING_ICON = "passenger_icon_1";
        public const string PIZZA_PARKING_ICON = "object_icon_pizza";
        public const string CAMPAIGN_PARKING_ICON = "object_icon_experience";
        public const string PICKUP_PARKING_ICON = "object_icon_box";
        public const string GARBAGE_PARKING_ICON = "garbage_parking_icon";
        #endregion


        #region Private variables
        /// <summary>
        /// Built lazily in Initialize instead of in a Unity callback, which is why every accessor
        /// below calls Initialize before using the dictionaries.
        /// </summary>
        private Dictionary<AtlasName, ResourceLink> _atlasResourceLinks; // Atlas name and their resource links: created in initialization
        /// <summary>
        /// Starts with every AtlasName mapped to null; a null entry means the atlas is not loaded.
        /// </summary>
        private Dictionary<AtlasName, UGUIAtlas> _atlasInstancies;  // Atlas name and instantiated atlases: created in initialization
        #endregion


        #region Private Atlases
        private UGUIAtlas _tradeAtlas;
        private UGUIAtlas _garageAtlas;
        private UGUIAtlas _missionAtlas;
        private UGUIAtlas _mapAtlas;
        private UGUIAtlas _playerAtlas;
        #endregion


        #region KeysPrefixes
        /// <summary>
        /// These are serialized, so values set in the Inspector replace these defaults; each lookup
        /// concatenates one of them with a lowercased key to form the sprite name.
        /// </summary>
        [Header("Keys")]
        [SerializeField] private string _itemIconPrefix = "object_icon_";
        [SerializeField] private string _upgradeIconPrefix = "upgrade_icon_";
        [SerializeField] private string _componentIconPrefix = "component_icon_";
        [SerializeField] private string _carIconPrefix = "cars_icon_";
        [SerializeField] private string _characterBrifPrefix = "character_brif_";
        [SerializeField] private string _characterIconPrefix = "character_icon_";
        [SerializeField] private string _gamePurchaseStorePrefix = "gamePurchase_icon_";
        [SerializeField] private string _cardItemsIconPrefix = "itemsCard_icon_";
        [SerializeField] private string _missionRewardIconPrefix = "missionReward_icon_";
        [SerializeField] private string _miniMapMarkerIconPrefix = "miniMap_icon_";
        [SerializeField] private string _worldMapMarkerIconPrefix = "worldMap_icon_";
        [SerializeField] private string _parkingIndicatorIconPrefix = "parkingIndicator_icon_";
        [SerializeField] private string _missionPackWorldMapMarkerInfoIconPrefix = "missionPackWorldMapMarker_info_icon_";
        [SerializeField] private string _vehicleParameterIconPrefix = "vehicleParameter_icon_";
        #endregion


        #region Atlas management functions
        /// <summary>
        /// Loading an atlas a second time does nothing, because a new instance is made only while
        /// the slot is null. Otherwise the prefab behind the atlas's resource link is instantiated
        /// through ResourceManager and stored and parented by SetAtlasInstance.
        /// </summary>
        public void LoadAtlas(AtlasName atlasName)
        {
            UGUIAtlas atlasInstance = GetAtlasInstance(atlasName);
            if (atlasInstance == null)
            {
                atlasInstance = ResourceManager.Instance.Instantiate<UGUIAtlas>(GetAtlasResourceLink(atlasName).gameObject);
                SetAtlasInstance(atlasName, atlasInstance);
            }
        }

        /// <summary>
        /// Clears the slot so a later LoadAtlas builds a fresh instance. The asset unload and
        /// garbage collection run even when nothing was loaded, so UnloadAllAtlases triggers them
        /// once per enum value.
        /// </summary>
        public void UnloadAtlas(AtlasName atlasName)
        {
            UGUIAtlas atlasInstance = GetAtlasInstance(atlasName);
            if (atlasInstance != null)
            {
                Destroy(atlasInstance.gameObject);
                SetAtlasInstance(atlasName, null);
            }

            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        public void LoadAllAtlases()
        {
            // Enum.GetValues yields every declared AtlasName, so this loads all five atlases,
            // skipping those already loaded.
            IEnumerable<AtlasName> atlasNames = Enum.GetValues(typeof(AtlasName)).Cast<AtlasName>();
            foreach (var atlasName in atlasNames)
            {
                LoadAtlas(atlasName);
            }
        }

        public void UnloadAllAtlases()
        {
            IEnumerable<AtlasName> atlasNames = Enum.GetValues(typeof(AtlasName)).Cast<AtlasName>();
            foreach (var atlasName in atlasNames)
            {
                UnloadAtlas(atlasName);
            }
        }
        #endregion


        #region Private Atlas functions
        /// <summary>
        /// Returns null when the name has no entry in the link dictionary.
        /// </summary>
        private ResourceLink GetAtlasResourceLink(AtlasName atlasName)
        {
            Initialize();

            ResourceLink resourceLink = null;
            _atlasResourceLinks.TryGetValue(atlasName, out resourceLink);

            return resourceLink;
        }

        /// <summary>
        /// Passing null only marks the slot as unloaded; destroying the old instance is the
        /// caller's job, as UnloadAtlas does.
        /// </summary>
        private void SetAtlasInstance(AtlasName atlasName, UGUIAtlas instance)
        {
            Initialize();

            _atlasInstancies[atlasName] = instance;

            if (instance != null)
            {
                // worldPositionStays is false, so the atlas keeps its local transform values under
                // this manager instead of being adjusted to keep its world pose.
                instance.transform.SetParent(this.transform, false);
            }
        }

        private UGUIAtlas GetAtlasInstance(AtlasName atlasName)
        {
            Initialize();

            UGUIAtlas atlasInstance = null;
            _atlasInstancies.TryGetValue(atlasName, out atlasInstance);
            
            return atlasInstance;
        }

        /// <summary>
        /// Calling it more than once does nothing extra. The link dictionary holds the link values
        /// present at the first call, so reassigning a link field afterwards does not change which
        /// prefab is loaded.
        /// </summary>
        private void Initialize()
        {
            if (_atlasResourceLinks == null)
            {
                _atlasResourceLinks = new Dictionary<AtlasName, ResourceLink>()
                {
                    {AtlasName.MainAtlas, _mainAtlasAtlasLink},
                    {AtlasName.MenuAtlas, _menuAtlasLink},
                    {AtlasName.GameAtlas, _gameAtlasLink},
                    {AtlasName.CardAtlas, _cardAtlasLink},
                    {AtlasName.LoadingAtlas, _loadingAtlasLink}
                };
            }

            if (_atlasInstancies == null)
            {
                // Pre-filling every key with null lets TryGetValue and the null checks treat an
                // unloaded atlas the same as a key that was never set.
                _atlasInstancies = Enum.GetValues(typeof(AtlasName)).Cast<AtlasName>().ToDictionary(k => k, v => (UGUIAtlas) null);
            }
        }

        /// <summary>
        /// A missing atlas yields the default ExtendedSprite instead of an error; the fallback
        /// chains below detect a failed lookup by a null Sprite.
        /// </summary>
        private ExtendedSprite TryGetExtendedSprite(AtlasName atlasName, string spriteName)
        {
            UGUIAtlas atlas = GetAtlasInstance(atlasName);
            if (atlas == null)
            {
                return default(ExtendedSprite);
            }
            return atlas.GetSpriteByName(spriteName);
        }
        #endregion


        #region ItemIcons
        public ExtendedSprite GetItemIconSprite(ItemType itemType)
        {
            // For an item type named Pizza, the name would be "object_icon_pizza", looked up in
            // MainAtlas.
            return TryGetExtendedSprite(AtlasName.MainAtlas, _itemIconPrefix + itemType.ToString().ToLower());
        }
        #endregion

        #region UpgradeIcons
        /// <summary>
        /// Tries up to three names in CardAtlas. For a type named Speed and id "Lv2":
        /// "upgrade_icon_speed_lv2", then "upgrade_icon_speed", then "upgrade_icon_none". An empty
        /// or null id skips straight to the plain type name.
        /// </summary>
        public ExtendedSprite GetUpgradeIconSprite(UpgradeType upgradeType, string upgradeId = "")
        {
            string iconName = _upgradeIconPrefix + upgradeType.ToString().ToLower();

            if (!string.IsNullOrEmpty(upgradeId))
            {
                iconName += "_" + upgradeId.ToLower();
            }

            ExtendedSprite upgradeIcon = TryGetExtendedSprite(AtlasName.CardAtlas, iconName);

            if (upgradeIcon.Sprite == null)
            {
                iconName = _upgradeIconPrefix + upgradeType.ToString().ToLower();
                upgradeIcon = TryGetExtendedSprite(AtlasName.CardAtlas, iconName);
            }

            if (upgradeIcon.Sprite == null)
            {
                iconName = _upgradeIconPrefix + UpgradeType.None.ToString().ToLower();
                upgradeIcon = TryGetExtendedSprite(AtlasName.CardAtlas, iconName);
            }

            return upgradeIcon;
        }
        #endregion


        #region ComponentIcons
        /// <summary>
        /// Like the upgrade lookup but with only two steps and no generic fallback, so the result
        /// may still have a null Sprite.
        /// </summary>
        public ExtendedSprite GetComponentIconSprite(VehicleComponentType componentType, string upgradeId = "")
        {
            string iconName = _componentIconPrefix + componentType.ToString().ToLower();

            if (!string.IsNullOrEmpty(upgradeId))
            {
                iconName += "_" + upgradeId.ToLower();
            }

            ExtendedSprite upgradeIcon = TryGetExtendedSprite(AtlasName.CardAtlas, iconName);

            if (upgradeIcon.Sprite == null)
            {
                iconName = _componentIconPrefix + componentType.ToString().ToLower();
                upgradeIcon = TryGetExtendedSprite(AtlasName.CardAtlas, iconName);
            }
            return upgradeIcon;
        }
        #endregion


        #region MissionRewardIcons
        /// <summary>
        /// Picks the smallest n of at least 1 with n/10 &gt;= weight. For weight 0.25, n = 1 and 2
        /// fail (0.1, 0.2) and n = 3 stops, giving "missionReward_icon_3". A weight of 0.1 or less,
        /// or NaN, gives 1. The count has no upper bound, so a weight of 2 gives 20.
        /// </summary>
        public ExtendedSprite GetMissionRewardIconSprite(float weight)
        {
            int classicWeight = 1; // 0.1
            while (weight > (classicWeight / 10f))
            {
                classicWeight++;
            }

            string iconName = _missionRewardIconPrefix + classicWeight;
            return TryGetExtendedSprite(AtlasName.MenuAtlas, iconName);
        }
        #endregion


        #region GameStatusMessageIcons
        public ExtendedSprite GetImageByStatusMessageKind(StatusMessageKind statusMessageKind)
        {
            // Kinds not listed in the switch leave the name empty, and that empty name is still
            // looked up in GameAtlas.
            string iconName = string.Empty;
            switch (statusMessageKind)
            {
                case StatusMessageKind.MissionTime:
                    iconName = "time_icon";
                    break;
                case StatusMessageKind.PlayerGasoline:
                    iconName = "fuel_icon";
                    break;
                case StatusMessageKind.VehicleHealth:
                    iconName = "parking_repair";
                    break;
                case StatusMessageKind.Collision:
                    iconName = "message_icon";
                    break;
            }
            return TryGetExtendedSprite(AtlasName.GameAtlas, iconName);
        }
        #endregion


        #region GameKeyValueIcons
        public ExtendedSprite GetCounterImageByKeyValue(string keyValue)
        {
            // Strips every '&' and lowercases with the invariant culture, so "&Star&" becomes
            // "star" and maps to "star_icon"; any other key leaves the name empty.
            keyValue = keyValue.Replace("&", string.Empty).ToLowerInvariant();
            string iconName = string.Empty;
            switch (keyValue)
            {
                    case "star":
                    iconName = "star_icon";
                    break;
                    case "key":
                    iconName = "key_icon";
                    break;
            }
            return TryGetExtendedSprite(AtlasName.GameAtlas, iconName);
        }
        #endregion


        #region CarIcons
        public ExtendedSprite GetCarIconSpriteById(string carId)
        {
            // carId must not be null, since ToLower is called on it directly.
            string iconName = _carIconPrefix + carId.ToLower();
            return TryGetExtendedSprite(AtlasName.CardAtlas, iconName);
        }
        #endregion


        #region CharacterBrifIcon
        /// <summary>
        /// Falls back to the default character's brief sprite, "character_brif_teacher" unless
        /// another default is passed; both names are looked up in MainAtlas, so MainAtlas must be
        /// loaded.
        /// </summary>
        public ExtendedSprite GetCharacterBrif(string characterName, string defaultCharacterName = "teacher")
        {
            string iconName = _characterBrifPrefix + characterName.ToLower();

            ExtendedSprite defaultIcon = TryGetExtendedSprite(AtlasName.MainAtlas, iconName);
            if (defaultIcon.Sprite != null)
            {
                return defaultIcon;
            }
            return TryGetExtendedSprite(AtlasName.MainAtlas, _characterBrifPrefix + defaultCharacterName.ToLower());
        }
        #endregion
        
        #region CharacterIcon
        /// <summary>
        /// Same fallback as GetCharacterBrif, but built with the character icon prefix.
        /// </summary>
        public ExtendedSprite GetCharacterIcon(string characterName, string defaultCharacterName = "teacher")
        {
            string iconName = _characterIconPrefix + characterName.ToLower();

            ExtendedSprite defaultIcon = TryGetExtendedSprite(AtlasName.MainAtlas, iconName);
            if (defaultIcon.Sprite != null)
            {
                return defaultIcon;
            }
          
            return TryGetExtendedSprite(AtlasName.MainAtlas, _characterIconPrefix + defaultCharacterName.ToLower());
        }
        #endregion


        #region StoreIcons
        /// <summary>
        /// Tries the same name in MainAtlas and then in MenuAtlas, so the icon is found in
        /// whichever of the two is loaded and contains it.
        /// </summary>
        public ExtendedSprite GetGamePurchaseStoreIcon(string gamePuchaseId)
        {
            string iconName = _gamePurchaseStorePrefix + gamePuchaseId.ToLower();

            ExtendedSprite iconSprite = TryGetExtendedSprite(AtlasName.MainAtlas, iconName);
            if (iconSprite.Sprite != null)
            {
                return iconSprite;
            }

            return TryGetExtendedSprite(AtlasName.MenuAtlas, iconName);
        }
        #endregion


        #region SaleIcons
        /// <summary>
        /// Uses a different prefix and atlas than GetItemIconSprite for the same ItemType, so one
        /// item can have both an inventory icon and a card icon.
        /// </summary>
        public ExtendedSprite GetCardIconByItemType(ItemType itemType)
        {
            string iconName = _cardItemsIconPrefix + itemType.ToString().ToLower();
            return TryGetExtendedSprite(AtlasName.CardAtlas, iconName);
        }
        #endregion


        #region MarkKeys
        /// <summary>
        /// Minimap markers come from GameAtlas, while world map markers below come from MenuAtlas,
        /// so each needs its own atlas loaded.
        /// </summary>
        public ExtendedSprite GetMiniMapMarkerIcon(string type)
        {
            string iconName = _miniMapMarkerIconPrefix + type.ToLower();
            return TryGetExtendedSprite(AtlasName.GameAtlas, iconName);
        }

        public ExtendedSprite GetWorldMapMarkerIcon(string type)
        {
            string iconName = _worldMapMarkerIconPrefix + type.ToLower();
            return TryGetExtendedSprite(AtlasName.MenuAtlas, iconName);
        }

        public ExtendedSprite GetParkingIndicatorIcon(IconEnum iconEnum)
        {
            // The IconEnum value name is lowercased and appended to the parking indicator prefix.
            string iconName = _parkingIndicatorIconPrefix + iconEnum.ToString().ToLower();
            return TryGetExtendedSprite(AtlasName.GameAtlas, iconName);
        }

        /// <summary>
        /// Uses the same MainAtlas-then-MenuAtlas fallback as the store icons, keyed by the
        /// lowercased view state name.
        /// </summary>
        public ExtendedSprite GetMissionPackWorldMapMarkerInfoIcon(MissionPackMapMarkerViewState state)
        {
            string iconName = _missionPackWorldMapMarkerInfoIconPrefix + state.ToString().ToLower();

            ExtendedSprite iconSprite = TryGetExtendedSprite(AtlasName.MainAtlas, iconName);
            if (iconSprite.Sprite != null)
            {
                return iconSprite;
            }

            return TryGetExtendedSprite(AtlasName.MenuAtlas, iconName);
        }
        #endregion


        #region VehicleParameterIcons
        /// <summary>
        /// Get icon for vehicle parameter which can be upgraded in garage
        /// </summary>
        public ExtendedSprite GetVehicleParameterIcon(VehicleParameterType parameterType)
        {
            // Resolved only from MenuAtlas, so it returns the default ExtendedSprite while
            // MenuAtlas is unloaded.
            string iconName = _vehicleParameterIconPrefix + parameterType.ToString().ToLower();
            return TryGetExtendedSprite(AtlasName.MenuAtlas, iconName);
        }
        #endregion
    }
}
