/*
 * Converts six model types to and from fsData dictionaries, with one fsDirectConverter subclass
 * per type. Each DoSerialize writes the listed members under short one-character keys and folds
 * every member's fsResult into a single result with +=. Each DoDeserialize reads Id first and then
 * the remaining members, in most cases trying the short key and falling back to the full member
 * name. For each non-Id member it also checks for an embedded "$type" entry before choosing how to
 * read it. CreateInstance supplies a new object that DoDeserialize then fills through its ref
 * parameter, so each converter's two methods must use the same key letters.
 */
using System;
using System.Collections.Generic;

namespace FullSerializer.Speedup {
    /// <summary>
    /// Maps a PickupMission to a flat dictionary of ten entries keyed by single characters. The
    /// letters belong to this converter alone: AttemptCount is "i" here, "h" in the
    /// SequentialComplexMission converter and "l" in the TaxiMission converter. Renaming a key
    /// therefore means changing DoSerialize and DoDeserialize together, or stored data stops
    /// matching.
    /// </summary>
    public class ParkingMania2_Economy_Missions_PickupMission_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Missions.PickupMission> {
        /// <summary>
        /// Registers PickupMission with fsAotCompilationManager each time a converter instance is
        /// constructed, before any serialization call is made on it.
        /// </summary>
        public ParkingMania2_Economy_Missions_PickupMission_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Missions.PickupMission));
        }
        /// <summary>
        /// Writes the members in a fixed order, with Id written last even though DoDeserialize
        /// reads it first. Items is a list and MissionAward is typed as the IAward interface.
        /// Whatever shape they take in the output is what DoDeserialize's "$type" check later
        /// inspects.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Missions.PickupMission model, Dictionary<string, fsData> serialized) {
            // Starting from Success and adding each member's result with += means a failing member
            // does not stop the rest from being written. The returned result carries the combined
            // outcome of all ten calls.
            var result = fsResult.Success;
            // Key "0" holds the whole item list as one entry, so the list is not flattened into
            // separate keys of this dictionary.
            result += SerializeMember<List<ParkingMania2.Economy.Items.ItemQuantityWorldObject>>(serialized, "0", model.Items);
            result += SerializeMember<System.Int32>(serialized, "i", model.AttemptCount);
            result += SerializeMember<System.Int32>(serialized, "k", model.CompleteCount);
            result += SerializeMember<System.Single>(serialized, "h", model.BestTime);
            // FinishedTime ("j") and LastFinishedTime ("m") are two separate DateTime entries.
            // Each has its own key, and one is never derived from the other here.
            result += SerializeMember<System.DateTime>(serialized, "j", model.FinishedTime);
            result += SerializeMember<System.DateTime>(serialized, "m", model.LastFinishedTime);
            result += SerializeMember<System.Single>(serialized, "l", model.TimeSinceParentMissionOffset);
            // The declared type passed here is the interface, not the concrete award class.
            result += SerializeMember<ParkingMania2.Economy.Award.IAward>(serialized, "4", model.MissionAward);
            result += SerializeMember<System.Boolean>(serialized, "g", model._isShowed);
            // Id goes under "f", not "0", so the key letters do not follow the order in which
            // members are written.
            result += SerializeMember<System.String>(serialized, "f", model.Id);
            return result;
        }

        /// <summary>
        /// Fills an existing PickupMission, normally the one CreateInstance returned, member by
        /// member. Members absent from the written list (for example anything other than the ten
        /// handled here) keep whatever the constructor set.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Missions.PickupMission model) {
            var result = fsResult.Success;
            // The one memberName variable is reused by every block below. Each block overwrites it
            // before use, so no block sees a stale key.
            string memberName = null;
            // Prefers the short key and falls back to the full name. For data {"f": "a1"}
            // memberName becomes "f". For data holding only {"Id": "a1"} it becomes "Id". When
            // neither key is present it is "Id", and the call below is made with that missing key.
            memberName = !data.ContainsKey("f") ? "Id" : "f";
            {
                // Copying into a local, passing it by ref and writing it back lets the same
                // pattern work whether Id is a field or a property, since C# cannot pass a
                // property by ref. The model's current value is what the call starts from.
                string tmp = model.Id;
                result += DeserializeMember<System.String>(data, memberName, ref tmp);
                model.Id = tmp;
            }
            // Items is looked up under "0" first, then under "Items".
            memberName = !data.ContainsKey("0") ? "Items" : "0";
            // The three tests run left to right and stop at the first false one. This avoids
            // indexing a key the dictionary lacks, which would throw KeyNotFoundException, and
            // avoids calling AsDictionary on a value that is not a dictionary. Only a dictionary
            // value carrying a "$type" entry takes the typed branch. Plain values, lists, and
            // missing keys all go to the generic else branch.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                // Resolves the stored type name with Type.GetType(string), which returns null when
                // no loaded type matches the name.
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                // The value read as the runtime type is converted back to the declared list type,
                // with the model's current Items passed alongside it.
                model.Items = Cast<List<ParkingMania2.Economy.Items.ItemQuantityWorldObject>>(model.Items, tmp);
            } 
            else {
                { List<ParkingMania2.Economy.Items.ItemQuantityWorldObject> tmp = model.Items; result += DeserializeMember<List<ParkingMania2.Economy.Items.ItemQuantityWorldObject>>(data, memberName, ref tmp); model.Items = tmp; }
            }
            // AttemptCount uses key "i". A value stored under the full name "AttemptCount" is
            // still read when "i" is absent.
            memberName = !data.ContainsKey("i") ? "AttemptCount" : "i";
            // An int member only enters this branch if its stored value is a dictionary containing
            // "$type"; a plain number goes to the else branch.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.AttemptCount = Cast<System.Int32>(model.AttemptCount, tmp);
            } 
            else {
                { System.Int32 tmp = model.AttemptCount; result += DeserializeMember<System.Int32>(data, memberName, ref tmp); model.AttemptCount = tmp; }
            }
            // CompleteCount is read from "k", or from "CompleteCount" if "k" is missing.
            memberName = !data.ContainsKey("k") ? "CompleteCount" : "k";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.CompleteCount = Cast<System.Int32>(model.CompleteCount, tmp);
            } 
            else {
                { System.Int32 tmp = model.CompleteCount; result += DeserializeMember<System.Int32>(data, memberName, ref tmp); model.CompleteCount = tmp; }
            }
            // BestTime is a float read from "h". As with every block here, the typed branch is
            // chosen by the shape of the stored value, not by the member's type.
            memberName = !data.ContainsKey("h") ? "BestTime" : "h";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.BestTime = Cast<System.Single>(model.BestTime, tmp);
            } 
            else {
                { System.Single tmp = model.BestTime; result += DeserializeMember<System.Single>(data, memberName, ref tmp); model.BestTime = tmp; }
            }
            // FinishedTime is read from "j" and LastFinishedTime from "m" in the next block.
            // Swapping these letters would silently exchange the two dates rather than fail.
            memberName = !data.ContainsKey("j") ? "FinishedTime" : "j";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.FinishedTime = Cast<System.DateTime>(model.FinishedTime, tmp);
            } 
            else {
                { System.DateTime tmp = model.FinishedTime; result += DeserializeMember<System.DateTime>(data, memberName, ref tmp); model.FinishedTime = tmp; }
            }
            memberName = !data.ContainsKey("m") ? "LastFinishedTime" : "m";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.LastFinishedTime = Cast<System.DateTime>(model.LastFinishedTime, tmp);
            } 
            else {
                { System.DateTime tmp = model.LastFinishedTime; result += DeserializeMember<System.DateTime>(data, memberName, ref tmp); model.LastFinishedTime = tmp; }
            }
            // TimeSinceParentMissionOffset is a float stored under "l".
            memberName = !data.ContainsKey("l") ? "TimeSinceParentMissionOffset" : "l";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.TimeSinceParentMissionOffset = Cast<System.Single>(model.TimeSinceParentMissionOffset, tmp);
            } 
            else {
                { System.Single tmp = model.TimeSinceParentMissionOffset; result += DeserializeMember<System.Single>(data, memberName, ref tmp); model.TimeSinceParentMissionOffset = tmp; }
            }
            // MissionAward, declared as IAward, is the member where the stored "$type" most
            // plainly decides which concrete class is built. The typed branch reads it as that
            // type, and Cast then returns it as IAward.
            memberName = !data.ContainsKey("4") ? "MissionAward" : "4";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.MissionAward = Cast<ParkingMania2.Economy.Award.IAward>(model.MissionAward, tmp);
            } 
            else {
                { ParkingMania2.Economy.Award.IAward tmp = model.MissionAward; result += DeserializeMember<ParkingMania2.Economy.Award.IAward>(data, memberName, ref tmp); model.MissionAward = tmp; }
            }
            // _isShowed is read from "g", falling back to the literal member name "_isShowed" with
            // its leading underscore.
            memberName = !data.ContainsKey("g") ? "_isShowed" : "g";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model._isShowed = Cast<System.Boolean>(model._isShowed, tmp);
            } 
            else {
                { System.Boolean tmp = model._isShowed; result += DeserializeMember<System.Boolean>(data, memberName, ref tmp); model._isShowed = tmp; }
            }
            // Returns the sum of every member's result. One failed member does not undo members
            // already assigned to the model.
            return result;
        }

        /// <summary>
        /// Ignores both the fsData and storageType arguments and returns a PickupMission built with
        /// its parameterless constructor. The returned object's members are then filled by
        /// DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ParkingMania2.Economy.Missions.PickupMission();
        }
    }

    /// <summary>
    /// Same layout as the PickupMission converter but without Items, leaving nine members. Every
    /// key letter shifts, so data written by one mission converter does not line up with another's
    /// keys.
    /// </summary>
    public class ParkingMania2_Economy_Missions_SequentialComplexMission_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Missions.SequentialComplexMission> {
        /// <summary>
        /// Registers SequentialComplexMission with fsAotCompilationManager whenever this converter
        /// is constructed.
        /// </summary>
        public ParkingMania2_Economy_Missions_SequentialComplexMission_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Missions.SequentialComplexMission));
        }
        /// <summary>
        /// Writes nine members, Id last under "e". MissionAward is under "3" here, against "4" for
        /// PickupMission and "7" for TaxiMission.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Missions.SequentialComplexMission model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            result += SerializeMember<System.Int32>(serialized, "h", model.AttemptCount);
            result += SerializeMember<System.Int32>(serialized, "j", model.CompleteCount);
            result += SerializeMember<System.Single>(serialized, "g", model.BestTime);
            result += SerializeMember<System.DateTime>(serialized, "i", model.FinishedTime);
            result += SerializeMember<System.DateTime>(serialized, "l", model.LastFinishedTime);
            result += SerializeMember<System.Single>(serialized, "k", model.TimeSinceParentMissionOffset);
            result += SerializeMember<ParkingMania2.Economy.Award.IAward>(serialized, "3", model.MissionAward);
            result += SerializeMember<System.Boolean>(serialized, "f", model._isShowed);
            result += SerializeMember<System.String>(serialized, "e", model.Id);
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Missions.SequentialComplexMission model) {
            var result = fsResult.Success;
            string memberName = null;
            // Id is read first from "e", or from "Id" when "e" is absent.
            memberName = !data.ContainsKey("e") ? "Id" : "e";
            {
                string tmp = model.Id;
                result += DeserializeMember<System.String>(data, memberName, ref tmp);
                model.Id = tmp;
            }
            // AttemptCount here is "h", which in the PickupMission converter means BestTime, so
            // keys must never be compared across converters.
            memberName = !data.ContainsKey("h") ? "AttemptCount" : "h";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.AttemptCount = Cast<System.Int32>(model.AttemptCount, tmp);
            } 
            else {
                { System.Int32 tmp = model.AttemptCount; result += DeserializeMember<System.Int32>(data, memberName, ref tmp); model.AttemptCount = tmp; }
            }
            memberName = !data.ContainsKey("j") ? "CompleteCount" : "j";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.CompleteCount = Cast<System.Int32>(model.CompleteCount, tmp);
            } 
            else {
                { System.Int32 tmp = model.CompleteCount; result += DeserializeMember<System.Int32>(data, memberName, ref tmp); model.CompleteCount = tmp; }
            }
            // BestTime is stored under "g" for this type.
            memberName = !data.ContainsKey("g") ? "BestTime" : "g";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.BestTime = Cast<System.Single>(model.BestTime, tmp);
            } 
            else {
                { System.Single tmp = model.BestTime; result += DeserializeMember<System.Single>(data, memberName, ref tmp); model.BestTime = tmp; }
            }
            // FinishedTime uses "i" and LastFinishedTime uses "l" in the block after;
            // TimeSinceParentMissionOffset sits between them under "k".
            memberName = !data.ContainsKey("i") ? "FinishedTime" : "i";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.FinishedTime = Cast<System.DateTime>(model.FinishedTime, tmp);
            } 
            else {
                { System.DateTime tmp = model.FinishedTime; result += DeserializeMember<System.DateTime>(data, memberName, ref tmp); model.FinishedTime = tmp; }
            }
            memberName = !data.ContainsKey("l") ? "LastFinishedTime" : "l";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.LastFinishedTime = Cast<System.DateTime>(model.LastFinishedTime, tmp);
            } 
            else {
                { System.DateTime tmp = model.LastFinishedTime; result += DeserializeMember<System.DateTime>(data, memberName, ref tmp); model.LastFinishedTime = tmp; }
            }
            memberName = !data.ContainsKey("k") ? "TimeSinceParentMissionOffset" : "k";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.TimeSinceParentMissionOffset = Cast<System.Single>(model.TimeSinceParentMissionOffset, tmp);
            } 
            else {
                { System.Single tmp = model.TimeSinceParentMissionOffset; result += DeserializeMember<System.Single>(data, memberName, ref tmp); model.TimeSinceParentMissionOffset = tmp; }
            }
            // The award interface member is read under "3". The "$type" branch lets a stored
            // concrete award type be rebuilt and then cast back to IAward.
            memberName = !data.ContainsKey("3") ? "MissionAward" : "3";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.MissionAward = Cast<ParkingMania2.Economy.Award.IAward>(model.MissionAward, tmp);
            } 
            else {
                { ParkingMania2.Economy.Award.IAward tmp = model.MissionAward; result += DeserializeMember<ParkingMania2.Economy.Award.IAward>(data, memberName, ref tmp); model.MissionAward = tmp; }
            }
            // _isShowed is the last member read, from "f".
            memberName = !data.ContainsKey("f") ? "_isShowed" : "f";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model._isShowed = Cast<System.Boolean>(model._isShowed, tmp);
            } 
            else {
                { System.Boolean tmp = model._isShowed; result += DeserializeMember<System.Boolean>(data, memberName, ref tmp); model._isShowed = tmp; }
            }
            // Combined outcome of all nine reads.
            return result;
        }

        /// <summary>
        /// Ignores its arguments and returns a new SequentialComplexMission for DoDeserialize to
        /// fill.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ParkingMania2.Economy.Missions.SequentialComplexMission();
        }
    }

    /// <summary>
    /// Converter for TaxiMission with the same nine members as SequentialComplexMission but a
    /// different letter set ("i" through "p" plus "7"). The two types' data are not interchangeable
    /// under these keys.
    /// </summary>
    public class ParkingMania2_Economy_Missions_TaxiMission_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Missions.TaxiMission> {
        /// <summary>
        /// Registers TaxiMission with fsAotCompilationManager on construction.
        /// </summary>
        public ParkingMania2_Economy_Missions_TaxiMission_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Missions.TaxiMission));
        }
        /// <summary>
        /// Writes nine members. The letters skip around ("l", "n", "k", "m", "p", "o", "7", "j",
        /// "i"), so adding a member means choosing a letter not already used here.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Missions.TaxiMission model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            result += SerializeMember<System.Int32>(serialized, "l", model.AttemptCount);
            result += SerializeMember<System.Int32>(serialized, "n", model.CompleteCount);
            result += SerializeMember<System.Single>(serialized, "k", model.BestTime);
            result += SerializeMember<System.DateTime>(serialized, "m", model.FinishedTime);
            result += SerializeMember<System.DateTime>(serialized, "p", model.LastFinishedTime);
            result += SerializeMember<System.Single>(serialized, "o", model.TimeSinceParentMissionOffset);
            result += SerializeMember<ParkingMania2.Economy.Award.IAward>(serialized, "7", model.MissionAward);
            result += SerializeMember<System.Boolean>(serialized, "j", model._isShowed);
            result += SerializeMember<System.String>(serialized, "i", model.Id);
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Missions.TaxiMission model) {
            var result = fsResult.Success;
            string memberName = null;
            // Id is read from "i", with "Id" as the fallback name.
            memberName = !data.ContainsKey("i") ? "Id" : "i";
            {
                string tmp = model.Id;
                result += DeserializeMember<System.String>(data, memberName, ref tmp);
                model.Id = tmp;
            }
            // AttemptCount is "l" for this type.
            memberName = !data.ContainsKey("l") ? "AttemptCount" : "l";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.AttemptCount = Cast<System.Int32>(model.AttemptCount, tmp);
            } 
            else {
                { System.Int32 tmp = model.AttemptCount; result += DeserializeMember<System.Int32>(data, memberName, ref tmp); model.AttemptCount = tmp; }
            }
            memberName = !data.ContainsKey("n") ? "CompleteCount" : "n";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.CompleteCount = Cast<System.Int32>(model.CompleteCount, tmp);
            } 
            else {
                { System.Int32 tmp = model.CompleteCount; result += DeserializeMember<System.Int32>(data, memberName, ref tmp); model.CompleteCount = tmp; }
            }
            // BestTime is "k". For a value written as {"k": 12.5}, memberName is "k" and the else
            // branch reads 12.5 as a float.
            memberName = !data.ContainsKey("k") ? "BestTime" : "k";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.BestTime = Cast<System.Single>(model.BestTime, tmp);
            } 
            else {
                { System.Single tmp = model.BestTime; result += DeserializeMember<System.Single>(data, memberName, ref tmp); model.BestTime = tmp; }
            }
            memberName = !data.ContainsKey("m") ? "FinishedTime" : "m";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.FinishedTime = Cast<System.DateTime>(model.FinishedTime, tmp);
            } 
            else {
                { System.DateTime tmp = model.FinishedTime; result += DeserializeMember<System.DateTime>(data, memberName, ref tmp); model.FinishedTime = tmp; }
            }
            // LastFinishedTime is stored under "p".
            memberName = !data.ContainsKey("p") ? "LastFinishedTime" : "p";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.LastFinishedTime = Cast<System.DateTime>(model.LastFinishedTime, tmp);
            } 
            else {
                { System.DateTime tmp = model.LastFinishedTime; result += DeserializeMember<System.DateTime>(data, memberName, ref tmp); model.LastFinishedTime = tmp; }
            }
            memberName = !data.ContainsKey("o") ? "TimeSinceParentMissionOffset" : "o";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.TimeSinceParentMissionOffset = Cast<System.Single>(model.TimeSinceParentMissionOffset, tmp);
            } 
            else {
                { System.Single tmp = model.TimeSinceParentMissionOffset; result += DeserializeMember<System.Single>(data, memberName, ref tmp); model.TimeSinceParentMissionOffset = tmp; }
            }
            // MissionAward is read under "7", the only digit key in this converter.
            memberName = !data.ContainsKey("7") ? "MissionAward" : "7";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.MissionAward = Cast<ParkingMania2.Economy.Award.IAward>(model.MissionAward, tmp);
            } 
            else {
                { ParkingMania2.Economy.Award.IAward tmp = model.MissionAward; result += DeserializeMember<ParkingMania2.Economy.Award.IAward>(data, memberName, ref tmp); model.MissionAward = tmp; }
            }
            // _isShowed is the last member read, from "j".
            memberName = !data.ContainsKey("j") ? "_isShowed" : "j";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model._isShowed = Cast<System.Boolean>(model._isShowed, tmp);
            } 
            else {
                { System.Boolean tmp = model._isShowed; result += DeserializeMember<System.Boolean>(data, memberName, ref tmp); model._isShowed = tmp; }
            }
            // Returns the combined result of all nine member reads.
            return result;
        }

        /// <summary>
        /// Ignores its arguments and returns a new TaxiMission.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ParkingMania2.Economy.Missions.TaxiMission();
        }
    }

    /// <summary>
    /// Converter for CardPurchase with four members under the digit keys "0" to "3". The digits are
    /// not in write order: name is "3" and Id is "2".
    /// </summary>
    public class ParkingMania2_Economy_Store_CardPurchase_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Store.CardPurchase> {
        /// <summary>
        /// Registers CardPurchase with fsAotCompilationManager on construction.
        /// </summary>
        public ParkingMania2_Economy_Store_CardPurchase_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Store.CardPurchase));
        }
        /// <summary>
        /// Card is typed as the ICard interface, _purchasesCount as a 64-bit integer, and name and
        /// Id as strings.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Store.CardPurchase model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            result += SerializeMember<ParkingMania2.Economy.Cards.ICard>(serialized, "0", model.Card);
            result += SerializeMember<System.Int64>(serialized, "1", model._purchasesCount);
            result += SerializeMember<System.String>(serialized, "3", model.name);
            result += SerializeMember<System.String>(serialized, "2", model.Id);
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Store.CardPurchase model) {
            var result = fsResult.Success;
            string memberName = null;
            // Id is read first, from "2" or else "Id".
            memberName = !data.ContainsKey("2") ? "Id" : "2";
            {
                string tmp = model.Id;
                result += DeserializeMember<System.String>(data, memberName, ref tmp);
                model.Id = tmp;
            }
            // Card is read from "0". A dictionary value with "$type" is read as that resolved type
            // and cast back to ICard; anything else is read directly as ICard.
            memberName = !data.ContainsKey("0") ? "Card" : "0";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.Card = Cast<ParkingMania2.Economy.Cards.ICard>(model.Card, tmp);
            } 
            else {
                { ParkingMania2.Economy.Cards.ICard tmp = model.Card; result += DeserializeMember<ParkingMania2.Economy.Cards.ICard>(data, memberName, ref tmp); model.Card = tmp; }
            }
            // _purchasesCount is read from "1" as Int64. The fallback name keeps its leading
            // underscore.
            memberName = !data.ContainsKey("1") ? "_purchasesCount" : "1";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model._purchasesCount = Cast<System.Int64>(model._purchasesCount, tmp);
            } 
            else {
                { System.Int64 tmp = model._purchasesCount; result += DeserializeMember<System.Int64>(data, memberName, ref tmp); model._purchasesCount = tmp; }
            }
            // name is the lower-case member read from "3", falling back to the literal key "name".
            memberName = !data.ContainsKey("3") ? "name" : "3";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.name = Cast<System.String>(model.name, tmp);
            } 
            else {
                { System.String tmp = model.name; result += DeserializeMember<System.String>(data, memberName, ref tmp); model.name = tmp; }
            }
            // Combined result of the Id, Card, _purchasesCount and name reads.
            return result;
        }

        /// <summary>
        /// Ignores its arguments and returns a new CardPurchase.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ParkingMania2.Economy.Store.CardPurchase();
        }
    }

    /// <summary>
    /// Converter for GameStore, whose stored form nests a whole list of CardPurchase objects under
    /// one key, alongside an optional timestamp, a flag and Id.
    /// </summary>
    public class ParkingMania2_Economy_Store_GameStore_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Store.GameStore> {
        /// <summary>
        /// Registers GameStore with fsAotCompilationManager on construction.
        /// </summary>
        public ParkingMania2_Economy_Store_GameStore_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Store.GameStore));
        }
        /// <summary>
        /// Writes four members, Id last under "6". Keys start at "3", so "0" to "2" are unused by
        /// this converter.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Store.GameStore model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            // The whole CardPurchases list goes under "3". How each element is written is left to
            // the serializer and is not handled by this method.
            result += SerializeMember<List<ParkingMania2.Economy.Store.CardPurchase>>(serialized, "3", model.CardPurchases);
            // _lastCommandGenerateTime is a nullable DateTime, so a null value is passed through
            // as Nullable<DateTime> rather than as a plain DateTime.
            result += SerializeMember<System.Nullable<System.DateTime>>(serialized, "4", model._lastCommandGenerateTime);
            result += SerializeMember<System.Boolean>(serialized, "5", model._IsShowed);
            result += SerializeMember<System.String>(serialized, "6", model.Id);
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Store.GameStore model) {
            var result = fsResult.Success;
            string memberName = null;
            // Id is read first, from "6" or else "Id".
            memberName = !data.ContainsKey("6") ? "Id" : "6";
            {
                string tmp = model.Id;
                result += DeserializeMember<System.String>(data, memberName, ref tmp);
                model.Id = tmp;
            }
            // CardPurchases is read from "3". In the typed branch the resolved list type is read
            // and then cast back to List<CardPurchase>, with the model's current list passed to
            // Cast.
            memberName = !data.ContainsKey("3") ? "CardPurchases" : "3";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.CardPurchases = Cast<List<ParkingMania2.Economy.Store.CardPurchase>>(model.CardPurchases, tmp);
            } 
            else {
                { List<ParkingMania2.Economy.Store.CardPurchase> tmp = model.CardPurchases; result += DeserializeMember<List<ParkingMania2.Economy.Store.CardPurchase>>(data, memberName, ref tmp); model.CardPurchases = tmp; }
            }
            // The nullable timestamp is read from "4" or "_lastCommandGenerateTime". Its local
            // copy starts as the model's current value, which may be null.
            memberName = !data.ContainsKey("4") ? "_lastCommandGenerateTime" : "4";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model._lastCommandGenerateTime = Cast<System.Nullable<System.DateTime>>(model._lastCommandGenerateTime, tmp);
            } 
            else {
                { System.Nullable<System.DateTime> tmp = model._lastCommandGenerateTime; result += DeserializeMember<System.Nullable<System.DateTime>>(data, memberName, ref tmp); model._lastCommandGenerateTime = tmp; }
            }
            // The flag here is _IsShowed with a capital I, unlike the _isShowed members in the
            // mission converters. The fallback key must match that spelling exactly.
            memberName = !data.ContainsKey("5") ? "_IsShowed" : "5";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model._IsShowed = Cast<System.Boolean>(model._IsShowed, tmp);
            } 
            else {
                { System.Boolean tmp = model._IsShowed; result += DeserializeMember<System.Boolean>(data, memberName, ref tmp); model._IsShowed = tmp; }
            }
            // Combined result of the four reads.
            return result;
        }

        /// <summary>
        /// Ignores its arguments and returns a new GameStore for DoDeserialize to fill.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ParkingMania2.Economy.Store.GameStore();
        }
    }

    /// <summary>
    /// Converter for ItemsIAPGamePurchase, which stores just two strings: Id under "0" and name
    /// under "1".
    /// </summary>
    public class ParkingMania2_Economy_Store_ItemsIAPGamePurchase_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Store.ItemsIAPGamePurchase> {
        /// <summary>
        /// Registers ItemsIAPGamePurchase with fsAotCompilationManager on construction.
        /// </summary>
        public ParkingMania2_Economy_Store_ItemsIAPGamePurchase_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Store.ItemsIAPGamePurchase));
        }
        /// <summary>
        /// Writes name before Id, with Id again last.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Store.ItemsIAPGamePurchase model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            result += SerializeMember<System.String>(serialized, "1", model.name);
            result += SerializeMember<System.String>(serialized, "0", model.Id);
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Store.ItemsIAPGamePurchase model) {
            var result = fsResult.Success;
            // memberName is declared here but only used from the name block onward, because the Id
            // block below names its key directly.
            string memberName = null;
            {
                string tmp = model.Id;
                // Unlike the other five converters, Id is read only from "0", with no fallback to
                // the full name "Id". Data that stores Id only as "Id" is not picked up by this
                // call.
                result += DeserializeMember<System.String>(data, "0", ref tmp);
                model.Id = tmp;
            }
            // name is read from "1", falling back to "name", using the same "$type" check as the
            // other non-Id members.
            memberName = !data.ContainsKey("1") ? "name" : "1";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var valueDataType = data[memberName].AsDictionary["$type"].AsString;
                var valueType = System.Type.GetType(valueDataType);
                object tmp;
                result += DeserializeMember(data, memberName, valueType, out tmp);
                model.name = Cast<System.String>(model.name, tmp);
            } 
            else {
                { System.String tmp = model.name; result += DeserializeMember<System.String>(data, memberName, ref tmp); model.name = tmp; }
            }
            // Combined result of the Id and name reads.
            return result;
        }

        /// <summary>
        /// Ignores its arguments and returns a new ItemsIAPGamePurchase.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ParkingMania2.Economy.Store.ItemsIAPGamePurchase();
        }
    }
}
