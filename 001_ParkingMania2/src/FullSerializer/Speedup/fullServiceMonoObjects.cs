/*
 * Converts several economy card types and the city record to and from FullSerializer dictionaries
 * by reading and writing their members directly. Each class is an fsDirectConverter for one
 * concrete type. CreateInstance builds an empty object, DoDeserialize fills it from a dictionary,
 * and DoSerialize writes its members into one. Members are written under short numeric keys. On
 * reading, the numeric key is tried first and the member's own name is the fallback. A member
 * whose stored value is a dictionary with a "$type" entry is rebuilt as the type named there and
 * cast back; any other member is read as its declared type. Each member's fsResult is added into
 * the one the method returns.
 */
using FullSerializer.Speedup;

namespace FullSerializer.Speedup
{
	/// <summary>
	/// Converter for CardUpgradable closed over IUpgradeLevel. Each closed generic is a separate
	/// runtime type, so the UpgradeCategoryLevel and VehicleSaleInfoLevel variants below need their
	/// own converters, all with the same three integer members and key layout.
	/// </summary>
	public class ParkingMania2_Economy_Cards_CardUpgradable_ParkingMania2_Economy_Cards_IUpgradeLevel__DirectConverter : fsDirectConverter<ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.IUpgradeLevel>>
	{
		public ParkingMania2_Economy_Cards_CardUpgradable_ParkingMania2_Economy_Cards_IUpgradeLevel__DirectConverter()
		{
			// Registers this exact closed type with fsAotCompilationManager whenever an instance
			// of the converter is constructed; the constructor does nothing else.
			fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.IUpgradeLevel>));
		}

		/// <summary>
		/// Writes the three integers under "0", "1" and "2" into the dictionary the caller
		/// supplies. The keys are only positional labels, so they must map to the same members that
		/// DoDeserialize reads; swapping two keys here would load saved values into the wrong
		/// fields.
		/// </summary>
		protected override fsResult DoSerialize(ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.IUpgradeLevel> model, System.Collections.Generic.Dictionary<string, fsData> serialized)
		{
			// Starts at success and adds in each member's result with +=. Nothing checks the
			// result between steps, so every member is attempted even after an earlier one fails,
			// and the caller receives the combined outcome.
			fsResult result = fsResult.Success;
			result += SerializeMember(serialized, "0", model._currentLevelIndex);
			result += SerializeMember(serialized, "1", model._potentialLevelIndex);
			result += SerializeMember(serialized, "2", model._cardsCollected);
			return result;
		}

		/// <summary>
		/// Fills the model member by member. Each member goes through the same three steps: choose
		/// the key, take either the "$type" path or the plain path, then store the value in the
		/// model.
		/// </summary>
		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.IUpgradeLevel> model)
		{
			fsResult result = fsResult.Success;
			string memberName = null;
			// Prefers the short key and falls back to the member name. For example, {"0": 2} reads
			// key "0" and {"_currentLevelIndex": 2} reads "_currentLevelIndex"; if both are
			// present, "0" wins. If neither is present, the name is chosen anyway and the else
			// branch runs with a missing key, leaving the outcome to DeserializeMember.
			memberName = data.ContainsKey("0") ? "0" : "_currentLevelIndex";
			// The "$type" path is taken only when the stored value is itself a dictionary holding
			// "$type"; a plain number fails IsDictionary and goes to the else branch. The && order
			// matters, because data[memberName] would throw on a missing key if ContainsKey were
			// not checked first.
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				// Type.GetType returns null when it cannot resolve the name. For a name without an
				// assembly part, it searches only the currently executing assembly and the core
				// library.
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				// The type-taking overload produces an untyped object. Cast then converts it to
				// int, and it also receives the member's current value.
				result += DeserializeMember(data, memberName, type, out obj);
				model._currentLevelIndex = Cast<System.Int32>(model._currentLevelIndex, obj);
			}
			else
			{
				// The member is copied into a local because the by-ref DeserializeMember overload
				// needs a variable. Writing the local back on the next line is what actually
				// updates the model.
				var __ref_model__currentLevelIndex = model._currentLevelIndex;
				result += DeserializeMember(data, memberName, ref __ref_model__currentLevelIndex);
				model._currentLevelIndex = __ref_model__currentLevelIndex;
			}
			// Same key choice for the second integer: "1" first, then "_potentialLevelIndex".
			memberName = data.ContainsKey("1") ? "1" : "_potentialLevelIndex";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				model._potentialLevelIndex = Cast<System.Int32>(model._potentialLevelIndex, obj);
			}
			else
			{
				var __ref_model__potentialLevelIndex = model._potentialLevelIndex;
				result += DeserializeMember(data, memberName, ref __ref_model__potentialLevelIndex);
				model._potentialLevelIndex = __ref_model__potentialLevelIndex;
			}
			// Same key choice for the third integer: "2" first, then "_cardsCollected". This is
			// the last member read, so the summed result is complete after this block.
			memberName = data.ContainsKey("2") ? "2" : "_cardsCollected";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				model._cardsCollected = Cast<System.Int32>(model._cardsCollected, obj);
			}
			else
			{
				var __ref_model__cardsCollected = model._cardsCollected;
				result += DeserializeMember(data, memberName, ref __ref_model__cardsCollected);
				model._cardsCollected = __ref_model__cardsCollected;
			}
			return result;
		}

		/// <summary>
		/// Ignores both data and storageType and always returns a new instance from the
		/// parameterless constructor. Member values arrive only through the DoDeserialize call that
		/// follows.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType)
		{
			return new ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.IUpgradeLevel>();
		}
	}

	/// <summary>
	/// Same members, keys and read logic as the IUpgradeLevel converter above, closed over
	/// UpgradeCategoryLevel. Data written by either converter places the same three integers under
	/// "0" to "2".
	/// </summary>
	public class ParkingMania2_Economy_Cards_CardUpgradable_ParkingMania2_Economy_Cards_UpgradeCategoryLevel__DirectConverter : fsDirectConverter<ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.UpgradeCategoryLevel>>
	{
		public ParkingMania2_Economy_Cards_CardUpgradable_ParkingMania2_Economy_Cards_UpgradeCategoryLevel__DirectConverter()
		{
			// Registers the UpgradeCategoryLevel closed type with fsAotCompilationManager on
			// construction.
			fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.UpgradeCategoryLevel>));
		}

		/// <summary>
		/// Write order and keys match the other CardUpgradable converters: current level "0",
		/// potential level "1", cards collected "2".
		/// </summary>
		protected override fsResult DoSerialize(ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.UpgradeCategoryLevel> model, System.Collections.Generic.Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			result += SerializeMember(serialized, "0", model._currentLevelIndex);
			result += SerializeMember(serialized, "1", model._potentialLevelIndex);
			result += SerializeMember(serialized, "2", model._cardsCollected);
			return result;
		}

		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.UpgradeCategoryLevel> model)
		{
			fsResult result = fsResult.Success;
			string memberName = null;
			// Key "0" first, then "_currentLevelIndex". An entry stored under the field name is
			// read only when "0" is absent.
			memberName = data.ContainsKey("0") ? "0" : "_currentLevelIndex";
			// Polymorphic branch only when the value is a dictionary carrying "$type"; an ordinary
			// integer takes the else branch.
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				model._currentLevelIndex = Cast<System.Int32>(model._currentLevelIndex, obj);
			}
			else
			{
				// The local copy lets the value go through the ref overload; the write-back that
				// follows stores it on the model.
				var __ref_model__currentLevelIndex = model._currentLevelIndex;
				result += DeserializeMember(data, memberName, ref __ref_model__currentLevelIndex);
				model._currentLevelIndex = __ref_model__currentLevelIndex;
			}
			// Second integer: "1" first, then "_potentialLevelIndex".
			memberName = data.ContainsKey("1") ? "1" : "_potentialLevelIndex";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				model._potentialLevelIndex = Cast<System.Int32>(model._potentialLevelIndex, obj);
			}
			else
			{
				var __ref_model__potentialLevelIndex = model._potentialLevelIndex;
				result += DeserializeMember(data, memberName, ref __ref_model__potentialLevelIndex);
				model._potentialLevelIndex = __ref_model__potentialLevelIndex;
			}
			// Third integer: "2" first, then "_cardsCollected".
			memberName = data.ContainsKey("2") ? "2" : "_cardsCollected";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				model._cardsCollected = Cast<System.Int32>(model._cardsCollected, obj);
			}
			else
			{
				var __ref_model__cardsCollected = model._cardsCollected;
				result += DeserializeMember(data, memberName, ref __ref_model__cardsCollected);
				model._cardsCollected = __ref_model__cardsCollected;
			}
			// Returns the sum of the three member results; a failure in any one of them shows up
			// here.
			return result;
		}

		/// <summary>
		/// Always returns a new CardUpgradable&lt;UpgradeCategoryLevel&gt;, whatever storageType is
		/// passed.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType)
		{
			return new ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.UpgradeCategoryLevel>();
		}
	}

	/// <summary>
	/// Third CardUpgradable variant, closed over VehicleSaleInfoLevel, with the same three integer
	/// members under "0", "1" and "2".
	/// </summary>
	public class ParkingMania2_Economy_Cards_CardUpgradable_ParkingMania2_Economy_Cards_VehicleSaleInfoLevel__DirectConverter : fsDirectConverter<ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.VehicleSaleInfoLevel>>
	{
		public ParkingMania2_Economy_Cards_CardUpgradable_ParkingMania2_Economy_Cards_VehicleSaleInfoLevel__DirectConverter()
		{
			// Registers the VehicleSaleInfoLevel closed type with fsAotCompilationManager when
			// constructed.
			fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.VehicleSaleInfoLevel>));
		}

		/// <summary>
		/// Writes current level, potential level and cards collected under "0", "1" and "2";
		/// DoDeserialize below relies on this same mapping.
		/// </summary>
		protected override fsResult DoSerialize(ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.VehicleSaleInfoLevel> model, System.Collections.Generic.Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			result += SerializeMember(serialized, "0", model._currentLevelIndex);
			result += SerializeMember(serialized, "1", model._potentialLevelIndex);
			result += SerializeMember(serialized, "2", model._cardsCollected);
			return result;
		}

		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.VehicleSaleInfoLevel> model)
		{
			fsResult result = fsResult.Success;
			string memberName = null;
			// Short key "0" first, then "_currentLevelIndex".
			memberName = data.ContainsKey("0") ? "0" : "_currentLevelIndex";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				// The resolved type comes from the stored "$type" string, and Cast<Int32> converts
				// the result for the integer field.
				result += DeserializeMember(data, memberName, type, out obj);
				model._currentLevelIndex = Cast<System.Int32>(model._currentLevelIndex, obj);
			}
			else
			{
				var __ref_model__currentLevelIndex = model._currentLevelIndex;
				result += DeserializeMember(data, memberName, ref __ref_model__currentLevelIndex);
				model._currentLevelIndex = __ref_model__currentLevelIndex;
			}
			// Second integer: "1" first, then "_potentialLevelIndex".
			memberName = data.ContainsKey("1") ? "1" : "_potentialLevelIndex";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				model._potentialLevelIndex = Cast<System.Int32>(model._potentialLevelIndex, obj);
			}
			else
			{
				var __ref_model__potentialLevelIndex = model._potentialLevelIndex;
				result += DeserializeMember(data, memberName, ref __ref_model__potentialLevelIndex);
				model._potentialLevelIndex = __ref_model__potentialLevelIndex;
			}
			// Third integer: "2" first, then "_cardsCollected".
			memberName = data.ContainsKey("2") ? "2" : "_cardsCollected";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				model._cardsCollected = Cast<System.Int32>(model._cardsCollected, obj);
			}
			else
			{
				var __ref_model__cardsCollected = model._cardsCollected;
				result += DeserializeMember(data, memberName, ref __ref_model__cardsCollected);
				model._cardsCollected = __ref_model__cardsCollected;
			}
			return result;
		}

		/// <summary>
		/// Always returns a fresh CardUpgradable&lt;VehicleSaleInfoLevel&gt;, ignoring both
		/// arguments.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType)
		{
			return new ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.VehicleSaleInfoLevel>();
		}
	}

	/// <summary>
	/// ItemsCard converter. ItemQuantity goes under "0", and CardKind, Count and Id under "1", "2"
	/// and "3". The SkinColorCard, VehicleCard, VehicleUpgradeCard and VisualUpgradeCard converters
	/// below share this layout with a different member under "0".
	/// </summary>
	public class ParkingMania2_Economy_Cards_ItemsCard_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Cards.ItemsCard>
	{
		public ParkingMania2_Economy_Cards_ItemsCard_DirectConverter()
		{
			fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Cards.ItemsCard));
		}

		protected override fsResult DoSerialize(ParkingMania2.Economy.Cards.ItemsCard model, System.Collections.Generic.Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			// Writes keys "0" to "3" in order, with Id last. Reading takes Id first, and each
			// member is looked up by key, so the order of writing does not affect which value
			// lands where.
			result += SerializeMember(serialized, "0", model.ItemQuantity);
			result += SerializeMember(serialized, "1", model.CardKind);
			result += SerializeMember(serialized, "2", model.Count);
			result += SerializeMember(serialized, "3", model.Id);
			return result;
		}

		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ParkingMania2.Economy.Cards.ItemsCard model)
		{
			fsResult result = fsResult.Success;
			string memberName = null;
			// Id is read first, always through the by-ref overload and with no "$type" check,
			// unlike the three members after it. Its key is "3", with "Id" as the fallback.
			memberName = data.ContainsKey("3") ? "3" : "Id";
			var __ref_model_Id = model.Id;
			result += DeserializeMember(data, memberName, ref __ref_model_Id);
			model.Id = __ref_model_Id;
			// ItemQuantity: key "0" first, then "ItemQuantity".
			memberName = data.ContainsKey("0") ? "0" : "ItemQuantity";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				// The object rebuilt from "$type" goes through Cast to ItemQuantity, the member's
				// declared type, before it is assigned.
				model.ItemQuantity = Cast<ParkingMania2.Economy.Items.ItemQuantity>(model.ItemQuantity, obj);
			}
			else
			{
				// Plain path: the current ItemQuantity value goes in through the local, and
				// whatever DeserializeMember leaves in the local is stored back on the model.
				var __ref_model_ItemQuantity = model.ItemQuantity;
				result += DeserializeMember(data, memberName, ref __ref_model_ItemQuantity);
				model.ItemQuantity = __ref_model_ItemQuantity;
			}
			// CardKind: key "1" first, then "CardKind"; after either path the value is stored as
			// CardKind.
			memberName = data.ContainsKey("1") ? "1" : "CardKind";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				model.CardKind = Cast<ParkingMania2.Economy.Cards.CardKind>(model.CardKind, obj);
			}
			else
			{
				var __ref_model_CardKind = model.CardKind;
				result += DeserializeMember(data, memberName, ref __ref_model_CardKind);
				model.CardKind = __ref_model_CardKind;
			}
			// Count: key "2" first, then "Count"; stored as int.
			memberName = data.ContainsKey("2") ? "2" : "Count";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				model.Count = Cast<System.Int32>(model.Count, obj);
			}
			else
			{
				var __ref_model_Count = model.Count;
				result += DeserializeMember(data, memberName, ref __ref_model_Count);
				model.Count = __ref_model_Count;
			}
			return result;
		}

		/// <summary>
		/// Returns a new ItemsCard from its parameterless constructor, ignoring data and
		/// storageType.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType)
		{
			return new ParkingMania2.Economy.Cards.ItemsCard();
		}
	}

	/// <summary>
	/// SkinColorCard converter. Color, typed VehicleUpgradeColor, takes key "0"; CardKind, Count
	/// and Id keep "1", "2" and "3".
	/// </summary>
	public class ParkingMania2_Economy_Cards_SkinColorCard_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Cards.SkinColorCard>
	{
		public ParkingMania2_Economy_Cards_SkinColorCard_DirectConverter()
		{
			fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Cards.SkinColorCard));
		}

		protected override fsResult DoSerialize(ParkingMania2.Economy.Cards.SkinColorCard model, System.Collections.Generic.Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			// Writes "0" to "3" with Color first and Id last; DoDeserialize uses the same mapping.
			result += SerializeMember(serialized, "0", model.Color);
			result += SerializeMember(serialized, "1", model.CardKind);
			result += SerializeMember(serialized, "2", model.Count);
			result += SerializeMember(serialized, "3", model.Id);
			return result;
		}

		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ParkingMania2.Economy.Cards.SkinColorCard model)
		{
			fsResult result = fsResult.Success;
			string memberName = null;
			// Id first, by ref only with no "$type" branch, under "3" or "Id".
			memberName = data.ContainsKey("3") ? "3" : "Id";
			var __ref_model_Id = model.Id;
			result += DeserializeMember(data, memberName, ref __ref_model_Id);
			model.Id = __ref_model_Id;
			// Color: key "0" first, then "Color".
			memberName = data.ContainsKey("0") ? "0" : "Color";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				// The rebuilt object is passed through Cast to VehicleUpgradeColor before it
				// replaces the model's Color.
				model.Color = Cast<ParkingMania2.Economy.Existing.VehicleUpgradeColor>(model.Color, obj);
			}
			else
			{
				var __ref_model_Color = model.Color;
				result += DeserializeMember(data, memberName, ref __ref_model_Color);
				model.Color = __ref_model_Color;
			}
			// CardKind: "1" first, then "CardKind".
			memberName = data.ContainsKey("1") ? "1" : "CardKind";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				model.CardKind = Cast<ParkingMania2.Economy.Cards.CardKind>(model.CardKind, obj);
			}
			else
			{
				var __ref_model_CardKind = model.CardKind;
				result += DeserializeMember(data, memberName, ref __ref_model_CardKind);
				model.CardKind = __ref_model_CardKind;
			}
			// Count: "2" first, then "Count".
			memberName = data.ContainsKey("2") ? "2" : "Count";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				model.Count = Cast<System.Int32>(model.Count, obj);
			}
			else
			{
				var __ref_model_Count = model.Count;
				result += DeserializeMember(data, memberName, ref __ref_model_Count);
				model.Count = __ref_model_Count;
			}
			return result;
		}

		/// <summary>
		/// Returns a new SkinColorCard; the member values come from DoDeserialize afterwards.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType)
		{
			return new ParkingMania2.Economy.Cards.SkinColorCard();
		}
	}

	/// <summary>
	/// VehicleCard converter. Vehicle, typed VehicleSaleInfo, takes key "0"; the other three
	/// members use the shared "1" to "3" layout.
	/// </summary>
	public class ParkingMania2_Economy_Cards_VehicleCard_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Cards.VehicleCard>
	{
		public ParkingMania2_Economy_Cards_VehicleCard_DirectConverter()
		{
			fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Cards.VehicleCard));
		}

		protected override fsResult DoSerialize(ParkingMania2.Economy.Cards.VehicleCard model, System.Collections.Generic.Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			// Vehicle goes under "0", then CardKind, Count and Id under "1" to "3".
			result += SerializeMember(serialized, "0", model.Vehicle);
			result += SerializeMember(serialized, "1", model.CardKind);
			result += SerializeMember(serialized, "2", model.Count);
			result += SerializeMember(serialized, "3", model.Id);
			return result;
		}

		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ParkingMania2.Economy.Cards.VehicleCard model)
		{
			fsResult result = fsResult.Success;
			string memberName = null;
			// Id first, by ref only, under "3" or "Id".
			memberName = data.ContainsKey("3") ? "3" : "Id";
			var __ref_model_Id = model.Id;
			result += DeserializeMember(data, memberName, ref __ref_model_Id);
			model.Id = __ref_model_Id;
			// Vehicle: "0" first, then "Vehicle".
			memberName = data.ContainsKey("0") ? "0" : "Vehicle";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				// A "$type" value under Vehicle is rebuilt as the named type, then passed through
				// Cast to VehicleSaleInfo before assignment.
				model.Vehicle = Cast<ParkingMania2.Economy.Existing.VehicleSaleInfo>(model.Vehicle, obj);
			}
			else
			{
				// Plain path: the current Vehicle value goes into DeserializeMember through the
				// local, and the result is written back.
				var __ref_model_Vehicle = model.Vehicle;
				result += DeserializeMember(data, memberName, ref __ref_model_Vehicle);
				model.Vehicle = __ref_model_Vehicle;
			}
			// CardKind: "1" first, then "CardKind".
			memberName = data.ContainsKey("1") ? "1" : "CardKind";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				model.CardKind = Cast<ParkingMania2.Economy.Cards.CardKind>(model.CardKind, obj);
			}
			else
			{
				var __ref_model_CardKind = model.CardKind;
				result += DeserializeMember(data, memberName, ref __ref_model_CardKind);
				model.CardKind = __ref_model_CardKind;
			}
			// Count: "2" first, then "Count".
			memberName = data.ContainsKey("2") ? "2" : "Count";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				model.Count = Cast<System.Int32>(model.Count, obj);
			}
			else
			{
				var __ref_model_Count = model.Count;
				result += DeserializeMember(data, memberName, ref __ref_model_Count);
				model.Count = __ref_model_Count;
			}
			return result;
		}

		/// <summary>
		/// Returns a new VehicleCard, ignoring both arguments.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType)
		{
			return new ParkingMania2.Economy.Cards.VehicleCard();
		}
	}

	/// <summary>
	/// VehicleUpgradeCard converter. The member named UpgradeCategory is typed VehicleComponent and
	/// is stored under "0".
	/// </summary>
	public class ParkingMania2_Economy_Cards_VehicleUpgradeCard_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Cards.VehicleUpgradeCard>
	{
		public ParkingMania2_Economy_Cards_VehicleUpgradeCard_DirectConverter()
		{
			fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Cards.VehicleUpgradeCard));
		}

		protected override fsResult DoSerialize(ParkingMania2.Economy.Cards.VehicleUpgradeCard model, System.Collections.Generic.Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			// UpgradeCategory under "0", then CardKind, Count and Id under "1" to "3".
			result += SerializeMember(serialized, "0", model.UpgradeCategory);
			result += SerializeMember(serialized, "1", model.CardKind);
			result += SerializeMember(serialized, "2", model.Count);
			result += SerializeMember(serialized, "3", model.Id);
			return result;
		}

		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ParkingMania2.Economy.Cards.VehicleUpgradeCard model)
		{
			fsResult result = fsResult.Success;
			string memberName = null;
			// Id first, by ref only, under "3" or "Id".
			memberName = data.ContainsKey("3") ? "3" : "Id";
			var __ref_model_Id = model.Id;
			result += DeserializeMember(data, memberName, ref __ref_model_Id);
			model.Id = __ref_model_Id;
			// UpgradeCategory: "0" first, then "UpgradeCategory". The fallback uses the member
			// name, not its type name VehicleComponent.
			memberName = data.ContainsKey("0") ? "0" : "UpgradeCategory";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				// The rebuilt object is passed through Cast to VehicleComponent, the member's
				// declared type.
				model.UpgradeCategory = Cast<ParkingMania2.Economy.Existing.VehicleComponent>(model.UpgradeCategory, obj);
			}
			else
			{
				var __ref_model_UpgradeCategory = model.UpgradeCategory;
				result += DeserializeMember(data, memberName, ref __ref_model_UpgradeCategory);
				model.UpgradeCategory = __ref_model_UpgradeCategory;
			}
			// CardKind: "1" first, then "CardKind".
			memberName = data.ContainsKey("1") ? "1" : "CardKind";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				model.CardKind = Cast<ParkingMania2.Economy.Cards.CardKind>(model.CardKind, obj);
			}
			else
			{
				var __ref_model_CardKind = model.CardKind;
				result += DeserializeMember(data, memberName, ref __ref_model_CardKind);
				model.CardKind = __ref_model_CardKind;
			}
			// Count: "2" first, then "Count".
			memberName = data.ContainsKey("2") ? "2" : "Count";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				model.Count = Cast<System.Int32>(model.Count, obj);
			}
			else
			{
				var __ref_model_Count = model.Count;
				result += DeserializeMember(data, memberName, ref __ref_model_Count);
				model.Count = __ref_model_Count;
			}
			return result;
		}

		/// <summary>
		/// Returns a new VehicleUpgradeCard for DoDeserialize to fill.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType)
		{
			return new ParkingMania2.Economy.Cards.VehicleUpgradeCard();
		}
	}

	/// <summary>
	/// VisualUpgradeCard converter. Upgrade, typed VehicleUpgrade, takes key "0", with the shared
	/// layout for the rest.
	/// </summary>
	public class ParkingMania2_Economy_Cards_VisualUpgradeCard_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Cards.VisualUpgradeCard>
	{
		public ParkingMania2_Economy_Cards_VisualUpgradeCard_DirectConverter()
		{
			fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.Cards.VisualUpgradeCard));
		}

		protected override fsResult DoSerialize(ParkingMania2.Economy.Cards.VisualUpgradeCard model, System.Collections.Generic.Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			// Upgrade under "0", then CardKind, Count and Id under "1" to "3".
			result += SerializeMember(serialized, "0", model.Upgrade);
			result += SerializeMember(serialized, "1", model.CardKind);
			result += SerializeMember(serialized, "2", model.Count);
			result += SerializeMember(serialized, "3", model.Id);
			return result;
		}

		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ParkingMania2.Economy.Cards.VisualUpgradeCard model)
		{
			fsResult result = fsResult.Success;
			string memberName = null;
			// Id first, by ref only, under "3" or "Id".
			memberName = data.ContainsKey("3") ? "3" : "Id";
			var __ref_model_Id = model.Id;
			result += DeserializeMember(data, memberName, ref __ref_model_Id);
			model.Id = __ref_model_Id;
			// Upgrade: "0" first, then "Upgrade".
			memberName = data.ContainsKey("0") ? "0" : "Upgrade";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				// The rebuilt object is passed through Cast to VehicleUpgrade before it is
				// assigned.
				model.Upgrade = Cast<ParkingMania2.Economy.Existing.VehicleUpgrade>(model.Upgrade, obj);
			}
			else
			{
				var __ref_model_Upgrade = model.Upgrade;
				result += DeserializeMember(data, memberName, ref __ref_model_Upgrade);
				model.Upgrade = __ref_model_Upgrade;
			}
			memberName = data.ContainsKey("1") ? "1" : "CardKind";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				model.CardKind = Cast<ParkingMania2.Economy.Cards.CardKind>(model.CardKind, obj);
			}
			else
			{
				var __ref_model_CardKind = model.CardKind;
				result += DeserializeMember(data, memberName, ref __ref_model_CardKind);
				model.CardKind = __ref_model_CardKind;
			}
			// Count: "2" first, then "Count"; this is the last member of this card.
			memberName = data.ContainsKey("2") ? "2" : "Count";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				model.Count = Cast<System.Int32>(model.Count, obj);
			}
			else
			{
				var __ref_model_Count = model.Count;
				result += DeserializeMember(data, memberName, ref __ref_model_Count);
				model.Count = __ref_model_Count;
			}
			return result;
		}

		/// <summary>
		/// Returns a new VisualUpgradeCard, ignoring data and storageType.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType)
		{
			return new ParkingMania2.Economy.Cards.VisualUpgradeCard();
		}
	}

	/// <summary>
	/// City converter with two members, stored under keys "2" and "4" instead of starting at "0".
	/// DoDeserialize looks up those same two keys, so renumbering them in DoSerialize alone would
	/// make saved values miss their keys and fall back to the member names.
	/// </summary>
	public class ParkingMania2_Economy_City_DirectConverter : fsDirectConverter<ParkingMania2.Economy.City>
	{
		public ParkingMania2_Economy_City_DirectConverter()
		{
			// Registers City with fsAotCompilationManager when this converter is constructed.
			fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Economy.City));
		}

		protected override fsResult DoSerialize(ParkingMania2.Economy.City model, System.Collections.Generic.Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			// States goes under "2" and Id under "4"; no other City members are written by this
			// converter.
			result += SerializeMember(serialized, "2", model.States);
			result += SerializeMember(serialized, "4", model.Id);
			return result;
		}

		protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ParkingMania2.Economy.City model)
		{
			fsResult result = fsResult.Success;
			string memberName = null;
			// Id first, by ref only with no "$type" branch, under "4" or "Id".
			memberName = data.ContainsKey("4") ? "4" : "Id";
			var __ref_model_Id = model.Id;
			result += DeserializeMember(data, memberName, ref __ref_model_Id);
			model.Id = __ref_model_Id;
			// States: key "2" first, then "States".
			memberName = data.ContainsKey("2") ? "2" : "States";
			if (data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))
			{
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type type = System.Type.GetType(typeName);
				object obj = null;
				result += DeserializeMember(data, memberName, type, out obj);
				// States maps VehicleKind to CityState. The "$type" check looks at the stored
				// value for the whole dictionary, not at its entries, and the rebuilt object is
				// passed through Cast to that dictionary type.
				model.States = Cast<System.Collections.Generic.Dictionary<ParkingMania2.Economy.Existing.VehicleKind, ParkingMania2.Economy.CityState>>(model.States, obj);
			}
			else
			{
				// Plain path: the model's current States reference goes in through the local, and
				// whatever DeserializeMember leaves there replaces the model's reference.
				var __ref_model_States = model.States;
				result += DeserializeMember(data, memberName, ref __ref_model_States);
				model.States = __ref_model_States;
			}
			return result;
		}

		public override object CreateInstance(fsData data, System.Type storageType)
		{
			// Returns a new City from its parameterless constructor; States keeps whatever that
			// constructor sets until DoDeserialize runs.
			return new ParkingMania2.Economy.City();
		}
	}
}
