/*
 * Maps four economy models, CityState and the config records AreaInfo, CarComponentParameterInfo
 * and CarInfo, to and from FullSerializer dictionaries through hand-written direct converters.
 * Each DoSerialize writes its model's members under short keys: digits, then single letters once
 * the digits run out. Each DoDeserialize looks a member up by its short key and falls back to the
 * member's own name when that key is absent. A stored value that is an object with a "$type" entry
 * is read as the runtime type it names and cast back; any other value is read straight into the
 * member. Member results are summed into one fsResult with no early exit, and CreateInstance
 * supplies each type's starting value.
 */
using System;
using System.Collections.Generic;
using FullSerializer;

#pragma warning disable 219

namespace FullSerializer.Speedup {
    /// <summary>
    /// Converts CityState using "7" for MissionPack, "1" for MissionSlots and "6" for Id. The keys
    /// are not in member order and need not be. They only have to agree between DoSerialize and
    /// DoDeserialize, because the member name is the only fallback when a key is not found.
    /// </summary>
    public class ParkingMania2_Economy_CityState_DirectConverter : fsDirectConverter<ParkingMania2.Economy.CityState> {
        public ParkingMania2_Economy_CityState_DirectConverter() {
            // Registers CityState with fsAotCompilationManager every time a converter instance is
            // constructed, not once per type.
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.CityState));
        }


        /// <summary>
        /// Writes three entries into serialized, in the order MissionPack, MissionSlots, Id. For a
        /// model whose Id is "c1", the dictionary ends with "6" holding that string's fsData, and
        /// the member names themselves never appear as keys.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.CityState model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            // This converter never writes a "$type" entry itself. Whether one appears under "7" or
            // "1" depends on SerializeMember, and DoDeserialize accepts both shapes.
            result += SerializeMember(serialized, "7", model.MissionPack);

            result += SerializeMember(serialized, "1", model.MissionSlots);

            result += SerializeMember(serialized, "6", model.Id);



            // Each SerializeMember result was added in with +=, so a failing member does not stop
            // later members from being written.
            return result;
        }

        /// <summary>
        /// Reads Id, then MissionPack, then MissionSlots, which is not the order DoSerialize wrote
        /// them. The order is irrelevant because every entry is looked up by key. model arrives by
        /// ref, and its current member values are the starting point for each read.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.CityState model) {
            var result = fsResult.Success;

            // memberName is reassigned before each of the three reads, so the key chosen for one
            // member never carries into the next.
            string memberName = null;
            // The short key wins when present: {"6": a, "Id": b} reads a, and {"Id": b} reads b.
            // With neither key, the name "Id" is still passed on, and the missing entry is left to
            // DeserializeMember.
            memberName = data.ContainsKey("6") ? "6" : "Id";
            // Id is the only member here read without the "$type" check, so it always takes the
            // direct typed path, seeded with the model's current Id.
            string property_Id = model.Id;
            result += DeserializeMember(data, memberName, ref property_Id);
            // The local is written back unconditionally, so Id becomes whatever DeserializeMember
            // left in it, even when the returned result reports a failure.
            model.Id = property_Id;
            // MissionPack is looked up under "7" first and falls back to "MissionPack".
            memberName = data.ContainsKey("7") ? "7" : "MissionPack";
            // Polymorphic path, taken only when the entry exists, is a JSON object and contains
            // "$type". The order of the && checks matters: indexing data[memberName] for an absent
            // key would throw KeyNotFoundException, and AsDictionary is read only after
            // IsDictionary has been confirmed.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                // The "$type" value is read as a string naming the concrete type that was stored,
                // which may differ from the declared member type.
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                // Type.GetType turns that name into a Type at runtime. The resolved type, not the
                // declared MissionPack type, then drives the read.
                var type = Type.GetType(typeName);
                object property_MissionPack_Null;
                // Deserializes into an untyped object using the resolved type, and adds the result
                // straight into the running total.
                result += DeserializeMember(data, memberName, type, out property_MissionPack_Null);
                // Cast receives the member's current value and the newly read object, and its
                // return value becomes the new MissionPack.
                model.MissionPack = Cast<ParkingMania2.Economy.Missions.MissionPack>(model.MissionPack, property_MissionPack_Null);
            }
            else {
                // Direct path, used when the entry is missing, is not an object, or is an object
                // without "$type". The current MissionPack is copied into a local so it can be
                // passed by ref.
                ParkingMania2.Economy.Missions.MissionPack property_MissionPack = model.MissionPack;
                // subResult is held until the member has been written back and is then added to
                // the total. The write-back happens whatever the result says.
                var subResult = DeserializeMember(data, memberName, ref property_MissionPack);
                model.MissionPack = property_MissionPack;
                result += subResult;
            }
            // MissionSlots is looked up under "1" first, then under "MissionSlots".
            memberName = data.ContainsKey("1") ? "1" : "MissionSlots";
            // A list takes this branch only if it was stored as an object carrying "$type". A
            // plain JSON array fails IsDictionary and goes to the direct path below.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object property_MissionSlots_List;
                result += DeserializeMember(data, memberName, type, out property_MissionSlots_List);
                // The object read as the resolved type is cast back to List<AbstractMissionSlot>,
                // the declared type of MissionSlots, with the current list passed alongside.
                model.MissionSlots = Cast<List<ParkingMania2.Economy.Missions.Generation.AbstractMissionSlot>>(model.MissionSlots, property_MissionSlots_List);
            }
            else {
                // The direct path starts from the model's existing list reference.
                // DeserializeMember receives it by ref and can assign a different list, and the
                // local then becomes the model's list.
                List<ParkingMania2.Economy.Missions.Generation.AbstractMissionSlot> property_MissionSlots_ = model.MissionSlots;
                var subResult = DeserializeMember(data, memberName, ref property_MissionSlots_);
                model.MissionSlots = property_MissionSlots_;
                result += subResult;
            }

            // The combined result covers all three members; a failure in Id does not stop
            // MissionPack or MissionSlots from being read.
            return result;
        }

        /// <summary>
        /// Ignores data and storageType and always returns a new CityState built by its
        /// parameterless constructor.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.CityState();
        }
    }
}

namespace FullSerializer.Speedup {
    /// <summary>
    /// Converts AreaInfo with keys "0" to "3" for area_id, x, z and radius. All four are read
    /// through string locals and Cast&lt;string&gt;, so this converter handles x, z and radius as
    /// strings, not numbers.
    /// </summary>
    public class ParkingMania2_Economy_Config_AreaInfo_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Config.AreaInfo> {
        public ParkingMania2_Economy_Config_AreaInfo_DirectConverter() {
            // Registers AreaInfo with fsAotCompilationManager on each construction of this
            // converter.
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Config.AreaInfo));
        }


        /// <summary>
        /// Writes four entries keyed "0" to "3". For example, an area whose x is "10" produces an
        /// entry "1" holding that string, and the name "x" does not appear in the output.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Config.AreaInfo model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            // The keys follow declaration order here, so "0" always pairs with area_id and "3"
            // with radius.
            result += SerializeMember(serialized, "0", model.area_id);

            result += SerializeMember(serialized, "1", model.x);

            result += SerializeMember(serialized, "2", model.z);

            result += SerializeMember(serialized, "3", model.radius);



            // Each member's result has been added in, with no early return on a failure.
            return result;
        }

        /// <summary>
        /// Unlike CityState's Id, every AreaInfo member, area_id included, gets the "$type" check.
        /// The four blocks below follow the same two-branch pattern and differ only in key, name
        /// and target member.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Config.AreaInfo model) {
            var result = fsResult.Success;

            string memberName = null;
            // area_id is tried under "0" first, then "area_id". Both {"0": ...} and {"area_id":
            // ...} are accepted, and "0" wins if both exist.
            memberName = data.ContainsKey("0") ? "0" : "area_id";
            // Taken only for an object entry with "$type"; a plain JSON string skips this branch.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_areaid_Null;
                result += DeserializeMember(data, memberName, type, out field_areaid_Null);
                // Whatever type "$type" named, the read object goes through Cast<string> with the
                // current area_id, and the result is what the member receives.
                model.area_id = Cast<string>(model.area_id, field_areaid_Null);
            }
            else {
                // The current area_id seeds the ref local, and the local is written back even if
                // subResult reports a failure.
                string field_areaid = model.area_id;
                var subResult = DeserializeMember(data, memberName, ref field_areaid);
                model.area_id = field_areaid;
                result += subResult;
            }
            // x is tried under "1" first, then "x", with the same two branches as area_id.
            memberName = data.ContainsKey("1") ? "1" : "x";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_x_Null;
                result += DeserializeMember(data, memberName, type, out field_x_Null);
                // Cast<string> hands back the value stored in x, whatever type the "$type" entry
                // resolved to.
                model.x = Cast<string>(model.x, field_x_Null);
            }
            else {
                string field_x = model.x;
                var subResult = DeserializeMember(data, memberName, ref field_x);
                model.x = field_x;
                result += subResult;
            }
            // z is tried under "2" first, then "z", matching the key DoSerialize gave it.
            memberName = data.ContainsKey("2") ? "2" : "z";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_z_Null;
                result += DeserializeMember(data, memberName, type, out field_z_Null);
                model.z = Cast<string>(model.z, field_z_Null);
            }
            else {
                string field_z = model.z;
                var subResult = DeserializeMember(data, memberName, ref field_z);
                model.z = field_z;
                result += subResult;
            }
            // radius is tried under "3" first, then "radius"; it is the last AreaInfo member.
            memberName = data.ContainsKey("3") ? "3" : "radius";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_radius_Null;
                result += DeserializeMember(data, memberName, type, out field_radius_Null);
                model.radius = Cast<string>(model.radius, field_radius_Null);
            }
            else {
                string field_radius = model.radius;
                var subResult = DeserializeMember(data, memberName, ref field_radius);
                // Written back after the call so that a value DeserializeMember assigned through
                // the ref local reaches the model.
                model.radius = field_radius;
                result += subResult;
            }

            // Returns the sum of the four member results.
            return result;
        }

        /// <summary>
        /// Returns default(AreaInfo) instead of calling a constructor, unlike the CityState and
        /// CarInfo converters. data and storageType are ignored.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return default(ParkingMania2.Economy.Config.AreaInfo);
        }
    }
}

namespace FullSerializer.Speedup {
    /// <summary>
    /// Converts CarComponentParameterInfo, whose seven members are all handled as strings and keyed
    /// "0" to "6" in declaration order. The keys belong to this converter alone. Here "6" means
    /// durability, while CarInfo uses "6" for wheel_spring_distance, so a dictionary only makes
    /// sense to the converter that wrote it.
    /// </summary>
    public class ParkingMania2_Economy_Config_CarComponentParameterInfo_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Config.CarComponentParameterInfo> {
        public ParkingMania2_Economy_Config_CarComponentParameterInfo_DirectConverter() {
            // Registers CarComponentParameterInfo with fsAotCompilationManager each time the
            // converter is constructed.
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Config.CarComponentParameterInfo));
        }


        /// <summary>
        /// Writes seven entries with keys "0" to "6", folding every SerializeMember result into one
        /// fsResult.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Config.CarComponentParameterInfo model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            // component_type takes "0", so it is the first key a reader of this dictionary
            // encounters by number.
            result += SerializeMember(serialized, "0", model.component_type);

            result += SerializeMember(serialized, "1", model.mass);

            result += SerializeMember(serialized, "2", model.max_speed);

            result += SerializeMember(serialized, "3", model.engine_power);

            result += SerializeMember(serialized, "4", model.max_steer_angle);

            result += SerializeMember(serialized, "5", model.breaking_force);

            // durability takes "6", the highest key this converter uses.
            result += SerializeMember(serialized, "6", model.durability);



            return result;
        }

        /// <summary>
        /// Reads the seven members in the order they were written. Each uses the
        /// short-key-then-name lookup and the "$type" check, and each ends as a string through
        /// Cast&lt;string&gt; or a string ref local.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Config.CarComponentParameterInfo model) {
            var result = fsResult.Success;

            string memberName = null;
            // component_type: "0" wins over "component_type" when both exist. With neither, the
            // name is passed on, the entry-exists test in the if fails, and the direct path runs.
            memberName = data.ContainsKey("0") ? "0" : "component_type";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_component_type_Null;
                result += DeserializeMember(data, memberName, type, out field_component_type_Null);
                model.component_type = Cast<string>(model.component_type, field_component_type_Null);
            }
            else {
                string field_component_type = model.component_type;
                var subResult = DeserializeMember(data, memberName, ref field_component_type);
                model.component_type = field_component_type;
                result += subResult;
            }
            // mass is tried under "1", then "mass". CarInfo keeps a member of the same name under
            // "2", so keys cannot be copied between the two converters.
            memberName = data.ContainsKey("1") ? "1" : "mass";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_mass_Null;
                result += DeserializeMember(data, memberName, type, out field_mass_Null);
                model.mass = Cast<string>(model.mass, field_mass_Null);
            }
            else {
                string field_mass = model.mass;
                var subResult = DeserializeMember(data, memberName, ref field_mass);
                model.mass = field_mass;
                result += subResult;
            }
            // max_speed is tried under "2", then "max_speed".
            memberName = data.ContainsKey("2") ? "2" : "max_speed";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_max_speed_Null;
                result += DeserializeMember(data, memberName, type, out field_max_speed_Null);
                model.max_speed = Cast<string>(model.max_speed, field_max_speed_Null);
            }
            else {
                string field_max_speed = model.max_speed;
                var subResult = DeserializeMember(data, memberName, ref field_max_speed);
                model.max_speed = field_max_speed;
                result += subResult;
            }
            // engine_power is tried under "3", then "engine_power".
            memberName = data.ContainsKey("3") ? "3" : "engine_power";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_engine_power_Null;
                result += DeserializeMember(data, memberName, type, out field_engine_power_Null);
                model.engine_power = Cast<string>(model.engine_power, field_engine_power_Null);
            }
            else {
                string field_engine_power = model.engine_power;
                var subResult = DeserializeMember(data, memberName, ref field_engine_power);
                model.engine_power = field_engine_power;
                result += subResult;
            }
            // max_steer_angle is tried under "4", then "max_steer_angle".
            memberName = data.ContainsKey("4") ? "4" : "max_steer_angle";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_max_steer_angle_Null;
                result += DeserializeMember(data, memberName, type, out field_max_steer_angle_Null);
                model.max_steer_angle = Cast<string>(model.max_steer_angle, field_max_steer_angle_Null);
            }
            else {
                string field_max_steer_angle = model.max_steer_angle;
                var subResult = DeserializeMember(data, memberName, ref field_max_steer_angle);
                model.max_steer_angle = field_max_steer_angle;
                result += subResult;
            }
            // breaking_force is tried under "5", then "breaking_force". The fallback is the
            // member's exact spelling, so an entry stored under any other spelling is not found.
            memberName = data.ContainsKey("5") ? "5" : "breaking_force";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_breaking_force_Null;
                result += DeserializeMember(data, memberName, type, out field_breaking_force_Null);
                model.breaking_force = Cast<string>(model.breaking_force, field_breaking_force_Null);
            }
            else {
                string field_breaking_force = model.breaking_force;
                var subResult = DeserializeMember(data, memberName, ref field_breaking_force);
                model.breaking_force = field_breaking_force;
                result += subResult;
            }
            // durability is tried under "6", then "durability"; this is the last block.
            memberName = data.ContainsKey("6") ? "6" : "durability";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_durability_Null;
                result += DeserializeMember(data, memberName, type, out field_durability_Null);
                model.durability = Cast<string>(model.durability, field_durability_Null);
            }
            else {
                string field_durability = model.durability;
                var subResult = DeserializeMember(data, memberName, ref field_durability);
                model.durability = field_durability;
                result += subResult;
            }

            // Returns the sum of the seven member results.
            return result;
        }

        /// <summary>
        /// Returns default(CarComponentParameterInfo) without constructing anything; data and
        /// storageType are unused.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return default(ParkingMania2.Economy.Config.CarComponentParameterInfo);
        }
    }
}

namespace FullSerializer.Speedup {
    /// <summary>
    /// Converts CarInfo, whose 22 members are all handled as strings. The first ten members get the
    /// keys "0" to "9", and the keys continue with the letters "a" to "l" for the remaining twelve,
    /// so every key stays a single character. A member added after probability_expr would need a
    /// key outside that set.
    /// </summary>
    public class ParkingMania2_Economy_Config_CarInfo_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Config.CarInfo> {
        public ParkingMania2_Economy_Config_CarInfo_DirectConverter() {
            // Registers CarInfo with fsAotCompilationManager on every construction of the
            // converter.
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Config.CarInfo));
        }


        /// <summary>
        /// Writes all 22 entries in declaration order. Each SerializeMember result is added in, and
        /// none of them ends the method early.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Config.CarInfo model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            // car_id takes "0"; the member name "car_id" is only a fallback on read and is never
            // written.
            result += SerializeMember(serialized, "0", model.car_id);

            result += SerializeMember(serialized, "1", model.cost);

            result += SerializeMember(serialized, "2", model.mass);

            result += SerializeMember(serialized, "3", model.max_speed);

            result += SerializeMember(serialized, "4", model.engine_power);

            result += SerializeMember(serialized, "5", model.max_steer_angle);

            result += SerializeMember(serialized, "6", model.wheel_spring_distance);

            result += SerializeMember(serialized, "7", model.wheel_spring_force);

            result += SerializeMember(serialized, "8", model.wheel_spring_damper);

            // breaking_force takes "9", the last digit key.
            result += SerializeMember(serialized, "9", model.breaking_force);

            // capacity starts the letter keys at "a". Letters and digits never overlap, so "a"
            // cannot clash with any numeric key.
            result += SerializeMember(serialized, "a", model.capacity);

            result += SerializeMember(serialized, "b", model.human_capacity);

            result += SerializeMember(serialized, "c", model.gasoline_per_kilometer);

            result += SerializeMember(serialized, "d", model.health_restore_per_hour);

            result += SerializeMember(serialized, "e", model.vehicle_kind);

            result += SerializeMember(serialized, "f", model.luxury);

            result += SerializeMember(serialized, "g", model.accelerate);

            result += SerializeMember(serialized, "h", model.efficiency);

            result += SerializeMember(serialized, "i", model.durability);

            result += SerializeMember(serialized, "j", model.health_restore_time_hours);

            result += SerializeMember(serialized, "k", model.repair_gems_cost_expr);

            // probability_expr takes "l", the twelfth letter and the last key in use.
            result += SerializeMember(serialized, "l", model.probability_expr);



            return result;
        }

        /// <summary>
        /// Reads the 22 members in the order DoSerialize wrote them. Each block picks the short key
        /// if present, otherwise the member name, then chooses between the "$type" path and the
        /// direct ref path; every path ends by assigning a string to the model.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Config.CarInfo model) {
            var result = fsResult.Success;

            string memberName = null;
            // car_id is tried under "0" first, then "car_id". For example, data holding only
            // "car_id" still loads, and data holding both reads "0".
            memberName = data.ContainsKey("0") ? "0" : "car_id";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_car_id_Null;
                result += DeserializeMember(data, memberName, type, out field_car_id_Null);
                model.car_id = Cast<string>(model.car_id, field_car_id_Null);
            }
            else {
                string field_car_id = model.car_id;
                var subResult = DeserializeMember(data, memberName, ref field_car_id);
                model.car_id = field_car_id;
                result += subResult;
            }
            // cost is tried under "1", then "cost", and is read and stored as a string.
            memberName = data.ContainsKey("1") ? "1" : "cost";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_cost_Null;
                result += DeserializeMember(data, memberName, type, out field_cost_Null);
                model.cost = Cast<string>(model.cost, field_cost_Null);
            }
            else {
                string field_cost = model.cost;
                var subResult = DeserializeMember(data, memberName, ref field_cost);
                model.cost = field_cost;
                result += subResult;
            }
            memberName = data.ContainsKey("2") ? "2" : "mass";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_mass_Null;
                result += DeserializeMember(data, memberName, type, out field_mass_Null);
                model.mass = Cast<string>(model.mass, field_mass_Null);
            }
            else {
                string field_mass = model.mass;
                var subResult = DeserializeMember(data, memberName, ref field_mass);
                model.mass = field_mass;
                result += subResult;
            }
            memberName = data.ContainsKey("3") ? "3" : "max_speed";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_max_speed_Null;
                result += DeserializeMember(data, memberName, type, out field_max_speed_Null);
                model.max_speed = Cast<string>(model.max_speed, field_max_speed_Null);
            }
            else {
                string field_max_speed = model.max_speed;
                var subResult = DeserializeMember(data, memberName, ref field_max_speed);
                model.max_speed = field_max_speed;
                result += subResult;
            }
            memberName = data.ContainsKey("4") ? "4" : "engine_power";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_engine_power_Null;
                result += DeserializeMember(data, memberName, type, out field_engine_power_Null);
                model.engine_power = Cast<string>(model.engine_power, field_engine_power_Null);
            }
            else {
                string field_engine_power = model.engine_power;
                var subResult = DeserializeMember(data, memberName, ref field_engine_power);
                model.engine_power = field_engine_power;
                result += subResult;
            }
            memberName = data.ContainsKey("5") ? "5" : "max_steer_angle";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_max_steer_angle_Null;
                result += DeserializeMember(data, memberName, type, out field_max_steer_angle_Null);
                model.max_steer_angle = Cast<string>(model.max_steer_angle, field_max_steer_angle_Null);
            }
            else {
                string field_max_steer_angle = model.max_steer_angle;
                var subResult = DeserializeMember(data, memberName, ref field_max_steer_angle);
                model.max_steer_angle = field_max_steer_angle;
                result += subResult;
            }
            // wheel_spring_distance is tried under "6", then "wheel_spring_distance".
            memberName = data.ContainsKey("6") ? "6" : "wheel_spring_distance";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_wheel_spring_distance_Null;
                result += DeserializeMember(data, memberName, type, out field_wheel_spring_distance_Null);
                model.wheel_spring_distance = Cast<string>(model.wheel_spring_distance, field_wheel_spring_distance_Null);
            }
            else {
                string field_wheel_spring_distance = model.wheel_spring_distance;
                var subResult = DeserializeMember(data, memberName, ref field_wheel_spring_distance);
                model.wheel_spring_distance = field_wheel_spring_distance;
                result += subResult;
            }
            memberName = data.ContainsKey("7") ? "7" : "wheel_spring_force";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_wheel_spring_force_Null;
                result += DeserializeMember(data, memberName, type, out field_wheel_spring_force_Null);
                model.wheel_spring_force = Cast<string>(model.wheel_spring_force, field_wheel_spring_force_Null);
            }
            else {
                string field_wheel_spring_force = model.wheel_spring_force;
                var subResult = DeserializeMember(data, memberName, ref field_wheel_spring_force);
                model.wheel_spring_force = field_wheel_spring_force;
                result += subResult;
            }
            memberName = data.ContainsKey("8") ? "8" : "wheel_spring_damper";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_wheel_spring_damper_Null;
                result += DeserializeMember(data, memberName, type, out field_wheel_spring_damper_Null);
                model.wheel_spring_damper = Cast<string>(model.wheel_spring_damper, field_wheel_spring_damper_Null);
            }
            else {
                string field_wheel_spring_damper = model.wheel_spring_damper;
                var subResult = DeserializeMember(data, memberName, ref field_wheel_spring_damper);
                model.wheel_spring_damper = field_wheel_spring_damper;
                result += subResult;
            }
            // breaking_force is tried under "9", then "breaking_force"; this is the last
            // digit-keyed block.
            memberName = data.ContainsKey("9") ? "9" : "breaking_force";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_breaking_force_Null;
                result += DeserializeMember(data, memberName, type, out field_breaking_force_Null);
                model.breaking_force = Cast<string>(model.breaking_force, field_breaking_force_Null);
            }
            else {
                string field_breaking_force = model.breaking_force;
                var subResult = DeserializeMember(data, memberName, ref field_breaking_force);
                model.breaking_force = field_breaking_force;
                result += subResult;
            }
            // capacity is tried under "a", then "capacity". From here on, the short keys are
            // letters.
            memberName = data.ContainsKey("a") ? "a" : "capacity";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_capacity_Null;
                result += DeserializeMember(data, memberName, type, out field_capacity_Null);
                model.capacity = Cast<string>(model.capacity, field_capacity_Null);
            }
            else {
                string field_capacity = model.capacity;
                var subResult = DeserializeMember(data, memberName, ref field_capacity);
                model.capacity = field_capacity;
                result += subResult;
            }
            memberName = data.ContainsKey("b") ? "b" : "human_capacity";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_human_capacity_Null;
                result += DeserializeMember(data, memberName, type, out field_human_capacity_Null);
                model.human_capacity = Cast<string>(model.human_capacity, field_human_capacity_Null);
            }
            else {
                string field_human_capacity = model.human_capacity;
                var subResult = DeserializeMember(data, memberName, ref field_human_capacity);
                model.human_capacity = field_human_capacity;
                result += subResult;
            }
            // gasoline_per_kilometer is tried under "c", then "gasoline_per_kilometer". The locals
            // carry a different name from the member, but only the key and the member name decide
            // what is read and where it goes.
            memberName = data.ContainsKey("c") ? "c" : "gasoline_per_kilometer";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_fuel_amount_on_km_Null;
                result += DeserializeMember(data, memberName, type, out field_fuel_amount_on_km_Null);
                model.gasoline_per_kilometer = Cast<string>(model.gasoline_per_kilometer, field_fuel_amount_on_km_Null);
            }
            else {
                string field_fuel_amount_on_km = model.gasoline_per_kilometer;
                var subResult = DeserializeMember(data, memberName, ref field_fuel_amount_on_km);
                model.gasoline_per_kilometer = field_fuel_amount_on_km;
                result += subResult;
            }
            // health_restore_per_hour is tried under "d", then "health_restore_per_hour". As
            // above, the local names play no part in the lookup.
            memberName = data.ContainsKey("d") ? "d" : "health_restore_per_hour";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_health_reduction_speed_Null;
                result += DeserializeMember(data, memberName, type, out field_health_reduction_speed_Null);
                model.health_restore_per_hour = Cast<string>(model.health_restore_per_hour, field_health_reduction_speed_Null);
            }
            else {
                string field_health_reduction_speed = model.health_restore_per_hour;
                var subResult = DeserializeMember(data, memberName, ref field_health_reduction_speed);
                model.health_restore_per_hour = field_health_reduction_speed;
                result += subResult;
            }
            // vehicle_kind is tried under "e", then "vehicle_kind", and is kept as a string like
            // every other CarInfo member.
            memberName = data.ContainsKey("e") ? "e" : "vehicle_kind";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_vehicle_kind_Null;
                result += DeserializeMember(data, memberName, type, out field_vehicle_kind_Null);
                model.vehicle_kind = Cast<string>(model.vehicle_kind, field_vehicle_kind_Null);
            }
            else {
                string field_vehicle_kind = model.vehicle_kind;
                var subResult = DeserializeMember(data, memberName, ref field_vehicle_kind);
                model.vehicle_kind = field_vehicle_kind;
                result += subResult;
            }
            // luxury is tried under "f", then "luxury".
            memberName = data.ContainsKey("f") ? "f" : "luxury";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_luxury_Null;
                result += DeserializeMember(data, memberName, type, out field_luxury_Null);
                model.luxury = Cast<string>(model.luxury, field_luxury_Null);
            }
            else {
                string field_luxury = model.luxury;
                var subResult = DeserializeMember(data, memberName, ref field_luxury);
                model.luxury = field_luxury;
                result += subResult;
            }
            // accelerate is tried under "g", then "accelerate".
            memberName = data.ContainsKey("g") ? "g" : "accelerate";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_accelerate_Null;
                result += DeserializeMember(data, memberName, type, out field_accelerate_Null);
                model.accelerate = Cast<string>(model.accelerate, field_accelerate_Null);
            }
            else {
                string field_accelerate = model.accelerate;
                var subResult = DeserializeMember(data, memberName, ref field_accelerate);
                model.accelerate = field_accelerate;
                result += subResult;
            }
            // efficiency is tried under "h", then "efficiency".
            memberName = data.ContainsKey("h") ? "h" : "efficiency";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_efficiency_Null;
                result += DeserializeMember(data, memberName, type, out field_efficiency_Null);
                model.efficiency = Cast<string>(model.efficiency, field_efficiency_Null);
            }
            else {
                string field_efficiency = model.efficiency;
                var subResult = DeserializeMember(data, memberName, ref field_efficiency);
                model.efficiency = field_efficiency;
                result += subResult;
            }
            // durability is tried under "i", then "durability"; CarComponentParameterInfo stores
            // its durability under "6".
            memberName = data.ContainsKey("i") ? "i" : "durability";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_durability_Null;
                result += DeserializeMember(data, memberName, type, out field_durability_Null);
                model.durability = Cast<string>(model.durability, field_durability_Null);
            }
            else {
                string field_durability = model.durability;
                var subResult = DeserializeMember(data, memberName, ref field_durability);
                model.durability = field_durability;
                result += subResult;
            }
            // health_restore_time_hours is tried under "j", then "health_restore_time_hours".
            memberName = data.ContainsKey("j") ? "j" : "health_restore_time_hours";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_health_restoration_time_in_garage_hours_Null;
                result += DeserializeMember(data, memberName, type, out field_health_restoration_time_in_garage_hours_Null);
                model.health_restore_time_hours = Cast<string>(model.health_restore_time_hours, field_health_restoration_time_in_garage_hours_Null);
            }
            else {
                string field_health_restoration_time_in_garage_hours = model.health_restore_time_hours;
                var subResult = DeserializeMember(data, memberName, ref field_health_restoration_time_in_garage_hours);
                model.health_restore_time_hours = field_health_restoration_time_in_garage_hours;
                result += subResult;
            }
            // repair_gems_cost_expr is tried under "k", then "repair_gems_cost_expr". The stored
            // string is assigned as is, with no evaluation here.
            memberName = data.ContainsKey("k") ? "k" : "repair_gems_cost_expr";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_gems_price_on_repair_Null;
                result += DeserializeMember(data, memberName, type, out field_gems_price_on_repair_Null);
                model.repair_gems_cost_expr = Cast<string>(model.repair_gems_cost_expr, field_gems_price_on_repair_Null);
            }
            else {
                string field_gems_price_on_repair = model.repair_gems_cost_expr;
                var subResult = DeserializeMember(data, memberName, ref field_gems_price_on_repair);
                model.repair_gems_cost_expr = field_gems_price_on_repair;
                result += subResult;
            }
            // probability_expr is tried under "l", then "probability_expr"; this is the last block
            // and, like the rest, reads a string.
            memberName = data.ContainsKey("l") ? "l" : "probability_expr";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var typeName = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(typeName);
                object field_probability_expr_Null;
                result += DeserializeMember(data, memberName, type, out field_probability_expr_Null);
                model.probability_expr = Cast<string>(model.probability_expr, field_probability_expr_Null);
            }
            else {
                string field_probability_expr = model.probability_expr;
                var subResult = DeserializeMember(data, memberName, ref field_probability_expr);
                // Written back unconditionally, as in every other block, so the model always
                // receives what the ref local ended up holding.
                model.probability_expr = field_probability_expr;
                result += subResult;
            }

            // Returns the sum of all 22 member results.
            return result;
        }

        /// <summary>
        /// Ignores its arguments and returns a new CarInfo from the parameterless constructor, as
        /// the CityState converter does and unlike the two converters that return default values.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Config.CarInfo();
        }
    }
}
