/*
 * Two FullSerializer converters turn the CardGeneratorInfo and CoinInfo economy config types into
 * fsData dictionaries and rebuild them, member by member, with no reflection. Each converter
 * registers its model type with fsAotCompilationManager when it is constructed. Serialization
 * writes each string member under a numeric key ("0", "1", …) in a fixed order. Deserialization
 * reads the numeric key back, or falls back to the member's own name when the numeric key is
 * absent. Each member's fsResult is added to a running result, so a failure in one member doesn't
 * stop the others from being read or written.
 */
namespace FullSerializer.Speedup {
	/// <summary>
	/// Converter for CardGeneratorInfo and its six string members, keyed "0" to "5".
	/// </summary>
	public class ParkingMania2_Economy_Config_CardGeneratorInfo_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Config.CardGeneratorInfo> {
		public ParkingMania2_Economy_Config_CardGeneratorInfo_DirectConverter() {
			// Runs on every construction, so each new converter instance registers the same model
			// type again with the AOT compilation manager.
			fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Config.CardGeneratorInfo));
		}

		/// <summary>
		/// Writes each member under its index key, not its name. The index here must match the
		/// index DoDeserialize looks up first, or saved data would be read into the wrong member.
		/// </summary>
		protected override fsResult DoSerialize(ParkingMania2.Economy.Config.CardGeneratorInfo model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			var result = fsResult.Success;
			// Each SerializeMember result is added to the running result, so later members are
			// still written after an earlier one reports a problem.
			result += this.SerializeMember<System.String>(serialized, "0", model.vehicle_probability_factor);
			result += this.SerializeMember<System.String>(serialized, "1", model.vehicle_probability_random_factor);
			result += this.SerializeMember<System.String>(serialized, "2", model.visual_card_count_factor);
			result += this.SerializeMember<System.String>(serialized, "3", model.vehicle_count_factor);
			result += this.SerializeMember<System.String>(serialized, "4", model.vehicle_card_count_factor);
			result += this.SerializeMember<System.String>(serialized, "5", model.vehicle_zero_card_count_factor);

			return result;
		}

		/// <summary>
		/// Reads the six members in the same order as DoSerialize. For each one, a value that is a
		/// dictionary with a "$type" entry is read as that named type. Any other value is read
		/// straight as a string.
		/// </summary>
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ParkingMania2.Economy.Config.CardGeneratorInfo model) {
			var result = fsResult.Success;

			// Reused for every member. It ends up holding whichever key, numeric or name, the
			// lookup settled on.
			string memberName = null;

			// The numeric key wins. For example, data holding only "vehicle_probability_factor"
			// and no "0" is read from the name key instead.
			memberName = "0";
			if (!data.ContainsKey(memberName)) {
				memberName = "vehicle_probability_factor";
			}
			// The "$type" branch is taken only when the key exists, its value is a dictionary, and
			// that dictionary names a type. Plain strings and missing keys all go to the else
			// branch.
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var cachedInstanceTypeAsData = data[memberName].AsDictionary["$type"].AsString;
				// Type.GetType resolves the type from the stored name string, and the member is
				// then deserialized as that runtime type instead of as String.
				var cachedInstanceType = System.Type.GetType(cachedInstanceTypeAsData);
				object actualValueOfField = null;
				result += DeserializeMember(data, memberName, cachedInstanceType, out actualValueOfField);
				// The object read above is converted back to String through Cast, with the
				// member's current value passed in as well.
				model.vehicle_probability_factor = this.Cast<System.String>(model.vehicle_probability_factor, actualValueOfField);
			} else {
				// The current value goes in through a local, DeserializeMember fills it by ref,
				// and the result is written back. This works the same whether the member is a
				// field or a property.
				System.String tempField_vehicle_probability_factor = model.vehicle_probability_factor;
				result += this.DeserializeMember<System.String>(data, memberName, ref tempField_vehicle_probability_factor);
				model.vehicle_probability_factor = tempField_vehicle_probability_factor;
			}

			// Same fallback as member "0": use "1" if present, otherwise the member's name.
			memberName = "1";
			if (!data.ContainsKey(memberName)) {
				memberName = "vehicle_probability_random_factor";
			}
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var cachedInstanceTypeAsData = data[memberName].AsDictionary["$type"].AsString;
				var cachedInstanceType = System.Type.GetType(cachedInstanceTypeAsData);
				object actualValueOfField = null;
				result += DeserializeMember(data, memberName, cachedInstanceType, out actualValueOfField);
				model.vehicle_probability_random_factor = this.Cast<System.String>(model.vehicle_probability_random_factor, actualValueOfField);
			} else {
				System.String tempField_vehicle_probability_random_factor = model.vehicle_probability_random_factor;
				result += this.DeserializeMember<System.String>(data, memberName, ref tempField_vehicle_probability_random_factor);
				model.vehicle_probability_random_factor = tempField_vehicle_probability_random_factor;
			}

			memberName = "2";
			if (!data.ContainsKey(memberName)) {
				memberName = "visual_card_count_factor";
			}
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var cachedInstanceTypeAsData = data[memberName].AsDictionary["$type"].AsString;
				var cachedInstanceType = System.Type.GetType(cachedInstanceTypeAsData);
				object actualValueOfField = null;
				result += DeserializeMember(data, memberName, cachedInstanceType, out actualValueOfField);
				model.visual_card_count_factor = this.Cast<System.String>(model.visual_card_count_factor, actualValueOfField);
			} else {
				System.String tempField_visual_card_count_factor = model.visual_card_count_factor;
				result += this.DeserializeMember<System.String>(data, memberName, ref tempField_visual_card_count_factor);
				model.visual_card_count_factor = tempField_visual_card_count_factor;
			}

			memberName = "3";
			if (!data.ContainsKey(memberName)) {
				memberName = "vehicle_count_factor";
			}
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var cachedInstanceTypeAsData = data[memberName].AsDictionary["$type"].AsString;
				var cachedInstanceType = System.Type.GetType(cachedInstanceTypeAsData);
				object actualValueOfField = null;
				result += DeserializeMember(data, memberName, cachedInstanceType, out actualValueOfField);
				model.vehicle_count_factor = this.Cast<System.String>(model.vehicle_count_factor, actualValueOfField);
			} else {
				System.String tempField_vehicle_count_factor = model.vehicle_count_factor;
				result += this.DeserializeMember<System.String>(data, memberName, ref tempField_vehicle_count_factor);
				model.vehicle_count_factor = tempField_vehicle_count_factor;
			}

			memberName = "4";
			if (!data.ContainsKey(memberName)) {
				memberName = "vehicle_card_count_factor";
			}
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var cachedInstanceTypeAsData = data[memberName].AsDictionary["$type"].AsString;
				var cachedInstanceType = System.Type.GetType(cachedInstanceTypeAsData);
				object actualValueOfField = null;
				result += DeserializeMember(data, memberName, cachedInstanceType, out actualValueOfField);
				model.vehicle_card_count_factor = this.Cast<System.String>(model.vehicle_card_count_factor, actualValueOfField);
			} else {
				System.String tempField_vehicle_card_count_factor = model.vehicle_card_count_factor;
				result += this.DeserializeMember<System.String>(data, memberName, ref tempField_vehicle_card_count_factor);
				model.vehicle_card_count_factor = tempField_vehicle_card_count_factor;
			}

			// Last member. Its index 5 pairs with the last SerializeMember call in DoSerialize.
			memberName = "5";
			if (!data.ContainsKey(memberName)) {
				memberName = "vehicle_zero_card_count_factor";
			}
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var cachedInstanceTypeAsData = data[memberName].AsDictionary["$type"].AsString;
				var cachedInstanceType = System.Type.GetType(cachedInstanceTypeAsData);
				object actualValueOfField = null;
				result += DeserializeMember(data, memberName, cachedInstanceType, out actualValueOfField);
				model.vehicle_zero_card_count_factor = this.Cast<System.String>(model.vehicle_zero_card_count_factor, actualValueOfField);
			} else {
				System.String tempField_vehicle_zero_card_count_factor = model.vehicle_zero_card_count_factor;
				result += this.DeserializeMember<System.String>(data, memberName, ref tempField_vehicle_zero_card_count_factor);
				model.vehicle_zero_card_count_factor = tempField_vehicle_zero_card_count_factor;
			}

			// The combined result of all six members. Every member is attempted, even after an
			// earlier one has failed.
			return result;
		}

		/// <summary>
		/// Ignores both the data and the storage type and returns a fresh default instance.
		/// DoDeserialize then fills that instance through its ref parameter.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new ParkingMania2.Economy.Config.CardGeneratorInfo();
		}
	}
	/// <summary>
	/// Converter for CoinInfo and its four string members, coin_id, x, y and z, keyed "0" to "3".
	/// It follows the same pattern as the CardGeneratorInfo converter.
	/// </summary>
	public class ParkingMania2_Economy_Config_CoinInfo_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Config.CoinInfo> {
		public ParkingMania2_Economy_Config_CoinInfo_DirectConverter() {
			// Registers CoinInfo with the AOT compilation manager on each construction.
			fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Config.CoinInfo));
		}

		/// <summary>
		/// Writes coin_id, x, y and z under "0" to "3". These indices must stay aligned with the
		/// lookups in DoDeserialize below.
		/// </summary>
		protected override fsResult DoSerialize(ParkingMania2.Economy.Config.CoinInfo model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
			var result = fsResult.Success;
			result += this.SerializeMember<System.String>(serialized, "0", model.coin_id);
			result += this.SerializeMember<System.String>(serialized, "1", model.x);
			result += this.SerializeMember<System.String>(serialized, "2", model.y);
			result += this.SerializeMember<System.String>(serialized, "3", model.z);

			return result;
		}

		/// <summary>
		/// Reads the four CoinInfo members, using each member's numeric key or else its name, and
		/// the "$type" branch for values that name their own type.
		/// </summary>
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ParkingMania2.Economy.Config.CoinInfo model) {
			var result = fsResult.Success;

			string memberName = null;

			// If "0" is absent, the lookup falls back to "coin_id". This lets data keyed by member
			// name load as well as data written by DoSerialize.
			memberName = "0";
			if (!data.ContainsKey(memberName)) {
				memberName = "coin_id";
			}
			// Only a dictionary value with "$type" takes the typed branch. An ordinary string
			// value for coin_id goes to the else branch.
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var cachedInstanceTypeAsData = data[memberName].AsDictionary["$type"].AsString;
				var cachedInstanceType = System.Type.GetType(cachedInstanceTypeAsData);
				object actualValueOfField = null;
				result += DeserializeMember(data, memberName, cachedInstanceType, out actualValueOfField);
				model.coin_id = this.Cast<System.String>(model.coin_id, actualValueOfField);
			} else {
				// Round-trips coin_id through a local so DeserializeMember can update it by ref
				// before it is stored back on the model.
				System.String tempField_coin_id = model.coin_id;
				result += this.DeserializeMember<System.String>(data, memberName, ref tempField_coin_id);
				model.coin_id = tempField_coin_id;
			}

			memberName = "1";
			if (!data.ContainsKey(memberName)) {
				// The fallback key is the member name "x", used when "1" is missing.
				memberName = "x";
			}
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var cachedInstanceTypeAsData = data[memberName].AsDictionary["$type"].AsString;
				var cachedInstanceType = System.Type.GetType(cachedInstanceTypeAsData);
				object actualValueOfField = null;
				result += DeserializeMember(data, memberName, cachedInstanceType, out actualValueOfField);
				model.x = this.Cast<System.String>(model.x, actualValueOfField);
			} else {
				System.String tempField_x = model.x;
				result += this.DeserializeMember<System.String>(data, memberName, ref tempField_x);
				model.x = tempField_x;
			}

			memberName = "2";
			if (!data.ContainsKey(memberName)) {
				memberName = "y";
			}
			// The y member follows the same two-branch rule as the members above it.
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var cachedInstanceTypeAsData = data[memberName].AsDictionary["$type"].AsString;
				var cachedInstanceType = System.Type.GetType(cachedInstanceTypeAsData);
				object actualValueOfField = null;
				result += DeserializeMember(data, memberName, cachedInstanceType, out actualValueOfField);
				model.y = this.Cast<System.String>(model.y, actualValueOfField);
			} else {
				System.String tempField_y = model.y;
				result += this.DeserializeMember<System.String>(data, memberName, ref tempField_y);
				model.y = tempField_y;
			}

			memberName = "3";
			if (!data.ContainsKey(memberName)) {
				// The fallback key is the member name "z", used when "3" is missing.
				memberName = "z";
			}
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type")) {
				var cachedInstanceTypeAsData = data[memberName].AsDictionary["$type"].AsString;
				var cachedInstanceType = System.Type.GetType(cachedInstanceTypeAsData);
				object actualValueOfField = null;
				result += DeserializeMember(data, memberName, cachedInstanceType, out actualValueOfField);
				model.z = this.Cast<System.String>(model.z, actualValueOfField);
			} else {
				System.String tempField_z = model.z;
				result += this.DeserializeMember<System.String>(data, memberName, ref tempField_z);
				model.z = tempField_z;
			}

			// The sum of the four member results, with every member attempted regardless of
			// earlier failures.
			return result;
		}

		/// <summary>
		/// Always returns a new default CoinInfo whatever the input data, and DoDeserialize
		/// populates it afterwards.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new ParkingMania2.Economy.Config.CoinInfo();
		}
	}
}
