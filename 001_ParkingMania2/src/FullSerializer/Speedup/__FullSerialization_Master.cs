/*
 * Converts four game save types (two tutorial records, a garage and a player) to fsData
 * dictionaries and back, naming each member explicitly instead of discovering members at run time.
 * Each converter writes every member under a short key such as "0" or "h". On reading, it looks
 * for that short key first and falls back to the full member name, so data stored under either key
 * style loads. A member whose stored value is a dictionary holding a "$type" entry is read through
 * ResolveSavedType, the untyped DeserializeMember and Cast; every other member is read into a
 * local copy of its current value with the typed DeserializeMember. Each member's fsResult is
 * added into one result, with no early return, so one failing member does not stop the others from
 * loading.
 */
using System.Collections.Generic;

namespace FullSerializer.Speedup {
/// <summary>
/// Writes IsCompleted under key "0" and TutorialType under key "1". DoDeserialize looks up these
/// same two keys, so changing a key in one method without the other leaves that member unread.
/// </summary>
public class ParkingMania2_Economy_Existing_CustomizeUpgradeTutorial_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.CustomizeUpgradeTutorial> {
    public ParkingMania2_Economy_Existing_CustomizeUpgradeTutorial_DirectConverter() {
        // Registers the model type with fsAotCompilationManager whenever an instance of this
        // converter is constructed.
        fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.CustomizeUpgradeTutorial));
    }
    /// <summary>
    /// Fills the caller's serialized dictionary with one entry per member and returns every
    /// member's result merged into one.
    /// </summary>
    protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.CustomizeUpgradeTutorial model, Dictionary<string, fsData> serialized) {
        // Starts at Success; each += merges in one member's result, so a single failure is kept
        // even though later members are still written.
        fsResult result = fsResult.Success;
        // "0" is the key that DoDeserialize checks first when reading IsCompleted back.
        result += SerializeMember<System.Boolean>(serialized, "0", model.IsCompleted);
        result += SerializeMember<ParkingMania2.Economy.Existing.TutorialType>(serialized, "1", model.TutorialType);
        return result;
    }
    /// <summary>
    /// The instance to fill arrives through the ref model parameter, and each member is assigned in
    /// place. IsCompleted is read before TutorialType, and each is handled independently of the
    /// other.
    /// </summary>
    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.CustomizeUpgradeTutorial model) {
        fsResult result = fsResult.Success;
            // Reused for every member in turn; it holds the key actually used for the current
            // lookup.
            string memberName = null;
        // Picks the lookup key. For {"0": true} the key is "0". For {"IsCompleted": true} the key
        // is "IsCompleted". When neither key is present it is still "IsCompleted", the ContainsKey
        // test below fails, and the else branch runs with that name.
        memberName = !data.ContainsKey("0") ? "IsCompleted" : "0";
        // The checks short-circuit left to right, so AsDictionary is only read once the key is
        // known to exist and its value is known to be a dictionary. A plain boolean value fails
        // IsDictionary and takes the else branch.
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            // Keeps bool unless the stored "$type" names a type that can be assigned to bool.
            var modelType = ResolveSavedType(saveType, typeof(System.Boolean));
            object value = null;
            // The untyped overload writes into an object, so the value can be built as the
            // resolved type rather than the declared one.
            result += DeserializeMember(data, memberName, modelType, out value);
            // Cast receives both the member's current value and the deserialized object, and its
            // result replaces IsCompleted.
            model.IsCompleted = Cast<System.Boolean>(model.IsCompleted, value);
        }
        else {
            // A property cannot be passed by ref, so the current value is copied to a local,
            // handed to the typed overload and then written back.
            var bufferModel = model.IsCompleted;
            result += DeserializeMember<System.Boolean>(data, memberName, ref bufferModel);
            model.IsCompleted = bufferModel;
        }
        // Same key choice for TutorialType: "1" if present, otherwise the member name
        // "TutorialType".
        memberName = !data.ContainsKey("1") ? "TutorialType" : "1";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            // The declared type here is the TutorialType enum; a saved "$type" is used only if it
            // is assignable to that enum.
            var modelType = ResolveSavedType(saveType, typeof(ParkingMania2.Economy.Existing.TutorialType));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.TutorialType = Cast<ParkingMania2.Economy.Existing.TutorialType>(model.TutorialType, value);
        }
        else {
            // The typed path starts from the model's existing TutorialType, and whatever
            // DeserializeMember leaves in the buffer is stored back.
            var bufferModel = model.TutorialType;
            result += DeserializeMember<ParkingMania2.Economy.Existing.TutorialType>(data, memberName, ref bufferModel);
            model.TutorialType = bufferModel;
        }
        // Returns the merged result of both members; a failure in either one shows up here.
        return result;
    }
    /// <summary>
    /// Ignores both data and storageType and returns a new instance from the parameterless
    /// constructor. Member values are set afterwards by DoDeserialize.
    /// </summary>
    public override object CreateInstance(fsData data, System.Type storageType) {
        return new ParkingMania2.Economy.Existing.CustomizeUpgradeTutorial();
    }
    /// <summary>
    /// Turns the "$type" string into the type to deserialize. Type.GetType returns null for a name
    /// it cannot resolve, and in that case the declared type is used. For example, a saved name
    /// that resolves to a type unrelated to bool gives back bool.
    /// </summary>
    private static System.Type ResolveSavedType(string saveType, System.Type declaredType) {
        var savedType = System.Type.GetType(saveType);
        // A resolved type is accepted only if a value of it can be stored in the member. This
        // keeps the later Cast from receiving an object of an incompatible type.
        return savedType != null && declaredType.IsAssignableFrom(savedType) ? savedType : declaredType;
    }
}
}
namespace FullSerializer.Speedup {
/// <summary>
/// Writes VehiclesSaleInfos under "0", SelectedVehicleInfo under "1" and Id under "2".
/// DoDeserialize reads Id first, then the other two.
/// </summary>
public class ParkingMania2_Economy_Existing_Garage_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.Garage> {
    public ParkingMania2_Economy_Existing_Garage_DirectConverter() {
        fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.Garage));
    }
    /// <summary>
    /// Writes all three members and merges their results. A failing member does not stop the ones
    /// after it.
    /// </summary>
    protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.Garage model, Dictionary<string, fsData> serialized) {
        fsResult result = fsResult.Success;
        // The whole list is handed to SerializeMember as a single member under "0".
        result += SerializeMember<System.Collections.Generic.List<ParkingMania2.Economy.Existing.VehicleSaleInfo>>(serialized, "0", model.VehiclesSaleInfos);
        result += SerializeMember<ParkingMania2.Economy.Existing.VehicleSaleInfo>(serialized, "1", model.SelectedVehicleInfo);
        // Id is written last here, but DoDeserialize reads it first.
        result += SerializeMember<string>(serialized, "2", model.Id);
        return result;
    }
    /// <summary>
    /// Reads Id directly with the typed overload, then handles the list and the selected entry with
    /// the same "$type" check used elsewhere in this file.
    /// </summary>
    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.Garage model) {
        fsResult result = fsResult.Success;
            string memberName = null;
        // Key choice for Id: "2" if present, otherwise "Id".
        memberName = !data.ContainsKey("2") ? "Id" : "2";
        // Unlike the other members, Id has no "$type" branch: it always goes through the typed
        // string overload, starting from the model's current Id.
        var bufferId = model.Id;
        result += DeserializeMember<string>(data, memberName, ref bufferId);
        model.Id = bufferId;
        // Key choice for the list: "0" first, then the member name "VehiclesSaleInfos".
        memberName = !data.ContainsKey("0") ? "VehiclesSaleInfos" : "0";
        // A list stored as a plain JSON array fails IsDictionary and goes to the else branch. Only
        // a dictionary-shaped value carrying "$type" takes the resolved-type path.
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            // The saved type must be assignable to List<VehicleSaleInfo> to be used; otherwise the
            // declared list type is used.
            var modelType = ResolveSavedType(saveType, typeof(System.Collections.Generic.List<ParkingMania2.Economy.Existing.VehicleSaleInfo>));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.VehiclesSaleInfos = Cast<System.Collections.Generic.List<ParkingMania2.Economy.Existing.VehicleSaleInfo>>(model.VehiclesSaleInfos, value);
        }
        else {
            // The existing list reference is passed in by ref, and the buffer's final contents
            // replace the member.
            var bufferModel = model.VehiclesSaleInfos;
            result += DeserializeMember<System.Collections.Generic.List<ParkingMania2.Economy.Existing.VehicleSaleInfo>>(data, memberName, ref bufferModel);
            model.VehiclesSaleInfos = bufferModel;
        }
        // Key choice for the selected entry: "1" first, then "SelectedVehicleInfo".
        memberName = !data.ContainsKey("1") ? "SelectedVehicleInfo" : "1";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            // A saved "$type" naming a type assignable to VehicleSaleInfo is used for this member;
            // any other name falls back to VehicleSaleInfo.
            var modelType = ResolveSavedType(saveType, typeof(ParkingMania2.Economy.Existing.VehicleSaleInfo));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.SelectedVehicleInfo = Cast<ParkingMania2.Economy.Existing.VehicleSaleInfo>(model.SelectedVehicleInfo, value);
        }
        else {
            // Starts from the current SelectedVehicleInfo and stores back what the typed overload
            // leaves in the buffer.
            var bufferModel = model.SelectedVehicleInfo;
            result += DeserializeMember<ParkingMania2.Economy.Existing.VehicleSaleInfo>(data, memberName, ref bufferModel);
            model.SelectedVehicleInfo = bufferModel;
        }
        // Returns the merged result of all three members.
        return result;
    }
    /// <summary>
    /// Always a fresh Garage from the parameterless constructor; the data argument is not examined.
    /// </summary>
    public override object CreateInstance(fsData data, System.Type storageType) {
        return new ParkingMania2.Economy.Existing.Garage();
    }
    /// <summary>
    /// Same lookup as in the other converters, declared separately in each class as a private
    /// static helper. Changing one copy does not affect the others.
    /// </summary>
    private static System.Type ResolveSavedType(string saveType, System.Type declaredType) {
        var savedType = System.Type.GetType(saveType);
        return savedType != null && declaredType.IsAssignableFrom(savedType) ? savedType : declaredType;
    }
}
}
namespace FullSerializer.Speedup {
/// <summary>
/// Holds the same two members as the CustomizeUpgradeTutorial converter, but writes them under "1"
/// and "2" instead of "0" and "1". Each converter's read keys match only its own write keys.
/// </summary>
public class ParkingMania2_Economy_Existing_MapTutorial_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.MapTutorial> {
    public ParkingMania2_Economy_Existing_MapTutorial_DirectConverter() {
        // Registers MapTutorial with fsAotCompilationManager when the converter is constructed.
        fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.MapTutorial));
    }
    protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.MapTutorial model, Dictionary<string, fsData> serialized) {
        fsResult result = fsResult.Success;
        // IsCompleted goes under "1" here, where the CustomizeUpgradeTutorial converter uses "0".
        result += SerializeMember<System.Boolean>(serialized, "1", model.IsCompleted);
        result += SerializeMember<ParkingMania2.Economy.Existing.TutorialType>(serialized, "2", model.TutorialType);
        return result;
    }
    /// <summary>
    /// Reads IsCompleted, then TutorialType, each by its short key with a fallback to the member
    /// name.
    /// </summary>
    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.MapTutorial model) {
        fsResult result = fsResult.Success;
            string memberName = null;
        // For {"1": false} the key is "1". If only "IsCompleted" exists, that name is used
        // instead.
        memberName = !data.ContainsKey("1") ? "IsCompleted" : "1";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            // The saved type is used only if it is assignable to bool; otherwise bool itself is
            // used.
            var modelType = ResolveSavedType(saveType, typeof(System.Boolean));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.IsCompleted = Cast<System.Boolean>(model.IsCompleted, value);
        }
        else {
            // Copy, deserialize by ref, write back, because a property cannot be passed by ref
            // directly.
            var bufferModel = model.IsCompleted;
            result += DeserializeMember<System.Boolean>(data, memberName, ref bufferModel);
            model.IsCompleted = bufferModel;
        }
        // Key "2" is checked first; without it, "TutorialType" is used.
        memberName = !data.ContainsKey("2") ? "TutorialType" : "2";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            // The declared enum type is used unless the stored "$type" resolves to a type
            // assignable to it.
            var modelType = ResolveSavedType(saveType, typeof(ParkingMania2.Economy.Existing.TutorialType));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.TutorialType = Cast<ParkingMania2.Economy.Existing.TutorialType>(model.TutorialType, value);
        }
        else {
            // Starts from the existing TutorialType and stores back the value DeserializeMember
            // leaves in the buffer.
            var bufferModel = model.TutorialType;
            result += DeserializeMember<ParkingMania2.Economy.Existing.TutorialType>(data, memberName, ref bufferModel);
            model.TutorialType = bufferModel;
        }
        // Combined result of both members.
        return result;
    }
    /// <summary>
    /// Returns a new MapTutorial regardless of data and storageType.
    /// </summary>
    public override object CreateInstance(fsData data, System.Type storageType) {
        return new ParkingMania2.Economy.Existing.MapTutorial();
    }
    /// <summary>
    /// Resolves a stored type name against the declared member type, falling back to the declared
    /// type when the name is unknown or incompatible.
    /// </summary>
    private static System.Type ResolveSavedType(string saveType, System.Type declaredType) {
        var savedType = System.Type.GetType(saveType);
        return savedType != null && declaredType.IsAssignableFrom(savedType) ? savedType : declaredType;
    }
}
}
namespace FullSerializer.Speedup {
/// <summary>
/// Writes 26 members under the single-character keys "0", "2" to "9", and the letters "a" to "q" as
/// listed below; key "1" is not written. DoDeserialize reads Id first and the rest in write order.
/// </summary>
public class ParkingMania2_Economy_Existing_Player_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.Player> {
    public ParkingMania2_Economy_Existing_Player_DirectConverter() {
        fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.Player));
    }
    /// <summary>
    /// Writes each member under its fixed key and merges every member's result into the returned
    /// value.
    /// </summary>
    protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.Player model, Dictionary<string, fsData> serialized) {
        fsResult result = fsResult.Success;
        // The declared type is a closed generic, ItemStorage<ItemQuantity>, and it is written
        // under "0".
        result += SerializeMember<ParkingMania2.Economy.Items.ItemStorage<ParkingMania2.Economy.Items.ItemQuantity>>(serialized, "0", model.Inventory);
        result += SerializeMember<ParkingMania2.MissionLogic.Campaign.Campaign>(serialized, "2", model.Campaign);
        result += SerializeMember<ParkingMania2.Economy.City>(serialized, "3", model.City);
        result += SerializeMember<ParkingMania2.Economy.Existing.Garage>(serialized, "4", model.Garage);
        result += SerializeMember<ParkingMania2.Economy.Store.GameStore>(serialized, "5", model.GameStore);
        // PlayerDataInfo sits under "l" between "5" and "6". The keys do not follow write order,
        // so look a member's key up here rather than inferring it from position.
        result += SerializeMember<ParkingMania2.Economy.Existing.PlayerDataInfo>(serialized, "l", model.PlayerDataInfo);
        // CreationTime and LastSaveTime are nullable DateTime values under "6" and "7"; a null
        // value is passed to SerializeMember as it is.
        result += SerializeMember<System.Nullable<System.DateTime>>(serialized, "6", model.CreationTime);
        result += SerializeMember<System.Nullable<System.DateTime>>(serialized, "7", model.LastSaveTime);
        result += SerializeMember<System.Boolean>(serialized, "8", model.IsCheater);
        // Suitcases is written as one list member under "9".
        result += SerializeMember<System.Collections.Generic.List<ParkingMania2.Economy.Award.Suitcase>>(serialized, "9", model.Suitcases);
        result += SerializeMember<ParkingMania2.Economy.Missions.Daily.DailyFortuneWheel>(serialized, "a", model.FortuneWheel);
        // Awards is declared as a list whose element type is the IAward interface, and it is
        // written under "o".
        result += SerializeMember<System.Collections.Generic.List<ParkingMania2.Economy.Award.IAward>>(serialized, "o", model.Awards);
        // The upgrade data is a CardUpgradable closed over the IUpgradeLevel interface, written
        // under "b".
        result += SerializeMember<ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.IUpgradeLevel>>(serialized, "b", model.Upgradable);
        // Tutorials is a dictionary keyed by the TutorialType enum, written under "c".
        result += SerializeMember<System.Collections.Generic.Dictionary<ParkingMania2.Economy.Existing.TutorialType, ParkingMania2.Economy.Existing.Tutorial>>(serialized, "c", model.Tutorials);
        result += SerializeMember<System.String>(serialized, "d", model.UserId);
        result += SerializeMember<System.String>(serialized, "k", model.SocialLocalUserName);
        // SaveVersion is a 32-bit integer under "i"; the other counters below are 64-bit.
        result += SerializeMember<System.Int32>(serialized, "i", model.SaveVersion);
        result += SerializeMember<System.Double>(serialized, "e", model.TotalGameTime);
        // RealMoneySpent is a decimal under "m", while TotalGameTime just above is a double.
        result += SerializeMember<System.Decimal>(serialized, "m", model.RealMoneySpent);
        result += SerializeMember<System.Int64>(serialized, "f", model.TotalMoneySpent);
        result += SerializeMember<System.Int64>(serialized, "j", model.TotalCrystalsSpent);
        result += SerializeMember<System.Int64>(serialized, "g", model.CardsGranted);
        result += SerializeMember<System.Int64>(serialized, "n", model.MissionsPassed);
        result += SerializeMember<System.Int64>(serialized, "q", model.FreerideMissionsPassed);
        result += SerializeMember<System.Int64>(serialized, "p", model.SessionNumber);
        // Id is written last under "h" but read first in DoDeserialize.
        result += SerializeMember<System.String>(serialized, "h", model.Id);
        return result;
    }
    /// <summary>
    /// Reads Id, then every other member in the same order DoSerialize writes them. Each lookup
    /// tries the short key first and then the member name.
    /// </summary>
    protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.Player model) {
        fsResult result = fsResult.Success;
            string memberName = null;
        // Key choice for Id: "h" if present, otherwise "Id".
        memberName = !data.ContainsKey("h") ? "Id" : "h";
        // Id skips the "$type" check and always uses the typed string overload. UserId and
        // SocialLocalUserName below do go through the check.
        var bufferId = model.Id;
        result += DeserializeMember<string>(data, memberName, ref bufferId);
        model.Id = bufferId;
        // Inventory comes from "0", or from "Inventory" when "0" is absent.
        memberName = !data.ContainsKey("0") ? "Inventory" : "0";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            // A saved type is accepted only if it is assignable to ItemStorage<ItemQuantity>; any
            // other name falls back to that declared type.
            var modelType = ResolveSavedType(saveType, typeof(ParkingMania2.Economy.Items.ItemStorage<ParkingMania2.Economy.Items.ItemQuantity>));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.Inventory = Cast<ParkingMania2.Economy.Items.ItemStorage<ParkingMania2.Economy.Items.ItemQuantity>>(model.Inventory, value);
        }
        else {
            // The current Inventory is copied into a local, passed by ref to the typed overload,
            // and then written back.
            var bufferModel = model.Inventory;
            result += DeserializeMember<ParkingMania2.Economy.Items.ItemStorage<ParkingMania2.Economy.Items.ItemQuantity>>(data, memberName, ref bufferModel);
            model.Inventory = bufferModel;
        }
        // Campaign uses "2". Key "1" is never checked in this converter.
        memberName = !data.ContainsKey("2") ? "Campaign" : "2";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(ParkingMania2.MissionLogic.Campaign.Campaign));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.Campaign = Cast<ParkingMania2.MissionLogic.Campaign.Campaign>(model.Campaign, value);
        }
        else {
            var bufferModel = model.Campaign;
            result += DeserializeMember<ParkingMania2.MissionLogic.Campaign.Campaign>(data, memberName, ref bufferModel);
            model.Campaign = bufferModel;
        }
        // City is read from "3", then Garage from "4" and GameStore from "5".
        memberName = !data.ContainsKey("3") ? "City" : "3";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(ParkingMania2.Economy.City));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.City = Cast<ParkingMania2.Economy.City>(model.City, value);
        }
        else {
            var bufferModel = model.City;
            result += DeserializeMember<ParkingMania2.Economy.City>(data, memberName, ref bufferModel);
            model.City = bufferModel;
        }
        // The Garage member is handled here like any other object member: "$type" check first,
        // otherwise the typed overload.
        memberName = !data.ContainsKey("4") ? "Garage" : "4";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(ParkingMania2.Economy.Existing.Garage));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.Garage = Cast<ParkingMania2.Economy.Existing.Garage>(model.Garage, value);
        }
        else {
            var bufferModel = model.Garage;
            result += DeserializeMember<ParkingMania2.Economy.Existing.Garage>(data, memberName, ref bufferModel);
            model.Garage = bufferModel;
        }
        memberName = !data.ContainsKey("5") ? "GameStore" : "5";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(ParkingMania2.Economy.Store.GameStore));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.GameStore = Cast<ParkingMania2.Economy.Store.GameStore>(model.GameStore, value);
        }
        else {
            var bufferModel = model.GameStore;
            result += DeserializeMember<ParkingMania2.Economy.Store.GameStore>(data, memberName, ref bufferModel);
            model.GameStore = bufferModel;
        }
        // PlayerDataInfo is read right after GameStore, matching its place in DoSerialize even
        // though its key is the letter "l".
        memberName = !data.ContainsKey("l") ? "PlayerDataInfo" : "l";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(ParkingMania2.Economy.Existing.PlayerDataInfo));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.PlayerDataInfo = Cast<ParkingMania2.Economy.Existing.PlayerDataInfo>(model.PlayerDataInfo, value);
        }
        else {
            var bufferModel = model.PlayerDataInfo;
            result += DeserializeMember<ParkingMania2.Economy.Existing.PlayerDataInfo>(data, memberName, ref bufferModel);
            model.PlayerDataInfo = bufferModel;
        }
        // For CreationTime, the declared type passed to ResolveSavedType is Nullable<DateTime>
        // itself, not DateTime.
        memberName = !data.ContainsKey("6") ? "CreationTime" : "6";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(System.Nullable<System.DateTime>));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.CreationTime = Cast<System.Nullable<System.DateTime>>(model.CreationTime, value);
        }
        else {
            // A null or set CreationTime in the model is passed into the typed overload by ref,
            // and the buffer's value replaces it.
            var bufferModel = model.CreationTime;
            result += DeserializeMember<System.Nullable<System.DateTime>>(data, memberName, ref bufferModel);
            model.CreationTime = bufferModel;
        }
        memberName = !data.ContainsKey("7") ? "LastSaveTime" : "7";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(System.Nullable<System.DateTime>));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.LastSaveTime = Cast<System.Nullable<System.DateTime>>(model.LastSaveTime, value);
        }
        else {
            var bufferModel = model.LastSaveTime;
            result += DeserializeMember<System.Nullable<System.DateTime>>(data, memberName, ref bufferModel);
            model.LastSaveTime = bufferModel;
        }
        // IsCheater goes through the same "$type" check even though it is a plain bool.
        memberName = !data.ContainsKey("8") ? "IsCheater" : "8";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(System.Boolean));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.IsCheater = Cast<System.Boolean>(model.IsCheater, value);
        }
        else {
            var bufferModel = model.IsCheater;
            result += DeserializeMember<System.Boolean>(data, memberName, ref bufferModel);
            model.IsCheater = bufferModel;
        }
        // Suitcases: a value stored as a JSON array fails IsDictionary and takes the typed list
        // path.
        memberName = !data.ContainsKey("9") ? "Suitcases" : "9";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(System.Collections.Generic.List<ParkingMania2.Economy.Award.Suitcase>));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.Suitcases = Cast<System.Collections.Generic.List<ParkingMania2.Economy.Award.Suitcase>>(model.Suitcases, value);
        }
        else {
            var bufferModel = model.Suitcases;
            result += DeserializeMember<System.Collections.Generic.List<ParkingMania2.Economy.Award.Suitcase>>(data, memberName, ref bufferModel);
            model.Suitcases = bufferModel;
        }
        memberName = !data.ContainsKey("a") ? "FortuneWheel" : "a";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(ParkingMania2.Economy.Missions.Daily.DailyFortuneWheel));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.FortuneWheel = Cast<ParkingMania2.Economy.Missions.Daily.DailyFortuneWheel>(model.FortuneWheel, value);
        }
        else {
            var bufferModel = model.FortuneWheel;
            result += DeserializeMember<ParkingMania2.Economy.Missions.Daily.DailyFortuneWheel>(data, memberName, ref bufferModel);
            model.FortuneWheel = bufferModel;
        }
        // Awards is read from "o", or from "Awards" when "o" is absent.
        memberName = !data.ContainsKey("o") ? "Awards" : "o";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            // The declared type is a list of the IAward interface; a saved "$type" must name a
            // type assignable to that list type to be used.
            var modelType = ResolveSavedType(saveType, typeof(System.Collections.Generic.List<ParkingMania2.Economy.Award.IAward>));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.Awards = Cast<System.Collections.Generic.List<ParkingMania2.Economy.Award.IAward>>(model.Awards, value);
        }
        else {
            var bufferModel = model.Awards;
            result += DeserializeMember<System.Collections.Generic.List<ParkingMania2.Economy.Award.IAward>>(data, memberName, ref bufferModel);
            model.Awards = bufferModel;
        }
        memberName = !data.ContainsKey("b") ? "Upgradable" : "b";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.IUpgradeLevel>));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.Upgradable = Cast<ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.IUpgradeLevel>>(model.Upgradable, value);
        }
        else {
            var bufferModel = model.Upgradable;
            result += DeserializeMember<ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.IUpgradeLevel>>(data, memberName, ref bufferModel);
            model.Upgradable = bufferModel;
        }
        // Tutorials is read from "c", or from "Tutorials" when "c" is absent.
        memberName = !data.ContainsKey("c") ? "Tutorials" : "c";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            // The resolved type must be assignable to the TutorialType-keyed dictionary type;
            // otherwise the declared dictionary type is used.
            var modelType = ResolveSavedType(saveType, typeof(System.Collections.Generic.Dictionary<ParkingMania2.Economy.Existing.TutorialType, ParkingMania2.Economy.Existing.Tutorial>));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.Tutorials = Cast<System.Collections.Generic.Dictionary<ParkingMania2.Economy.Existing.TutorialType, ParkingMania2.Economy.Existing.Tutorial>>(model.Tutorials, value);
        }
        else {
            var bufferModel = model.Tutorials;
            result += DeserializeMember<System.Collections.Generic.Dictionary<ParkingMania2.Economy.Existing.TutorialType, ParkingMania2.Economy.Existing.Tutorial>>(data, memberName, ref bufferModel);
            model.Tutorials = bufferModel;
        }
        // UserId and SocialLocalUserName are strings but, unlike Id, still go through the "$type"
        // check.
        memberName = !data.ContainsKey("d") ? "UserId" : "d";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(System.String));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.UserId = Cast<System.String>(model.UserId, value);
        }
        else {
            var bufferModel = model.UserId;
            result += DeserializeMember<System.String>(data, memberName, ref bufferModel);
            model.UserId = bufferModel;
        }
        memberName = !data.ContainsKey("k") ? "SocialLocalUserName" : "k";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(System.String));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.SocialLocalUserName = Cast<System.String>(model.SocialLocalUserName, value);
        }
        else {
            var bufferModel = model.SocialLocalUserName;
            result += DeserializeMember<System.String>(data, memberName, ref bufferModel);
            model.SocialLocalUserName = bufferModel;
        }
        // SaveVersion is read like any other member and is not compared with anything in this
        // converter.
        memberName = !data.ContainsKey("i") ? "SaveVersion" : "i";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(System.Int32));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.SaveVersion = Cast<System.Int32>(model.SaveVersion, value);
        }
        else {
            var bufferModel = model.SaveVersion;
            result += DeserializeMember<System.Int32>(data, memberName, ref bufferModel);
            model.SaveVersion = bufferModel;
        }
        // TotalGameTime is read as a double, from "e" or from "TotalGameTime".
        memberName = !data.ContainsKey("e") ? "TotalGameTime" : "e";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(System.Double));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.TotalGameTime = Cast<System.Double>(model.TotalGameTime, value);
        }
        else {
            var bufferModel = model.TotalGameTime;
            result += DeserializeMember<System.Double>(data, memberName, ref bufferModel);
            model.TotalGameTime = bufferModel;
        }
        // RealMoneySpent is read as a decimal, from "m" or from "RealMoneySpent".
        memberName = !data.ContainsKey("m") ? "RealMoneySpent" : "m";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(System.Decimal));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.RealMoneySpent = Cast<System.Decimal>(model.RealMoneySpent, value);
        }
        else {
            var bufferModel = model.RealMoneySpent;
            result += DeserializeMember<System.Decimal>(data, memberName, ref bufferModel);
            model.RealMoneySpent = bufferModel;
        }
        // The 64-bit counters follow: TotalMoneySpent "f", TotalCrystalsSpent "j", CardsGranted
        // "g", MissionsPassed "n", FreerideMissionsPassed "q" and SessionNumber "p".
        memberName = !data.ContainsKey("f") ? "TotalMoneySpent" : "f";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(System.Int64));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.TotalMoneySpent = Cast<System.Int64>(model.TotalMoneySpent, value);
        }
        else {
            var bufferModel = model.TotalMoneySpent;
            result += DeserializeMember<System.Int64>(data, memberName, ref bufferModel);
            model.TotalMoneySpent = bufferModel;
        }
        memberName = !data.ContainsKey("j") ? "TotalCrystalsSpent" : "j";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(System.Int64));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.TotalCrystalsSpent = Cast<System.Int64>(model.TotalCrystalsSpent, value);
        }
        else {
            var bufferModel = model.TotalCrystalsSpent;
            result += DeserializeMember<System.Int64>(data, memberName, ref bufferModel);
            model.TotalCrystalsSpent = bufferModel;
        }
        memberName = !data.ContainsKey("g") ? "CardsGranted" : "g";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(System.Int64));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.CardsGranted = Cast<System.Int64>(model.CardsGranted, value);
        }
        else {
            var bufferModel = model.CardsGranted;
            result += DeserializeMember<System.Int64>(data, memberName, ref bufferModel);
            model.CardsGranted = bufferModel;
        }
        memberName = !data.ContainsKey("n") ? "MissionsPassed" : "n";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(System.Int64));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.MissionsPassed = Cast<System.Int64>(model.MissionsPassed, value);
        }
        else {
            var bufferModel = model.MissionsPassed;
            result += DeserializeMember<System.Int64>(data, memberName, ref bufferModel);
            model.MissionsPassed = bufferModel;
        }
        memberName = !data.ContainsKey("q") ? "FreerideMissionsPassed" : "q";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(System.Int64));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.FreerideMissionsPassed = Cast<System.Int64>(model.FreerideMissionsPassed, value);
        }
        else {
            var bufferModel = model.FreerideMissionsPassed;
            result += DeserializeMember<System.Int64>(data, memberName, ref bufferModel);
            model.FreerideMissionsPassed = bufferModel;
        }
        // SessionNumber is the last member read; the member-name fallback for it is
        // "SessionNumber".
        memberName = !data.ContainsKey("p") ? "SessionNumber" : "p";
        if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
            // Handle Known Types
            var saveType = data[memberName].AsDictionary["$type"].AsString;
            var modelType = ResolveSavedType(saveType, typeof(System.Int64));
            object value = null;
            result += DeserializeMember(data, memberName, modelType, out value);
            model.SessionNumber = Cast<System.Int64>(model.SessionNumber, value);
        }
        else {
            var bufferModel = model.SessionNumber;
            result += DeserializeMember<System.Int64>(data, memberName, ref bufferModel);
            model.SessionNumber = bufferModel;
        }
        // Returns the merged result of all 26 members. Every member is attempted even after an
        // earlier one fails.
        return result;
    }
    /// <summary>
    /// Always builds a new Player with the parameterless constructor. Its members are filled
    /// afterwards through DoDeserialize's ref parameter.
    /// </summary>
    public override object CreateInstance(fsData data, System.Type storageType) {
        return new ParkingMania2.Economy.Existing.Player();
    }
    /// <summary>
    /// For example, when the declared type is Int64 and the saved name cannot be resolved, GetType
    /// returns null and Int64 is returned.
    /// </summary>
    private static System.Type ResolveSavedType(string saveType, System.Type declaredType) {
        var savedType = System.Type.GetType(saveType);
        return savedType != null && declaredType.IsAssignableFrom(savedType) ? savedType : declaredType;
    }
}
}
