/*
 * Converts MissionInfo to and from FullSerializer data, writing six members (required vehicle,
 * name, short description, vehicle kind, parent mission id and tag) under the short keys "0", "2",
 * "3", "5", "7" and "8". DoDeserialize reads them back in the same order. Each member tries its
 * short key first and falls back to its member name. A stored value that is an object with a
 * "$type" entry is built as the type it names and handed to Cast; any other value is deserialized
 * into a copy of the current member. Each step's fsResult is added into one result, and
 * CreateInstance provides the fresh MissionInfo that gets filled.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using FullSerializer.Speedup;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.Economy.Existing;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_MissionLogic_Campaign_MissionInfo_DirectConverter : fsDirectConverter<MissionInfo>
    {
        public ParkingMania2_MissionLogic_Campaign_MissionInfo_DirectConverter()
        {
            // Registers MissionInfo with FullSerializer's AOT compilation manager on every
            // construction of this converter.
            fsAotCompilationManager.AddAotCompilation(typeof(MissionInfo));
        }

        protected override fsResult DoSerialize(MissionInfo model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            // The keys are not contiguous: "1", "4" and "6" are unused here. A new member needs a
            // key distinct from these six, because DoDeserialize maps keys to members by exact
            // string, and a reused key would route stored data into the wrong member.
            result += SerializeMember(serialized, "0", model.RequiredVehicle);
            result += SerializeMember(serialized, "2", model.Name);
            result += SerializeMember(serialized, "3", model.ShortDescription);
            // VehicleKind is the only non-string member written; it goes through the same generic
            // SerializeMember call as the strings.
            result += SerializeMember(serialized, "5", model.VehicleKind);
            result += SerializeMember(serialized, "7", model.ParentMissionId);
            result += SerializeMember(serialized, "8", model.Tag);
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref MissionInfo model)
        {
            var result = fsResult.Success;
            
            string memberName;

            // A short key takes priority, so data holding both "0" and "RequiredVehicle" is read
            // from "0"; the name is the fallback for data written under member names.
            memberName = data.ContainsKey("0") ? "0" : "RequiredVehicle";
            // A string stored as a plain JSON string is not a dictionary, so only object-shaped
            // values with a "$type" entry take this branch; ContainsKey runs first so that an
            // absent key never reaches the indexer.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                // Type.GetType yields null for a name it cannot resolve, and that null goes
                // straight into DeserializeMember.
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                // Cast receives both the current member and the deserialized object, and its
                // result replaces the member.
                model.RequiredVehicle = Cast<string>(model.RequiredVehicle, value);
            }
            else
            {
                // The current member seeds the ref argument, so the value that DeserializeMember
                // leaves behind is what is written back.
                var value = model.RequiredVehicle;
                result += DeserializeMember(data, memberName, ref value);
                model.RequiredVehicle = value;
            }
            
            memberName = data.ContainsKey("2") ? "2" : "Name";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model.Name = Cast<string>(model.Name, value);
            }
            else
            {
                var value = model.Name;
                result += DeserializeMember(data, memberName, ref value);
                model.Name = value;
            }
            
            memberName = data.ContainsKey("3") ? "3" : "ShortDescription";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model.ShortDescription = Cast<string>(model.ShortDescription, value);
            }
            else
            {
                var value = model.ShortDescription;
                result += DeserializeMember(data, memberName, ref value);
                model.ShortDescription = value;
            }
            
            // Example: data holding "VehicleKind" but no "5" gives memberName "VehicleKind";
            // holding neither also gives "VehicleKind", which then fails ContainsKey and takes the
            // else branch.
            memberName = data.ContainsKey("5") ? "5" : "VehicleKind";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model.VehicleKind = Cast<VehicleKind>(model.VehicleKind, value);
            }
            else
            {
                var value = model.VehicleKind;
                result += DeserializeMember(data, memberName, ref value);
                model.VehicleKind = value;
            }
            
            // Each block reassigns memberName and touches only its own member, so the blocks do
            // not depend on one another's outcome.
            memberName = data.ContainsKey("7") ? "7" : "ParentMissionId";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model.ParentMissionId = Cast<string>(model.ParentMissionId, value);
            }
            else
            {
                var value = model.ParentMissionId;
                result += DeserializeMember(data, memberName, ref value);
                model.ParentMissionId = value;
            }
            
            memberName = data.ContainsKey("8") ? "8" : "Tag";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model.Tag = Cast<string>(model.Tag, value);
            }
            else
            {
                var value = model.Tag;
                result += DeserializeMember(data, memberName, ref value);
                model.Tag = value;
            }

            // No block returns early, so every member is attempted and all of their results are
            // merged into this one value.
            return result;
        }

        public override object CreateInstance(fsData data, Type storageType)
        {
            // The data and storageType arguments are not used; every deserialization starts from a
            // default-constructed MissionInfo.
            return new MissionInfo();
        }
    }
}
