/*
 * Converts PlayerDataInfo to and from a FullSerializer dictionary, storing four members under the
 * short keys "0" to "3". Serialization writes each member directly. Deserialization reads Id first
 * and then the three rate-dialog fields, filling an instance that CreateInstance supplies. For
 * each field it accepts either the short key or the member's own name as the key. A field whose
 * value carries a "$type" entry is read through a runtime-resolved type instead of its declared
 * type.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using ParkingMania2.Economy.Existing;

namespace FullSerializer.Speedup {
    /// <summary>
    /// Direct converter for PlayerDataInfo; the base class routes serialization through DoSerialize
    /// and DoDeserialize.
    /// </summary>
    public class ParkingMania2_Economy_Existing_PlayerDataInfo_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.PlayerDataInfo> {
        public ParkingMania2_Economy_Existing_PlayerDataInfo_DirectConverter() {
            // Registers the model type with fsAotCompilationManager each time a converter instance
            // is constructed.
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.PlayerDataInfo));
        }

        /// <summary>
        /// Writes Id under "3", after the three underscore fields under "0", "1" and "2". Each
        /// member's outcome is added into one result, and nothing returns early, so a failed member
        /// does not stop the rest from being written.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.PlayerDataInfo model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            result += this.SerializeMember(serialized, "0", model._isIgnoreRateGameDialog);
            result += this.SerializeMember(serialized, "1", model._lastRateGameDialogShowedTime);
            result += this.SerializeMember(serialized, "2", model._lastRateGameDialogShowedVersionHash);
            result += this.SerializeMember(serialized, "3", model.Id);
            return result;
        }

        /// <summary>
        /// Starts from whatever values the incoming model already holds and overwrites them member
        /// by member, merging every outcome into the returned result.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.PlayerDataInfo model) {
            var result = fsResult.Success;

            string k3;
            // Id has no "$type" branch, unlike the other three members, and is always read as a
            // string through the typed overload.
            k3 = data.ContainsKey("3") ? "3" : "Id";
            string k3Value = model.Id;
            result += this.DeserializeMember(data, k3, ref k3Value);
            model.Id = k3Value;

            
            string a4; 
            // Prefers the short key; if "0" is absent, the member name is tried instead. For
            // example, data holding only "_isIgnoreRateGameDialog": true still fills the field.
            a4 = data.ContainsKey("0") ? "0" : "_isIgnoreRateGameDialog";
            // The runtime-typed path is taken only when the stored value is a dictionary
            // containing "$type"; plain values fall to the else branch.
            if (data.ContainsKey(a4) && data[a4].IsDictionary && data[a4].AsDictionary.ContainsKey("$type")) {
                var type = data[a4].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_a4;
                result += DeserializeMember(data, a4, modelType, out result_a4);
                model._isIgnoreRateGameDialog = Cast<System.Boolean>(model._isIgnoreRateGameDialog, result_a4);
            }
            else {
                // The temporary starts from the model's current value, and whatever
                // DeserializeMember leaves in it is written back.
                System.Boolean tmp_a4 = model._isIgnoreRateGameDialog;
                result += this.DeserializeMember(data, a4, ref tmp_a4);
                model._isIgnoreRateGameDialog = tmp_a4;
            }

            string a5; 
            a5 = data.ContainsKey("1") ? "1" : "_lastRateGameDialogShowedTime";
            if (data.ContainsKey(a5) && data[a5].IsDictionary && data[a5].AsDictionary.ContainsKey("$type")) {
                var type = data[a5].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_a5;
                result += DeserializeMember(data, a5, modelType, out result_a5);
                model._lastRateGameDialogShowedTime = Cast<System.DateTime>(model._lastRateGameDialogShowedTime, result_a5);
            }
            else {
                System.DateTime tmp_a5 = model._lastRateGameDialogShowedTime;
                result += this.DeserializeMember(data, a5, ref tmp_a5);
                model._lastRateGameDialogShowedTime = tmp_a5;
            }

            string a6; 
            a6 = data.ContainsKey("2") ? "2" : "_lastRateGameDialogShowedVersionHash";
            if (data.ContainsKey(a6) && data[a6].IsDictionary && data[a6].AsDictionary.ContainsKey("$type")) {
                var type = data[a6].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_a6;
                result += DeserializeMember(data, a6, modelType, out result_a6);
                model._lastRateGameDialogShowedVersionHash = Cast<System.Int32>(model._lastRateGameDialogShowedVersionHash, result_a6);
            }
            else {
                System.Int32 tmp_a6 = model._lastRateGameDialogShowedVersionHash;
                result += this.DeserializeMember(data, a6, ref tmp_a6);
                model._lastRateGameDialogShowedVersionHash = tmp_a6;
            }
            return result;
        }

        /// <summary>
        /// Ignores both arguments and returns a fresh default PlayerDataInfo, which DoDeserialize
        /// then fills by reference.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Existing.PlayerDataInfo();
        }
    }
}
