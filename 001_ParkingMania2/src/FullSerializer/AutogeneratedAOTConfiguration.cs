/*
 * Serializes a few Unity value types and keeps a registry of converter types. fsConverterRegistrar
 * lists converter types as typed static fields, and its static constructor collects each field
 * type whose name has the Register_ prefix into a shared Converters list. It then runs any static
 * methods with that prefix. Each converter subclasses fsDirectConverter<T> and maps fixed string
 * keys to members of one Unity type, in both directions. CreateInstance supplies the starting
 * object, DoDeserialize fills it from the dictionary, and DoSerialize writes the same keys back
 * out, so the key strings in each pair must match.
 */
using System;
using FullSerializer;
using FullSerializer.Internal;
using FullSerializer.Internal.DirectConverters;
using FullSerializer.Speedup;

namespace FullSerializer {
    /// <summary>
    /// Registration is driven purely by reflection over this class's own declared members. Adding a
    /// converter means declaring another Register_-prefixed field of its type, and no other code
    /// change in this class is needed.
    /// </summary>
    public class fsConverterRegistrar {
        /// <summary>
        /// The static constructor reads only FieldType from these fields, never their values, so
        /// none of them needs to be assigned for registration to work.
        /// </summary>
        public static AnimationCurve_DirectConverter Register_AnimationCurve_DirectConverter;
        public static Bounds_DirectConverter Register_Bounds_DirectConverter;
        public static Gradient_DirectConverter Register_Gradient_DirectConverter;
        public static Keyframe_DirectConverter Register_Keyframe_DirectConverter;
        public static LayerMask_DirectConverter Register_LayerMask_DirectConverter;
        public static Rect_DirectConverter Register_Rect_DirectConverter;
        /// <summary>
        /// Only the Register_ prefix of a field name is checked; the rest of the name is never
        /// read. Some names keep a _DirectConverter suffix and others drop it, and both register
        /// the same way. A field renamed without the prefix silently drops its type from
        /// Converters.
        /// </summary>
        public static ParkingMania2_Economy_Award_AwardWorldHolder_DirectConverter Register_ParkingMania2_Economy_Award_AwardWorldHolder;
        public static ParkingMania2_Economy_Award_ComplexAward_DirectConverter Register_ParkingMania2_Economy_Award_ComplexAward;
        public static ParkingMania2_Economy_Award_ItemsAward_DirectConverter Register_ParkingMania2_Economy_Award_ItemsAward;
        public static ParkingMania2_Economy_Award_LuxuryItemsAward_DirectConverter Register_ParkingMania2_Economy_Award_LuxuryItemsAward;
        public static ParkingMania2_Economy_Award_PurchaseObjectAward_DirectConverter Register_ParkingMania2_Economy_Award_PurchaseObjectAward;
        public static ParkingMania2_Economy_Award_RoundedItemsAward_DirectConverter Register_ParkingMania2_Economy_Award_RoundedItemsAward;
        public static ParkingMania2_Economy_Award_StoreSuitcasePurchaseAward_DirectConverter Register_ParkingMania2_Economy_Award_StoreSuitcasePurchaseAward;
        public static ParkingMania2_Economy_Award_Suitcase_DirectConverter Register_ParkingMania2_Economy_Award_Suitcase;
        public static ParkingMania2_Economy_Award_SuitcaseAward_DirectConverter Register_ParkingMania2_Economy_Award_SuitcaseAward;
        public static ParkingMania2_Economy_Award_UnlockObjectAward_DirectConverter Register_ParkingMania2_Economy_Award_UnlockObjectAward;
        public static ParkingMania2_Economy_Cards_AbstractCard_DirectConverter Register_ParkingMania2_Economy_Cards_AbstractCard;
        public static ParkingMania2_Economy_Cards_CardUpgradable_ParkingMania2_Economy_Cards_IUpgradeLevel__DirectConverter Register_ParkingMania2_Economy_Cards_CardUpgradable_ParkingMania2_Economy_Cards_IUpgradeLevel_;
        public static ParkingMania2_Economy_Cards_CardUpgradable_ParkingMania2_Economy_Cards_UpgradeCategoryLevel__DirectConverter Register_ParkingMania2_Economy_Cards_CardUpgradable_ParkingMania2_Economy_Cards_UpgradeCategoryLevel_;
        public static ParkingMania2_Economy_Cards_CardUpgradable_ParkingMania2_Economy_Cards_VehicleSaleInfoLevel__DirectConverter Register_ParkingMania2_Economy_Cards_CardUpgradable_ParkingMania2_Economy_Cards_VehicleSaleInfoLevel_;
        public static ParkingMania2_Economy_Cards_ItemsCard_DirectConverter Register_ParkingMania2_Economy_Cards_ItemsCard;
        public static ParkingMania2_Economy_Cards_SkinColorCard_DirectConverter Register_ParkingMania2_Economy_Cards_SkinColorCard;
        public static ParkingMania2_Economy_Cards_VehicleCard_DirectConverter Register_ParkingMania2_Economy_Cards_VehicleCard;
        public static ParkingMania2_Economy_Cards_VehicleUpgradeCard_DirectConverter Register_ParkingMania2_Economy_Cards_VehicleUpgradeCard;
        public static ParkingMania2_Economy_Cards_VisualUpgradeCard_DirectConverter Register_ParkingMania2_Economy_Cards_VisualUpgradeCard;
        public static ParkingMania2_Economy_City_DirectConverter Register_ParkingMania2_Economy_City;
        public static ParkingMania2_Economy_CityState_DirectConverter Register_ParkingMania2_Economy_CityState;
        public static ParkingMania2_Economy_Config_AreaInfo_DirectConverter Register_ParkingMania2_Economy_Config_AreaInfo;
        public static ParkingMania2_Economy_Config_CarComponentParameterInfo_DirectConverter Register_ParkingMania2_Economy_Config_CarComponentParameterInfo;
        public static ParkingMania2_Economy_Config_CarInfo_DirectConverter Register_ParkingMania2_Economy_Config_CarInfo;
        public static ParkingMania2_Economy_Config_CarLevelInfo_DirectConverter Register_ParkingMania2_Economy_Config_CarLevelInfo;
        public static ParkingMania2_Economy_Config_CarUpgradeInfo_DirectConverter Register_ParkingMania2_Economy_Config_CarUpgradeInfo;
        public static ParkingMania2_Economy_Config_CardGeneratorInfo_DirectConverter Register_ParkingMania2_Economy_Config_CardGeneratorInfo;
        public static ParkingMania2_Economy_Config_CoinInfo_DirectConverter Register_ParkingMania2_Economy_Config_CoinInfo;
        public static ParkingMania2_Economy_Config_GlobalVariables_DirectConverter Register_ParkingMania2_Economy_Config_GlobalVariables;
        public static ParkingMania2_Economy_Config_ItemInfo_DirectConverter Register_ParkingMania2_Economy_Config_ItemInfo;
        public static ParkingMania2_Economy_Config_MissionInfo_DirectConverter Register_ParkingMania2_Economy_Config_MissionInfo;
        public static ParkingMania2_Economy_Config_MissionPackInfo_DirectConverter Register_ParkingMania2_Economy_Config_MissionPackInfo;
        public static ParkingMania2_Economy_Config_ParkingPlaceInfo_DirectConverter Register_ParkingMania2_Economy_Config_ParkingPlaceInfo;
        public static ParkingMania2_Economy_Config_PlayerLevelInfo_DirectConverter Register_ParkingMania2_Economy_Config_PlayerLevelInfo;
        public static ParkingMania2_Economy_Config_PurchaseInfo_DirectConverter Register_ParkingMania2_Economy_Config_PurchaseInfo;
        public static ParkingMania2_Economy_Config_SlotInfo_DirectConverter Register_ParkingMania2_Economy_Config_SlotInfo;
        public static ParkingMania2_Economy_Config_StatusMessageInfo_DirectConverter Register_ParkingMania2_Economy_Config_StatusMessageInfo;
        public static ParkingMania2_Economy_Config_SuitcaseInfo_DirectConverter Register_ParkingMania2_Economy_Config_SuitcaseInfo;
        public static ParkingMania2_Economy_Config_UpgradeCategoryLevelInfo_DirectConverter Register_ParkingMania2_Economy_Config_UpgradeCategoryLevelInfo;
        public static ParkingMania2_Economy_Existing_BuyVehicleTutorial_DirectConverter Register_ParkingMania2_Economy_Existing_BuyVehicleTutorial;
        public static ParkingMania2_Economy_Existing_CarsTutorial_DirectConverter Register_ParkingMania2_Economy_Existing_CarsTutorial;
        public static ParkingMania2_Economy_Existing_CloudTutorial_DirectConverter Register_ParkingMania2_Economy_Existing_CloudTutorial;
        public static ParkingMania2_Economy_Existing_CustomizeColorTutorial_DirectConverter Register_ParkingMania2_Economy_Existing_CustomizeColorTutorial;
        public static ParkingMania2_Economy_Existing_CustomizeUpgradeTutorial_DirectConverter Register_ParkingMania2_Economy_Existing_CustomizeUpgradeTutorial;
        public static ParkingMania2_Economy_Existing_Garage_DirectConverter Register_ParkingMania2_Economy_Existing_Garage;
        public static ParkingMania2_Economy_Existing_MapTutorial_DirectConverter Register_ParkingMania2_Economy_Existing_MapTutorial;
        public static ParkingMania2_Economy_Existing_Player_DirectConverter Register_ParkingMania2_Economy_Existing_Player;
        public static ParkingMania2_Economy_Existing_PlayerDataInfo_DirectConverter Register_ParkingMania2_Economy_Existing_PlayerDataInfo;
        public static ParkingMania2_Economy_Existing_PlayerMetaInfo_DirectConverter Register_ParkingMania2_Economy_Existing_PlayerMetaInfo;
        public static ParkingMania2_Economy_Existing_RepairTutorial_DirectConverter Register_ParkingMania2_Economy_Existing_RepairTutorial;
        public static ParkingMania2_Economy_Existing_Tutorial_DirectConverter Register_ParkingMania2_Economy_Existing_Tutorial;
        public static ParkingMania2_Economy_Existing_TutorialStub_DirectConverter Register_ParkingMania2_Economy_Existing_TutorialStub;
        public static ParkingMania2_Economy_Existing_UpgradeVehicleTutorial_DirectConverter Register_ParkingMania2_Economy_Existing_UpgradeVehicleTutorial;
        public static ParkingMania2_Economy_Existing_VehicleBrokenTutorial_DirectConverter Register_ParkingMania2_Economy_Existing_VehicleBrokenTutorial;
        public static ParkingMania2_Economy_Existing_VehicleComponent_DirectConverter Register_ParkingMania2_Economy_Existing_VehicleComponent;
        public static ParkingMania2_Economy_Existing_VehicleComponentLevelUpTutorial_DirectConverter Register_ParkingMania2_Economy_Existing_VehicleComponentLevelUpTutorial;
        public static ParkingMania2_Economy_Existing_VehicleLevelUpTutorial_DirectConverter Register_ParkingMania2_Economy_Existing_VehicleLevelUpTutorial;
        public static ParkingMania2_Economy_Existing_VehicleSaleInfo_DirectConverter Register_ParkingMania2_Economy_Existing_VehicleSaleInfo;
        public static ParkingMania2_Economy_Existing_VehicleSkin_DirectConverter Register_ParkingMania2_Economy_Existing_VehicleSkin;
        public static ParkingMania2_Economy_Existing_VehicleUpgrade_DirectConverter Register_ParkingMania2_Economy_Existing_VehicleUpgrade;
        public static ParkingMania2_Economy_Existing_VehicleUpgradeCategory_DirectConverter Register_ParkingMania2_Economy_Existing_VehicleUpgradeCategory;
        public static ParkingMania2_Economy_Existing_VehicleUpgradeColor_DirectConverter Register_ParkingMania2_Economy_Existing_VehicleUpgradeColor;
        public static ParkingMania2_Economy_Items_ConversionRule_DirectConverter Register_ParkingMania2_Economy_Items_ConversionRule;
        public static ParkingMania2_Economy_Items_ItemLimitedQuantity_DirectConverter Register_ParkingMania2_Economy_Items_ItemLimitedQuantity;
        public static ParkingMania2_Economy_Items_ItemQuantity_DirectConverter Register_ParkingMania2_Economy_Items_ItemQuantity;
        public static ParkingMania2_Economy_Items_ItemQuantityWorldObject_DirectConverter Register_ParkingMania2_Economy_Items_ItemQuantityWorldObject;
        public static ParkingMania2_Economy_Items_ItemQuantityWorldObjectInfo_DirectConverter Register_ParkingMania2_Economy_Items_ItemQuantityWorldObjectInfo;
        public static ParkingMania2_Economy_Items_ItemStorage_ParkingMania2_Economy_Items_ItemQuantity__DirectConverter Register_ParkingMania2_Economy_Items_ItemStorage_ParkingMania2_Economy_Items_ItemQuantity_;
        public static ParkingMania2_Economy_Items_LimitedItemStorage_ParkingMania2_Economy_Items_ItemLimitedQuantity__DirectConverter Register_ParkingMania2_Economy_Items_LimitedItemStorage_ParkingMania2_Economy_Items_ItemLimitedQuantity_;
        public static ParkingMania2_Economy_Items_ProductionItem_DirectConverter Register_ParkingMania2_Economy_Items_ProductionItem;
        public static ParkingMania2_Economy_Items_ProductionItemStorage_DirectConverter Register_ParkingMania2_Economy_Items_ProductionItemStorage;
        public static ParkingMania2_Economy_Missions_Daily_DailyCardCounter_DirectConverter Register_ParkingMania2_Economy_Missions_Daily_DailyCardCounter;
        public static ParkingMania2_Economy_Missions_Daily_DailyFortuneWheel_DirectConverter Register_ParkingMania2_Economy_Missions_Daily_DailyFortuneWheel;
        public static ParkingMania2_Economy_Missions_Daily_DailyMissionCounter_DirectConverter Register_ParkingMania2_Economy_Missions_Daily_DailyMissionCounter;
        public static ParkingMania2_Economy_Missions_Daily_DailyMissionElement_DirectConverter Register_ParkingMania2_Economy_Missions_Daily_DailyMissionElement;
        public static ParkingMania2_Economy_Missions_Daily_DailyMissionItemCounter_DirectConverter Register_ParkingMania2_Economy_Missions_Daily_DailyMissionItemCounter;
        public static ParkingMania2_Economy_Missions_DeliveryMission_DirectConverter Register_ParkingMania2_Economy_Missions_DeliveryMission;
        public static ParkingMania2_Economy_Missions_EmptyMission_DirectConverter Register_ParkingMania2_Economy_Missions_EmptyMission;
        public static ParkingMania2_Economy_Missions_GarbageMission_DirectConverter Register_ParkingMania2_Economy_Missions_GarbageMission;
        public static ParkingMania2_Economy_Missions_Generation_GarbageMissionSlot_DirectConverter Register_ParkingMania2_Economy_Missions_Generation_GarbageMissionSlot;
        public static ParkingMania2_Economy_Missions_Generation_PickupMissionSlot_DirectConverter Register_ParkingMania2_Economy_Missions_Generation_PickupMissionSlot;
        public static ParkingMania2_Economy_Missions_Generation_PizzaMissionSlot_DirectConverter Register_ParkingMania2_Economy_Missions_Generation_PizzaMissionSlot;
        public static ParkingMania2_Economy_Missions_Generation_TaxiMissionSlot_DirectConverter Register_ParkingMania2_Economy_Missions_Generation_TaxiMissionSlot;
        public static ParkingMania2_Economy_Missions_MissionPack_DirectConverter Register_ParkingMania2_Economy_Missions_MissionPack;
        public static ParkingMania2_Economy_Missions_ParallelComplexMission_DirectConverter Register_ParkingMania2_Economy_Missions_ParallelComplexMission;
        public static ParkingMania2_Economy_Missions_ParkingPlace_DirectConverter Register_ParkingMania2_Economy_Missions_ParkingPlace;
        public static ParkingMania2_Economy_Missions_PickupMission_DirectConverter Register_ParkingMania2_Economy_Missions_PickupMission;
        public static ParkingMania2_Economy_Missions_SequentialComplexMission_DirectConverter Register_ParkingMania2_Economy_Missions_SequentialComplexMission;
        public static ParkingMania2_Economy_Missions_TaxiMission_DirectConverter Register_ParkingMania2_Economy_Missions_TaxiMission;
        public static ParkingMania2_Economy_Store_CardPurchase_DirectConverter Register_ParkingMania2_Economy_Store_CardPurchase;
        public static ParkingMania2_Economy_Store_GameStore_DirectConverter Register_ParkingMania2_Economy_Store_GameStore;
        public static ParkingMania2_Economy_Store_ItemsIAPGamePurchase_DirectConverter Register_ParkingMania2_Economy_Store_ItemsIAPGamePurchase;
        public static ParkingMania2_Economy_Store_MoneyPurchase_DirectConverter Register_ParkingMania2_Economy_Store_MoneyPurchase;
        public static ParkingMania2_Economy_Store_SuitcasePurchase_DirectConverter Register_ParkingMania2_Economy_Store_SuitcasePurchase;
        public static ParkingMania2_Engine_Location_DirectConverter Register_ParkingMania2_Engine_Location;
        public static ParkingMania2_Engine_MapChunkInfo_DirectConverter Register_ParkingMania2_Engine_MapChunkInfo;
        public static ParkingMania2_Geometry_Primitives_Circle2g_DirectConverter Register_ParkingMania2_Geometry_Primitives_Circle2g;
        public static ParkingMania2_Geometry_Primitives_Vector3g_DirectConverter Register_ParkingMania2_Geometry_Primitives_Vector3g;
        public static ParkingMania2_LocalizationSystem_Language_DirectConverter Register_ParkingMania2_LocalizationSystem_Language;
        public static ParkingMania2_MissionLogic_Campaign_BaseCampaignMission_DirectConverter Register_ParkingMania2_MissionLogic_Campaign_BaseCampaignMission;
        public static ParkingMania2_MissionLogic_Campaign_Campaign_DirectConverter Register_ParkingMania2_MissionLogic_Campaign_Campaign;
        public static ParkingMania2_MissionLogic_Campaign_CampaignWorldObjectLink_DirectConverter Register_ParkingMania2_MissionLogic_Campaign_CampaignWorldObjectLink;
        public static ParkingMania2_MissionLogic_Campaign_MissionInfo_DirectConverter Register_ParkingMania2_MissionLogic_Campaign_MissionInfo;
        public static ParkingMania2_Settings_CameraSettings_DirectConverter Register_ParkingMania2_Settings_CameraSettings;
        public static ParkingMania2_Settings_ControlVehicleSettings_DirectConverter Register_ParkingMania2_Settings_ControlVehicleSettings;
        public static ParkingMania2_Settings_GameSettings_DirectConverter Register_ParkingMania2_Settings_GameSettings;
        public static ParkingMania2_Settings_ShaderSettings_DirectConverter Register_ParkingMania2_Settings_ShaderSettings;
        public static UnityEngine_Vector3_DirectConverter Register_UnityEngine_Vector3;
        /// <summary>
        /// The static constructor fills this list once with each converter type it finds. The
        /// initializer runs before the static constructor body, so the list already exists when the
        /// loop adds to it. List allows duplicates, so two prefixed fields of the same type would
        /// add that type twice.
        /// </summary>
        public static System.Collections.Generic.List<System.Type> Converters = new System.Collections.Generic.List<System.Type>();
        /// <summary>
        /// Runs once, before the first access to any static member of this class. Anything that
        /// throws in here surfaces to callers as a TypeInitializationException, and the class stays
        /// unusable for the rest of the process.
        /// </summary>
        static fsConverterRegistrar() {
            // Only fields declared directly on this class are seen. The entries are added in
            // whatever order the reflection helper returns them, so no code should rely on a
            // position in Converters.
            foreach (var field in fsPortableReflection.GetDeclaredFields(typeof(fsConverterRegistrar))) {
                if (field.Name.StartsWith("Register_")) Converters.Add(field.FieldType);
            }
            // The methods are processed after all the fields. Any Register_-prefixed method
            // therefore runs with Converters already fully populated.
            foreach (var method in fsPortableReflection.GetDeclaredMethods(typeof(fsConverterRegistrar))) {
                // Invoke is passed a null target and null arguments, so a matching method must be
                // static and take no parameters. An instance method or one with parameters would
                // make Invoke throw inside the static constructor.
                if (method.Name.StartsWith("Register_")) method.Invoke(null, null);
            }
        }
    }
}

namespace FullSerializer.Internal.DirectConverters {
    /// <summary>
    /// Round-trips an AnimationCurve through three keys: the keyframe array and the two wrap modes.
    /// The keyframes themselves are written and read through whatever converter the serializer
    /// resolves for Keyframe.
    /// </summary>
    public class AnimationCurve_DirectConverter : fsDirectConverter<UnityEngine.AnimationCurve> {
        /// <summary>
        /// Each SerializeMember call adds one entry to the shared dictionary under a fixed key.
        /// Renaming a key string here without renaming it in DoDeserialize would make saved data
        /// unreadable.
        /// </summary>
        protected override fsResult DoSerialize(UnityEngine.AnimationCurve model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            // Every member call below is merged into this result with +=. A failure on one member
            // is recorded, but it does not stop the remaining members from being written.
            var result = fsResult.Success;
            
            result += SerializeMember(serialized, "keys", model.keys);
            result += SerializeMember(serialized, "preWrapMode", model.preWrapMode);
            result += SerializeMember(serialized, "postWrapMode", model.postWrapMode);

            return result;
        }

        /// <summary>
        /// The model is already a live instance, either built by CreateInstance or passed in by the
        /// caller. Because AnimationCurve is a class, the assignments below change that object in
        /// place.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref UnityEngine.AnimationCurve model) {
            var result = fsResult.Success;
            // The third argument to DeserializeMember is out, so the value read from model.keys
            // here is always replaced. Whatever DeserializeMember assigns is written back on the
            // next line, whether or not its result reports success.
            UnityEngine.Keyframe[] _keys = model.keys;
            result += DeserializeMember(data, "keys", out _keys);
            model.keys = _keys;
            // The wrap modes are set independently of the keys. Reading them after keys therefore
            // cannot change the keyframes that were just assigned.
            UnityEngine.WrapMode _preWrapMode = model.preWrapMode;
            result += DeserializeMember(data, "preWrapMode", out _preWrapMode);
            model.preWrapMode = _preWrapMode;
            UnityEngine.WrapMode _postWrapMode = model.postWrapMode;
            result += DeserializeMember(data, "postWrapMode", out _postWrapMode);
            model.postWrapMode = _postWrapMode;

            return result;
        }

        /// <summary>
        /// Ignores both data and storageType and always starts from a curve with no keys.
        /// DoDeserialize then replaces the keys wholesale.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new UnityEngine.AnimationCurve();
        }
    }
    /// <summary>
    /// Stores a Bounds as its center and size, not as min and max. Both vectors go through the
    /// Vector3 converter that the serializer resolves.
    /// </summary>
    public class Bounds_DirectConverter : fsDirectConverter<UnityEngine.Bounds> {
        protected override fsResult DoSerialize(UnityEngine.Bounds model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            
            // For a box spanning x from 0 to 4, this writes a center x of 2 and a size x of 4. Any
            // extents or min/max values are derived from these two on load, so they are not
            // stored.
            result += SerializeMember(serialized, "center", model.center);
            result += SerializeMember(serialized, "size", model.size);

            return result;
        }

        /// <summary>
        /// Bounds is a struct, so the ref parameter is what lets the edited copy reach the caller.
        /// Without ref, every assignment below would be lost when the method returned.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref UnityEngine.Bounds model) {
            var result = fsResult.Success;

            // Center and size are set independently of each other on Bounds, so the order of these
            // two blocks does not affect the result.
            UnityEngine.Vector3 _center = model.center;
            result += DeserializeMember(data, "center", out _center);
            model.center = _center;
            UnityEngine.Vector3 _size = model.size;
            result += DeserializeMember(data, "size", out _size);
            model.size = _size;

            return result;
        }

        /// <summary>
        /// Returns a boxed all-zero Bounds. DoDeserialize then overwrites both of its members.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new UnityEngine.Bounds();
        }
    }
    /// <summary>
    /// Round-trips a Gradient as its alpha key array and its color key array. Each array is handled
    /// as a separate member under its own key.
    /// </summary>
    public class Gradient_DirectConverter : fsDirectConverter<UnityEngine.Gradient> {
        protected override fsResult DoSerialize(UnityEngine.Gradient model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            
            // Alpha keys are written before color keys. Because this is a keyed dictionary, the
            // write order has no effect on reading, which looks entries up by name.
            result += SerializeMember(serialized, "alphaKeys", model.alphaKeys);
            result += SerializeMember(serialized, "colorKeys", model.colorKeys);

            return result;
        }

        /// <summary>
        /// Gradient is a class, so the arrays are assigned onto the same instance that the caller
        /// holds.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref UnityEngine.Gradient model) {
            var result = fsResult.Success;

            // As with the other members, the pre-read value is replaced by the out argument. The
            // result of the lookup is then assigned back unconditionally.
            UnityEngine.GradientAlphaKey[] _alphaKeys = model.alphaKeys;
            result += DeserializeMember(data, "alphaKeys", out _alphaKeys);
            model.alphaKeys = _alphaKeys;
            UnityEngine.GradientColorKey[] _colorKeys = model.colorKeys;
            result += DeserializeMember(data, "colorKeys", out _colorKeys);
            model.colorKeys = _colorKeys;

            return result;
        }

        /// <summary>
        /// Starts from a default Gradient, which DoDeserialize then overwrites through both key
        /// arrays.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new UnityEngine.Gradient();
        }
    }
    /// <summary>
    /// Stores a LayerMask as its raw integer bitmask, one bit per layer. For example, a value of 5
    /// (binary 101) selects layers 0 and 2.
    /// </summary>
    public class LayerMask_DirectConverter : fsDirectConverter<UnityEngine.LayerMask> {
        protected override fsResult DoSerialize(UnityEngine.LayerMask model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            
            // Only the integer is stored, not any layer names. Loading therefore restores the same
            // bit positions even if the layers are renamed.
            result += SerializeMember(serialized, "value", model.value);

            return result;
        }

        /// <summary>
        /// LayerMask is a struct, and the ref parameter carries the updated value back to the
        /// caller.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref UnityEngine.LayerMask model) {
            var result = fsResult.Success;

            int _value = model.value;
            result += DeserializeMember(data, "value", out _value);
            model.value = _value;

            return result;
        }

        /// <summary>
        /// Returns a boxed mask with value 0, meaning no layers. That remains the mask if the value
        /// key fails to assign anything else.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new UnityEngine.LayerMask();
        }
    }
    /// <summary>
    /// Stores a Rect by its edges rather than by position and size. For x 2 and width 3, it writes
    /// xMin 2 and xMax 5.
    /// </summary>
    public class Rect_DirectConverter : fsDirectConverter<UnityEngine.Rect> {
        protected override fsResult DoSerialize(UnityEngine.Rect model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            
            // All four edges are written as separate float entries. Width and height are not
            // stored and are recovered from the edge differences on load.
            result += SerializeMember(serialized, "xMin", model.xMin);
            result += SerializeMember(serialized, "yMin", model.yMin);
            result += SerializeMember(serialized, "xMax", model.xMax);
            result += SerializeMember(serialized, "yMax", model.yMax);

            return result;
        }

        /// <summary>
        /// Rect is a struct, so the ref parameter is what makes these setter calls visible to the
        /// caller.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref UnityEngine.Rect model) {
            var result = fsResult.Success;

            // Setting xMin keeps xMax fixed and recomputes the width. Starting from the all-zero
            // Rect and loading xMin 2, the width becomes -2 for a moment, with xMax still 0.
            float _xMin = model.xMin;
            result += DeserializeMember(data, "xMin", out _xMin);
            model.xMin = _xMin;
            float _yMin = model.yMin;
            result += DeserializeMember(data, "yMin", out _yMin);
            model.yMin = _yMin;
            // Setting xMax keeps xMin and recomputes the width. Continuing the example, loading
            // xMax 5 gives a width of 5 - 2 = 3, so the rect ends at x 2 and width 3. The y axis
            // works the same way.
            float _xMax = model.xMax;
            result += DeserializeMember(data, "xMax", out _xMax);
            model.xMax = _xMax;
            float _yMax = model.yMax;
            result += DeserializeMember(data, "yMax", out _yMax);
            model.yMax = _yMax;

            return result;
        }

        /// <summary>
        /// Returns a boxed all-zero Rect. The edge setters in DoDeserialize then rebuild its
        /// position and size from the stored edges.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new UnityEngine.Rect();
        }
    }
}
