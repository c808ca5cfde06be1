// Stand-in for the Unity engine (UnityEngine): GameObject holding its components, activation, lookups by name and tag.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal Transform _transform;
		internal bool _activeSelf = true, _isAsset, _dontDestroy;
		string _tag = "Untagged";
		int _layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Type.EmptyTypes) { }
		public GameObject(string name, params Type[] components)
		{
			_name = name;
			_transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			PlayerLoop.Register(this);
			foreach (var t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		public Transform transform => _transform;
		public GameObject gameObject => this;
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => !_destroyed && !_isAsset && _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);
		/// <summary>
		/// This stub accepts any string, and CompareTag just compares strings. Unity throws when a
		/// tag is set that the project's tag list does not define, and CompareTag logs an error for
		/// such a tag.
		/// </summary>
		public string tag { get => _tag; set => _tag = value; }
		public int layer { get => _layer; set { if (value < 0 || value > 31) Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); else _layer = value; } }
		/// <summary>
		/// This stub always gives the active scene, whatever scene the object was created or loaded
		/// in. Unity returns the scene the object belongs to.
		/// </summary>
		public Scene scene => SceneManager.GetActiveScene();
		public bool CompareTag(string tag) => _tag == tag;

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			_activeSelf = value;
			PlayerLoop.RefreshHierarchy(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return null;
			if (componentType == typeof(RectTransform)) return _transform is RectTransform ? null : ReplaceTransform();
			if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType)) { Debug.LogError($"AddComponent asking for invalid type '{componentType}'"); return null; }
			if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null) return null;
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req.IsAbstract ? ConcreteOf(req) : req);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c._gameObject = this;
			_components.Add(c);
			if (c is MonoBehaviour mb) PlayerLoop.Added(mb);
			return c;
		}

		// An abstract required component (TMP_Text) stands for the concrete one a scene would hold there.
		static Type ConcreteOf(Type type) => type.Assembly.GetTypes().FirstOrDefault(t => !t.IsAbstract && type.IsAssignableFrom(t)) ?? type;

		Component ReplaceTransform()
		{
			var old = _transform;
			var rt = new RectTransform { _gameObject = this };
			old.CopyLocalTo(rt);
			rt._parent = old._parent;
			if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rt;
			foreach (var ch in old._children) { ch._parent = rt; rt._children.Add(ch); }
			old._children.Clear();
			_components[0] = rt; _transform = rt; old._destroyed = true;
			return rt;
		}

		public Component GetComponent(Type type) => _components.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent(string type) => _components.FirstOrDefault(c => c.GetType().Name == type);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
		public Component[] GetComponents(Type type) => _components.Where(type.IsInstanceOfType).ToArray();
		public T[] GetComponents<T>() => _components.OfType<T>().ToArray();
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(_components.OfType<T>()); }

		IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var ch in _transform._children.ToArray())
				foreach (var g in ch.gameObject.SelfAndDescendants(includeInactive)) yield return g;
		}
		IEnumerable<GameObject> SelfAndAncestors(bool includeInactive)
		{
			for (var t = _transform; t != null; t = t._parent) if (includeInactive || t.gameObject.activeInHierarchy) yield return t.gameObject;
		}
		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
		public Component GetComponentInChildren(Type type, bool includeInactive) => SelfAndDescendants(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => SelfAndDescendants(includeInactive).SelectMany(g => g._components.OfType<T>()).ToArray();
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
		public Component GetComponentInParent(Type type) => SelfAndAncestors(false).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
		public T[] GetComponentsInParent<T>(bool includeInactive) => SelfAndAncestors(includeInactive).SelectMany(g => g._components.OfType<T>()).ToArray();

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Deliver(new[] { this }, methodName, value, options);
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Deliver(SelfAndDescendants(false).ToArray(), methodName, parameter, options);
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Deliver(SelfAndAncestors(false).ToArray(), methodName, value, options);
		void Deliver(GameObject[] targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var g in targets)
				foreach (var mb in g._components.OfType<MonoBehaviour>().ToArray())
					received |= Messages.Send(mb, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {methodName} has no receiver!");
		}

		public static GameObject Find(string name)
		{
			foreach (var go in PlayerLoop.SceneObjects.ToArray())
			{
				if (go._destroyed || !go.activeInHierarchy || go._transform._parent != null) continue;
				if (go._name == name) return go;
				int slash = name.IndexOf('/');
				if (slash > 0 && go._name == name.Substring(0, slash)) { var t = go._transform.Find(name.Substring(slash + 1)); if (t != null && t.gameObject.activeInHierarchy) return t.gameObject; }
			}
			return PlayerLoop.SceneObjects.FirstOrDefault(go => !go._destroyed && go.activeInHierarchy && go._name == name);
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		/// <summary>
		/// In this stub an undefined tag simply matches nothing, giving an empty array here and
		/// null from FindWithTag. Unity throws for a tag the project does not define.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => PlayerLoop.SceneObjects.Where(go => !go._destroyed && go.activeInHierarchy && go._tag == tag).ToArray();
	}

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
