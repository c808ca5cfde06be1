/*
 * Converts a GlobalVariables economy configuration object to and from a FullSerializer dictionary,
 * storing 39 of its members under one-character keys instead of their field names. DoSerialize
 * walks those members in a fixed order and writes each under its key. DoDeserialize reads the same
 * members back in the same order, accepting either the short key or the full field name, and uses
 * an embedded "$type" entry when a member's data carries one. Both methods fold each member's
 * outcome into one fsResult, so a problem with one member is reported without stopping the rest.
 * The key table in the two methods must stay in step, or a round trip loses the members whose keys
 * differ.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using FullSerializer.Internal;
using ParkingMania2.Economy.Config;

namespace FullSerializer.Speedup {
    /// <summary>
    /// Typed converter for GlobalVariables. The generic argument ties DoSerialize, DoDeserialize
    /// and CreateInstance to that model type, so every member is named directly in code rather than
    /// looked up by reflection.
    /// </summary>
    public class ParkingMania2_Economy_Config_GlobalVariables_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Config.GlobalVariables> {
        public ParkingMania2_Economy_Config_GlobalVariables_DirectConverter() {
            // Each time a converter is constructed, the model type is recorded with
            // fsAotCompilationManager, so the library's ahead-of-time tooling knows about
            // GlobalVariables.
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Config.GlobalVariables));
        }

        /// <summary>
        /// Writes one entry per member into serialized, using keys "0"–"9", then lowercase letters,
        /// then "A"–"C". The key is what ends up in the data, not the field name. Renaming a field
        /// therefore leaves stored data readable, but changing a key does not, unless DoDeserialize
        /// changes with it.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Config.GlobalVariables model, Dictionary<string, fsData> serialized) {
            // Starts from success and adds each member's result with +=, so the returned value
            // carries the outcome of every member, not just the first one that fails.
            var result = fsResult.Success;
            // Every key in this list has to be unique. DoDeserialize reads each key for exactly
            // one field, so two members sharing a key would both be read back from the same entry.
            result += SerializeMember(serialized, "0", model.wo_expire_time);
            result += SerializeMember(serialized, "1", model.star_max_count);
            result += SerializeMember(serialized, "2", model.garbage_max_count);
            result += SerializeMember(serialized, "3", model.exploration_max_star_count);
            result += SerializeMember(serialized, "4", model.upgrade_luxury_expr);
            result += SerializeMember(serialized, "5", model.upgrade_cost_expr);
            result += SerializeMember(serialized, "6", model.upgrade_cards_expr);
            result += SerializeMember(serialized, "7", model.mission_experience_expr);
            result += SerializeMember(serialized, "8", model.mission_money_expr);
            result += SerializeMember(serialized, "9", model.experience_round);
            // After "9" the keys continue with lowercase letters, so money_round is stored as "a",
            // and the sequence runs on to "z" for coin_reward before switching to uppercase.
            result += SerializeMember(serialized, "a", model.money_round);
            result += SerializeMember(serialized, "b", model.store_card_update_time_expr);
            result += SerializeMember(serialized, "c", model.suitcase_next_card_cost_expr);
            result += SerializeMember(serialized, "d", model.freeride_pack_mission_count);
            result += SerializeMember(serialized, "e", model.freeride_pack_period);
            result += SerializeMember(serialized, "f", model.freeride_pack_required_missions);
            result += SerializeMember(serialized, "g", model.freeride_pack_suitcase_id);
            result += SerializeMember(serialized, "h", model.campaign_pack_suitcase_id);
            result += SerializeMember(serialized, "i", model.daily_mission_period);
            result += SerializeMember(serialized, "j", model.fortune_wheel_period);
            result += SerializeMember(serialized, "k", model.fortune_wheel_max_count);
            result += SerializeMember(serialized, "l", model.environment_time_factor);
            result += SerializeMember(serialized, "m", model.upgrade_category_probability_expr);
            result += SerializeMember(serialized, "n", model.visual_upgrade_probability_expr);
            result += SerializeMember(serialized, "o", model.long_inactivity_time_expr);
            result += SerializeMember(serialized, "p", model.parking_delay);
            result += SerializeMember(serialized, "q", model.all_card_probabilities);
            result += SerializeMember(serialized, "r", model.resource_card_probabilities);
            result += SerializeMember(serialized, "s", model.upgrade_list_probabilities);
            result += SerializeMember(serialized, "t", model.rate_me_expr);
            // The letters are not in member order here: interstitial_ad_expr uses "v" and
            // mission_time_to_gems_expr uses "u". DoDeserialize uses the same pairing, so putting
            // these two in alphabetical order in one method only would swap their values on a
            // round trip.
            result += SerializeMember(serialized, "v", model.interstitial_ad_expr);
            result += SerializeMember(serialized, "u", model.mission_time_to_gems_expr);
            // After the "v"/"u" pair, the sequence resumes at "w", leaving every lowercase letter
            // from "0"-style digits through "z" used exactly once.
            result += SerializeMember(serialized, "w", model.gem_to_coin_conversion);
            result += SerializeMember(serialized, "x", model.watch_ad_after_wheel_reward);
            result += SerializeMember(serialized, "y", model.inactive_reward);
            result += SerializeMember(serialized, "z", model.coin_reward);
            // Uppercase keys start here, after the lowercase letters run out at "z":
            // parking_reward is "A", green_light_reward "B" and new_player_reward "C".
            result += SerializeMember(serialized, "A", model.parking_reward);
            result += SerializeMember(serialized, "B", model.green_light_reward);
            result += SerializeMember(serialized, "C", model.new_player_reward);
            // The entries now sit in the caller's serialized dictionary, which was filled in
            // place. Only the combined success or failure is returned.
            return result;
        }

        /// <summary>
        /// Fills model member by member from data. Every block below follows one pattern and
        /// differs only in short key, fallback name and target member. Adding a member therefore
        /// needs a new block here and a matching SerializeMember line with the same key in
        /// DoSerialize.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Config.GlobalVariables model) {
            // No block returns early; each adds its outcome here. A member that fails to read
            // still lets the later members be read.
            var result = fsResult.Success;
            // Reused by every block to hold whichever key that block settled on, either the short
            // key or the full member name.
            string memberName = null;

            // The short key is preferred, and the full member name is used only when "0" is
            // absent. If both "0" and "wo_expire_time" are present, "0" is read and the long entry
            // is ignored. If neither is present, memberName ends up as "wo_expire_time" and the
            // lookup below finds nothing.
            memberName = !data.ContainsKey("0") ? "wo_expire_time" : "0";
            // The typed path runs only when the entry exists, is itself a dictionary and contains
            // "$type". A plain value, or a dictionary without "$type", goes to the else branch.
            // ContainsKey is checked first, and && stops there when it fails, so data[memberName]
            // is never indexed with a missing key (which would throw).
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                // The "$type" value names the concrete type the entry was written as. It is read
                // as a string and used only to pick the target type for this one member.
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                // Type.GetType resolves a name that is not assembly-qualified only against the
                // calling assembly and the core library, and returns null when it finds no match.
                var type = Type.GetType(sub_type);
                object value = null;
                // The member is deserialized into a plain object as the resolved runtime type,
                // because the static type to use is known only after "$type" has been read.
                result += DeserializeMember(data, memberName, type, out value);
                model.wo_expire_time = Cast<string>(model.wo_expire_time, value);
            }
            else {
                // A ref argument must be a variable, so the member is copied into a local first.
                // This works whether the member is a field or a property, and it gives
                // deserialization the existing value to start from.
                var val = model.wo_expire_time;
                // When memberName is not in data, nothing is read into val and the result records
                // the missing member; val still holds the value copied in.
                result += DeserializeMember(data, memberName, ref val);
                // The write-back is what updates the model. Without it, the deserialized value
                // would stay in the local and the member would keep its old value.
                model.wo_expire_time = val;
            }

            // Same key choice for star_max_count. Data holding only a "star_max_count" entry is
            // read through the long name, while data holding "1" never consults the long name.
            memberName = !data.ContainsKey("1") ? "star_max_count" : "1";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.star_max_count = Cast<string>(model.star_max_count, value);
            }
            else {
                var val = model.star_max_count;
                result += DeserializeMember(data, memberName, ref val);
                model.star_max_count = val;
            }

            // Only the short key is tested. An entry under "2" wins even when its value is null
            // data, and any "garbage_max_count" entry is then never looked at.
            memberName = !data.ContainsKey("2") ? "garbage_max_count" : "2";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.garbage_max_count = Cast<string>(model.garbage_max_count, value);
            }
            else {
                var val = model.garbage_max_count;
                result += DeserializeMember(data, memberName, ref val);
                model.garbage_max_count = val;
            }

            // Key "3" must match the key DoSerialize uses for exploration_max_star_count. With a
            // mismatch, this block looks for a key that was never written, then falls back to the
            // long name, which DoSerialize never writes either, so nothing is read for the member.
            memberName = !data.ContainsKey("3") ? "exploration_max_star_count" : "3";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.exploration_max_star_count = Cast<string>(model.exploration_max_star_count, value);
            }
            else {
                var val = model.exploration_max_star_count;
                result += DeserializeMember(data, memberName, ref val);
                model.exploration_max_star_count = val;
            }

            // For upgrade_luxury_expr, an entry under "4" that is a dictionary with "$type" takes
            // the typed branch; a plain value under "4" takes the ref branch.
            memberName = !data.ContainsKey("4") ? "upgrade_luxury_expr" : "4";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.upgrade_luxury_expr = Cast<string>(model.upgrade_luxury_expr, value);
            }
            else {
                var val = model.upgrade_luxury_expr;
                result += DeserializeMember(data, memberName, ref val);
                model.upgrade_luxury_expr = val;
            }

            // "5" and "upgrade_cost_expr" are alternatives, not a merge: at most one of the two
            // entries is ever read for this member.
            memberName = !data.ContainsKey("5") ? "upgrade_cost_expr" : "5";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.upgrade_cost_expr = Cast<string>(model.upgrade_cost_expr, value);
            }
            else {
                var val = model.upgrade_cost_expr;
                result += DeserializeMember(data, memberName, ref val);
                model.upgrade_cost_expr = val;
            }

            // Because the fallback name is the member name itself, data written with full names,
            // such as "upgrade_cards_expr", is still read even though DoSerialize only ever writes
            // "6".
            memberName = !data.ContainsKey("6") ? "upgrade_cards_expr" : "6";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.upgrade_cards_expr = Cast<string>(model.upgrade_cards_expr, value);
            }
            else {
                var val = model.upgrade_cards_expr;
                result += DeserializeMember(data, memberName, ref val);
                model.upgrade_cards_expr = val;
            }

            // The block order matches the order in DoSerialize, which keeps the two lists easy to
            // compare. Each lookup is by key, though, so the order of entries in data does not
            // affect what is read.
            memberName = !data.ContainsKey("7") ? "mission_experience_expr" : "7";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.mission_experience_expr = Cast<string>(model.mission_experience_expr, value);
            }
            else {
                var val = model.mission_experience_expr;
                result += DeserializeMember(data, memberName, ref val);
                model.mission_experience_expr = val;
            }

            // mission_money_expr is looked up under "8" first. An input holding "8" and
            // "mission_money_expr" with different values yields the "8" value.
            memberName = !data.ContainsKey("8") ? "mission_money_expr" : "8";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.mission_money_expr = Cast<string>(model.mission_money_expr, value);
            }
            else {
                var val = model.mission_money_expr;
                result += DeserializeMember(data, memberName, ref val);
                model.mission_money_expr = val;
            }

            // "9" is the last digit key. The following blocks use letters, in the same sequence as
            // DoSerialize.
            memberName = !data.ContainsKey("9") ? "experience_round" : "9";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.experience_round = Cast<string>(model.experience_round, value);
            }
            else {
                var val = model.experience_round;
                result += DeserializeMember(data, memberName, ref val);
                model.experience_round = val;
            }

            // money_round is the first member with a letter key, "a". Its fallback works like the
            // digit keys: "money_round" is tried only when "a" is absent.
            memberName = !data.ContainsKey("a") ? "money_round" : "a";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.money_round = Cast<string>(model.money_round, value);
            }
            else {
                var val = model.money_round;
                result += DeserializeMember(data, memberName, ref val);
                model.money_round = val;
            }

            // store_card_update_time_expr uses "b". A failure reading this entry is added to
            // result, and the next block still runs.
            memberName = !data.ContainsKey("b") ? "store_card_update_time_expr" : "b";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.store_card_update_time_expr = Cast<string>(model.store_card_update_time_expr, value);
            }
            else {
                var val = model.store_card_update_time_expr;
                result += DeserializeMember(data, memberName, ref val);
                model.store_card_update_time_expr = val;
            }

            // For suitcase_next_card_cost_expr under "c", the "$type" check looks only one level
            // down: it needs "$type" directly inside the entry's own dictionary, not deeper.
            memberName = !data.ContainsKey("c") ? "suitcase_next_card_cost_expr" : "c";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.suitcase_next_card_cost_expr = Cast<string>(model.suitcase_next_card_cost_expr, value);
            }
            else {
                var val = model.suitcase_next_card_cost_expr;
                result += DeserializeMember(data, memberName, ref val);
                model.suitcase_next_card_cost_expr = val;
            }

            // freeride_pack_mission_count is read from "d". If data has neither "d" nor the long
            // name, the ref branch runs with a missing key and result records it.
            memberName = !data.ContainsKey("d") ? "freeride_pack_mission_count" : "d";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.freeride_pack_mission_count = Cast<string>(model.freeride_pack_mission_count, value);
            }
            else {
                var val = model.freeride_pack_mission_count;
                result += DeserializeMember(data, memberName, ref val);
                model.freeride_pack_mission_count = val;
            }

            // freeride_pack_period under "e"; the same short-key-first rule applies, so older data
            // stored under the full name still loads.
            memberName = !data.ContainsKey("e") ? "freeride_pack_period" : "e";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.freeride_pack_period = Cast<string>(model.freeride_pack_period, value);
            }
            else {
                var val = model.freeride_pack_period;
                result += DeserializeMember(data, memberName, ref val);
                model.freeride_pack_period = val;
            }

            // "f" belongs to freeride_pack_required_missions in both directions. Reusing "f" for
            // another member would make both members read this one entry.
            memberName = !data.ContainsKey("f") ? "freeride_pack_required_missions" : "f";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.freeride_pack_required_missions = Cast<string>(model.freeride_pack_required_missions, value);
            }
            else {
                var val = model.freeride_pack_required_missions;
                result += DeserializeMember(data, memberName, ref val);
                model.freeride_pack_required_missions = val;
            }

            // freeride_pack_suitcase_id uses "g", and campaign_pack_suitcase_id below uses "h".
            // Swapping those letters in only one method would exchange the two ids on a round
            // trip.
            memberName = !data.ContainsKey("g") ? "freeride_pack_suitcase_id" : "g";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.freeride_pack_suitcase_id = Cast<string>(model.freeride_pack_suitcase_id, value);
            }
            else {
                var val = model.freeride_pack_suitcase_id;
                result += DeserializeMember(data, memberName, ref val);
                model.freeride_pack_suitcase_id = val;
            }

            // campaign_pack_suitcase_id is read from "h" or, failing that, from
            // "campaign_pack_suitcase_id".
            memberName = !data.ContainsKey("h") ? "campaign_pack_suitcase_id" : "h";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.campaign_pack_suitcase_id = Cast<string>(model.campaign_pack_suitcase_id, value);
            }
            else {
                var val = model.campaign_pack_suitcase_id;
                result += DeserializeMember(data, memberName, ref val);
                model.campaign_pack_suitcase_id = val;
            }

            // daily_mission_period under "i". A typed entry whose "$type" cannot be resolved still
            // reaches DeserializeMember, now with a null type from Type.GetType.
            memberName = !data.ContainsKey("i") ? "daily_mission_period" : "i";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.daily_mission_period = Cast<string>(model.daily_mission_period, value);
            }
            else {
                var val = model.daily_mission_period;
                result += DeserializeMember(data, memberName, ref val);
                model.daily_mission_period = val;
            }

            // fortune_wheel_period uses "j", and fortune_wheel_max_count below uses "k". The two
            // must stay distinct for each to get its own value.
            memberName = !data.ContainsKey("j") ? "fortune_wheel_period" : "j";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.fortune_wheel_period = Cast<string>(model.fortune_wheel_period, value);
            }
            else {
                var val = model.fortune_wheel_period;
                result += DeserializeMember(data, memberName, ref val);
                model.fortune_wheel_period = val;
            }

            // fortune_wheel_max_count from "k". Like every block, it writes the member back even
            // when reading failed, so the member then holds whatever the failed read left behind.
            memberName = !data.ContainsKey("k") ? "fortune_wheel_max_count" : "k";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.fortune_wheel_max_count = Cast<string>(model.fortune_wheel_max_count, value);
            }
            else {
                var val = model.fortune_wheel_max_count;
                result += DeserializeMember(data, memberName, ref val);
                model.fortune_wheel_max_count = val;
            }

            // environment_time_factor is keyed "l", the lowercase letter, which the lookup keeps
            // distinct from any other single-character key.
            memberName = !data.ContainsKey("l") ? "environment_time_factor" : "l";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.environment_time_factor = Cast<string>(model.environment_time_factor, value);
            }
            else {
                var val = model.environment_time_factor;
                result += DeserializeMember(data, memberName, ref val);
                model.environment_time_factor = val;
            }

            // upgrade_category_probability_expr under "m", with the same two branches:
            // "$type"-tagged dictionary or plain value.
            memberName = !data.ContainsKey("m") ? "upgrade_category_probability_expr" : "m";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.upgrade_category_probability_expr = Cast<string>(model.upgrade_category_probability_expr, value);
            }
            else {
                var val = model.upgrade_category_probability_expr;
                result += DeserializeMember(data, memberName, ref val);
                model.upgrade_category_probability_expr = val;
            }

            // visual_upgrade_probability_expr is read from "n"; its long-name fallback is the
            // exact member name, including underscores.
            memberName = !data.ContainsKey("n") ? "visual_upgrade_probability_expr" : "n";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.visual_upgrade_probability_expr = Cast<string>(model.visual_upgrade_probability_expr, value);
            }
            else {
                var val = model.visual_upgrade_probability_expr;
                result += DeserializeMember(data, memberName, ref val);
                model.visual_upgrade_probability_expr = val;
            }

            // long_inactivity_time_expr from "o". An entry present under both names resolves to
            // "o".
            memberName = !data.ContainsKey("o") ? "long_inactivity_time_expr" : "o";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.long_inactivity_time_expr = Cast<string>(model.long_inactivity_time_expr, value);
            }
            else {
                var val = model.long_inactivity_time_expr;
                result += DeserializeMember(data, memberName, ref val);
                model.long_inactivity_time_expr = val;
            }

            // parking_delay under "p". A payload with only "parking_delay" still loads here,
            // because "p" is missing and the fallback is taken.
            memberName = !data.ContainsKey("p") ? "parking_delay" : "p";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.parking_delay = Cast<string>(model.parking_delay, value);
            }
            else {
                var val = model.parking_delay;
                result += DeserializeMember(data, memberName, ref val);
                model.parking_delay = val;
            }

            // all_card_probabilities, resource_card_probabilities and upgrade_list_probabilities
            // take "q", "r" and "s" in turn, matching DoSerialize.
            memberName = !data.ContainsKey("q") ? "all_card_probabilities" : "q";
            // For an entry under "q", the typed path needs the entry itself to be a dictionary; an
            // array or a plain value skips the "$type" check and goes to the ref branch.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.all_card_probabilities = Cast<string>(model.all_card_probabilities, value);
            }
            else {
                var val = model.all_card_probabilities;
                result += DeserializeMember(data, memberName, ref val);
                model.all_card_probabilities = val;
            }

            memberName = !data.ContainsKey("r") ? "resource_card_probabilities" : "r";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.resource_card_probabilities = Cast<string>(model.resource_card_probabilities, value);
            }
            else {
                var val = model.resource_card_probabilities;
                result += DeserializeMember(data, memberName, ref val);
                model.resource_card_probabilities = val;
            }

            memberName = !data.ContainsKey("s") ? "upgrade_list_probabilities" : "s";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.upgrade_list_probabilities = Cast<string>(model.upgrade_list_probabilities, value);
            }
            else {
                var val = model.upgrade_list_probabilities;
                result += DeserializeMember(data, memberName, ref val);
                model.upgrade_list_probabilities = val;
            }

            // rate_me_expr is read from "t", the last key before the out-of-order "v"/"u" pair.
            memberName = !data.ContainsKey("t") ? "rate_me_expr" : "t";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.rate_me_expr = Cast<string>(model.rate_me_expr, value);
            }
            else {
                var val = model.rate_me_expr;
                result += DeserializeMember(data, memberName, ref val);
                model.rate_me_expr = val;
            }

            // interstitial_ad_expr is read from "v", not "u", mirroring DoSerialize. Reordering
            // this block does not change the pairing, but changing the letter in one method would.
            memberName = !data.ContainsKey("v") ? "interstitial_ad_expr" : "v";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.interstitial_ad_expr = Cast<string>(model.interstitial_ad_expr, value);
            }
            else {
                var val = model.interstitial_ad_expr;
                result += DeserializeMember(data, memberName, ref val);
                model.interstitial_ad_expr = val;
            }

            // mission_time_to_gems_expr takes "u", the letter skipped above, so both "u" and "v"
            // stay in use with one member each.
            memberName = !data.ContainsKey("u") ? "mission_time_to_gems_expr" : "u";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.mission_time_to_gems_expr = Cast<string>(model.mission_time_to_gems_expr, value);
            }
            else {
                var val = model.mission_time_to_gems_expr;
                result += DeserializeMember(data, memberName, ref val);
                model.mission_time_to_gems_expr = val;
            }

            // gem_to_coin_conversion under "w" resumes the alphabetical sequence after the swapped
            // pair.
            memberName = !data.ContainsKey("w") ? "gem_to_coin_conversion" : "w";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.gem_to_coin_conversion = Cast<string>(model.gem_to_coin_conversion, value);
            }
            else {
                var val = model.gem_to_coin_conversion;
                result += DeserializeMember(data, memberName, ref val);
                model.gem_to_coin_conversion = val;
            }

            // watch_ad_after_wheel_reward is read from "x", or from its full name when "x" is
            // missing.
            memberName = !data.ContainsKey("x") ? "watch_ad_after_wheel_reward" : "x";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.watch_ad_after_wheel_reward = Cast<string>(model.watch_ad_after_wheel_reward, value);
            }
            else {
                var val = model.watch_ad_after_wheel_reward;
                result += DeserializeMember(data, memberName, ref val);
                model.watch_ad_after_wheel_reward = val;
            }

            // inactive_reward from "y"; the long-name fallback also covers data that was never
            // compacted to short keys.
            memberName = !data.ContainsKey("y") ? "inactive_reward" : "y";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.inactive_reward = Cast<string>(model.inactive_reward, value);
            }
            else {
                var val = model.inactive_reward;
                result += DeserializeMember(data, memberName, ref val);
                model.inactive_reward = val;
            }

            // coin_reward is "z", the last lowercase key; the remaining members use uppercase
            // letters.
            memberName = !data.ContainsKey("z") ? "coin_reward" : "z";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.coin_reward = Cast<string>(model.coin_reward, value);
            }
            else {
                var val = model.coin_reward;
                result += DeserializeMember(data, memberName, ref val);
                model.coin_reward = val;
            }

            // parking_reward under "A". If "A" is missing, the full name "parking_reward" is tried
            // instead.
            memberName = !data.ContainsKey("A") ? "parking_reward" : "A";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.parking_reward = Cast<string>(model.parking_reward, value);
            }
            else {
                var val = model.parking_reward;
                result += DeserializeMember(data, memberName, ref val);
                model.parking_reward = val;
            }

            // green_light_reward under "B", with the same fallback and "$type" handling as every
            // other block.
            memberName = !data.ContainsKey("B") ? "green_light_reward" : "B";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.green_light_reward = Cast<string>(model.green_light_reward, value);
            }
            else {
                var val = model.green_light_reward;
                result += DeserializeMember(data, memberName, ref val);
                model.green_light_reward = val;
            }

            // new_player_reward under "C" is the last member read. Nothing after this block reads
            // data, so any entry not named in this method is left unread.
            memberName = !data.ContainsKey("C") ? "new_player_reward" : "C";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                // Here, as in every block, "$type" is read only after the checks above have
                // confirmed the entry is a dictionary that contains it.
                var sub_type = data[memberName].AsDictionary["$type"].AsString;
                var type = Type.GetType(sub_type);
                object value = null;
                result += DeserializeMember(data, memberName, type, out value);
                model.new_player_reward = Cast<string>(model.new_player_reward, value);
            }
            else {
                var val = model.new_player_reward;
                result += DeserializeMember(data, memberName, ref val);
                model.new_player_reward = val;
            }
            // The model was updated in place through ref. A failing result can therefore come with
            // a partly filled model: members read before and after the failing one are set.
            return result;
        }
        
        /// <summary>
        /// Ignores data and storageType and returns the default value of GlobalVariables. No member
        /// is set here; all reading of values happens in DoDeserialize.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return default(ParkingMania2.Economy.Config.GlobalVariables);
        }
    }
}
