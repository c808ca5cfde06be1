// Stand-in for the Unity engine (UnityEngine): Object with Unity's null, Component, Behaviour, MonoBehaviour, ScriptableObject, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{

	public class Object
	{
		static int _nextId;
		readonly int _instanceId = --_nextId;
		internal string _name = "";
		internal bool _destroyed;

		public string name { get => this is Component c ? c.gameObject._name : _name; set { if (this is Component c) c.gameObject._name = value; else _name = value; } }
		public int GetInstanceID() => _instanceId;
		public override int GetHashCode() => _instanceId;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
		public override string ToString() => $"{name} ({GetType().FullName})";

		internal static bool IsNull(Object o) => (object)o == null || o._destroyed;
		public static bool operator ==(Object x, Object y) { bool xn = IsNull(x), yn = IsNull(y); return xn || yn ? xn && yn : ReferenceEquals(x, y); }
		public static bool operator !=(Object x, Object y) => !(x == y);
		public static implicit operator bool(Object exists) => !IsNull(exists);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) PlayerLoop.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) PlayerLoop.DestroyNow(obj); }
		/// <summary>
		/// The flag is ignored here, so assets and scene objects are destroyed alike; Unity refuses
		/// to destroy an asset unless allowDestroyingAssets is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyImmediate(obj);
		/// <summary>
		/// Called on a child object or its component, this stub marks the hierarchy's root to
		/// survive loading; Unity only warns in that case and keeps nothing.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject._dontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in PlayerLoop.SceneObjects.ToArray())
			{
				if (go._destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (var c in go._components) if (!c._destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null);
		public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Clone(original, parent, instantiateInWorldSpace, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, true, (position, rotation));
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, parent, true, (position, rotation));
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate(original, parent, false);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		public GameObject gameObject => _gameObject;
		public Transform transform => _gameObject?._transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public void GetComponents<T>(List<T> results) => gameObject.GetComponents(results);
		public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type t) => gameObject.GetComponentInChildren(t);
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) => gameObject.GetComponentsInChildren(includeInactive, result);
		public void GetComponentsInChildren<T>(List<T> results) => gameObject.GetComponentsInChildren(false, results);
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public Component GetComponentInParent(Type t) => gameObject.GetComponentInParent(t);
		public T[] GetComponentsInParent<T>() => gameObject.GetComponentsInParent<T>(false);
		public T[] GetComponentsInParent<T>(bool includeInactive) => gameObject.GetComponentsInParent<T>(includeInactive);
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(methodName, parameter, options);
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessageUpwards(methodName, value, options);
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled { get => _enabled; set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour mb) PlayerLoop.Refresh(mb); } }
		public bool isActiveAndEnabled => _enabled && gameObject != null && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started, _live;
		internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!gameObject.activeInHierarchy) { Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!"); return null; }
			return Coroutine.Start(this, routine);
		}
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
			var routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
			var c = StartCoroutine(routine);
			if (c != null) c._methodName = methodName;
			return c;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in _coroutines.ToArray()) if (c._root == routine) c.Stop(); }
		public void StopCoroutine(string methodName) { foreach (var c in _coroutines.ToArray()) if (c._methodName == methodName) c.Stop(); }
		/// <summary>
		/// Invoke and InvokeRepeating run as entries in _coroutines here, so this also cancels
		/// pending invokes; in Unity StopAllCoroutines leaves them running and only CancelInvoke
		/// stops them.
		/// </summary>
		public void StopAllCoroutines() { foreach (var c in _coroutines.ToArray()) c.Stop(); }

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Coroutine.Start(this, InvokeRoutine(methodName, time, repeatRate))._invokeName = methodName;
		IEnumerator InvokeRoutine(string methodName, float time, float repeatRate)
		{
			if (time > 0) yield return new WaitForSeconds(time);
			do { Messages.Send(this, methodName, null, true); if (repeatRate > 0) yield return new WaitForSeconds(repeatRate); } while (repeatRate > 0);
		}
		public void CancelInvoke() { foreach (var c in _coroutines.ToArray()) if (c._invokeName != null) c.Stop(); }
		public void CancelInvoke(string methodName) { foreach (var c in _coroutines.ToArray()) if (c._invokeName == methodName) c.Stop(); }
		public static void print(object message) => Debug.Log(message);
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			so.Awaken();
			return so;
		}
		internal void Awaken() { Messages.Send(this, "Awake", null, false); Messages.Send(this, "OnEnable", null, false); }
	}

	// Instantiate: deep copy of a GameObject hierarchy (or of a single asset), references inside the copy remapped to the clones.
	static class Cloner
	{
		public static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3 pos, Quaternion rot)? place)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				var type = original.GetType();
				var copy = (Object)(type.GetConstructor(new[] { type }) is ConstructorInfo copyCtor ? copyCtor.Invoke(new object[] { original }) : Activator.CreateInstance(type, true));
				var map = new Dictionary<Object, Object> { [original] = copy };
				CopyFields(original, copy, map, typeof(Object));
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject so) so.Awaken();
				return copy;
			}
			var goMap = new Dictionary<Object, Object>();
			PlayerLoop.SuspendLifecycle++;
			GameObject root;
			try
			{
				root = CreateShell(srcGo, goMap);
				foreach (var pair in goMap.ToArray()) if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, goMap, BaseOf(src));
				root.name = srcGo.name + "(Clone)";
				var t = root.transform;
				if (parent != null) t.SetParent(parent, false);
				if (place.HasValue) { t.position = place.Value.pos; t.rotation = place.Value.rot; }
				else if (parent == null || worldSpace) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
			}
			finally { PlayerLoop.SuspendLifecycle--; }
			PlayerLoop.RefreshHierarchy(root);
			return original is Component oc ? (Object)goMap[oc] : root;
		}

		static Type BaseOf(Component c) => c is MonoBehaviour ? typeof(MonoBehaviour) : c is Behaviour ? typeof(Behaviour) : typeof(Component);

		static GameObject CreateShell(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			go._activeSelf = src._activeSelf; go.layer = src.layer; go.tag = src.tag;
			map[src] = go;
			src.transform.CopyLocalTo(go.transform);
			map[src.transform] = go.transform;
			foreach (var c in src._components)
			{
				if (c is Transform || c._destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc._gameObject = go; go._components.Add(nc);
				if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
				map[c] = nc;
				if (nc is MonoBehaviour nmb) PlayerLoop.Added(nmb);
			}
			foreach (Transform child in src.transform) CreateShell(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, Type stopAt, int depth = 0)
		{
			for (var t = src.GetType(); t != null && t != stopAt && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField)) || PlayerLoop.IsStandIn(t)) || (f.IsInitOnly && !PlayerLoop.IsStandIn(t))) continue;
					if (CloneValue(f.GetValue(src), map, depth, out var v)) f.SetValue(dst, v);
				}
		}

		// [Serializable] on the class, or on a stand-in base class (PlayMaker actions are copied by value).
		static bool CopiedByValue(Type type)
		{
			for (var t = type; t != null; t = t.BaseType)
				if (t.IsSerializable && (t == type || PlayerLoop.IsStandIn(t))) return true;
			return false;
		}

		static bool CloneValue(object value, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = value;
			switch (value)
			{
				// A null field stays null in the copy, while Unity's serializer gives a null field
				// of a plain [Serializable] class a new default instance when it clones.
				case null: case string _: return true;
				case Object o: result = map.TryGetValue(o, out var m) ? m : o; return true;
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) { if (CloneValue(a.GetValue(i), map, depth, out var e)) arr.SetValue(e, i); }
					result = arr; return true;
				// The copy gets a new empty event of the same type, so persistent listeners set on
				// the original are lost; Unity's Instantiate copies those listeners.
				case Events.UnityEventBase _: result = Activator.CreateInstance(value.GetType(), true); return true;
			}
			var type = value.GetType();
			if (type.IsPrimitive || type.IsEnum) return true;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value) { CloneValue(item, map, depth, out var e); list.Add(e); }
				result = list; return true;
			}
			if (type.IsValueType) return true;
			// Nested plain objects stop being copied once depth passes 7, and such fields keep the
			// copy's own default; Unity's serializer goes down to 10 levels.
			if (!CopiedByValue(type) || depth > 7 || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return false;
			result = Activator.CreateInstance(type, true);
			CopyFields(value, result, map, typeof(object), depth + 1);
			return true;
		}
	}

	// Unity messages: methods found by name, private or public, anywhere up the class chain.
	static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> Cache = new Dictionary<(Type, string, int), MethodInfo>();

		public static MethodInfo Find(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (Cache.TryGetValue(key, out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= argCount && x.GetParameters().Length >= argCount - 1 && !x.IsGenericMethod);
			return Cache[key] = m;
		}

		public static bool Send(object target, string name, object arg, bool withArg)
		{
			var m = Find(target.GetType(), name, withArg ? 1 : 0);
			if (m == null) return false;
			try
			{
				var r = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy) Coroutine.Start(mb, e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException, target as Object); }
			return true;
		}
	}
}
