/*
 * Converts five game-model types to and from FullSerializer's dictionary form, with one
 * fsDirectConverter per type and no reflection over members. Each converter registers its model
 * type for ahead-of-time compilation when constructed. DoSerialize writes each member under a
 * short string key. DoDeserialize reads each member back from that key or, if the key is absent,
 * from the member's full name. A member stored as a dictionary holding a "$type" entry is read as
 * the type that entry names and then cast to the member's declared type. CreateInstance supplies
 * an empty object that DoDeserialize fills through its ref parameter, and every member step adds
 * its fsResult into one returned result.
 */
using System;
using System.Collections.Generic;
using FullSerializer;

namespace FullSerializer.Speedup {
	/// <summary>
	/// Maps VehicleComponent's seven members to keys "0" through "6". DoSerialize and DoDeserialize
	/// must use the same key for each member, or saved data lands in the wrong member. Keys belong
	/// to one class only: "5" is Id here but CarId in the VehicleSkin converter.
	/// </summary>
	public class ParkingMania2_Economy_Existing_VehicleComponent_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.VehicleComponent> {
		/// <summary>
		/// Each construction calls AddAotCompilation for VehicleComponent, so the type is
		/// registered again every time a converter instance is made.
		/// </summary>
		public ParkingMania2_Economy_Existing_VehicleComponent_DirectConverter () {
			fsAotCompilationManager.AddAotCompilation ((typeof (ParkingMania2.Economy.Existing.VehicleComponent)));
		}

		/// <summary>
		/// The key order does not follow member order. Id is written last under "5", and _isShowed
		/// is written just before it under "6". Result starts as success and each SerializeMember
		/// result is added to it. A failing member therefore does not stop the others from being
		/// written, and the failure shows in the returned result.
		/// </summary>
		protected override fsResult DoSerialize (ParkingMania2.Economy.Existing.VehicleComponent model, Dictionary<string,fsData> serialized) {
			fsResult Result = fsResult.Success;


			Result += this.SerializeMember(serialized, "0", model.IsLocked);
			Result += this.SerializeMember(serialized, "1", model.ComponentType);
			Result += this.SerializeMember(serialized, "2", model.CarId);
			Result += this.SerializeMember(serialized, "3", model.Upgradable);
			Result += this.SerializeMember(serialized, "4", model.UnlockLevel);
			Result += this.SerializeMember(serialized, "6", model._isShowed);
			Result += this.SerializeMember(serialized, "5", model.Id);

			return Result;
		}




		/// <summary>
		/// Id is read first, and the other members follow in the order DoSerialize writes them.
		/// Each member is copied into a local seeded with the model's current value, passed by ref,
		/// then assigned back. Going through a local lets the call take ref whether the model
		/// member is a field or a property.
		/// </summary>
		protected override fsResult DoDeserialize (Dictionary<string,fsData> data, ref ParkingMania2.Economy.Existing.VehicleComponent model) {
			fsResult Result = fsResult.Success;

			string memberName = null;

			// Key "5" is preferred. Data written with full member names, such as {"Id": ...}, has
			// no "5", so the name "Id" is used. Unlike every other member, Id has no "$type" check
			// and is always read straight into its own type.
			memberName = data.ContainsKey ("5") ? "5" : "Id";
			var t_Id = model.Id;
			Result += this.DeserializeMember (data, memberName, ref t_Id);
			model.Id = t_Id;
			memberName = data.ContainsKey ("0") ? "0" : "IsLocked";
			// The polymorphic path runs only when the entry exists, is a JSON object, and contains
			// "$type". A plain value such as true or 3 takes the else branch. Type.GetType
			// resolves the "$type" string and returns null if no type matches. The object built
			// for that type is converted to bool by Cast, which also receives the model's current
			// value.
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.IsLocked = this.Cast<System.Boolean> (model.IsLocked, t_memberResult);
			} else {
				var t_IsLocked = model.IsLocked;
				Result += this.DeserializeMember (data, memberName, ref t_IsLocked);
				model.IsLocked = t_IsLocked;
			}
			// ComponentType uses the same key-then-name lookup under "1". A "$type" wrapper is
			// cast back to VehicleComponentType.
			memberName = data.ContainsKey ("1") ? "1" : "ComponentType";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.ComponentType = this.Cast<ParkingMania2.Economy.Existing.VehicleComponentType> (model.ComponentType, t_memberResult);
			} else {
				var t_ComponentType = model.ComponentType;
				Result += this.DeserializeMember (data, memberName, ref t_ComponentType);
				model.ComponentType = t_ComponentType;
			}
			// CarId is a string under "2". An entry that is a JSON object without "$type" still
			// takes the else branch.
			memberName = data.ContainsKey ("2") ? "2" : "CarId";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.CarId = this.Cast<System.String> (model.CarId, t_memberResult);
			} else {
				var t_CarId = model.CarId;
				Result += this.DeserializeMember (data, memberName, ref t_CarId);
				model.CarId = t_CarId;
			}
			// Upgradable here is CardUpgradable of UpgradeCategoryLevel. The VehicleSaleInfo
			// converter has a member with the same name but casts it to CardUpgradable of
			// VehicleSaleInfoLevel, so the two blocks are not interchangeable.
			memberName = data.ContainsKey ("3") ? "3" : "Upgradable";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.Upgradable = this.Cast<ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.UpgradeCategoryLevel>> (model.Upgradable, t_memberResult);
			} else {
				var t_Upgradable = model.Upgradable;
				Result += this.DeserializeMember (data, memberName, ref t_Upgradable);
				model.Upgradable = t_Upgradable;
			}
			// UnlockLevel is an int under "4". A "$type" result is cast to Int32.
			memberName = data.ContainsKey ("4") ? "4" : "UnlockLevel";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.UnlockLevel = this.Cast<System.Int32> (model.UnlockLevel, t_memberResult);
			} else {
				var t_UnlockLevel = model.UnlockLevel;
				Result += this.DeserializeMember (data, memberName, ref t_UnlockLevel);
				model.UnlockLevel = t_UnlockLevel;
			}
			// _isShowed is read from "6", the key DoSerialize wrote it under, and it is the last
			// member read here.
			memberName = data.ContainsKey ("6") ? "6" : "_isShowed";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model._isShowed = this.Cast<System.Boolean> (model._isShowed, t_memberResult);
			} else {
				var t__isShowed = model._isShowed;
				Result += this.DeserializeMember (data, memberName, ref t__isShowed);
				model._isShowed = t__isShowed;
			}
			// Returns the combined result only after every member has been attempted, so earlier
			// failures never skip later members.
			return Result;
		}

		/// <summary>
		/// Ignores both data and storageType and returns a VehicleComponent made with its
		/// parameterless constructor. DoDeserialize then overwrites its members through the ref
		/// model.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType)
		 {
			return new ParkingMania2.Economy.Existing.VehicleComponent ();
		}
	}

	/// <summary>
	/// Maps VehicleComponentLevelUpTutorial's two members to keys "0" (IsCompleted) and "1"
	/// (TutorialType).
	/// </summary>
	public class ParkingMania2_Economy_Existing_VehicleComponentLevelUpTutorial_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.VehicleComponentLevelUpTutorial> {
		public ParkingMania2_Economy_Existing_VehicleComponentLevelUpTutorial_DirectConverter () {
			// Registers the model type for ahead-of-time compilation on each construction, as the
			// other converters here do.
			fsAotCompilationManager.AddAotCompilation ((typeof (ParkingMania2.Economy.Existing.VehicleComponentLevelUpTutorial)));
		}

		/// <summary>
		/// Both members are written in key order. Their results are added into Result, so one
		/// failure does not stop the other write.
		/// </summary>
		protected override fsResult DoSerialize (ParkingMania2.Economy.Existing.VehicleComponentLevelUpTutorial model, Dictionary<string,fsData> serialized) {
			fsResult Result = fsResult.Success;


			Result += this.SerializeMember(serialized, "0", model.IsCompleted);
			Result += this.SerializeMember(serialized, "1", model.TutorialType);

			return Result;
		}




		/// <summary>
		/// Reads the two members in the same order they are written, each through a local that is
		/// seeded from the model and copied back.
		/// </summary>
		protected override fsResult DoDeserialize (Dictionary<string,fsData> data, ref ParkingMania2.Economy.Existing.VehicleComponentLevelUpTutorial model) {
			fsResult Result = fsResult.Success;

			string memberName = null;

			// Key "0" is used if present; otherwise the full name "IsCompleted" is tried. A
			// "$type" wrapper is cast back to bool.
			memberName = data.ContainsKey ("0") ? "0" : "IsCompleted";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.IsCompleted = this.Cast<System.Boolean> (model.IsCompleted, t_memberResult);
			} else {
				var t_IsCompleted = model.IsCompleted;
				Result += this.DeserializeMember (data, memberName, ref t_IsCompleted);
				model.IsCompleted = t_IsCompleted;
			}
			// TutorialType under "1". A value wrapped with "$type" is built as the named type and
			// cast to TutorialType.
			memberName = data.ContainsKey ("1") ? "1" : "TutorialType";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.TutorialType = this.Cast<ParkingMania2.Economy.Existing.TutorialType> (model.TutorialType, t_memberResult);
			} else {
				var t_TutorialType = model.TutorialType;
				Result += this.DeserializeMember (data, memberName, ref t_TutorialType);
				model.TutorialType = t_TutorialType;
			}
			// The result combines both member reads. The model passed by ref now holds the values
			// read.
			return Result;
		}

		/// <summary>
		/// Returns an empty VehicleComponentLevelUpTutorial regardless of data or storageType,
		/// ready for DoDeserialize to fill.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType)
		 {
			return new ParkingMania2.Economy.Existing.VehicleComponentLevelUpTutorial ();
		}
	}

	/// <summary>
	/// VehicleLevelUpTutorial's converter has the same shape and keys as the previous one:
	/// IsCompleted under "0", TutorialType under "1". The two are separate classes, so an edit to
	/// one is not carried into the other.
	/// </summary>
	public class ParkingMania2_Economy_Existing_VehicleLevelUpTutorial_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.VehicleLevelUpTutorial> {
		public ParkingMania2_Economy_Existing_VehicleLevelUpTutorial_DirectConverter () {
			// Registers VehicleLevelUpTutorial for ahead-of-time compilation each time this
			// converter is constructed.
			fsAotCompilationManager.AddAotCompilation ((typeof (ParkingMania2.Economy.Existing.VehicleLevelUpTutorial)));
		}

		/// <summary>
		/// Writes the two members under "0" and "1" and adds both results into one.
		/// </summary>
		protected override fsResult DoSerialize (ParkingMania2.Economy.Existing.VehicleLevelUpTutorial model, Dictionary<string,fsData> serialized) {
			fsResult Result = fsResult.Success;


			Result += this.SerializeMember(serialized, "0", model.IsCompleted);
			Result += this.SerializeMember(serialized, "1", model.TutorialType);

			return Result;
		}




		/// <summary>
		/// Fills the ref model member by member. Each member comes from its short key, falling back
		/// to the full name when the key is absent.
		/// </summary>
		protected override fsResult DoDeserialize (Dictionary<string,fsData> data, ref ParkingMania2.Economy.Existing.VehicleLevelUpTutorial model) {
			fsResult Result = fsResult.Success;

			string memberName = null;

			// IsCompleted is read from "0", or from "IsCompleted" when "0" is missing. A "$type"
			// wrapper goes through Cast to bool.
			memberName = data.ContainsKey ("0") ? "0" : "IsCompleted";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.IsCompleted = this.Cast<System.Boolean> (model.IsCompleted, t_memberResult);
			} else {
				var t_IsCompleted = model.IsCompleted;
				Result += this.DeserializeMember (data, memberName, ref t_IsCompleted);
				model.IsCompleted = t_IsCompleted;
			}
			// TutorialType is read from "1", or from "TutorialType". The cast target is the same
			// TutorialType enum used by the previous converter.
			memberName = data.ContainsKey ("1") ? "1" : "TutorialType";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.TutorialType = this.Cast<ParkingMania2.Economy.Existing.TutorialType> (model.TutorialType, t_memberResult);
			} else {
				var t_TutorialType = model.TutorialType;
				Result += this.DeserializeMember (data, memberName, ref t_TutorialType);
				model.TutorialType = t_TutorialType;
			}
			// Every member is attempted before the combined result is returned.
			return Result;
		}

		/// <summary>
		/// Returns a new VehicleLevelUpTutorial without looking at data or storageType.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType)
		 {
			return new ParkingMania2.Economy.Existing.VehicleLevelUpTutorial ();
		}
	}

	/// <summary>
	/// Maps VehicleSaleInfo's fourteen members to keys. IsLocked 0, IsPurchased 1, Position 2,
	/// Angle 3, Inventory 4, HealthRestorePerSecond 6, _isNew g, UpgrageCategories 7, Components f,
	/// Upgradable 8, _isShowed a, _freerideHealth b, _isBroken c, Id e. Keys mix digits and letters
	/// and must stay unique within this class.
	/// </summary>
	public class ParkingMania2_Economy_Existing_VehicleSaleInfo_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.VehicleSaleInfo> {
		public ParkingMania2_Economy_Existing_VehicleSaleInfo_DirectConverter () {
			// Registers VehicleSaleInfo for ahead-of-time compilation on every construction.
			fsAotCompilationManager.AddAotCompilation ((typeof (ParkingMania2.Economy.Existing.VehicleSaleInfo)));
		}

		/// <summary>
		/// Writes members in the order listed above, which is neither key order nor alphabetical.
		/// Each SerializeMember result is added into Result, so all fourteen writes are attempted.
		/// </summary>
		protected override fsResult DoSerialize (ParkingMania2.Economy.Existing.VehicleSaleInfo model, Dictionary<string,fsData> serialized) {
			fsResult Result = fsResult.Success;


			Result += this.SerializeMember(serialized, "0", model.IsLocked);
			Result += this.SerializeMember(serialized, "1", model.IsPurchased);
			Result += this.SerializeMember(serialized, "2", model.Position);
			Result += this.SerializeMember(serialized, "3", model.Angle);
			// Inventory is an ItemStorage of ItemQuantity and is handed whole to SerializeMember
			// under "4".
			Result += this.SerializeMember(serialized, "4", model.Inventory);
			Result += this.SerializeMember(serialized, "6", model.HealthRestorePerSecond);
			Result += this.SerializeMember(serialized, "g", model._isNew);
			Result += this.SerializeMember(serialized, "7", model.UpgrageCategories);
			// Components holds VehicleComponent objects, the type handled by the first converter
			// in this file, and is written under "f".
			Result += this.SerializeMember(serialized, "f", model.Components);
			Result += this.SerializeMember(serialized, "8", model.Upgradable);
			Result += this.SerializeMember(serialized, "a", model._isShowed);
			Result += this.SerializeMember(serialized, "b", model._freerideHealth);
			Result += this.SerializeMember(serialized, "c", model._isBroken);
			Result += this.SerializeMember(serialized, "e", model.Id);

			return Result;
		}




		/// <summary>
		/// Id is read first from "e". The remaining thirteen members follow in the order
		/// DoSerialize writes them, each with the "$type" check and a local copied back into the
		/// model.
		/// </summary>
		protected override fsResult DoDeserialize (Dictionary<string,fsData> data, ref ParkingMania2.Economy.Existing.VehicleSaleInfo model) {
			fsResult Result = fsResult.Success;

			string memberName = null;

			// Key "e" wins when present. Data saved with full names, such as {"Id": ...}, falls
			// back to "Id". No "$type" check is made for Id.
			memberName = data.ContainsKey ("e") ? "e" : "Id";
			var t_Id = model.Id;
			Result += this.DeserializeMember (data, memberName, ref t_Id);
			model.Id = t_Id;
			memberName = data.ContainsKey ("0") ? "0" : "IsLocked";
			// IsLocked under "0". A dictionary carrying "$type" is deserialized as that type and
			// cast to bool; anything else is read directly.
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.IsLocked = this.Cast<System.Boolean> (model.IsLocked, t_memberResult);
			} else {
				var t_IsLocked = model.IsLocked;
				Result += this.DeserializeMember (data, memberName, ref t_IsLocked);
				model.IsLocked = t_IsLocked;
			}
			memberName = data.ContainsKey ("1") ? "1" : "IsPurchased";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.IsPurchased = this.Cast<System.Boolean> (model.IsPurchased, t_memberResult);
			} else {
				var t_IsPurchased = model.IsPurchased;
				Result += this.DeserializeMember (data, memberName, ref t_IsPurchased);
				model.IsPurchased = t_IsPurchased;
			}
			// Position is a Vector3g stored under "2". An object value counts as polymorphic only
			// if it contains "$type", so an ordinary serialized vector takes the else branch.
			memberName = data.ContainsKey ("2") ? "2" : "Position";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.Position = this.Cast<ParkingMania2.Geometry.Primitives.Vector3g> (model.Position, t_memberResult);
			} else {
				var t_Position = model.Position;
				Result += this.DeserializeMember (data, memberName, ref t_Position);
				model.Position = t_Position;
			}
			// Angle and, below, HealthRestorePerSecond and _freerideHealth are floats; a "$type"
			// result is cast to Single.
			memberName = data.ContainsKey ("3") ? "3" : "Angle";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.Angle = this.Cast<System.Single> (model.Angle, t_memberResult);
			} else {
				var t_Angle = model.Angle;
				Result += this.DeserializeMember (data, memberName, ref t_Angle);
				model.Angle = t_Angle;
			}
			// Inventory is read from "4". A "$type" wrapper resolves to a concrete type that is
			// then cast to ItemStorage of ItemQuantity.
			memberName = data.ContainsKey ("4") ? "4" : "Inventory";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.Inventory = this.Cast<ParkingMania2.Economy.Items.ItemStorage<ParkingMania2.Economy.Items.ItemQuantity>> (model.Inventory, t_memberResult);
			} else {
				var t_Inventory = model.Inventory;
				Result += this.DeserializeMember (data, memberName, ref t_Inventory);
				model.Inventory = t_Inventory;
			}
			memberName = data.ContainsKey ("6") ? "6" : "HealthRestorePerSecond";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.HealthRestorePerSecond = this.Cast<System.Single> (model.HealthRestorePerSecond, t_memberResult);
			} else {
				var t_HealthRestorePerSecond = model.HealthRestorePerSecond;
				Result += this.DeserializeMember (data, memberName, ref t_HealthRestorePerSecond);
				model.HealthRestorePerSecond = t_HealthRestorePerSecond;
			}
			// _isNew is read from "g" and is written under that key too, even though it sits
			// between the "6" and "7" members in both methods.
			memberName = data.ContainsKey ("g") ? "g" : "_isNew";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model._isNew = this.Cast<System.Boolean> (model._isNew, t_memberResult);
			} else {
				var t__isNew = model._isNew;
				Result += this.DeserializeMember (data, memberName, ref t__isNew);
				model._isNew = t__isNew;
			}
			// UpgrageCategories is read from "7", falling back to the exact member name
			// "UpgrageCategories" as spelled. A "$type" wrapper is cast to a List of
			// VehicleUpgradeCategory.
			memberName = data.ContainsKey ("7") ? "7" : "UpgrageCategories";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.UpgrageCategories = this.Cast<System.Collections.Generic.List<ParkingMania2.Economy.Existing.VehicleUpgradeCategory>> (model.UpgrageCategories, t_memberResult);
			} else {
				var t_UpgrageCategories = model.UpgrageCategories;
				Result += this.DeserializeMember (data, memberName, ref t_UpgrageCategories);
				model.UpgrageCategories = t_UpgrageCategories;
			}
			// Components is read from "f". The local is seeded with the model's existing list
			// before being passed by ref, and the result is cast to a List of VehicleComponent in
			// the "$type" case.
			memberName = data.ContainsKey ("f") ? "f" : "Components";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.Components = this.Cast<System.Collections.Generic.List<ParkingMania2.Economy.Existing.VehicleComponent>> (model.Components, t_memberResult);
			} else {
				var t_Components = model.Components;
				Result += this.DeserializeMember (data, memberName, ref t_Components);
				model.Components = t_Components;
			}
			// Upgradable is read from "8" and cast to CardUpgradable of VehicleSaleInfoLevel. This
			// type argument differs from the one in VehicleComponent's Upgradable.
			memberName = data.ContainsKey ("8") ? "8" : "Upgradable";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.Upgradable = this.Cast<ParkingMania2.Economy.Cards.CardUpgradable<ParkingMania2.Economy.Cards.VehicleSaleInfoLevel>> (model.Upgradable, t_memberResult);
			} else {
				var t_Upgradable = model.Upgradable;
				Result += this.DeserializeMember (data, memberName, ref t_Upgradable);
				model.Upgradable = t_Upgradable;
			}
			// _isShowed is read from "a" here; VehicleComponent and VehicleSkin store their
			// _isShowed under different keys.
			memberName = data.ContainsKey ("a") ? "a" : "_isShowed";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model._isShowed = this.Cast<System.Boolean> (model._isShowed, t_memberResult);
			} else {
				var t__isShowed = model._isShowed;
				Result += this.DeserializeMember (data, memberName, ref t__isShowed);
				model._isShowed = t__isShowed;
			}
			memberName = data.ContainsKey ("b") ? "b" : "_freerideHealth";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model._freerideHealth = this.Cast<System.Single> (model._freerideHealth, t_memberResult);
			} else {
				var t__freerideHealth = model._freerideHealth;
				Result += this.DeserializeMember (data, memberName, ref t__freerideHealth);
				model._freerideHealth = t__freerideHealth;
			}
			// _isBroken under "c" is the last member read. After it the combined result of all
			// fourteen reads is returned.
			memberName = data.ContainsKey ("c") ? "c" : "_isBroken";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model._isBroken = this.Cast<System.Boolean> (model._isBroken, t_memberResult);
			} else {
				var t__isBroken = model._isBroken;
				Result += this.DeserializeMember (data, memberName, ref t__isBroken);
				model._isBroken = t__isBroken;
			}
			return Result;
		}

		/// <summary>
		/// Returns an empty VehicleSaleInfo and ignores data and storageType. Its members are set
		/// afterwards by DoDeserialize.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType)
		 {
			return new ParkingMania2.Economy.Existing.VehicleSaleInfo ();
		}
	}

	/// <summary>
	/// Maps VehicleSkin's eleven members to keys. Colors 0, _selectedColor 1, _isUseRandom b,
	/// UpgradeType 2, IsLocked 3, CarId 5, UpgradeId 6, _isEnabled 7, _selectedColorIndex 8,
	/// _isShowed 9, Id a.
	/// </summary>
	public class ParkingMania2_Economy_Existing_VehicleSkin_DirectConverter : fsDirectConverter<ParkingMania2.Economy.Existing.VehicleSkin> {
		public ParkingMania2_Economy_Existing_VehicleSkin_DirectConverter () {
			// Registers VehicleSkin for ahead-of-time compilation each time the converter is
			// constructed.
			fsAotCompilationManager.AddAotCompilation ((typeof (ParkingMania2.Economy.Existing.VehicleSkin)));
		}

		/// <summary>
		/// Writes all eleven members, with Id last under "a", and sums every SerializeMember result
		/// into one fsResult.
		/// </summary>
		protected override fsResult DoSerialize (ParkingMania2.Economy.Existing.VehicleSkin model, Dictionary<string,fsData> serialized) {
			fsResult Result = fsResult.Success;


			Result += this.SerializeMember(serialized, "0", model.Colors);
			Result += this.SerializeMember(serialized, "1", model._selectedColor);
			Result += this.SerializeMember(serialized, "b", model._isUseRandom);
			Result += this.SerializeMember(serialized, "2", model.UpgradeType);
			Result += this.SerializeMember(serialized, "3", model.IsLocked);
			Result += this.SerializeMember(serialized, "5", model.CarId);
			Result += this.SerializeMember(serialized, "6", model.UpgradeId);
			Result += this.SerializeMember(serialized, "7", model._isEnabled);
			Result += this.SerializeMember(serialized, "8", model._selectedColorIndex);
			Result += this.SerializeMember(serialized, "9", model._isShowed);
			Result += this.SerializeMember(serialized, "a", model.Id);

			return Result;
		}




		/// <summary>
		/// Id is read first from "a". The other ten members follow in write order, each through a
		/// seeded local and the same "$type" check.
		/// </summary>
		protected override fsResult DoDeserialize (Dictionary<string,fsData> data, ref ParkingMania2.Economy.Existing.VehicleSkin model) {
			fsResult Result = fsResult.Success;

			string memberName = null;

			// Uses "a" when present, else the name "Id". Id is read straight into its own type
			// with no polymorphic path.
			memberName = data.ContainsKey ("a") ? "a" : "Id";
			var t_Id = model.Id;
			Result += this.DeserializeMember (data, memberName, ref t_Id);
			model.Id = t_Id;
			// Colors is a List of VehicleUpgradeColor under "0". A "$type" wrapper is cast to that
			// list type.
			memberName = data.ContainsKey ("0") ? "0" : "Colors";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.Colors = this.Cast<System.Collections.Generic.List<ParkingMania2.Economy.Existing.VehicleUpgradeColor>> (model.Colors, t_memberResult);
			} else {
				var t_Colors = model.Colors;
				Result += this.DeserializeMember (data, memberName, ref t_Colors);
				model.Colors = t_Colors;
			}
			// _selectedColor is a single VehicleUpgradeColor, stored under "1" separately from the
			// Colors list. It is cast to VehicleUpgradeColor when it arrives wrapped with "$type".
			memberName = data.ContainsKey ("1") ? "1" : "_selectedColor";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model._selectedColor = this.Cast<ParkingMania2.Economy.Existing.VehicleUpgradeColor> (model._selectedColor, t_memberResult);
			} else {
				var t__selectedColor = model._selectedColor;
				Result += this.DeserializeMember (data, memberName, ref t__selectedColor);
				model._selectedColor = t__selectedColor;
			}
			// _isUseRandom is read from "b", its written key, even though it comes between the "1"
			// and "2" members.
			memberName = data.ContainsKey ("b") ? "b" : "_isUseRandom";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model._isUseRandom = this.Cast<System.Boolean> (model._isUseRandom, t_memberResult);
			} else {
				var t__isUseRandom = model._isUseRandom;
				Result += this.DeserializeMember (data, memberName, ref t__isUseRandom);
				model._isUseRandom = t__isUseRandom;
			}
			// UpgradeType under "2" is cast to the UpgradeType type when a "$type" wrapper is
			// present.
			memberName = data.ContainsKey ("2") ? "2" : "UpgradeType";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.UpgradeType = this.Cast<ParkingMania2.Economy.Existing.UpgradeType> (model.UpgradeType, t_memberResult);
			} else {
				var t_UpgradeType = model.UpgradeType;
				Result += this.DeserializeMember (data, memberName, ref t_UpgradeType);
				model.UpgradeType = t_UpgradeType;
			}
			memberName = data.ContainsKey ("3") ? "3" : "IsLocked";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.IsLocked = this.Cast<System.Boolean> (model.IsLocked, t_memberResult);
			} else {
				var t_IsLocked = model.IsLocked;
				Result += this.DeserializeMember (data, memberName, ref t_IsLocked);
				model.IsLocked = t_IsLocked;
			}
			// CarId is read from "5", which in this class means CarId and not Id.
			memberName = data.ContainsKey ("5") ? "5" : "CarId";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.CarId = this.Cast<System.String> (model.CarId, t_memberResult);
			} else {
				var t_CarId = model.CarId;
				Result += this.DeserializeMember (data, memberName, ref t_CarId);
				model.CarId = t_CarId;
			}
			memberName = data.ContainsKey ("6") ? "6" : "UpgradeId";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model.UpgradeId = this.Cast<System.String> (model.UpgradeId, t_memberResult);
			} else {
				var t_UpgradeId = model.UpgradeId;
				Result += this.DeserializeMember (data, memberName, ref t_UpgradeId);
				model.UpgradeId = t_UpgradeId;
			}
			memberName = data.ContainsKey ("7") ? "7" : "_isEnabled";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model._isEnabled = this.Cast<System.Boolean> (model._isEnabled, t_memberResult);
			} else {
				var t__isEnabled = model._isEnabled;
				Result += this.DeserializeMember (data, memberName, ref t__isEnabled);
				model._isEnabled = t__isEnabled;
			}
			// _selectedColorIndex is an int under "8". It is read independently of _selectedColor
			// and Colors, with nothing here tying it to either.
			memberName = data.ContainsKey ("8") ? "8" : "_selectedColorIndex";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model._selectedColorIndex = this.Cast<System.Int32> (model._selectedColorIndex, t_memberResult);
			} else {
				var t__selectedColorIndex = model._selectedColorIndex;
				Result += this.DeserializeMember (data, memberName, ref t__selectedColorIndex);
				model._selectedColorIndex = t__selectedColorIndex;
			}
			memberName = data.ContainsKey ("9") ? "9" : "_isShowed";
			if (data.ContainsKey (memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey ("$type")) {
				var type = data[memberName].AsDictionary["$type"].AsString;
				var resolvedType = Type.GetType (type);

				object t_memberResult;
				Result += DeserializeMember (data, memberName, resolvedType, out t_memberResult);
				model._isShowed = this.Cast<System.Boolean> (model._isShowed, t_memberResult);
			} else {
				var t__isShowed = model._isShowed;
				Result += this.DeserializeMember (data, memberName, ref t__isShowed);
				model._isShowed = t__isShowed;
			}
			// Returns the accumulated result once all eleven members have been attempted.
			return Result;
		}

		/// <summary>
		/// Creates an empty VehicleSkin and ignores data and storageType. DoDeserialize fills it
		/// afterwards through its ref parameter.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType)
		 {
			return new ParkingMania2.Economy.Existing.VehicleSkin ();
		}
	}



}
