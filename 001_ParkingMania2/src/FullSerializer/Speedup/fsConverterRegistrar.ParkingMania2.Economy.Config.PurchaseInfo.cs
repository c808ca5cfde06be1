/*
 * Converts PurchaseInfo objects to and from FullSerializer dictionaries, handling its nine members
 * one at a time in a fixed order. On the way out, DoSerialize writes each member under a
 * single-digit key from "0" to "8". On the way in, DoDeserialize looks for that digit first and
 * falls back to the member's own name, so dictionaries keyed either way load. Members whose stored
 * entry carries a "$type" field take a separate path that deserializes through the named type.
 * CreateInstance provides the blank object that the ref parameter of DoDeserialize receives.
 * Results from all members are summed into one fsResult rather than returned early.
 */
using System;
using System.Collections.Generic;
using FullSerializer;

namespace FullSerializer.Speedup {
    public class ParkingMania2_Economy_Config_PurchaseInfo_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Config.PurchaseInfo> {
        /// <summary>
        /// Registration with fsAotCompilationManager runs on every new instance of this converter,
        /// not once per type.
        /// </summary>
        public ParkingMania2_Economy_Config_PurchaseInfo_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Config.PurchaseInfo));
        }

        /// <summary>
        /// Each SerializeMember call adds one entry to the caller's dictionary and its result to
        /// the total. For example, purchase_id becomes entry "0" and repair_card_type becomes entry
        /// "8". If one call fails, the remaining members are still written.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Config.PurchaseInfo model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            result += SerializeMember(serialized, "0", model.purchase_id);
            result += SerializeMember(serialized, "1", model.purchase_type);
            result += SerializeMember(serialized, "2", model.spending_expr);
            result += SerializeMember(serialized, "3", model.incoming_expr);
            result += SerializeMember(serialized, "4", model.min_distinct_count_expr);
            result += SerializeMember(serialized, "5", model.max_distinct_count_expr);
            result += SerializeMember(serialized, "6", model.money_expr);
            result += SerializeMember(serialized, "7", model.repair_count_expr);
            result += SerializeMember(serialized, "8", model.repair_card_type);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Config.PurchaseInfo model) {
            var result = fsResult.Success;

            string memberName;
            // Lookup order matters. If a dictionary has both "0" and "purchase_id", only "0" is
            // read and the other entry is ignored.
            memberName = data.ContainsKey("0") ? "0" : "purchase_id";
            // This branch is taken only when the entry exists, is itself a dictionary, and holds
            // "$type". Scalar entries and dictionaries without that field go to the else branch.
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                // Type.GetType yields null for a name that matches no loaded type. The null is
                // passed on to DeserializeMember unchanged.
                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.purchase_id = Cast<System.String>(model.purchase_id, resolvedValue);
            }
            else {
                // The model's current value is the starting point. It is copied into a local
                // because a ref argument cannot be a member access on the model here, and the
                // local is assigned back afterwards.
                var value = model.purchase_id;
                result += DeserializeMember(data, memberName, ref value);
                model.purchase_id = value;
            }
            memberName = data.ContainsKey("1") ? "1" : "purchase_type";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.purchase_type = Cast<System.String>(model.purchase_type, resolvedValue);
            }
            else {
                var value = model.purchase_type;
                result += DeserializeMember(data, memberName, ref value);
                model.purchase_type = value;
            }
            // spending_expr and incoming_expr sit at keys "2" and "3". Swapping their lines in
            // DoSerialize without swapping them here would exchange the two values on reload.
            memberName = data.ContainsKey("2") ? "2" : "spending_expr";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.spending_expr = Cast<System.String>(model.spending_expr, resolvedValue);
            }
            else {
                var value = model.spending_expr;
                result += DeserializeMember(data, memberName, ref value);
                model.spending_expr = value;
            }
            memberName = data.ContainsKey("3") ? "3" : "incoming_expr";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.incoming_expr = Cast<System.String>(model.incoming_expr, resolvedValue);
            }
            else {
                var value = model.incoming_expr;
                result += DeserializeMember(data, memberName, ref value);
                model.incoming_expr = value;
            }
            // The min and max distinct-count members use adjacent keys "4" and "5". This code
            // reads each independently and does not compare them.
            memberName = data.ContainsKey("4") ? "4" : "min_distinct_count_expr";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.min_distinct_count_expr = Cast<System.String>(model.min_distinct_count_expr, resolvedValue);
            }
            else {
                var value = model.min_distinct_count_expr;
                result += DeserializeMember(data, memberName, ref value);
                model.min_distinct_count_expr = value;
            }
            memberName = data.ContainsKey("5") ? "5" : "max_distinct_count_expr";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.max_distinct_count_expr = Cast<System.String>(model.max_distinct_count_expr, resolvedValue);
            }
            else {
                var value = model.max_distinct_count_expr;
                result += DeserializeMember(data, memberName, ref value);
                model.max_distinct_count_expr = value;
            }
            // money_expr is read from "6" or "money_expr" with the same typed-or-plain choice as
            // every other member.
            memberName = data.ContainsKey("6") ? "6" : "money_expr";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.money_expr = Cast<System.String>(model.money_expr, resolvedValue);
            }
            else {
                var value = model.money_expr;
                result += DeserializeMember(data, memberName, ref value);
                model.money_expr = value;
            }
            memberName = data.ContainsKey("7") ? "7" : "repair_count_expr";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.repair_count_expr = Cast<System.String>(model.repair_count_expr, resolvedValue);
            }
            else {
                var value = model.repair_count_expr;
                result += DeserializeMember(data, memberName, ref value);
                model.repair_count_expr = value;
            }
            // repair_card_type is the last member, at "8". A member added later would need the
            // next free key in both DoSerialize and here.
            memberName = data.ContainsKey("8") ? "8" : "repair_card_type";
            if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
                var type = data[memberName].AsDictionary["$type"].AsString;

                var resolvedType = Type.GetType(type);
                object resolvedValue = null;
                result += DeserializeMember(data, memberName, resolvedType, out resolvedValue);

                model.repair_card_type = Cast<System.String>(model.repair_card_type, resolvedValue);
            }
            else {
                var value = model.repair_card_type;
                result += DeserializeMember(data, memberName, ref value);
                model.repair_card_type = value;
            }

            // The summed result is returned whether or not individual members failed, so the model
            // may be partly filled when the result reports a failure.
            return result;
        }

        /// <summary>
        /// The returned object is the one later passed by ref to DoDeserialize. The data and
        /// storageType arguments play no part in choosing it.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Config.PurchaseInfo();
        }
    }
}
