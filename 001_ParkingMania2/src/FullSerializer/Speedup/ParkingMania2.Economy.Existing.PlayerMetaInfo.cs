/*
 * Converts PlayerMetaInfo to and from a FullSerializer dictionary, mapping sixteen members to the
 * single-character keys "0" to "9" and "a" to "f". DoSerialize writes the members in a fixed
 * order. DoDeserialize reads them back in that same order and writes each result onto the model
 * passed by reference, which CreateInstance supplies as a default instance. On reading, each
 * member first looks for its short key and otherwise for its member name, so both key styles are
 * accepted. Values stored as a dictionary with a "$type" entry are read through a type resolved at
 * runtime and then passed to Cast with the member's current value. All other values are read with
 * the member's declared type.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using ParkingMania2.Economy.Existing;

namespace FullSerializer.Speedup {
    /// <summary>
    /// Direct converter for PlayerMetaInfo, covering device details, save timing, identity,
    /// currency balances, spending totals and play time.
    /// </summary>
    public class ParkingMania2_Economy_Existing_PlayerMetaInfo_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.PlayerMetaInfo> {
        public ParkingMania2_Economy_Existing_PlayerMetaInfo_DirectConverter() {
            // Adds PlayerMetaInfo to fsAotCompilationManager when the converter is constructed.
            fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Existing.PlayerMetaInfo));
        }

        /// <summary>
        /// The key order in the output is not alphabetical: after "5", the keys "b" and "c" are
        /// written, then "6" and "7", then "d" and "f", then "8", "9", "e" and "a". Each key is
        /// tied to one member, so changing a key breaks reading of data written with the old one.
        /// </summary>
        protected override fsResult DoSerialize(ParkingMania2.Economy.Existing.PlayerMetaInfo model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            result += this.SerializeMember(serialized, "0", model.SaveVersion);
            result += this.SerializeMember(serialized, "1", model.DeviceId);
            result += this.SerializeMember(serialized, "2", model.DeviceName);
            result += this.SerializeMember(serialized, "3", model.DeviceModel);
            result += this.SerializeMember(serialized, "4", model.DeviceType);
            result += this.SerializeMember(serialized, "5", model.SaveTime);
            // PlayerUniqueId goes under "b" and SocialLocalUserName under "c", between SaveTime
            // and Money.
            result += this.SerializeMember(serialized, "b", model.PlayerUniqueId);
            result += this.SerializeMember(serialized, "c", model.SocialLocalUserName);
            result += this.SerializeMember(serialized, "6", model.Money);
            result += this.SerializeMember(serialized, "7", model.Crystal);
            // Cards uses "d" and SessionNumber uses "f"; the key "e" appears later, for
            // RealMoneySpent.
            result += this.SerializeMember(serialized, "d", model.Cards);
            result += this.SerializeMember(serialized, "f", model.SessionNumber);
            result += this.SerializeMember(serialized, "8", model.TotalMoneySpent);
            result += this.SerializeMember(serialized, "9", model.TotalCrystalsSpent);
            result += this.SerializeMember(serialized, "e", model.RealMoneySpent);
            result += this.SerializeMember(serialized, "a", model.TotalGameTime);
            return result;
        }

        /// <summary>
        /// Every member block follows the same three steps: pick a key, choose the typed or the
        /// runtime-typed path, then assign the result onto the model. All block outcomes are added
        /// into one fsResult.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ParkingMania2.Economy.Existing.PlayerMetaInfo model) {
            var result = fsResult.Success;

            
            string k0; 
            // Key fallback example: if the data contains "0", k0 is "0". If it contains only
            // "SaveVersion", k0 is "SaveVersion". If it contains neither, k0 is "SaveVersion" and
            // the else branch runs with a key that is absent.
            k0 = data.ContainsKey("0") ? "0" : "SaveVersion";
            // The ContainsKey check in this condition guards the indexer, because k0 may name a
            // key that is not present.
            if (data.ContainsKey(k0) && data[k0].IsDictionary && data[k0].AsDictionary.ContainsKey("$type")) {
                var type = data[k0].AsDictionary["$type"].AsString;
                // Type.GetType takes the string stored under "$type" and returns null when no
                // matching type can be loaded.
                var modelType = Type.GetType(type);
                object result_k0;
                result += DeserializeMember(data, k0, modelType, out result_k0);
                // The object read through the runtime type is handed to Cast together with the
                // current SaveVersion, and the returned Int32 becomes the field's new value.
                model.SaveVersion = Cast<System.Int32>(model.SaveVersion, result_k0);
            }
            else {
                // The typed path copies the current value into a local, deserializes into it by
                // reference, and assigns it back. This lets a member that may be a property be
                // updated through a ref argument.
                System.Int32 tmp_k0 = model.SaveVersion;
                result += this.DeserializeMember(data, k0, ref tmp_k0);
                model.SaveVersion = tmp_k0;
            }

            string k1; 
            // DeviceId, DeviceName, DeviceModel and DeviceType are all read as System.String, in
            // that order.
            k1 = data.ContainsKey("1") ? "1" : "DeviceId";
            if (data.ContainsKey(k1) && data[k1].IsDictionary && data[k1].AsDictionary.ContainsKey("$type")) {
                var type = data[k1].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k1;
                result += DeserializeMember(data, k1, modelType, out result_k1);
                model.DeviceId = Cast<System.String>(model.DeviceId, result_k1);
            }
            else {
                System.String tmp_k1 = model.DeviceId;
                result += this.DeserializeMember(data, k1, ref tmp_k1);
                model.DeviceId = tmp_k1;
            }

            string k2; 
            k2 = data.ContainsKey("2") ? "2" : "DeviceName";
            if (data.ContainsKey(k2) && data[k2].IsDictionary && data[k2].AsDictionary.ContainsKey("$type")) {
                var type = data[k2].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k2;
                result += DeserializeMember(data, k2, modelType, out result_k2);
                model.DeviceName = Cast<System.String>(model.DeviceName, result_k2);
            }
            else {
                System.String tmp_k2 = model.DeviceName;
                result += this.DeserializeMember(data, k2, ref tmp_k2);
                model.DeviceName = tmp_k2;
            }

            string k3; 
            k3 = data.ContainsKey("3") ? "3" : "DeviceModel";
            if (data.ContainsKey(k3) && data[k3].IsDictionary && data[k3].AsDictionary.ContainsKey("$type")) {
                var type = data[k3].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k3;
                result += DeserializeMember(data, k3, modelType, out result_k3);
                model.DeviceModel = Cast<System.String>(model.DeviceModel, result_k3);
            }
            else {
                System.String tmp_k3 = model.DeviceModel;
                result += this.DeserializeMember(data, k3, ref tmp_k3);
                model.DeviceModel = tmp_k3;
            }

            string k4; 
            k4 = data.ContainsKey("4") ? "4" : "DeviceType";
            if (data.ContainsKey(k4) && data[k4].IsDictionary && data[k4].AsDictionary.ContainsKey("$type")) {
                var type = data[k4].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k4;
                result += DeserializeMember(data, k4, modelType, out result_k4);
                model.DeviceType = Cast<System.String>(model.DeviceType, result_k4);
            }
            else {
                System.String tmp_k4 = model.DeviceType;
                result += this.DeserializeMember(data, k4, ref tmp_k4);
                model.DeviceType = tmp_k4;
            }

            string k5; 
            // SaveTime is read as System.DateTime under "5" or "SaveTime".
            k5 = data.ContainsKey("5") ? "5" : "SaveTime";
            if (data.ContainsKey(k5) && data[k5].IsDictionary && data[k5].AsDictionary.ContainsKey("$type")) {
                var type = data[k5].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k5;
                result += DeserializeMember(data, k5, modelType, out result_k5);
                model.SaveTime = Cast<System.DateTime>(model.SaveTime, result_k5);
            }
            else {
                System.DateTime tmp_k5 = model.SaveTime;
                result += this.DeserializeMember(data, k5, ref tmp_k5);
                model.SaveTime = tmp_k5;
            }

            string kb; 
            // The letter keys follow the same fallback: "b" is preferred, then "PlayerUniqueId".
            kb = data.ContainsKey("b") ? "b" : "PlayerUniqueId";
            if (data.ContainsKey(kb) && data[kb].IsDictionary && data[kb].AsDictionary.ContainsKey("$type")) {
                var type = data[kb].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_kb;
                result += DeserializeMember(data, kb, modelType, out result_kb);
                model.PlayerUniqueId = Cast<System.String>(model.PlayerUniqueId, result_kb);
            }
            else {
                System.String tmp_kb = model.PlayerUniqueId;
                result += this.DeserializeMember(data, kb, ref tmp_kb);
                model.PlayerUniqueId = tmp_kb;
            }

            string kc; 
            kc = data.ContainsKey("c") ? "c" : "SocialLocalUserName";
            if (data.ContainsKey(kc) && data[kc].IsDictionary && data[kc].AsDictionary.ContainsKey("$type")) {
                var type = data[kc].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_kc;
                result += DeserializeMember(data, kc, modelType, out result_kc);
                model.SocialLocalUserName = Cast<System.String>(model.SocialLocalUserName, result_kc);
            }
            else {
                System.String tmp_kc = model.SocialLocalUserName;
                result += this.DeserializeMember(data, kc, ref tmp_kc);
                model.SocialLocalUserName = tmp_kc;
            }

            string k6; 
            // Money, Crystal, Cards, SessionNumber, TotalMoneySpent and TotalCrystalsSpent are all
            // read as System.Int64.
            k6 = data.ContainsKey("6") ? "6" : "Money";
            if (data.ContainsKey(k6) && data[k6].IsDictionary && data[k6].AsDictionary.ContainsKey("$type")) {
                var type = data[k6].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k6;
                result += DeserializeMember(data, k6, modelType, out result_k6);
                model.Money = Cast<System.Int64>(model.Money, result_k6);
            }
            else {
                System.Int64 tmp_k6 = model.Money;
                result += this.DeserializeMember(data, k6, ref tmp_k6);
                model.Money = tmp_k6;
            }

            string k7; 
            k7 = data.ContainsKey("7") ? "7" : "Crystal";
            if (data.ContainsKey(k7) && data[k7].IsDictionary && data[k7].AsDictionary.ContainsKey("$type")) {
                var type = data[k7].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k7;
                result += DeserializeMember(data, k7, modelType, out result_k7);
                model.Crystal = Cast<System.Int64>(model.Crystal, result_k7);
            }
            else {
                System.Int64 tmp_k7 = model.Crystal;
                result += this.DeserializeMember(data, k7, ref tmp_k7);
                model.Crystal = tmp_k7;
            }

            string kd; 
            kd = data.ContainsKey("d") ? "d" : "Cards";
            if (data.ContainsKey(kd) && data[kd].IsDictionary && data[kd].AsDictionary.ContainsKey("$type")) {
                var type = data[kd].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_kd;
                result += DeserializeMember(data, kd, modelType, out result_kd);
                model.Cards = Cast<System.Int64>(model.Cards, result_kd);
            }
            else {
                System.Int64 tmp_kd = model.Cards;
                result += this.DeserializeMember(data, kd, ref tmp_kd);
                model.Cards = tmp_kd;
            }

            string kf; 
            kf = data.ContainsKey("f") ? "f" : "SessionNumber";
            if (data.ContainsKey(kf) && data[kf].IsDictionary && data[kf].AsDictionary.ContainsKey("$type")) {
                var type = data[kf].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_kf;
                result += DeserializeMember(data, kf, modelType, out result_kf);
                model.SessionNumber = Cast<System.Int64>(model.SessionNumber, result_kf);
            }
            else {
                System.Int64 tmp_kf = model.SessionNumber;
                result += this.DeserializeMember(data, kf, ref tmp_kf);
                model.SessionNumber = tmp_kf;
            }

            string k8; 
            k8 = data.ContainsKey("8") ? "8" : "TotalMoneySpent";
            if (data.ContainsKey(k8) && data[k8].IsDictionary && data[k8].AsDictionary.ContainsKey("$type")) {
                var type = data[k8].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k8;
                result += DeserializeMember(data, k8, modelType, out result_k8);
                model.TotalMoneySpent = Cast<System.Int64>(model.TotalMoneySpent, result_k8);
            }
            else {
                System.Int64 tmp_k8 = model.TotalMoneySpent;
                result += this.DeserializeMember(data, k8, ref tmp_k8);
                model.TotalMoneySpent = tmp_k8;
            }

            string k9; 
            k9 = data.ContainsKey("9") ? "9" : "TotalCrystalsSpent";
            if (data.ContainsKey(k9) && data[k9].IsDictionary && data[k9].AsDictionary.ContainsKey("$type")) {
                var type = data[k9].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_k9;
                result += DeserializeMember(data, k9, modelType, out result_k9);
                model.TotalCrystalsSpent = Cast<System.Int64>(model.TotalCrystalsSpent, result_k9);
            }
            else {
                System.Int64 tmp_k9 = model.TotalCrystalsSpent;
                result += this.DeserializeMember(data, k9, ref tmp_k9);
                model.TotalCrystalsSpent = tmp_k9;
            }

            string ke; 
            // RealMoneySpent is the only System.Decimal member, and it uses key "e".
            ke = data.ContainsKey("e") ? "e" : "RealMoneySpent";
            if (data.ContainsKey(ke) && data[ke].IsDictionary && data[ke].AsDictionary.ContainsKey("$type")) {
                var type = data[ke].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_ke;
                result += DeserializeMember(data, ke, modelType, out result_ke);
                model.RealMoneySpent = Cast<System.Decimal>(model.RealMoneySpent, result_ke);
            }
            else {
                System.Decimal tmp_ke = model.RealMoneySpent;
                result += this.DeserializeMember(data, ke, ref tmp_ke);
                model.RealMoneySpent = tmp_ke;
            }

            string ka; 
            // TotalGameTime is the only System.Double member, and it is the last one read,
            // matching its last place in DoSerialize.
            ka = data.ContainsKey("a") ? "a" : "TotalGameTime";
            if (data.ContainsKey(ka) && data[ka].IsDictionary && data[ka].AsDictionary.ContainsKey("$type")) {
                var type = data[ka].AsDictionary["$type"].AsString;
                var modelType = Type.GetType(type);
                object result_ka;
                result += DeserializeMember(data, ka, modelType, out result_ka);
                model.TotalGameTime = Cast<System.Double>(model.TotalGameTime, result_ka);
            }
            else {
                System.Double tmp_ka = model.TotalGameTime;
                result += this.DeserializeMember(data, ka, ref tmp_ka);
                model.TotalGameTime = tmp_ka;
            }
            // Returns the combined result after all sixteen members have been attempted.
            return result;
        }

        /// <summary>
        /// Ignores the data and the requested storage type, and returns a new PlayerMetaInfo built
        /// with its parameterless constructor.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new ParkingMania2.Economy.Existing.PlayerMetaInfo();
        }
    }
}
