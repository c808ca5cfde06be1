/*
 * Converts SlotInfo objects, with their twenty-two members, to and from FullSerializer
 * dictionaries. DoSerialize assigns each member a one-character key: digits "0" to "9" for the
 * first ten, then letters "a" to "l" for the next twelve. DoDeserialize walks the same members in
 * the same order. For each one it takes the short key if present and otherwise the member's full
 * name. It then either deserializes through a type named by a nested "$type" field or reads
 * straight into the current value. CreateInstance hands DoDeserialize a fresh object to fill, and
 * every step's fsResult is added into the single result each method returns.
 */
using System;
using System.Collections.Generic;
using FullSerializer;

namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Config_SlotInfo_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Config.SlotInfo> {
        /// <summary>
        /// The constructor's only work is registering SlotInfo with fsAotCompilationManager,
        /// repeated for every instance created.
        /// </summary>
        public ParkingMania2_Economy_Config_SlotInfo_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Config.SlotInfo));
        }

        /// <summary>
        /// The key sequence runs 0–9 and then a–l, so the eleventh member, exp_expression, gets "a"
        /// and the twenty-second, suitcase_id, gets "l". Keys depend on position alone, so
        /// reordering these lines without changing DoDeserialize to match would scramble saved
        /// data.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Config.SlotInfo model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.slot_id);
            result += SerializeMember(serialized, "1", model.mission_type);
            result += SerializeMember(serialized, "2", model.start_parkings);
            result += SerializeMember(serialized, "3", model.destination_parkings);
            result += SerializeMember(serialized, "4", model.offset);
            result += SerializeMember(serialized, "5", model.vehicle_kind);
            result += SerializeMember(serialized, "6", model.delay_min);
            result += SerializeMember(serialized, "7", model.delay_max);
            result += SerializeMember(serialized, "8", model.mission_expire_time);
            // money_expression is the last member with a digit key, "9". The next member starts
            // the letter range.
            result += SerializeMember(serialized, "9", model.money_expression);
            // From here, keys continue in letters. Index 10 maps to "a", index 11 to "b", and so
            // on up to index 21 at "l".
            result += SerializeMember(serialized, "a", model.exp_expression);
            result += SerializeMember(serialized, "b", model.time_expression);
            result += SerializeMember(serialized, "c", model.min_cargo_count);
            result += SerializeMember(serialized, "d", model.max_cargo_count);
            result += SerializeMember(serialized, "e", model.max_price);
            result += SerializeMember(serialized, "f", model.max_client_count);
            result += SerializeMember(serialized, "g", model.pizza_sell_price);
            result += SerializeMember(serialized, "h", model.time_per_client);
            result += SerializeMember(serialized, "i", model.pizza_bonus);
            result += SerializeMember(serialized, "j", model.min_delivery_radius_sqr);
            // player_level and suitcase_id use "k" and "l" here. Within this converter each key is
            // used by exactly one member, though the same names and digit keys appear in other
            // converters.
            result += SerializeMember(serialized, "k", model.player_level);
            result += SerializeMember(serialized, "l", model.suitcase_id);

            return result;
        }

        /// <summary>
        /// The twenty-two member blocks are independent lookups in the same dictionary, so the
        /// order of entries in the incoming data has no effect. Only the order of blocks decides
        /// which member is assigned first.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Config.SlotInfo model) {
            var result = fsResult.Success;

            string memberName;
            // If data was written with full names, for example {"slot_id": ...} with no "0" key,
            // memberName becomes "slot_id" and that entry is read instead.
            memberName = data.ContainsKey("0") ? "0" : "slot_id";
            // The three-part condition guards each access. ContainsKey must pass before the entry
            // is indexed, and IsDictionary must pass before AsDictionary is used to look for
            // "$type".
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                // The "$type" string is looked up as written with Type.GetType. A name no loaded
                // type matches gives null rather than an exception.
                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                // The value deserialized as the named type is boxed as object. Cast<System.String>
                // receives it with the member's current value before the result is stored.
                model.slot_id = Cast<System.String>(model.slot_id, resolvedValue);
            }
            else {
                // The model's existing slot_id seeds the local. DeserializeMember may overwrite
                // it, and the local is stored back in either case.
                var value = model.slot_id;
                result += DeserializeMember(data, memberName, ref value);
                model.slot_id = value;
            }
            memberName = data.ContainsKey("1") ? "1" : "mission_type";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.mission_type = Cast<System.String>(model.mission_type, resolvedValue);
            }
            else {
                var value = model.mission_type;
                result += DeserializeMember(data, memberName, ref value);
                model.mission_type = value;
            }
            // start_parkings at "2" and destination_parkings at "3" go through the same two-branch
            // lookup, each checked for "$type" on its own.
            memberName = data.ContainsKey("2") ? "2" : "start_parkings";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.start_parkings = Cast<System.String>(model.start_parkings, resolvedValue);
            }
            else {
                var value = model.start_parkings;
                result += DeserializeMember(data, memberName, ref value);
                model.start_parkings = value;
            }
            memberName = data.ContainsKey("3") ? "3" : "destination_parkings";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.destination_parkings = Cast<System.String>(model.destination_parkings, resolvedValue);
            }
            else {
                var value = model.destination_parkings;
                result += DeserializeMember(data, memberName, ref value);
                model.destination_parkings = value;
            }
            // offset uses key "4". When no "4" is present, the fallback key is the literal
            // "offset".
            memberName = data.ContainsKey("4") ? "4" : "offset";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.offset = Cast<System.String>(model.offset, resolvedValue);
            }
            else {
                var value = model.offset;
                result += DeserializeMember(data, memberName, ref value);
                model.offset = value;
            }
            memberName = data.ContainsKey("5") ? "5" : "vehicle_kind";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.vehicle_kind = Cast<System.String>(model.vehicle_kind, resolvedValue);
            }
            else {
                var value = model.vehicle_kind;
                result += DeserializeMember(data, memberName, ref value);
                model.vehicle_kind = value;
            }
            // delay_min and delay_max are read from "6" and "7" independently. Nothing here checks
            // how the two relate.
            memberName = data.ContainsKey("6") ? "6" : "delay_min";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.delay_min = Cast<System.String>(model.delay_min, resolvedValue);
            }
            else {
                var value = model.delay_min;
                result += DeserializeMember(data, memberName, ref value);
                model.delay_min = value;
            }
            memberName = data.ContainsKey("7") ? "7" : "delay_max";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.delay_max = Cast<System.String>(model.delay_max, resolvedValue);
            }
            else {
                var value = model.delay_max;
                result += DeserializeMember(data, memberName, ref value);
                model.delay_max = value;
            }
            // mission_expire_time is key "8", the last single-digit key before "9".
            memberName = data.ContainsKey("8") ? "8" : "mission_expire_time";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.mission_expire_time = Cast<System.String>(model.mission_expire_time, resolvedValue);
            }
            else {
                var value = model.mission_expire_time;
                result += DeserializeMember(data, memberName, ref value);
                model.mission_expire_time = value;
            }
            // Reading money_expression from "9" ends the digit-keyed blocks. Every later block
            // tests a letter first.
            memberName = data.ContainsKey("9") ? "9" : "money_expression";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.money_expression = Cast<System.String>(model.money_expression, resolvedValue);
            }
            else {
                var value = model.money_expression;
                result += DeserializeMember(data, memberName, ref value);
                model.money_expression = value;
            }
            // The first letter key, "a", pairs with exp_expression. A dictionary holding
            // "exp_expression" but no "a" falls back to the name.
            memberName = data.ContainsKey("a") ? "a" : "exp_expression";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.exp_expression = Cast<System.String>(model.exp_expression, resolvedValue);
            }
            else {
                var value = model.exp_expression;
                result += DeserializeMember(data, memberName, ref value);
                model.exp_expression = value;
            }
            memberName = data.ContainsKey("b") ? "b" : "time_expression";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.time_expression = Cast<System.String>(model.time_expression, resolvedValue);
            }
            else {
                var value = model.time_expression;
                result += DeserializeMember(data, memberName, ref value);
                model.time_expression = value;
            }
            // min_cargo_count ("c") and max_cargo_count ("d") are filled one after the other.
            // Neither block looks at the other's value.
            memberName = data.ContainsKey("c") ? "c" : "min_cargo_count";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.min_cargo_count = Cast<System.String>(model.min_cargo_count, resolvedValue);
            }
            else {
                var value = model.min_cargo_count;
                result += DeserializeMember(data, memberName, ref value);
                model.min_cargo_count = value;
            }
            memberName = data.ContainsKey("d") ? "d" : "max_cargo_count";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.max_cargo_count = Cast<System.String>(model.max_cargo_count, resolvedValue);
            }
            else {
                var value = model.max_cargo_count;
                result += DeserializeMember(data, memberName, ref value);
                model.max_cargo_count = value;
            }
            // max_price is key "e". As in every block, a failing member still lets the remaining
            // members be read.
            memberName = data.ContainsKey("e") ? "e" : "max_price";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.max_price = Cast<System.String>(model.max_price, resolvedValue);
            }
            else {
                var value = model.max_price;
                result += DeserializeMember(data, memberName, ref value);
                model.max_price = value;
            }
            // max_client_count at "f" follows the same pattern. Any change to the short key here
            // must also be made in DoSerialize.
            memberName = data.ContainsKey("f") ? "f" : "max_client_count";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.max_client_count = Cast<System.String>(model.max_client_count, resolvedValue);
            }
            else {
                var value = model.max_client_count;
                result += DeserializeMember(data, memberName, ref value);
                model.max_client_count = value;
            }
            // pizza_sell_price ("g"), time_per_client ("h") and pizza_bonus ("i") follow as three
            // consecutive blocks with identical logic.
            memberName = data.ContainsKey("g") ? "g" : "pizza_sell_price";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.pizza_sell_price = Cast<System.String>(model.pizza_sell_price, resolvedValue);
            }
            else {
                var value = model.pizza_sell_price;
                result += DeserializeMember(data, memberName, ref value);
                model.pizza_sell_price = value;
            }
            memberName = data.ContainsKey("h") ? "h" : "time_per_client";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.time_per_client = Cast<System.String>(model.time_per_client, resolvedValue);
            }
            else {
                var value = model.time_per_client;
                result += DeserializeMember(data, memberName, ref value);
                model.time_per_client = value;
            }
            memberName = data.ContainsKey("i") ? "i" : "pizza_bonus";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.pizza_bonus = Cast<System.String>(model.pizza_bonus, resolvedValue);
            }
            else {
                var value = model.pizza_bonus;
                result += DeserializeMember(data, memberName, ref value);
                model.pizza_bonus = value;
            }
            // min_delivery_radius_sqr uses "j". Its value is read and stored as given, with no
            // squaring or other change applied.
            memberName = data.ContainsKey("j") ? "j" : "min_delivery_radius_sqr";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.min_delivery_radius_sqr = Cast<System.String>(model.min_delivery_radius_sqr, resolvedValue);
            }
            else {
                var value = model.min_delivery_radius_sqr;
                result += DeserializeMember(data, memberName, ref value);
                model.min_delivery_radius_sqr = value;
            }
            // player_level sits at "k" in SlotInfo. It is "0" in the player-level converter, so a
            // key only has meaning together with the converter that wrote it.
            memberName = data.ContainsKey("k") ? "k" : "player_level";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.player_level = Cast<System.String>(model.player_level, resolvedValue);
            }
            else {
                var value = model.player_level;
                result += DeserializeMember(data, memberName, ref value);
                model.player_level = value;
            }
            // suitcase_id is the final member, at "l". Adding a member would need key "m" in both
            // methods.
            memberName = data.ContainsKey("l") ? "l" : "suitcase_id";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.suitcase_id = Cast<System.String>(model.suitcase_id, resolvedValue);
            }
            else {
                var value = model.suitcase_id;
                result += DeserializeMember(data, memberName, ref value);
                model.suitcase_id = value;
            }

            // All twenty-two results have been summed by this point. A failure anywhere shows in
            // the returned result, but members read successfully stay assigned.
            return result;
        }

        /// <summary>
        /// A new SlotInfo is returned regardless of the data or the requested storage type, and
        /// DoDeserialize then populates it.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Config.SlotInfo();
        }
    }
}
