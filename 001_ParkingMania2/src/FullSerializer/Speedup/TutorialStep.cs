/*
 * Holds five FullSerializer direct converters, one for each of the tutorial models RepairTutorial,
 * Tutorial, TutorialStub, UpgradeVehicleTutorial and VehicleBrokenTutorial. Each converter writes
 * IsCompleted under "0" and TutorialType under "1". UpgradeVehicleTutorial also writes
 * IsSuitcaseAlreadyGifted under "2". Reading prefers these short keys and falls back to the member
 * names. A value stored as a dictionary with "$type" is read through the type named there and
 * passed to Cast. Otherwise the value is read into a local of the declared type and assigned back.
 * Each class registers its model type for AOT compilation in its constructor, and creates a
 * default instance for DoDeserialize to fill.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using ParkingMania2.Economy.Existing;

namespace FullSerializer.Speedup {
    /// <summary>
    /// Converter for RepairTutorial, with the two shared members IsCompleted and TutorialType.
    /// </summary>
    public class ParkingMania2_Economy_Existing_RepairTutorial_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.RepairTutorial> {
        public ParkingMania2_Economy_Existing_RepairTutorial_DirectConverter() {
            // Registers RepairTutorial with fsAotCompilationManager each time this converter is
            // constructed.
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.RepairTutorial));
        }

        /// <summary>
        /// Writes IsCompleted and then TutorialType. Every SerializeMember outcome is summed into
        /// the returned result.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.RepairTutorial model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            result += this.SerializeMember(serialized, "0", model.IsCompleted);
            result += this.SerializeMember(serialized, "1", model.TutorialType);
            return result;
        }

        /// <summary>
        /// Reads "0" before "1", the same order DoSerialize writes them, and starts from the values
        /// the passed-in model already has.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.RepairTutorial model) {
            var result = fsResult.Success;

            
            string k0; 
            // For example, data {"IsCompleted": true} has no "0", so k0 becomes "IsCompleted" and
            // the flag is still read.
            k0 = data.ContainsKey("0") ? "0" : "IsCompleted";
            // Only a dictionary value holding "$type" takes the runtime-typed path; a plain
            // boolean goes to the else branch.
            if (data.ContainsKey(k0) && data[k0].IsDictionary && data[k0].AsDictionary.ContainsKey("$type")) {
                var type = data[k0].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k0;
                result += DeserializeMember(data, k0, modelType, out result_k0);
                model.IsCompleted = Cast<System.Boolean>(model.IsCompleted, result_k0);
            }
            else {
                // The local starts as the model's current flag, so whatever DeserializeMember
                // leaves in it is what gets stored.
                System.Boolean tmp_k0 = model.IsCompleted;
                result += this.DeserializeMember(data, k0, ref tmp_k0);
                model.IsCompleted = tmp_k0;
            }

            string k1; 
            k1 = data.ContainsKey("1") ? "1" : "TutorialType";
            // TutorialType is read as the enum ParkingMania2.Economy.Existing.TutorialType under
            // "1" or "TutorialType".
            if (data.ContainsKey(k1) && data[k1].IsDictionary && data[k1].AsDictionary.ContainsKey("$type")) {
                var type = data[k1].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k1;
                result += DeserializeMember(data, k1, modelType, out result_k1);
                // The runtime-typed object for the enum passes through Cast with the current
                // TutorialType before assignment.
                model.TutorialType = Cast<ParkingMania2.Economy.Existing.TutorialType>(model.TutorialType, result_k1);
            }
            else {
                ParkingMania2.Economy.Existing.TutorialType tmp_k1 = model.TutorialType;
                result += this.DeserializeMember(data, k1, ref tmp_k1);
                model.TutorialType = tmp_k1;
            }
            // The combined result reports both members, since neither block returns early.
            return result;
        }

        /// <summary>
        /// Returns a new RepairTutorial regardless of the data, for DoDeserialize to populate.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Existing.RepairTutorial();
        }
    }

    /// <summary>
    /// Converter for Tutorial, with the same keys, member order and branches as the RepairTutorial
    /// converter above.
    /// </summary>
    public class ParkingMania2_Economy_Existing_Tutorial_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.Tutorial> {
        public ParkingMania2_Economy_Existing_Tutorial_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.Tutorial));
        }

        /// <summary>
        /// Uses the same key layout as the other tutorial converters: "0" holds IsCompleted and "1"
        /// holds TutorialType.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.Tutorial model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            result += this.SerializeMember(serialized, "0", model.IsCompleted);
            result += this.SerializeMember(serialized, "1", model.TutorialType);
            return result;
        }

        /// <summary>
        /// Reads IsCompleted and then TutorialType, each through the short-key-then-name fallback.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.Tutorial model) {
            var result = fsResult.Success;

            
            string k0; 
            k0 = data.ContainsKey("0") ? "0" : "IsCompleted";
            if (data.ContainsKey(k0) && data[k0].IsDictionary && data[k0].AsDictionary.ContainsKey("$type")) {
                var type = data[k0].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k0;
                result += DeserializeMember(data, k0, modelType, out result_k0);
                model.IsCompleted = Cast<System.Boolean>(model.IsCompleted, result_k0);
            }
            else {
                System.Boolean tmp_k0 = model.IsCompleted;
                result += this.DeserializeMember(data, k0, ref tmp_k0);
                model.IsCompleted = tmp_k0;
            }

            string k1; 
            k1 = data.ContainsKey("1") ? "1" : "TutorialType";
            if (data.ContainsKey(k1) && data[k1].IsDictionary && data[k1].AsDictionary.ContainsKey("$type")) {
                var type = data[k1].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k1;
                result += DeserializeMember(data, k1, modelType, out result_k1);
                model.TutorialType = Cast<ParkingMania2.Economy.Existing.TutorialType>(model.TutorialType, result_k1);
            }
            else {
                ParkingMania2.Economy.Existing.TutorialType tmp_k1 = model.TutorialType;
                result += this.DeserializeMember(data, k1, ref tmp_k1);
                model.TutorialType = tmp_k1;
            }
            return result;
        }

        /// <summary>
        /// Returns a default Tutorial for DoDeserialize to fill.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Existing.Tutorial();
        }
    }

    /// <summary>
    /// Converter for TutorialStub, handling the same two members under the same keys.
    /// </summary>
    public class ParkingMania2_Economy_Existing_TutorialStub_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.TutorialStub> {
        public ParkingMania2_Economy_Existing_TutorialStub_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.TutorialStub));
        }

        protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.TutorialStub model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            // IsCompleted under "0" and TutorialType under "1", as in the sibling converters, so
            // data written by one tutorial converter can be read by another with matching keys.
            result += this.SerializeMember(serialized, "0", model.IsCompleted);
            result += this.SerializeMember(serialized, "1", model.TutorialType);
            return result;
        }

        /// <summary>
        /// Reads the same two members in the same order as the other two-member tutorial
        /// converters.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.TutorialStub model) {
            var result = fsResult.Success;

            
            string k0; 
            k0 = data.ContainsKey("0") ? "0" : "IsCompleted";
            if (data.ContainsKey(k0) && data[k0].IsDictionary && data[k0].AsDictionary.ContainsKey("$type")) {
                var type = data[k0].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k0;
                result += DeserializeMember(data, k0, modelType, out result_k0);
                model.IsCompleted = Cast<System.Boolean>(model.IsCompleted, result_k0);
            }
            else {
                System.Boolean tmp_k0 = model.IsCompleted;
                result += this.DeserializeMember(data, k0, ref tmp_k0);
                model.IsCompleted = tmp_k0;
            }

            string k1; 
            k1 = data.ContainsKey("1") ? "1" : "TutorialType";
            if (data.ContainsKey(k1) && data[k1].IsDictionary && data[k1].AsDictionary.ContainsKey("$type")) {
                var type = data[k1].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k1;
                result += DeserializeMember(data, k1, modelType, out result_k1);
                model.TutorialType = Cast<ParkingMania2.Economy.Existing.TutorialType>(model.TutorialType, result_k1);
            }
            else {
                ParkingMania2.Economy.Existing.TutorialType tmp_k1 = model.TutorialType;
                result += this.DeserializeMember(data, k1, ref tmp_k1);
                model.TutorialType = tmp_k1;
            }
            return result;
        }

        /// <summary>
        /// Creates a default TutorialStub that DoDeserialize then fills by reference.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Existing.TutorialStub();
        }
    }

    /// <summary>
    /// Converter for UpgradeVehicleTutorial, the one tutorial model here with a third member,
    /// IsSuitcaseAlreadyGifted.
    /// </summary>
    public class ParkingMania2_Economy_Existing_UpgradeVehicleTutorial_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.UpgradeVehicleTutorial> {
        public ParkingMania2_Economy_Existing_UpgradeVehicleTutorial_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.UpgradeVehicleTutorial));
        }

        protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.UpgradeVehicleTutorial model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            // IsSuitcaseAlreadyGifted is written first under "2", ahead of "0" and "1". The keys
            // "0" and "1" keep their meaning from the other tutorial converters.
            result += this.SerializeMember(serialized, "2", model.IsSuitcaseAlreadyGifted);
            result += this.SerializeMember(serialized, "0", model.IsCompleted);
            result += this.SerializeMember(serialized, "1", model.TutorialType);
            return result;
        }

        /// <summary>
        /// Reads "2", then "0", then "1", mirroring the write order in DoSerialize.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.UpgradeVehicleTutorial model) {
            var result = fsResult.Success;

            
            string k2; 
            // Falls back to "IsSuitcaseAlreadyGifted" when "2" is absent, so data written with
            // full member names is still accepted.
            k2 = data.ContainsKey("2") ? "2" : "IsSuitcaseAlreadyGifted";
            if (data.ContainsKey(k2) && data[k2].IsDictionary && data[k2].AsDictionary.ContainsKey("$type")) {
                var type = data[k2].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k2;
                result += DeserializeMember(data, k2, modelType, out result_k2);
                model.IsSuitcaseAlreadyGifted = Cast<System.Boolean>(model.IsSuitcaseAlreadyGifted, result_k2);
            }
            else {
                // A boolean local seeded from the model; the value left after DeserializeMember is
                // assigned back.
                System.Boolean tmp_k2 = model.IsSuitcaseAlreadyGifted;
                result += this.DeserializeMember(data, k2, ref tmp_k2);
                model.IsSuitcaseAlreadyGifted = tmp_k2;
            }

            string k0; 
            k0 = data.ContainsKey("0") ? "0" : "IsCompleted";
            if (data.ContainsKey(k0) && data[k0].IsDictionary && data[k0].AsDictionary.ContainsKey("$type")) {
                var type = data[k0].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k0;
                result += DeserializeMember(data, k0, modelType, out result_k0);
                model.IsCompleted = Cast<System.Boolean>(model.IsCompleted, result_k0);
            }
            else {
                System.Boolean tmp_k0 = model.IsCompleted;
                result += this.DeserializeMember(data, k0, ref tmp_k0);
                model.IsCompleted = tmp_k0;
            }

            string k1; 
            k1 = data.ContainsKey("1") ? "1" : "TutorialType";
            if (data.ContainsKey(k1) && data[k1].IsDictionary && data[k1].AsDictionary.ContainsKey("$type")) {
                var type = data[k1].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k1;
                result += DeserializeMember(data, k1, modelType, out result_k1);
                model.TutorialType = Cast<ParkingMania2.Economy.Existing.TutorialType>(model.TutorialType, result_k1);
            }
            else {
                ParkingMania2.Economy.Existing.TutorialType tmp_k1 = model.TutorialType;
                result += this.DeserializeMember(data, k1, ref tmp_k1);
                model.TutorialType = tmp_k1;
            }
            return result;
        }

        /// <summary>
        /// Returns a new UpgradeVehicleTutorial regardless of the incoming data.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Existing.UpgradeVehicleTutorial();
        }
    }

    /// <summary>
    /// Converter for VehicleBrokenTutorial, using the two shared tutorial members and keys.
    /// </summary>
    public class ParkingMania2_Economy_Existing_VehicleBrokenTutorial_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.VehicleBrokenTutorial> {
        public ParkingMania2_Economy_Existing_VehicleBrokenTutorial_DirectConverter() {
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.VehicleBrokenTutorial));
        }

        protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.VehicleBrokenTutorial model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            // Writes IsCompleted under "0" and TutorialType under "1".
            result += this.SerializeMember(serialized, "0", model.IsCompleted);
            result += this.SerializeMember(serialized, "1", model.TutorialType);
            return result;
        }

        /// <summary>
        /// Reads the two members in write order, choosing the typed or the "$type" path for each.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.VehicleBrokenTutorial model) {
            var result = fsResult.Success;

            
            string k0; 
            k0 = data.ContainsKey("0") ? "0" : "IsCompleted";
            if (data.ContainsKey(k0) && data[k0].IsDictionary && data[k0].AsDictionary.ContainsKey("$type")) {
                var type = data[k0].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k0;
                result += DeserializeMember(data, k0, modelType, out result_k0);
                model.IsCompleted = Cast<System.Boolean>(model.IsCompleted, result_k0);
            }
            else {
                System.Boolean tmp_k0 = model.IsCompleted;
                result += this.DeserializeMember(data, k0, ref tmp_k0);
                model.IsCompleted = tmp_k0;
            }

            string k1; 
            k1 = data.ContainsKey("1") ? "1" : "TutorialType";
            if (data.ContainsKey(k1) && data[k1].IsDictionary && data[k1].AsDictionary.ContainsKey("$type")) {
                var type = data[k1].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k1;
                result += DeserializeMember(data, k1, modelType, out result_k1);
                model.TutorialType = Cast<ParkingMania2.Economy.Existing.TutorialType>(model.TutorialType, result_k1);
            }
            else {
                ParkingMania2.Economy.Existing.TutorialType tmp_k1 = model.TutorialType;
                result += this.DeserializeMember(data, k1, ref tmp_k1);
                model.TutorialType = tmp_k1;
            }
            return result;
        }

        /// <summary>
        /// Returns a default VehicleBrokenTutorial; DoDeserialize then sets its members from the
        /// data.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Existing.VehicleBrokenTutorial();
        }
    }
}
