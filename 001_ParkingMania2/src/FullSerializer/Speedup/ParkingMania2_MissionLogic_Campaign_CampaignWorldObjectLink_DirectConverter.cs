/*
 * Converts CampaignWorldObjectLink to and from FullSerializer data by hand, writing its resource
 * link, position and angles under the short keys "0", "1" and "2". Reading follows the same order,
 * one member at a time. Each member is looked up under its short key first and under its member
 * name only if the short key is absent. A stored value that is an object with a "$type" entry is
 * read as the type that entry names. CreateInstance supplies the object that DoDeserialize then
 * fills through its ref parameter.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using FullSerializer.Speedup;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.Geometry.Primitives;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_MissionLogic_Campaign_CampaignWorldObjectLink_DirectConverter : fsDirectConverter<CampaignWorldObjectLink>
    {
        public ParkingMania2_MissionLogic_Campaign_CampaignWorldObjectLink_DirectConverter()
        {
            // Runs each time a converter instance is constructed, registering the model type with
            // FullSerializer's AOT compilation manager.
            fsAotCompilationManager.AddAotCompilation(typeof(CampaignWorldObjectLink));
        }

        protected override fsResult DoSerialize(CampaignWorldObjectLink model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            // The keys are positional strings that DoDeserialize maps back by exact match, so
            // swapping "1" and "2" here alone would load stored positions into Angles and stored
            // angles into Position.
            result += SerializeMember(serialized, "0", model.ResourceLink);
            result += SerializeMember(serialized, "1", model.Position);
            result += SerializeMember(serialized, "2", model.Angles);
            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref CampaignWorldObjectLink model)
        {
            var result = fsResult.Success;
            
            string memberName;

            // When both "0" and "ResourceLink" are present, "0" wins; the member name is read only
            // when the short key is absent.
            memberName = data.ContainsKey("0") ? "0" : "ResourceLink";
            // ContainsKey is tested first so that the indexer is never reached for an absent key,
            // which would throw KeyNotFoundException.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                // Type.GetType returns null for a name it cannot resolve, and that null is passed
                // on to DeserializeMember as it is.
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model.ResourceLink = Cast<string>(model.ResourceLink, value);
            }
            else
            {
                // Seeding value with the current member means that whatever DeserializeMember
                // leaves in it, changed or not, is written back.
                var value = model.ResourceLink;
                result += DeserializeMember(data, memberName, ref value);
                model.ResourceLink = value;
            }
            
            // Example: data holding only "Position" selects "Position"; data with neither key also
            // selects "Position", fails the ContainsKey test below and takes the else branch.
            memberName = data.ContainsKey("1") ? "1" : "Position";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model.Position = Cast<Vector3g>(model.Position, value);
            }
            else
            {
                var value = model.Position;
                result += DeserializeMember(data, memberName, ref value);
                model.Position = value;
            }
            
            memberName = data.ContainsKey("2") ? "2" : "Angles";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
            {
                var type = data[memberName].AsDictionary["$type"].AsString;
                var actualType = Type.GetType(type);
                object value = null;
                result += DeserializeMember(data, memberName, actualType, out value);
                model.Angles = Cast<Vector3g>(model.Angles, value);
            }
            else
            {
                var value = model.Angles;
                result += DeserializeMember(data, memberName, ref value);
                model.Angles = value;
            }

            // Results are added up with no early return, so all three members are attempted even
            // after one of them reports a problem.
            return result;
        }

        public override object CreateInstance(fsData data, Type storageType)
        {
            // Both arguments are ignored, so the object DoDeserialize starts from is always a
            // default-constructed CampaignWorldObjectLink.
            return new CampaignWorldObjectLink();
        }
    }
}
