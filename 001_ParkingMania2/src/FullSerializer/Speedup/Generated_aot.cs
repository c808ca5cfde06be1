/*
 * Converts a settings object holding four boolean fields, and a Unity Vector3, to and from
 * FullSerializer dictionaries keyed by member name. Serialization writes each member under its own
 * key and merges the per-member fsResult values into one result. Deserialization reads the same
 * keys back into the model, which is passed by ref. Each member is read either through a "$type"
 * path that resolves a runtime type or through a plain typed path. CreateInstance supplies the
 * starting object that DoDeserialize then fills.
 */
namespace FullSerializer.Speedup {
	
	
	
	/// <summary>
	/// Converter for ShaderSettings, whose four bool fields are copied one by one under keys
	/// matching their field names.
	/// </summary>
	public class ParkingMania2_Settings_ShaderSettings_DirectConverter : fsDirectConverter<ParkingMania2.Settings.ShaderSettings> {
		
		public ParkingMania2_Settings_ShaderSettings_DirectConverter() {
			// Registers ShaderSettings with fsAotCompilationManager each time this converter is
			// constructed.
			FullSerializer.fsAotCompilationManager.AddAotCompilation(typeof(ParkingMania2.Settings.ShaderSettings));
		}
		
		protected override FullSerializer.fsResult DoSerialize(ParkingMania2.Settings.ShaderSettings model, System.Collections.Generic.Dictionary<string, FullSerializer.fsData> serialized) {
			// Starts as Success, and each += merges in one member's result, so a failing member
			// does not stop the members after it from being written.
			FullSerializer.fsResult result = FullSerializer.fsResult.Success;
			result += this.SerializeMember<bool>(serialized, "_vehicleReflectionEnabled", model._vehicleReflectionEnabled);
			result += this.SerializeMember<bool>(serialized, "_vehicleMasksEnabled", model._vehicleMasksEnabled);
			result += this.SerializeMember<bool>(serialized, "_vehicleNormalMapEnabled", model._vehicleNormalMapEnabled);
			result += this.SerializeMember<bool>(serialized, "_vehicleGradientEnabled", model._vehicleGradientEnabled);
			return result;
		}
		
		protected override FullSerializer.fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, FullSerializer.fsData> data, ref ParkingMania2.Settings.ShaderSettings model) {
			FullSerializer.fsResult result = FullSerializer.fsResult.Success;
			string memberName = null;
			memberName = (data.ContainsKey("_vehicleReflectionEnabled") ? "_vehicleReflectionEnabled" : "_vehicleReflectionEnabled");
			// A value stored as a dictionary containing "$type" carries an explicit runtime type,
			// so it takes the first branch. Any other value, including a plain JSON bool, takes
			// the typed branch below.
			if ((data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))) {
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				// The type name from the data is resolved with Type.GetType and used as the
				// storage type for this one member.
				System.Type storageType = System.Type.GetType(typeName);
				object fv = null;
				result += this.DeserializeMember(data, memberName, storageType, out fv);
				// Cast converts the untyped result back to bool and is also given the field's
				// current value.
				model._vehicleReflectionEnabled = this.Cast<bool>(model._vehicleReflectionEnabled, fv);
			}
			else {
				// fv is seeded from the current field before the ref call, and only fv is copied
				// back, so the field is assigned exactly once after the read.
				System.Boolean fv = model._vehicleReflectionEnabled;
				result += this.DeserializeMember<System.Boolean>(data, memberName, ref fv);
				model._vehicleReflectionEnabled = fv;
			}
			// Same two-branch read as above, for the masks flag.
			memberName = (data.ContainsKey("_vehicleMasksEnabled") ? "_vehicleMasksEnabled" : "_vehicleMasksEnabled");
			if ((data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))) {
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type storageType = System.Type.GetType(typeName);
				object fv = null;
				result += this.DeserializeMember(data, memberName, storageType, out fv);
				model._vehicleMasksEnabled = this.Cast<bool>(model._vehicleMasksEnabled, fv);
			}
			else {
				System.Boolean fv = model._vehicleMasksEnabled;
				result += this.DeserializeMember<System.Boolean>(data, memberName, ref fv);
				model._vehicleMasksEnabled = fv;
			}
			// Same two-branch read, for the normal-map flag.
			memberName = (data.ContainsKey("_vehicleNormalMapEnabled") ? "_vehicleNormalMapEnabled" : "_vehicleNormalMapEnabled");
			if ((data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))) {
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type storageType = System.Type.GetType(typeName);
				object fv = null;
				result += this.DeserializeMember(data, memberName, storageType, out fv);
				model._vehicleNormalMapEnabled = this.Cast<bool>(model._vehicleNormalMapEnabled, fv);
			}
			else {
				System.Boolean fv = model._vehicleNormalMapEnabled;
				result += this.DeserializeMember<System.Boolean>(data, memberName, ref fv);
				model._vehicleNormalMapEnabled = fv;
			}
			// Same two-branch read, for the gradient flag. The keys read here must stay identical
			// to those written in DoSerialize.
			memberName = (data.ContainsKey("_vehicleGradientEnabled") ? "_vehicleGradientEnabled" : "_vehicleGradientEnabled");
			if ((data.ContainsKey(memberName) && data[memberName].IsDictionary && data[memberName].AsDictionary.ContainsKey("$type"))) {
				string typeName = data[memberName].AsDictionary["$type"].AsString;
				System.Type storageType = System.Type.GetType(typeName);
				object fv = null;
				result += this.DeserializeMember(data, memberName, storageType, out fv);
				model._vehicleGradientEnabled = this.Cast<bool>(model._vehicleGradientEnabled, fv);
			}
			else {
				System.Boolean fv = model._vehicleGradientEnabled;
				result += this.DeserializeMember<System.Boolean>(data, memberName, ref fv);
				model._vehicleGradientEnabled = fv;
			}
			// The merged result reflects every member attempted, not just the last one.
			return result;
		}
		
		public override object CreateInstance(FullSerializer.fsData data, System.Type storageType) {
			// DoDeserialize then overwrites the fields of this new instance, so its starting
			// values are the ShaderSettings constructor's.
			return new ParkingMania2.Settings.ShaderSettings();
		}
	}
	
	/// <summary>
	/// Converter for Vector3 that stores the three float components under "x", "y" and "z". Unlike
	/// the ShaderSettings converter, its constructor registers nothing.
	/// </summary>
	public class UnityEngine_Vector3_DirectConverter : fsDirectConverter<UnityEngine.Vector3> {
		
		public UnityEngine_Vector3_DirectConverter() {
		}
		
		protected override FullSerializer.fsResult DoSerialize(UnityEngine.Vector3 model, System.Collections.Generic.Dictionary<string, FullSerializer.fsData> serialized) {
			FullSerializer.fsResult result = FullSerializer.fsResult.Success;
			// The component keys written here are the same literals DoDeserialize looks up.
			result += this.SerializeMember<float>(serialized, "x", model.x);
			result += this.SerializeMember<float>(serialized, "y", model.y);
			result += this.SerializeMember<float>(serialized, "z", model.z);
			return result;
		}
		
		protected override FullSerializer.fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, FullSerializer.fsData> data, ref UnityEngine.Vector3 model) {
			FullSerializer.fsResult result = FullSerializer.fsResult.Success;
			// A component stored as a dictionary with "$type" is read as that runtime type and
			// cast to float. Otherwise it is read directly as a Single.
			if ((data.ContainsKey("x") && data["x"].IsDictionary && data["x"].AsDictionary.ContainsKey("$type"))) {
				string typeName = data["x"].AsDictionary["$type"].AsString;
				System.Type storageType = System.Type.GetType(typeName);
				object fv = null;
				result += this.DeserializeMember(data, "x", storageType, out fv);
				model.x = this.Cast<float>(model.x, fv);
			}
			else {
				// Seeding fv from model.x means the ref read starts from the component's current
				// value.
				System.Single fv = model.x;
				result += this.DeserializeMember<System.Single>(data, "x", ref fv);
				model.x = fv;
			}
			if ((data.ContainsKey("y") && data["y"].IsDictionary && data["y"].AsDictionary.ContainsKey("$type"))) {
				string typeName = data["y"].AsDictionary["$type"].AsString;
				System.Type storageType = System.Type.GetType(typeName);
				object fv = null;
				result += this.DeserializeMember(data, "y", storageType, out fv);
				model.y = this.Cast<float>(model.y, fv);
			}
			else {
				System.Single fv = model.y;
				result += this.DeserializeMember<System.Single>(data, "y", ref fv);
				model.y = fv;
			}
			if ((data.ContainsKey("z") && data["z"].IsDictionary && data["z"].AsDictionary.ContainsKey("$type"))) {
				string typeName = data["z"].AsDictionary["$type"].AsString;
				System.Type storageType = System.Type.GetType(typeName);
				object fv = null;
				result += this.DeserializeMember(data, "z", storageType, out fv);
				model.z = this.Cast<float>(model.z, fv);
			}
			else {
				System.Single fv = model.z;
				result += this.DeserializeMember<System.Single>(data, "z", ref fv);
				model.z = fv;
			}
			// Because model is a ref struct parameter, the updated components reach the caller
			// through it rather than through the return value.
			return result;
		}
		
		public override object CreateInstance(FullSerializer.fsData data, System.Type storageType) {
			// Vector3 is a struct, so default gives (0, 0, 0). For example, data
			// {"x":1,"y":2,"z":3} then becomes (1, 2, 3) through DoDeserialize.
			return default(UnityEngine.Vector3);
		}
	}
}
