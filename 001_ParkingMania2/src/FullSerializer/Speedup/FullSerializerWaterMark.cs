/*
 * Converts two economy config records, CarLevelInfo and CarUpgradeInfo, to and from
 * FullSerializer's dictionary form by hand, with one direct converter class per record. Each
 * DoSerialize writes every member under a one-character key, "0" to "9" and then letters. The
 * matching DoDeserialize reads each member back under that same key, or under the member's full
 * name when the short key is absent, so data written with either naming can be read. A stored
 * value that is an object carrying a "$type" entry is rebuilt as the type that entry names, and
 * any other value is read into a copy of the member's current value. Every step's fsResult is
 * merged into one result, and the method never returns early, so a failing member does not stop
 * the later ones from being processed.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using ParkingMania2.Economy.Config;

namespace FullSerializer.Speedup {
	/// <summary>
	/// Direct converter for CarLevelInfo. It covers eight members, car_id through luxury, under
	/// keys "0" to "7". A member's key is fixed by its line in DoSerialize and must be the same in
	/// DoDeserialize. If a key is renumbered, data written under the old key can no longer be read
	/// for that member unless the data also holds the full member name.
	/// </summary>
	public class ParkingMania2_Economy_Config_CarLevelInfo_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Config.CarLevelInfo> {
		public ParkingMania2_Economy_Config_CarLevelInfo_DirectConverter() {
			// Registers CarLevelInfo with fsAotCompilationManager each time a converter instance
			// is constructed. The constructor sets up no other state.
			fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Config.CarLevelInfo));
		}

		/// <summary>
		/// Writes the eight members into serialized in a fixed order, each under its one-character
		/// key, so car_id lands under "0" and luxury under "7". Each SerializeMember outcome is
		/// added to result, so a failure is carried in the returned value while the remaining
		/// members are still written.
		/// </summary>
		protected override fsResult DoSerialize(ParkingMania2.Economy.Config.CarLevelInfo model, Dictionary<string, fsData> serialized) {
			var result = fsResult.Success;
			result += SerializeMember(serialized, "0", model.car_id);
			result += SerializeMember(serialized, "1", model.level);
			result += SerializeMember(serialized, "2", model.cards);
			result += SerializeMember(serialized, "3", model.upgrades);
			result += SerializeMember(serialized, "4", model.components);
			result += SerializeMember(serialized, "5", model.star_count);
			result += SerializeMember(serialized, "6", model.cost);
			result += SerializeMember(serialized, "7", model.luxury);
			return result;
		}

		/// <summary>
		/// Rebuilds model one member at a time. Because model is passed by ref, each assignment
		/// below reaches the caller. Each block picks a key, reads one member and merges the
		/// outcome into result.
		/// </summary>
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Config.CarLevelInfo model) {
			var result = fsResult.Success;

			// Prefers the short key and falls back to the member name. Input {"car_id": ...} with
			// no "0" key is read from "car_id". Input holding both keys is read from "0", and
			// "car_id" is ignored.
			var memberName = !data.ContainsKey("0") ? "car_id" : "0";
			// Takes the typed path only when the stored value is a dictionary containing "$type".
			// A plain string, a number, or a dictionary without "$type" goes to the else branch.
			// The ContainsKey test comes first, so the && short-circuit keeps data[memberName]
			// from being indexed with a key that is absent.
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				// System.Type.GetType resolves the name stored under "$type". It returns null for
				// a name it cannot resolve, and that value is handed to DeserializeMember as it
				// is.
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				// Deserializes into an object of the named type. Cast then stores it into car_id
				// and also receives the member's current value.
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.car_id = Cast<System.String>(model.car_id, instance);
			}
			else {
				// Copies the member into a local because a ref argument must be a variable, which
				// works whether car_id is a field or a property. The current value is passed in
				// with it. If neither "0" nor "car_id" is present, whatever DeserializeMember
				// reports for that key is merged into result like any other outcome.
				var tempInstance = model.car_id;
				result += DeserializeMember(data, memberName, ref tempInstance);
				// Stores the local back into the member. Without this line, the read value would
				// stay in tempInstance and car_id would keep its old value.
				model.car_id = tempInstance;
			}

			// The same steps for level under "1". memberName is one variable reused by every
			// block, so each block must reassign it before its checks.
			memberName = !data.ContainsKey("1") ? "level" : "1";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.level = Cast<System.String>(model.level, instance);
			}
			else {
				var tempInstance = model.level;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.level = tempInstance;
			}

			// cards is read from "2", or from "cards" when "2" is absent.
			memberName = !data.ContainsKey("2") ? "cards" : "2";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.cards = Cast<System.String>(model.cards, instance);
			}
			else {
				var tempInstance = model.cards;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.cards = tempInstance;
			}

			// upgrades is read from "3", or from "upgrades" when "3" is absent.
			memberName = !data.ContainsKey("3") ? "upgrades" : "3";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.upgrades = Cast<System.String>(model.upgrades, instance);
			}
			else {
				var tempInstance = model.upgrades;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.upgrades = tempInstance;
			}

			// components is read from "4", or from "components" when "4" is absent.
			memberName = !data.ContainsKey("4") ? "components" : "4";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.components = Cast<System.String>(model.components, instance);
			}
			else {
				var tempInstance = model.components;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.components = tempInstance;
			}

			// star_count is read from "5", or from its full name. The fallback name must match the
			// spelling used in the data exactly.
			memberName = !data.ContainsKey("5") ? "star_count" : "5";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.star_count = Cast<System.String>(model.star_count, instance);
			}
			else {
				var tempInstance = model.star_count;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.star_count = tempInstance;
			}

			// cost is read from "6" in this converter. The CarUpgradeInfo converter stores its
			// cost under "9", so keys are not shared between the two converters.
			memberName = !data.ContainsKey("6") ? "cost" : "6";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.cost = Cast<System.String>(model.cost, instance);
			}
			else {
				var tempInstance = model.cost;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.cost = tempInstance;
			}

			// luxury under "7" is the last of the eight members and the highest key this converter
			// uses.
			memberName = !data.ContainsKey("7") ? "luxury" : "7";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.luxury = Cast<System.String>(model.luxury, instance);
			}
			else {
				var tempInstance = model.luxury;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.luxury = tempInstance;
			}

			// Returns the result merged from all eight member reads. Members read successfully
			// stay assigned on model even when another member failed.
			return result;
		}

		/// <summary>
		/// Supplies the starting object for deserialization as default(CarLevelInfo). That is a
		/// zeroed value if CarLevelInfo is a struct and null if it is a class. Neither data nor
		/// storageType is consulted.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return default(CarLevelInfo);
		}
	}
	/// <summary>
	/// Direct converter for CarUpgradeInfo, covering thirty members. After "0" to "9", the keys
	/// continue with single letters "a" to "t", so mass is "a" and probability_expr is "t". Keys
	/// belong to this converter alone: car_id is "8" here but "0" for CarLevelInfo, and level is
	/// "2" here but "1" there.
	/// </summary>
	public class ParkingMania2_Economy_Config_CarUpgradeInfo_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Config.CarUpgradeInfo> {
		public ParkingMania2_Economy_Config_CarUpgradeInfo_DirectConverter() {
			// Registers CarUpgradeInfo with fsAotCompilationManager on every construction, as the
			// other converter does for its own type.
			fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Config.CarUpgradeInfo));
		}

		/// <summary>
		/// Writes all thirty members, each under its own key. A new member needs a key not already
		/// used here, written in this method and read in DoDeserialize under that same key. Every
		/// outcome is merged into result, and writing continues past a failure.
		/// </summary>
		protected override fsResult DoSerialize(ParkingMania2.Economy.Config.CarUpgradeInfo model, Dictionary<string, fsData> serialized) {
			var result = fsResult.Success;
			result += SerializeMember(serialized, "0", model.upgrade_id);
			result += SerializeMember(serialized, "1", model.upgrade_type);
			result += SerializeMember(serialized, "2", model.level);
			result += SerializeMember(serialized, "3", model.cards_expr);
			result += SerializeMember(serialized, "4", model.cost_expr);
			result += SerializeMember(serialized, "5", model.luxury_expr);
			result += SerializeMember(serialized, "6", model.upgrade_resource_path);
			result += SerializeMember(serialized, "7", model.colors_count);
			// car_id is written under "8" here, so a reader expecting CarLevelInfo's layout would
			// look for it under "0" and not find it.
			result += SerializeMember(serialized, "8", model.car_id);
			result += SerializeMember(serialized, "9", model.cost);
			// Keys switch from digits to letters at the eleventh member, so mass is written under
			// "a" rather than "10".
			result += SerializeMember(serialized, "a", model.mass);
			result += SerializeMember(serialized, "b", model.max_speed);
			result += SerializeMember(serialized, "c", model.engine_power);
			result += SerializeMember(serialized, "d", model.max_steer_angle);
			result += SerializeMember(serialized, "e", model.wheel_spring_distance);
			result += SerializeMember(serialized, "f", model.wheel_spring_force);
			result += SerializeMember(serialized, "g", model.wheel_spring_damper);
			result += SerializeMember(serialized, "h", model.breaking_force);
			result += SerializeMember(serialized, "i", model.capacity);
			result += SerializeMember(serialized, "j", model.human_capacity);
			result += SerializeMember(serialized, "k", model.gasoline_per_kilometer);
			result += SerializeMember(serialized, "l", model.health_restore_per_hour);
			// vehicle_kind takes "m", the thirteenth letter key. Keys stay one character long
			// through "t".
			result += SerializeMember(serialized, "m", model.vehicle_kind);
			result += SerializeMember(serialized, "n", model.luxury);
			result += SerializeMember(serialized, "o", model.accelerate);
			result += SerializeMember(serialized, "p", model.efficiency);
			result += SerializeMember(serialized, "q", model.durability);
			result += SerializeMember(serialized, "r", model.health_restore_time_hours);
			result += SerializeMember(serialized, "s", model.repair_gems_cost_expr);
			result += SerializeMember(serialized, "t", model.probability_expr);
			return result;
		}

		/// <summary>
		/// Rebuilds all thirty members in the same way as the CarLevelInfo converter. Each block
		/// chooses the short key or the full name, takes the "$type" path when that entry is
		/// present, and otherwise reads through a local copy.
		/// </summary>
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Config.CarUpgradeInfo model) {
			var result = fsResult.Success;

			// upgrade_id is read from "0" when that key exists and from "upgrade_id" otherwise.
			var memberName = !data.ContainsKey("0") ? "upgrade_id" : "0";
			// Only a dictionary value carrying "$type" enters this branch. A scalar upgrade_id
			// goes to the else branch.
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				// A "$type" name that Type.GetType cannot resolve yields null, which is then
				// passed on as the target type.
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.upgrade_id = Cast<System.String>(model.upgrade_id, instance);
			}
			else {
				// Reads through a local so the member can be passed by ref, then writes it back.
				var tempInstance = model.upgrade_id;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.upgrade_id = tempInstance;
			}

			// upgrade_type is read from "1" or from its full name.
			memberName = !data.ContainsKey("1") ? "upgrade_type" : "1";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.upgrade_type = Cast<System.String>(model.upgrade_type, instance);
			}
			else {
				var tempInstance = model.upgrade_type;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.upgrade_type = tempInstance;
			}

			// level is read from "2" in this converter, not "1" as in CarLevelInfo.
			memberName = !data.ContainsKey("2") ? "level" : "2";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.level = Cast<System.String>(model.level, instance);
			}
			else {
				var tempInstance = model.level;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.level = tempInstance;
			}

			// cards_expr is read from "3", or from "cards_expr" when "3" is absent.
			memberName = !data.ContainsKey("3") ? "cards_expr" : "3";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.cards_expr = Cast<System.String>(model.cards_expr, instance);
			}
			else {
				var tempInstance = model.cards_expr;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.cards_expr = tempInstance;
			}

			memberName = !data.ContainsKey("4") ? "cost_expr" : "4";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.cost_expr = Cast<System.String>(model.cost_expr, instance);
			}
			else {
				var tempInstance = model.cost_expr;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.cost_expr = tempInstance;
			}

			memberName = !data.ContainsKey("5") ? "luxury_expr" : "5";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.luxury_expr = Cast<System.String>(model.luxury_expr, instance);
			}
			else {
				var tempInstance = model.luxury_expr;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.luxury_expr = tempInstance;
			}

			// upgrade_resource_path is read from "6" or from its full name.
			memberName = !data.ContainsKey("6") ? "upgrade_resource_path" : "6";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.upgrade_resource_path = Cast<System.String>(model.upgrade_resource_path, instance);
			}
			else {
				var tempInstance = model.upgrade_resource_path;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.upgrade_resource_path = tempInstance;
			}

			memberName = !data.ContainsKey("7") ? "colors_count" : "7";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.colors_count = Cast<System.String>(model.colors_count, instance);
			}
			else {
				var tempInstance = model.colors_count;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.colors_count = tempInstance;
			}

			// car_id sits at "8" here. Input that stores car_id under "0" would therefore have
			// that value read into upgrade_id, and car_id would be looked up under "8" or
			// "car_id".
			memberName = !data.ContainsKey("8") ? "car_id" : "8";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.car_id = Cast<System.String>(model.car_id, instance);
			}
			else {
				var tempInstance = model.car_id;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.car_id = tempInstance;
			}

			// cost is read from "9", the last digit key. Every key after this one is a letter.
			memberName = !data.ContainsKey("9") ? "cost" : "9";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.cost = Cast<System.String>(model.cost, instance);
			}
			else {
				var tempInstance = model.cost;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.cost = tempInstance;
			}

			// Letter keys begin here. Data holding "a" sets mass, and data without "a" but with
			// "mass" still sets it through the fallback.
			memberName = !data.ContainsKey("a") ? "mass" : "a";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.mass = Cast<System.String>(model.mass, instance);
			}
			else {
				var tempInstance = model.mass;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.mass = tempInstance;
			}

			// max_speed is read from "b" or from its full name.
			memberName = !data.ContainsKey("b") ? "max_speed" : "b";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.max_speed = Cast<System.String>(model.max_speed, instance);
			}
			else {
				var tempInstance = model.max_speed;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.max_speed = tempInstance;
			}

			memberName = !data.ContainsKey("c") ? "engine_power" : "c";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.engine_power = Cast<System.String>(model.engine_power, instance);
			}
			else {
				var tempInstance = model.engine_power;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.engine_power = tempInstance;
			}

			memberName = !data.ContainsKey("d") ? "max_steer_angle" : "d";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.max_steer_angle = Cast<System.String>(model.max_steer_angle, instance);
			}
			else {
				var tempInstance = model.max_steer_angle;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.max_steer_angle = tempInstance;
			}

			memberName = !data.ContainsKey("e") ? "wheel_spring_distance" : "e";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.wheel_spring_distance = Cast<System.String>(model.wheel_spring_distance, instance);
			}
			else {
				var tempInstance = model.wheel_spring_distance;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.wheel_spring_distance = tempInstance;
			}

			// wheel_spring_force is read from "f". The three wheel_spring members use consecutive
			// keys "e", "f" and "g".
			memberName = !data.ContainsKey("f") ? "wheel_spring_force" : "f";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.wheel_spring_force = Cast<System.String>(model.wheel_spring_force, instance);
			}
			else {
				var tempInstance = model.wheel_spring_force;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.wheel_spring_force = tempInstance;
			}

			memberName = !data.ContainsKey("g") ? "wheel_spring_damper" : "g";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.wheel_spring_damper = Cast<System.String>(model.wheel_spring_damper, instance);
			}
			else {
				var tempInstance = model.wheel_spring_damper;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.wheel_spring_damper = tempInstance;
			}

			// breaking_force is read from "h". The fallback name must be spelled exactly
			// "breaking_force" in the data for it to match.
			memberName = !data.ContainsKey("h") ? "breaking_force" : "h";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.breaking_force = Cast<System.String>(model.breaking_force, instance);
			}
			else {
				var tempInstance = model.breaking_force;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.breaking_force = tempInstance;
			}

			memberName = !data.ContainsKey("i") ? "capacity" : "i";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.capacity = Cast<System.String>(model.capacity, instance);
			}
			else {
				var tempInstance = model.capacity;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.capacity = tempInstance;
			}

			memberName = !data.ContainsKey("j") ? "human_capacity" : "j";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.human_capacity = Cast<System.String>(model.human_capacity, instance);
			}
			else {
				var tempInstance = model.human_capacity;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.human_capacity = tempInstance;
			}

			// gasoline_per_kilometer is read from "k" or from its full name.
			memberName = !data.ContainsKey("k") ? "gasoline_per_kilometer" : "k";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.gasoline_per_kilometer = Cast<System.String>(model.gasoline_per_kilometer, instance);
			}
			else {
				var tempInstance = model.gasoline_per_kilometer;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.gasoline_per_kilometer = tempInstance;
			}

			memberName = !data.ContainsKey("l") ? "health_restore_per_hour" : "l";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.health_restore_per_hour = Cast<System.String>(model.health_restore_per_hour, instance);
			}
			else {
				var tempInstance = model.health_restore_per_hour;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.health_restore_per_hour = tempInstance;
			}

			memberName = !data.ContainsKey("m") ? "vehicle_kind" : "m";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.vehicle_kind = Cast<System.String>(model.vehicle_kind, instance);
			}
			else {
				var tempInstance = model.vehicle_kind;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.vehicle_kind = tempInstance;
			}

			// luxury is read from "n" here, while the CarLevelInfo converter uses "7" for its
			// luxury member.
			memberName = !data.ContainsKey("n") ? "luxury" : "n";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.luxury = Cast<System.String>(model.luxury, instance);
			}
			else {
				var tempInstance = model.luxury;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.luxury = tempInstance;
			}

			memberName = !data.ContainsKey("o") ? "accelerate" : "o";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.accelerate = Cast<System.String>(model.accelerate, instance);
			}
			else {
				var tempInstance = model.accelerate;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.accelerate = tempInstance;
			}

			memberName = !data.ContainsKey("p") ? "efficiency" : "p";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.efficiency = Cast<System.String>(model.efficiency, instance);
			}
			else {
				var tempInstance = model.efficiency;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.efficiency = tempInstance;
			}

			memberName = !data.ContainsKey("q") ? "durability" : "q";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.durability = Cast<System.String>(model.durability, instance);
			}
			else {
				var tempInstance = model.durability;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.durability = tempInstance;
			}

			// health_restore_time_hours is read from "r". health_restore_per_hour uses a separate
			// key, "l".
			memberName = !data.ContainsKey("r") ? "health_restore_time_hours" : "r";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.health_restore_time_hours = Cast<System.String>(model.health_restore_time_hours, instance);
			}
			else {
				var tempInstance = model.health_restore_time_hours;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.health_restore_time_hours = tempInstance;
			}

			// repair_gems_cost_expr is read from "s" or from its full name.
			memberName = !data.ContainsKey("s") ? "repair_gems_cost_expr" : "s";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.repair_gems_cost_expr = Cast<System.String>(model.repair_gems_cost_expr, instance);
			}
			else {
				var tempInstance = model.repair_gems_cost_expr;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.repair_gems_cost_expr = tempInstance;
			}

			// probability_expr under "t" is the last member. Each of the thirty blocks runs even
			// when data holds fewer keys, so a short input still reaches this point.
			memberName = !data.ContainsKey("t") ? "probability_expr" : "t";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var modelTypeStr = data[memberName].AsDictionary["$type"].AsString;
				var modelType = System.Type.GetType(modelTypeStr);
				object instance = null;
				result += DeserializeMember(data, memberName, modelType, out instance);
				model.probability_expr = Cast<System.String>(model.probability_expr, instance);
			}
			else {
				var tempInstance = model.probability_expr;
				result += DeserializeMember(data, memberName, ref tempInstance);
				model.probability_expr = tempInstance;
			}

			// Returns the result merged from thirty reads. Each member is assigned right after its
			// own read, so a failure in one member leaves the members before and after it set.
			return result;
		}

		/// <summary>
		/// Unlike the CarLevelInfo converter, this returns a newly constructed CarUpgradeInfo.
		/// Deserialization therefore starts from whatever its parameterless constructor sets.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new CarUpgradeInfo();
		}
	}
}
