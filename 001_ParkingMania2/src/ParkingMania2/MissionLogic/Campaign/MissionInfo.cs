/*
 * A serializable description of a mission: required vehicle, name and description, vehicle kind,
 * parent mission and a grouping tag. The two tag-sequence counters are excluded from serialization
 * and start at zero.
 */
using FullSerializer;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.MissionLogic.Campaign {

	[fsObject]
	public class MissionInfo {

		public string RequiredVehicle;
		public string Name;
		public string ShortDescription;
		public VehicleKind VehicleKind;
		public string ParentMissionId;

		public string Tag;

		[fsIgnore]
		public int SequenceTotalCountWithTag;
		[fsIgnore]
		public int IndexInGroupTag;

		public MissionInfo() {
			Tag = string.Empty;
			IndexInGroupTag = 0;
			SequenceTotalCountWithTag = 0;
		}

		public MissionInfo(string requiredVehicle, string name, string shortDescription, VehicleKind vehicleKind, string parentMissionId, string tag) {
			// The required vehicle is lowercased and a null becomes empty, as is a null tag, so
			// after this constructor neither is null.
			RequiredVehicle = (requiredVehicle ?? "").ToLower();
			Name = name;
			ShortDescription = shortDescription;
			VehicleKind = vehicleKind;
			ParentMissionId = parentMissionId;
			Tag = tag ?? "";

			IndexInGroupTag = 0;
			SequenceTotalCountWithTag = 0;
		}
	}
}
