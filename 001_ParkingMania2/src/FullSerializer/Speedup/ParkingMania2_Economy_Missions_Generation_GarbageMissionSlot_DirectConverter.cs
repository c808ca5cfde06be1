/*
 * Converts a GarbageMissionSlot to and from a FullSerializer member dictionary, storing eight
 * members under "0" to "7": a last position, three float timings, the IMission it holds, a lock
 * flag, a cached player level and Id. DoDeserialize reads Id first and then the other seven, each
 * by short key or, failing that, by member name. Each member also has a "$type"-tagged path, which
 * matters most for the interface-typed Mission. CreateInstance provides the empty slot those
 * values go into.
 */
using System;
using System.Collections.Generic;

namespace FullSerializer.Speedup
{
    public class ParkingMania2_Economy_Missions_Generation_GarbageMissionSlot_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Missions.Generation.GarbageMissionSlot> 
    {
        public ParkingMania2_Economy_Missions_Generation_GarbageMissionSlot_DirectConverter () {
		    // Registers GarbageMissionSlot with fsAotCompilationManager on every construction of
		    // this converter.
		    fsAotCompilationManager.AddAotCompilation ( typeof (ParkingMania2.Economy.Missions.Generation.GarbageMissionSlot)) ;
		}

		protected override fsResult DoSerialize(ParkingMania2.Economy.Missions.Generation.GarbageMissionSlot model, Dictionary<string, fsData> serialized) {
			// The outcomes of all eight writes are added together; no failure stops the others.
			fsResult result = fsResult.Success;
			
			// Keys "0" to "7" follow these lines in order and must match DoDeserialize's lookups.
			// A key changed on one side only makes the reader try the member name, which is never
			// written.
			result += SerializeMember(serialized, "0", model._lastPosition);
			result += SerializeMember(serialized, "1", model.LifeTime);
			result += SerializeMember(serialized, "2", model.Offset);
			result += SerializeMember(serialized, "3", model.Delay);
			result += SerializeMember(serialized, "4", model.Mission);
			result += SerializeMember(serialized, "5", model._isLocked);
			result += SerializeMember(serialized, "6", model._cachedPlayerLevel);
			result += SerializeMember(serialized, "7", model.Id);

			return result;
		}


		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Missions.Generation.GarbageMissionSlot model) 
		{
			fsResult result = fsResult.Success;
			
			string __Id = null;
			// {"7":"s1"} yields Id "s1"; if "7" is absent, "Id" is looked up instead.
			__Id = data.ContainsKey("7") ? "7" : "Id";
			// The temporary is seeded from model.Id and assigned back, so an unassigned ref keeps
			// the existing Id.
			string __IdValue = model.Id;
			result += DeserializeMember(data, __Id, ref __IdValue);
			model.Id = __IdValue;
			__Id = data.ContainsKey("0") ? "0" : "_lastPosition";
			// If the stored value is an object carrying "$type", its type comes from Type.GetType
			// (null for an unknown name) and the member is read as that type. Cast<System.Int32>
			// then gets the boxed result along with the current _lastPosition.
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model._lastPosition = Cast<System.Int32>(model._lastPosition, __boxedValue);
			}
			else
			{
				// Untagged values and missing keys go through the typed overload, starting from
				// the current position.
				Int32 ___lastPositionValue = model._lastPosition;
				result += DeserializeMember(data, __Id, ref ___lastPositionValue);
				model._lastPosition = ___lastPositionValue;
			}
			__Id = data.ContainsKey("1") ? "1" : "LifeTime";
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model.LifeTime = Cast<System.Single>(model.LifeTime, __boxedValue);
			}
			else
			{
				Single __LifeTimeValue = model.LifeTime;
				result += DeserializeMember(data, __Id, ref __LifeTimeValue);
				model.LifeTime = __LifeTimeValue;
			}
			__Id = data.ContainsKey("2") ? "2" : "Offset";
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model.Offset = Cast<System.Single>(model.Offset, __boxedValue);
			}
			else
			{
				Single __OffsetValue = model.Offset;
				result += DeserializeMember(data, __Id, ref __OffsetValue);
				model.Offset = __OffsetValue;
			}
			__Id = data.ContainsKey("3") ? "3" : "Delay";
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model.Delay = Cast<System.Single>(model.Delay, __boxedValue);
			}
			else
			{
				Single __DelayValue = model.Delay;
				result += DeserializeMember(data, __Id, ref __DelayValue);
				model.Delay = __DelayValue;
			}
			// Mission is declared as IMission, so a stored "$type" name is what picks the concrete
			// mission class. Untagged data is read with IMission as the target.
			__Id = data.ContainsKey("4") ? "4" : "Mission";
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model.Mission = Cast<ParkingMania2.Economy.Missions.IMission>(model.Mission, __boxedValue);
			}
			else
			{
				ParkingMania2.Economy.Missions.IMission __MissionValue = model.Mission;
				result += DeserializeMember(data, __Id, ref __MissionValue);
				model.Mission = __MissionValue;
			}
			__Id = data.ContainsKey("5") ? "5" : "_isLocked";
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model._isLocked = Cast<System.Boolean>(model._isLocked, __boxedValue);
			}
			else
			{
				Boolean ___isLockedValue = model._isLocked;
				result += DeserializeMember(data, __Id, ref ___isLockedValue);
				model._isLocked = ___isLockedValue;
			}
			// _cachedPlayerLevel is read as a 64-bit long on both paths, unlike the int
			// _lastPosition.
			__Id = data.ContainsKey("6") ? "6" : "_cachedPlayerLevel";
			if (data.ContainsKey(__Id) && data[__Id].IsDictionary && data[__Id].AsDictionary.ContainsKey("$type"))
			{
				string __TypeName = data[__Id].AsDictionary["$type"].AsString;
				Type __Type = Type.GetType(__TypeName);
				object __boxedValue = null;
				result += base.DeserializeMember(data, __Id, __Type, out __boxedValue);
				model._cachedPlayerLevel = Cast<System.Int64>(model._cachedPlayerLevel, __boxedValue);
			}
			else
			{
				long ___cachedPlayerLevelValue = model._cachedPlayerLevel;
				result += DeserializeMember(data, __Id, ref ___cachedPlayerLevelValue);
				model._cachedPlayerLevel = ___cachedPlayerLevelValue;
			}

			return result;
		}


		public override object CreateInstance(fsData data, Type storageType) 
		{
			// Returns a fresh slot from the parameterless constructor, independent of data and
			// storageType.
			return new ParkingMania2.Economy.Missions.Generation.GarbageMissionSlot();
		}
    }
}
