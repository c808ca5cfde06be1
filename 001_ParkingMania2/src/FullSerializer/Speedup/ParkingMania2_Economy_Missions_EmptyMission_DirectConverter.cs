/*
 * Converts an EmptyMission to and from a FullSerializer member dictionary, using the digit keys
 * "0" to "8" for its nine members. DoSerialize writes the counts, times, DateTime stamps, award,
 * shown flag and Id in that order. DoDeserialize reads Id first and then the rest, each through a
 * short-key-then-name lookup and a choice between a "$type"-tagged read and a typed read.
 * CreateInstance always supplies a new EmptyMission as the target.
 */
using System;
using System.Collections.Generic;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_Economy_Missions_EmptyMission_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Missions.EmptyMission> 
    {
        public ParkingMania2_Economy_Missions_EmptyMission_DirectConverter () {
		    // Adds EmptyMission to fsAotCompilationManager whenever this converter is constructed.
		    fsAotCompilationManager.AddAotCompilation ( typeof (ParkingMania2.Economy.Missions.EmptyMission)) ;
		}

		protected override fsResult DoSerialize(ParkingMania2.Economy.Missions.EmptyMission model, Dictionary<string, fsData> serialized) {
			// Results from every member are combined here; there is no early exit, so all nine
			// keys are attempted even after a failure.
			fsResult result = fsResult.Success;
			
			result += SerializeMember(serialized, "0", model.AttemptCount);
			result += SerializeMember(serialized, "1", model.CompleteCount);
			result += SerializeMember(serialized, "2", model.BestTime);
			result += SerializeMember(serialized, "3", model.FinishedTime);
			result += SerializeMember(serialized, "4", model.LastFinishedTime);
			result += SerializeMember(serialized, "5", model.TimeSinceParentMissionOffset);
			// Keys are not in write order: MissionAward takes "8" while _isShowed and Id take "6"
			// and "7". Members are looked up by key, so only the pairing with DoDeserialize
			// matters, not the sequence.
			result += SerializeMember(serialized, "8", model.MissionAward);
			result += SerializeMember(serialized, "6", model._isShowed);
			result += SerializeMember(serialized, "7", model.Id);

			return result;
		}


		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Missions.EmptyMission model) 
		{
			fsResult result = fsResult.Success;
			
			string __Id = null;
			// For example, {"7":"x"} gives Id "x", and a dictionary with "Id":"x" but no "7" key
			// gives the same result.
			__Id = data.ContainsKey("7") ? "7" : "Id";
			// Starting from the current Id and writing it back means the model's value survives
			// when the ref is not assigned.
			string __IdValue = model.Id;
			result += DeserializeMember(data, __Id, ref __IdValue);
			model.Id = __IdValue;
			// "0" is tried first, then "AttemptCount"; the same fallback applies to every member
			// below.
			__Id = data.ContainsKey("0") ? "0" : "AttemptCount";
			// An entry stored as an object holding "$type" is read as the class Type.GetType
			// resolves from that name (null if unresolved). The result is then handed, with the
			// current value, to Cast<System.Int32>.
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
				// Untagged or missing entries go through the typed overload, beginning from the
				// model's present count.
				Int32 __AttemptCountValue = model.AttemptCount;
				result += DeserializeMember(data, __Id, ref __AttemptCountValue);
				model.AttemptCount = __AttemptCountValue;
			}
			__Id = data.ContainsKey("1") ? "1" : "CompleteCount";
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
			__Id = data.ContainsKey("2") ? "2" : "BestTime";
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
			__Id = data.ContainsKey("3") ? "3" : "FinishedTime";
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
			__Id = data.ContainsKey("4") ? "4" : "LastFinishedTime";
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
			__Id = data.ContainsKey("5") ? "5" : "TimeSinceParentMissionOffset";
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
			// MissionAward is typed as IAward, so a "$type" tag in the stored object is what
			// selects a concrete class. Without the tag, the read targets IAward directly.
			__Id = data.ContainsKey("8") ? "8" : "MissionAward";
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
			// The name fallback here is "_isShowed", underscore included.
			__Id = data.ContainsKey("6") ? "6" : "_isShowed";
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
			// Builds an EmptyMission with its parameterless constructor and does not look at data
			// or storageType.
			return new ParkingMania2.Economy.Missions.EmptyMission();
		}
    }
}
