/*
 * Converts a DailyMissionItemCounter to and from a FullSerializer member dictionary. DoSerialize
 * stores its five members under the keys "0" to "4". DoDeserialize reads Id first and then the
 * four other members, trying each short key before the member's own name. CreateInstance supplies
 * the new object those values are written into.
 */
using System;
using System.Collections.Generic;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_Economy_Missions_Daily_DailyMissionItemCounter_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Missions.Daily.DailyMissionItemCounter> 
    {
        public ParkingMania2_Economy_Missions_Daily_DailyMissionItemCounter_DirectConverter () {
		    // Registers the model type with fsAotCompilationManager every time a converter
		    // instance is built.
		    fsAotCompilationManager.AddAotCompilation ( typeof (ParkingMania2.Economy.Missions.Daily.DailyMissionItemCounter)) ;
		}

		protected override fsResult DoSerialize(ParkingMania2.Economy.Missions.Daily.DailyMissionItemCounter model, Dictionary<string, fsData> serialized) {
			// Member results are added into this one fsResult and nothing returns early, so a
			// problem with one member does not stop the rest from being written.
			fsResult result = fsResult.Success;
			
			result += SerializeMember(serialized, "0", model.RequiredCount);
			result += SerializeMember(serialized, "1", model.CompletedCount);
			result += SerializeMember(serialized, "2", model.RequiredItemType);
			result += SerializeMember(serialized, "3", model.VehicleKind);
			result += SerializeMember(serialized, "4", model.Id);

			return result;
		}


		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Missions.Daily.DailyMissionItemCounter model) 
		{
			fsResult result = fsResult.Success;
			
			string __Id = null;
			// The short key wins when present, so {"4":"a"} and {"Id":"a"} both give Id "a".
			// Unlike the members below, Id gets no "$type" check.
			__Id = data.ContainsKey("4") ? "4" : "Id";
			// The temporary starts from the current value, so the model keeps its old Id whenever
			// DeserializeMember leaves the ref unassigned.
			string __IdValue = model.Id;
			result += DeserializeMember(data, __Id, ref __IdValue);
			model.Id = __IdValue;
			__Id = data.ContainsKey("0") ? "0" : "RequiredCount";
			// This path is taken when the stored value is an object with a "$type" entry. The name
			// is resolved by Type.GetType, which returns null if the name cannot be found, and the
			// member is read as that type. Whatever Cast<long> returns for the boxed result then
			// becomes RequiredCount.
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model.RequiredCount = Cast<long>(model.RequiredCount, __boxedValue);
			}
			else
			{
				long __RequiredCountValue = model.RequiredCount;
				result += DeserializeMember(data, __Id, ref __RequiredCountValue);
				model.RequiredCount = __RequiredCountValue;
			}
			__Id = data.ContainsKey("1") ? "1" : "CompletedCount";
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model.CompletedCount = Cast<long>(model.CompletedCount, __boxedValue);
			}
			else
			{
				long __CompletedCountValue = model.CompletedCount;
				result += DeserializeMember(data, __Id, ref __CompletedCountValue);
				model.CompletedCount = __CompletedCountValue;
			}
			__Id = data.ContainsKey("2") ? "2" : "RequiredItemType";
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model.RequiredItemType = Cast<ParkingMania2.Economy.Items.ItemType>(model.RequiredItemType, __boxedValue);
			}
			else
			{
				ParkingMania2.Economy.Items.ItemType __RequiredItemTypeValue = model.RequiredItemType;
				result += DeserializeMember(data, __Id, ref __RequiredItemTypeValue);
				model.RequiredItemType = __RequiredItemTypeValue;
			}
			__Id = data.ContainsKey("3") ? "3" : "VehicleKind";
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model.VehicleKind = Cast<ParkingMania2.Economy.Existing.VehicleKind>(model.VehicleKind, __boxedValue);
			}
			else
			{
				ParkingMania2.Economy.Existing.VehicleKind __VehicleKindValue = model.VehicleKind;
				result += DeserializeMember(data, __Id, ref __VehicleKindValue);
				model.VehicleKind = __VehicleKindValue;
			}

			return result;
		}


		public override object CreateInstance(fsData data, Type storageType) 
		{
			// Ignores data and storageType and always returns a fresh instance from the
			// parameterless constructor.
			return new ParkingMania2.Economy.Missions.Daily.DailyMissionItemCounter();
		}
    }
}
