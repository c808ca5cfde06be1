/*
 * Converts six economy and tutorial model types to and from the serializer's dictionary form by
 * reading and writing each member directly by name. Each converter registers its model type with
 * fsAotCompilationManager when constructed. DoSerialize writes every member under a short key, and
 * DoDeserialize reads each member back from either that short key or the member's full name. Both
 * methods carry one fsResult through every member and never return early, so all members are
 * attempted even after one reports a problem. CreateInstance supplies the empty model that
 * DoDeserialize then fills through its ref parameter.
 */
using System;
using System.Collections.Generic;

namespace FullSerializer.Speedup {
/// <summary>
/// Maps the twenty SuitcaseInfo members to the keys "0" through "9" and then "a" through "j". The
/// eleventh member, visual_upgrade_potential_level, is stored under "a" and the last,
/// unique_cards_only, under "j". DoSerialize and DoDeserialize must agree on the key for each
/// member, or saved data would read back into the wrong field.
/// </summary>
public class ParkingMania2_Economy_Config_SuitcaseInfo_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Config.SuitcaseInfo> {
/// <summary>
/// The converter keeps no state of its own, so registering SuitcaseInfo with
/// fsAotCompilationManager is the only thing this constructor does, and it does so each time an
/// instance is built.
/// </summary>
public ParkingMania2_Economy_Config_SuitcaseInfo_DirectConverter() { fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Config.SuitcaseInfo)); }
        /// <summary>
        /// Writes each member into the supplied dictionary under its short key and adds every
        /// SerializeMember result into one fsResult. Later members are still written after an
        /// earlier one reports a problem, and the returned result carries any such problem.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Config.SuitcaseInfo model, Dictionary<string, fsData> serialized) {
            // Starting from Success means a run in which no member reports anything returns
            // success; each += below folds one member's result into this value.
            fsResult result = fsResult.Success;
            // Short keys stand in for the member names in the written data. DoDeserialize also
            // accepts the full name when a short key is absent, so either form can be read back.
            result += SerializeMember(serialized, "0", model.suitcase_type);
            result += SerializeMember(serialized, "1", model.configuration_id);
            result += SerializeMember(serialized, "2", model.card_count_expr);
            result += SerializeMember(serialized, "3", model.free_card_count_expr);
            result += SerializeMember(serialized, "4", model.single_card_count_expr);
            result += SerializeMember(serialized, "5", model.delta_vehicle_expr);
            result += SerializeMember(serialized, "6", model.delta_vehicle_upgrades_expr);
            result += SerializeMember(serialized, "7", model.delta_upgrade);
            result += SerializeMember(serialized, "8", model.delta_visual_upgrade);
            result += SerializeMember(serialized, "9", model.upgrade_potential_level);
            // After "9" the keys continue with letters, so this member, handled as t10 in
            // DoDeserialize, goes under "a".
            result += SerializeMember(serialized, "a", model.visual_upgrade_potential_level);
            result += SerializeMember(serialized, "b", model.min_vehicle_cards_percent);
            result += SerializeMember(serialized, "c", model.max_vehicle_cards_percent);
            result += SerializeMember(serialized, "d", model.slots);
            result += SerializeMember(serialized, "e", model.crystal_expr);
            result += SerializeMember(serialized, "f", model.money_expr);
            result += SerializeMember(serialized, "g", model.repair_expr);
            result += SerializeMember(serialized, "h", model.vehicle_card_count_expr);
            result += SerializeMember(serialized, "i", model.upgrade_card_count_expr);
            // unique_cards_only is the last member, stored under "j". A new member would need the
            // next unused key both here and in a matching block in DoDeserialize.
            result += SerializeMember(serialized, "j", model.unique_cards_only);

            return result;
        }

        /// <summary>
        /// Fills the model passed by ref one member at a time, in the same order as DoSerialize.
        /// Each block reads the current value into a local, picks the key, and deserializes either
        /// through an embedded type name or straight into the local. It then stores the local back
        /// on the model, and all twenty results are merged into one fsResult.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Config.SuitcaseInfo model) {
            fsResult result = fsResult.Success;

            // The local starts with the model's current value and is passed by ref below, so it
            // keeps that value unless DeserializeMember replaces it. The local is declared outside
            // the braces because the assignment after the block still needs it.
            var t0 = model.suitcase_type;
            {
                string memberName;
                // The short key wins whenever it is present, and the full name is used only when
                // it is absent. For data holding just {"suitcase_type": x}, memberName becomes
                // "suitcase_type". If both "0" and "suitcase_type" exist, the "suitcase_type"
                // entry is ignored.
                if (!data.ContainsKey("0"))
                    memberName = "suitcase_type";
                else
                    memberName = "0";
                // The type-name path runs only when the entry exists, is itself a dictionary, and
                // contains a "$type" entry. Any other shape, including a missing entry, goes to
                // the plain ref call in the else branch.
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    // The "$type" value is read as a string and resolved at runtime with
                    // Type.GetType. DeserializeMember then works from that resolved type rather
                    // than from the member's declared type.
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t0 = null;
                    // This overload hands back a plain object in result_t0 instead of filling the
                    // typed local, so a conversion step must follow.
                    result += DeserializeMember(data, memberName, type, out result_t0);
                    
                // Cast receives the model's current member value together with the object result.
                // Its return value becomes the local that is written back to the model.
                t0 = Cast(model.suitcase_type, result_t0);
                }
                else {
                    // Plain path: DeserializeMember reads the entry named by memberName into the
                    // local by ref. When neither "0" nor "suitcase_type" exists, this call still
                    // runs, using the full name.
                    result += DeserializeMember(data, memberName, ref t0);
                }
            }
            // Assigning the local back is what actually updates the model. Without this line the
            // member would stay unchanged whichever branch ran.
            model.suitcase_type = t0;

            // Same pattern for configuration_id under "1". memberName, typeName and type are
            // declared inside each block's braces, so every block can reuse those names without
            // clashing.
            var t1 = model.configuration_id;
            {
                string memberName;
                if (!data.ContainsKey("1"))
                    memberName = "configuration_id";
                else
                    memberName = "1";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t1 = null;
                    result += DeserializeMember(data, memberName, type, out result_t1);
                    
                t1 = Cast(model.configuration_id, result_t1);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t1);
                }
            }
            model.configuration_id = t1;

            // card_count_expr is read from "2", or from "card_count_expr" when "2" is absent.
            var t2 = model.card_count_expr;
            {
                string memberName;
                if (!data.ContainsKey("2"))
                    memberName = "card_count_expr";
                else
                    memberName = "2";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t2 = null;
                    result += DeserializeMember(data, memberName, type, out result_t2);
                    
                t2 = Cast(model.card_count_expr, result_t2);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t2);
                }
            }
            model.card_count_expr = t2;

            var t3 = model.free_card_count_expr;
            {
                string memberName;
                if (!data.ContainsKey("3"))
                    memberName = "free_card_count_expr";
                else
                    memberName = "3";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t3 = null;
                    result += DeserializeMember(data, memberName, type, out result_t3);
                    
                t3 = Cast(model.free_card_count_expr, result_t3);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t3);
                }
            }
            model.free_card_count_expr = t3;

            var t4 = model.single_card_count_expr;
            {
                string memberName;
                if (!data.ContainsKey("4"))
                    memberName = "single_card_count_expr";
                else
                    memberName = "4";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t4 = null;
                    result += DeserializeMember(data, memberName, type, out result_t4);
                    
                t4 = Cast(model.single_card_count_expr, result_t4);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t4);
                }
            }
            model.single_card_count_expr = t4;

            // delta_vehicle_expr uses key "5"; its result is merged into the same fsResult as
            // every earlier member, so a failure here does not stop the later blocks.
            var t5 = model.delta_vehicle_expr;
            {
                string memberName;
                if (!data.ContainsKey("5"))
                    memberName = "delta_vehicle_expr";
                else
                    memberName = "5";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t5 = null;
                    result += DeserializeMember(data, memberName, type, out result_t5);
                    
                t5 = Cast(model.delta_vehicle_expr, result_t5);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t5);
                }
            }
            model.delta_vehicle_expr = t5;

            var t6 = model.delta_vehicle_upgrades_expr;
            {
                string memberName;
                if (!data.ContainsKey("6"))
                    memberName = "delta_vehicle_upgrades_expr";
                else
                    memberName = "6";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t6 = null;
                    result += DeserializeMember(data, memberName, type, out result_t6);
                    
                t6 = Cast(model.delta_vehicle_upgrades_expr, result_t6);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t6);
                }
            }
            model.delta_vehicle_upgrades_expr = t6;

            var t7 = model.delta_upgrade;
            {
                string memberName;
                if (!data.ContainsKey("7"))
                    memberName = "delta_upgrade";
                else
                    memberName = "7";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t7 = null;
                    result += DeserializeMember(data, memberName, type, out result_t7);
                    
                t7 = Cast(model.delta_upgrade, result_t7);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t7);
                }
            }
            model.delta_upgrade = t7;

            var t8 = model.delta_visual_upgrade;
            {
                string memberName;
                if (!data.ContainsKey("8"))
                    memberName = "delta_visual_upgrade";
                else
                    memberName = "8";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t8 = null;
                    result += DeserializeMember(data, memberName, type, out result_t8);
                    
                t8 = Cast(model.delta_visual_upgrade, result_t8);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t8);
                }
            }
            model.delta_visual_upgrade = t8;

            // upgrade_potential_level under "9" is the last numeric key; the blocks after it
            // switch to letter keys.
            var t9 = model.upgrade_potential_level;
            {
                string memberName;
                if (!data.ContainsKey("9"))
                    memberName = "upgrade_potential_level";
                else
                    memberName = "9";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t9 = null;
                    result += DeserializeMember(data, memberName, type, out result_t9);
                    
                t9 = Cast(model.upgrade_potential_level, result_t9);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t9);
                }
            }
            model.upgrade_potential_level = t9;

            var t10 = model.visual_upgrade_potential_level;
            {
                string memberName;
                // The letter key "a" matches DoSerialize, and the full-name fallback here is
                // "visual_upgrade_potential_level".
                if (!data.ContainsKey("a"))
                    memberName = "visual_upgrade_potential_level";
                else
                    memberName = "a";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t10 = null;
                    result += DeserializeMember(data, memberName, type, out result_t10);
                    
                t10 = Cast(model.visual_upgrade_potential_level, result_t10);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t10);
                }
            }
            model.visual_upgrade_potential_level = t10;

            var t11 = model.min_vehicle_cards_percent;
            {
                string memberName;
                // min_vehicle_cards_percent is read from "b". Like every block, it only checks for
                // a "$type" entry when the value is a dictionary, so plain values always take the
                // ref path.
                if (!data.ContainsKey("b"))
                    memberName = "min_vehicle_cards_percent";
                else
                    memberName = "b";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t11 = null;
                    result += DeserializeMember(data, memberName, type, out result_t11);
                    
                t11 = Cast(model.min_vehicle_cards_percent, result_t11);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t11);
                }
            }
            model.min_vehicle_cards_percent = t11;

            var t12 = model.max_vehicle_cards_percent;
            {
                string memberName;
                if (!data.ContainsKey("c"))
                    memberName = "max_vehicle_cards_percent";
                else
                    memberName = "c";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t12 = null;
                    result += DeserializeMember(data, memberName, type, out result_t12);
                    
                t12 = Cast(model.max_vehicle_cards_percent, result_t12);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t12);
                }
            }
            model.max_vehicle_cards_percent = t12;

            // slots is read from "d". If its entry is a dictionary carrying "$type", the named
            // type decides how it is built before Cast converts the result.
            var t13 = model.slots;
            {
                string memberName;
                if (!data.ContainsKey("d"))
                    memberName = "slots";
                else
                    memberName = "d";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t13 = null;
                    result += DeserializeMember(data, memberName, type, out result_t13);
                    
                t13 = Cast(model.slots, result_t13);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t13);
                }
            }
            model.slots = t13;

            var t14 = model.crystal_expr;
            {
                string memberName;
                if (!data.ContainsKey("e"))
                    memberName = "crystal_expr";
                else
                    memberName = "e";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t14 = null;
                    result += DeserializeMember(data, memberName, type, out result_t14);
                    
                t14 = Cast(model.crystal_expr, result_t14);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t14);
                }
            }
            model.crystal_expr = t14;

            // money_expr uses key "f"; the key letters run in step with the member order of
            // DoSerialize.
            var t15 = model.money_expr;
            {
                string memberName;
                if (!data.ContainsKey("f"))
                    memberName = "money_expr";
                else
                    memberName = "f";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t15 = null;
                    result += DeserializeMember(data, memberName, type, out result_t15);
                    
                t15 = Cast(model.money_expr, result_t15);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t15);
                }
            }
            model.money_expr = t15;

            var t16 = model.repair_expr;
            {
                string memberName;
                if (!data.ContainsKey("g"))
                    memberName = "repair_expr";
                else
                    memberName = "g";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t16 = null;
                    result += DeserializeMember(data, memberName, type, out result_t16);
                    
                t16 = Cast(model.repair_expr, result_t16);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t16);
                }
            }
            model.repair_expr = t16;

            var t17 = model.vehicle_card_count_expr;
            {
                string memberName;
                if (!data.ContainsKey("h"))
                    memberName = "vehicle_card_count_expr";
                else
                    memberName = "h";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t17 = null;
                    result += DeserializeMember(data, memberName, type, out result_t17);
                    
                t17 = Cast(model.vehicle_card_count_expr, result_t17);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t17);
                }
            }
            model.vehicle_card_count_expr = t17;

            var t18 = model.upgrade_card_count_expr;
            {
                string memberName;
                if (!data.ContainsKey("i"))
                    memberName = "upgrade_card_count_expr";
                else
                    memberName = "i";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t18 = null;
                    result += DeserializeMember(data, memberName, type, out result_t18);
                    
                t18 = Cast(model.upgrade_card_count_expr, result_t18);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t18);
                }
            }
            model.upgrade_card_count_expr = t18;

            var t19 = model.unique_cards_only;
            {
                string memberName;
                // The last block checks "j" and falls back to "unique_cards_only", mirroring the
                // final SerializeMember call.
                if (!data.ContainsKey("j"))
                    memberName = "unique_cards_only";
                else
                    memberName = "j";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t19 = null;
                    result += DeserializeMember(data, memberName, type, out result_t19);
                    
                t19 = Cast(model.unique_cards_only, result_t19);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t19);
                }
            }
            model.unique_cards_only = t19;

            // Returned only after all twenty blocks have run. The model has already been updated
            // through the ref parameter, whether or not this result reports a failure.
            return result;
        }

        /// <summary>
        /// Ignores both the data and the requested storage type and always returns a new
        /// SuitcaseInfo from its parameterless constructor. DoDeserialize then fills in that
        /// instance.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Config.SuitcaseInfo();
        }
    }
/// <summary>
/// Converter for UpgradeCategoryLevelInfo with five members on keys "0" to "4". Keys start again at
/// "0" because each model is written to its own dictionary.
/// </summary>
public class ParkingMania2_Economy_Config_UpgradeCategoryLevelInfo_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Config.UpgradeCategoryLevelInfo> {
/// <summary>
/// Registers UpgradeCategoryLevelInfo with fsAotCompilationManager on construction, in the same way
/// as the other converters here.
/// </summary>
public ParkingMania2_Economy_Config_UpgradeCategoryLevelInfo_DirectConverter() { fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Config.UpgradeCategoryLevelInfo)); }
        /// <summary>
        /// Writes car_id, levels_count, cards_expr, cost_expr and luxury_expr under "0" through
        /// "4". Every result is added into one fsResult, and later members are still written after
        /// a failure.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Config.UpgradeCategoryLevelInfo model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.car_id);
            result += SerializeMember(serialized, "1", model.levels_count);
            result += SerializeMember(serialized, "2", model.cards_expr);
            result += SerializeMember(serialized, "3", model.cost_expr);
            result += SerializeMember(serialized, "4", model.luxury_expr);

            return result;
        }

        /// <summary>
        /// Reads the five members back in serialization order, each through the same
        /// short-key-then-full-name lookup and the optional "$type" path, and writes each one back
        /// to the model.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Config.UpgradeCategoryLevelInfo model) {
            fsResult result = fsResult.Success;

            // car_id's current value seeds the local, which is filled by ref or replaced through
            // Cast and then stored back after the block.
            var t0 = model.car_id;
            {
                string memberName;
                // "0" is preferred, and "car_id" is consulted only when "0" is absent from the
                // data.
                if (!data.ContainsKey("0"))
                    memberName = "car_id";
                else
                    memberName = "0";
                // A dictionary entry holding "$type" switches to deserializing by the named
                // runtime type; anything else is read directly into the typed local.
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t0 = null;
                    result += DeserializeMember(data, memberName, type, out result_t0);
                    
                // The object produced by the type-name path is converted to car_id's type here
                // before being written back.
                t0 = Cast(model.car_id, result_t0);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t0);
                }
            }
            // Without this write-back, values read into the local would never reach the model.
            model.car_id = t0;

            var t1 = model.levels_count;
            {
                string memberName;
                if (!data.ContainsKey("1"))
                    memberName = "levels_count";
                else
                    memberName = "1";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t1 = null;
                    result += DeserializeMember(data, memberName, type, out result_t1);
                    
                t1 = Cast(model.levels_count, result_t1);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t1);
                }
            }
            model.levels_count = t1;

            // cards_expr uses key "2", falling back to the name "cards_expr".
            var t2 = model.cards_expr;
            {
                string memberName;
                if (!data.ContainsKey("2"))
                    memberName = "cards_expr";
                else
                    memberName = "2";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t2 = null;
                    result += DeserializeMember(data, memberName, type, out result_t2);
                    
                t2 = Cast(model.cards_expr, result_t2);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t2);
                }
            }
            model.cards_expr = t2;

            var t3 = model.cost_expr;
            {
                string memberName;
                if (!data.ContainsKey("3"))
                    memberName = "cost_expr";
                else
                    memberName = "3";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t3 = null;
                    result += DeserializeMember(data, memberName, type, out result_t3);
                    
                t3 = Cast(model.cost_expr, result_t3);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t3);
                }
            }
            model.cost_expr = t3;

            // luxury_expr is the last member, on key "4", matching the final SerializeMember call.
            var t4 = model.luxury_expr;
            {
                string memberName;
                if (!data.ContainsKey("4"))
                    memberName = "luxury_expr";
                else
                    memberName = "4";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t4 = null;
                    result += DeserializeMember(data, memberName, type, out result_t4);
                    
                t4 = Cast(model.luxury_expr, result_t4);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t4);
                }
            }
            model.luxury_expr = t4;

            // The combined result of all five members is returned; the model has already been
            // filled through its ref parameter.
            return result;
        }

        /// <summary>
        /// Always builds a fresh UpgradeCategoryLevelInfo with its parameterless constructor,
        /// without looking at the data or storageType.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Config.UpgradeCategoryLevelInfo();
        }
    }
/// <summary>
/// Keys here do not follow write order. IsSuitcaseAlreadyGifted is stored under "2", while
/// IsCompleted and TutorialType use "0" and "1", the same keys the other tutorial converters use
/// for those two members.
/// </summary>
public class ParkingMania2_Economy_Existing_BuyVehicleTutorial_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.BuyVehicleTutorial> {
/// <summary>
/// Registers BuyVehicleTutorial with fsAotCompilationManager whenever an instance is constructed.
/// </summary>
public ParkingMania2_Economy_Existing_BuyVehicleTutorial_DirectConverter() { fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.BuyVehicleTutorial)); }
        /// <summary>
        /// Writes three members into the keyed dictionary. Order of writing does not matter to the
        /// reader, which looks each member up by its own key.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.BuyVehicleTutorial model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            // Written first but under "2". DoDeserialize relies on this key, not on position, to
            // find the value again.
            result += SerializeMember(serialized, "2", model.IsSuitcaseAlreadyGifted);
            result += SerializeMember(serialized, "0", model.IsCompleted);
            result += SerializeMember(serialized, "1", model.TutorialType);

            return result;
        }

        /// <summary>
        /// Reads IsSuitcaseAlreadyGifted, IsCompleted and TutorialType using the same lookup and
        /// write-back steps as the other converters, with results merged into one fsResult.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.BuyVehicleTutorial model) {
            fsResult result = fsResult.Success;

            var t0 = model.IsSuitcaseAlreadyGifted;
            {
                string memberName;
                // An IsSuitcaseAlreadyGifted value comes from "2" when present, and otherwise from
                // an "IsSuitcaseAlreadyGifted" entry.
                if (!data.ContainsKey("2"))
                    memberName = "IsSuitcaseAlreadyGifted";
                else
                    memberName = "2";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t0 = null;
                    result += DeserializeMember(data, memberName, type, out result_t0);
                    
                // The object result of the type-name path is converted to
                // IsSuitcaseAlreadyGifted's type before being stored.
                t0 = Cast(model.IsSuitcaseAlreadyGifted, result_t0);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t0);
                }
            }
            model.IsSuitcaseAlreadyGifted = t0;

            var t1 = model.IsCompleted;
            {
                string memberName;
                // IsCompleted uses "0" here even though it is handled second. Only the key, not
                // the block order, links it to the serialized value.
                if (!data.ContainsKey("0"))
                    memberName = "IsCompleted";
                else
                    memberName = "0";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t1 = null;
                    result += DeserializeMember(data, memberName, type, out result_t1);
                    
                t1 = Cast(model.IsCompleted, result_t1);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t1);
                }
            }
            model.IsCompleted = t1;

            var t2 = model.TutorialType;
            {
                string memberName;
                // TutorialType is read from "1", or from "TutorialType" when "1" is absent.
                if (!data.ContainsKey("1"))
                    memberName = "TutorialType";
                else
                    memberName = "1";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t2 = null;
                    result += DeserializeMember(data, memberName, type, out result_t2);
                    
                t2 = Cast(model.TutorialType, result_t2);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t2);
                }
            }
            // Storing the local updates TutorialType on the model; every block ends with this
            // write-back.
            model.TutorialType = t2;

            // The merged result from the three members is returned after all of them have been
            // read.
            return result;
        }

        /// <summary>
        /// Always returns a new BuyVehicleTutorial from its parameterless constructor, ignoring
        /// data and storageType.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Existing.BuyVehicleTutorial();
        }
    }
/// <summary>
/// Converter for CarsTutorial with two members: IsCompleted under "0" and TutorialType under "1".
/// </summary>
public class ParkingMania2_Economy_Existing_CarsTutorial_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.CarsTutorial> {
/// <summary>
/// Registers CarsTutorial with fsAotCompilationManager on each construction.
/// </summary>
public ParkingMania2_Economy_Existing_CarsTutorial_DirectConverter() { fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.CarsTutorial)); }
        /// <summary>
        /// Writes IsCompleted then TutorialType, merging both SerializeMember results into the
        /// returned fsResult.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.CarsTutorial model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.IsCompleted);
            result += SerializeMember(serialized, "1", model.TutorialType);

            return result;
        }

        /// <summary>
        /// Reads the two members back in the same order, each by short key or full name, then
        /// stores each local back onto the model.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.CarsTutorial model) {
            fsResult result = fsResult.Success;

            var t0 = model.IsCompleted;
            {
                string memberName;
                // "0" is tried first; "IsCompleted" is used only when "0" is missing.
                if (!data.ContainsKey("0"))
                    memberName = "IsCompleted";
                else
                    memberName = "0";
                // Only a dictionary entry with "$type" takes the runtime-type path; a plain value
                // goes to the ref overload in the else branch.
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t0 = null;
                    result += DeserializeMember(data, memberName, type, out result_t0);
                    
                t0 = Cast(model.IsCompleted, result_t0);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t0);
                }
            }
            model.IsCompleted = t0;

            var t1 = model.TutorialType;
            {
                string memberName;
                // TutorialType falls back to its full name when "1" is absent.
                if (!data.ContainsKey("1"))
                    memberName = "TutorialType";
                else
                    memberName = "1";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t1 = null;
                    result += DeserializeMember(data, memberName, type, out result_t1);
                    
                t1 = Cast(model.TutorialType, result_t1);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t1);
                }
            }
            // Without this write-back, a TutorialType read into the local would never reach the
            // model.
            model.TutorialType = t1;

            return result;
        }

        /// <summary>
        /// Always constructs a new CarsTutorial, regardless of the data or requested type.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Existing.CarsTutorial();
        }
    }
/// <summary>
/// Converter for CloudTutorial, with the same two members and the same keys as the CarsTutorial
/// converter: IsCompleted on "0" and TutorialType on "1".
/// </summary>
public class ParkingMania2_Economy_Existing_CloudTutorial_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.CloudTutorial> {
/// <summary>
/// Registers CloudTutorial with fsAotCompilationManager whenever the converter is built.
/// </summary>
public ParkingMania2_Economy_Existing_CloudTutorial_DirectConverter() { fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.CloudTutorial)); }
        /// <summary>
        /// Serializes both members under their short keys and returns the combined result.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.CloudTutorial model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.IsCompleted);
            result += SerializeMember(serialized, "1", model.TutorialType);

            return result;
        }

        /// <summary>
        /// Deserializes IsCompleted and TutorialType with the short-key-first lookup, optional
        /// "$type" handling and write-back used throughout.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.CloudTutorial model) {
            fsResult result = fsResult.Success;

            var t0 = model.IsCompleted;
            {
                string memberName;
                // With data like {"IsCompleted": v} and no "0", the full name is used as the key.
                if (!data.ContainsKey("0"))
                    memberName = "IsCompleted";
                else
                    memberName = "0";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t0 = null;
                    result += DeserializeMember(data, memberName, type, out result_t0);
                    
                // Cast converts the object produced from the "$type" path into IsCompleted's type
                // for the local.
                t0 = Cast(model.IsCompleted, result_t0);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t0);
                }
            }
            model.IsCompleted = t0;

            var t1 = model.TutorialType;
            {
                string memberName;
                // TutorialType is read from "1" when present, otherwise from "TutorialType".
                if (!data.ContainsKey("1"))
                    memberName = "TutorialType";
                else
                    memberName = "1";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t1 = null;
                    result += DeserializeMember(data, memberName, type, out result_t1);
                    
                t1 = Cast(model.TutorialType, result_t1);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t1);
                }
            }
            model.TutorialType = t1;

            // Returns the merged result of both members.
            return result;
        }

        /// <summary>
        /// Creates a new CloudTutorial with its parameterless constructor, ignoring the supplied
        /// data and storageType.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Existing.CloudTutorial();
        }
    }
/// <summary>
/// Converter for CustomizeColorTutorial, sharing the two-member layout and keys of the other simple
/// tutorial converters.
/// </summary>
public class ParkingMania2_Economy_Existing_CustomizeColorTutorial_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.CustomizeColorTutorial> {
/// <summary>
/// Registers CustomizeColorTutorial with fsAotCompilationManager on construction.
/// </summary>
public ParkingMania2_Economy_Existing_CustomizeColorTutorial_DirectConverter() { fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.CustomizeColorTutorial)); }
        /// <summary>
        /// Writes IsCompleted under "0" and TutorialType under "1", combining both results.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.CustomizeColorTutorial model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.IsCompleted);
            result += SerializeMember(serialized, "1", model.TutorialType);

            return result;
        }

        /// <summary>
        /// Reads both members back through the same key choice and branch logic, then assigns each
        /// local to the model.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.CustomizeColorTutorial model) {
            fsResult result = fsResult.Success;

            var t0 = model.IsCompleted;
            {
                string memberName;
                // If both "0" and "IsCompleted" exist, the "0" entry is the one read.
                if (!data.ContainsKey("0"))
                    memberName = "IsCompleted";
                else
                    memberName = "0";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t0 = null;
                    result += DeserializeMember(data, memberName, type, out result_t0);
                    
                // The runtime-typed object is converted with Cast before it replaces the local.
                t0 = Cast(model.IsCompleted, result_t0);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t0);
                }
            }
            model.IsCompleted = t0;

            var t1 = model.TutorialType;
            {
                string memberName;
                // "1" is preferred, with "TutorialType" as the fallback key.
                if (!data.ContainsKey("1"))
                    memberName = "TutorialType";
                else
                    memberName = "1";
                if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                    var typeName = data[memberName].AsDictionary["$type"].AsString;
                    var type = Type.GetType(typeName);
                    object result_t1 = null;
                    result += DeserializeMember(data, memberName, type, out result_t1);
                    
                t1 = Cast(model.TutorialType, result_t1);
                }
                else {
                    result += DeserializeMember(data, memberName, ref t1);
                }
            }
            model.TutorialType = t1;

            // All members have been handled when this combined result is returned.
            return result;
        }

        /// <summary>
        /// Always returns a fresh CustomizeColorTutorial for DoDeserialize to fill, whatever the
        /// data or storageType.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Existing.CustomizeColorTutorial();
        }
    }
}
