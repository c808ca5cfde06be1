/*
 * Converts a DeliveryMission to and from a FullSerializer member dictionary covering nine members:
 * two int counts, two float times, two DateTime stamps, an IAward, the _isShowed flag and Id. Each
 * member is written under a single-character key. DoDeserialize reads Id first, then reads every
 * other member by trying its short key before its name and choosing between a "$type"-tagged read
 * and a plain typed read. CreateInstance creates the object the values land in.
 */
using System;
using System.Collections.Generic;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_Economy_Missions_DeliveryMission_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Missions.DeliveryMission> 
    {
        public ParkingMania2_Economy_Missions_DeliveryMission_DirectConverter () {
		    // Registration with fsAotCompilationManager happens in the constructor, so it repeats
		    // for each converter instance.
		    fsAotCompilationManager.AddAotCompilation ( typeof (ParkingMania2.Economy.Missions.DeliveryMission)) ;
		}

		protected override fsResult DoSerialize(ParkingMania2.Economy.Missions.DeliveryMission model, Dictionary<string, fsData> serialized) {
			// All nine SerializeMember results accumulate here; a failing member is recorded but
			// the following ones are still written.
			fsResult result = fsResult.Success;
			
			// Each key here must match the lookup in DoDeserialize, for example AttemptCount under
			// "h". If a key changed on only one side, reading would fall back to the member name,
			// which DoSerialize never writes.
			result += SerializeMember(serialized, "h", model.AttemptCount);
			result += SerializeMember(serialized, "j", model.CompleteCount);
			result += SerializeMember(serialized, "g", model.BestTime);
			result += SerializeMember(serialized, "i", model.FinishedTime);
			result += SerializeMember(serialized, "l", model.LastFinishedTime);
			result += SerializeMember(serialized, "k", model.TimeSinceParentMissionOffset);
			// The digit "3" among the letters is MissionAward's key. In the EmptyMission converter
			// the same "3" holds FinishedTime, so dictionaries are not interchangeable between
			// these converters.
			result += SerializeMember(serialized, "3", model.MissionAward);
			result += SerializeMember(serialized, "f", model._isShowed);
			result += SerializeMember(serialized, "e", model.Id);

			return result;
		}


		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Missions.DeliveryMission model) 
		{
			fsResult result = fsResult.Success;
			
			string __Id = null;
			// For {"e":"d1"} Id becomes "d1"; the key "Id" is looked up only when "e" is absent.
			__Id = data.ContainsKey("e") ? "e" : "Id";
			// The temporary starts from model.Id and is assigned back unconditionally, so an
			// unassigned ref leaves Id as it was.
			string __IdValue = model.Id;
			result += DeserializeMember(data, __Id, ref __IdValue);
			model.Id = __IdValue;
			__Id = data.ContainsKey("h") ? "h" : "AttemptCount";
			// A stored object with a "$type" entry is read as the type that Type.GetType resolves
			// from that name; an unknown name yields null. The boxed result is then passed,
			// together with the current AttemptCount, to Cast<System.Int32>.
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model.AttemptCount = Cast<System.Int32>(model.AttemptCount, __boxedValue);
			}
			else
			{
				// Anything else, whether a plain number or a missing key, goes through the typed
				// overload, starting from the current count.
				Int32 __AttemptCountValue = model.AttemptCount;
				result += DeserializeMember(data, __Id, ref __AttemptCountValue);
				model.AttemptCount = __AttemptCountValue;
			}
			__Id = data.ContainsKey("j") ? "j" : "CompleteCount";
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model.CompleteCount = Cast<System.Int32>(model.CompleteCount, __boxedValue);
			}
			else
			{
				Int32 __CompleteCountValue = model.CompleteCount;
				result += DeserializeMember(data, __Id, ref __CompleteCountValue);
				model.CompleteCount = __CompleteCountValue;
			}
			__Id = data.ContainsKey("g") ? "g" : "BestTime";
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model.BestTime = Cast<System.Single>(model.BestTime, __boxedValue);
			}
			else
			{
				Single __BestTimeValue = model.BestTime;
				result += DeserializeMember(data, __Id, ref __BestTimeValue);
				model.BestTime = __BestTimeValue;
			}
			__Id = data.ContainsKey("i") ? "i" : "FinishedTime";
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model.FinishedTime = Cast<System.DateTime>(model.FinishedTime, __boxedValue);
			}
			else
			{
				DateTime __FinishedTimeValue = model.FinishedTime;
				result += DeserializeMember(data, __Id, ref __FinishedTimeValue);
				model.FinishedTime = __FinishedTimeValue;
			}
			__Id = data.ContainsKey("l") ? "l" : "LastFinishedTime";
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model.LastFinishedTime = Cast<System.DateTime>(model.LastFinishedTime, __boxedValue);
			}
			else
			{
				DateTime __LastFinishedTimeValue = model.LastFinishedTime;
				result += DeserializeMember(data, __Id, ref __LastFinishedTimeValue);
				model.LastFinishedTime = __LastFinishedTimeValue;
			}
			__Id = data.ContainsKey("k") ? "k" : "TimeSinceParentMissionOffset";
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model.TimeSinceParentMissionOffset = Cast<System.Single>(model.TimeSinceParentMissionOffset, __boxedValue);
			}
			else
			{
				Single __TimeSinceParentMissionOffsetValue = model.TimeSinceParentMissionOffset;
				result += DeserializeMember(data, __Id, ref __TimeSinceParentMissionOffsetValue);
				model.TimeSinceParentMissionOffset = __TimeSinceParentMissionOffsetValue;
			}
			// MissionAward is declared as the IAward interface, so the "$type" tag is what names a
			// concrete class to build. Untagged data is read with IAward itself as the target
			// type.
			__Id = data.ContainsKey("3") ? "3" : "MissionAward";
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model.MissionAward = Cast<ParkingMania2.Economy.Award.IAward>(model.MissionAward, __boxedValue);
			}
			else
			{
				ParkingMania2.Economy.Award.IAward __MissionAwardValue = model.MissionAward;
				result += DeserializeMember(data, __Id, ref __MissionAwardValue);
				model.MissionAward = __MissionAwardValue;
			}
			// The fallback key is the field name with its underscore, "_isShowed".
			__Id = data.ContainsKey("f") ? "f" : "_isShowed";
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model._isShowed = Cast<System.Boolean>(model._isShowed, __boxedValue);
			}
			else
			{
				Boolean __isShowedValue = model._isShowed;
				result += DeserializeMember(data, __Id, ref __isShowedValue);
				model._isShowed = __isShowedValue;
			}

			return result;
		}


		public override object CreateInstance(fsData data, Type storageType) 
		{
			// Always returns a new DeliveryMission from its parameterless constructor, whatever
			// data and storageType hold.
			return new ParkingMania2.Economy.Missions.DeliveryMission();
		}
    }
}
