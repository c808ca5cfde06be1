// Stand-in for the Unity engine (UnityEngine): the player loop the host drives one frame at a time, message calls, Destroy, scene wiring, Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public const float FrameTime = 1f / 30f;
		internal static readonly List<GameObject> SceneObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		static readonly List<(Object obj, float time)> ToDestroy = new List<(Object, float)>();
		internal static int SuspendLifecycle;

		internal static void Register(GameObject go) => SceneObjects.Add(go);

		internal static void Added(MonoBehaviour mb)
		{
			Behaviours.Add(mb);
			Refresh(mb);
		}

		// Awake once the GameObject is active; OnEnable/OnDisable as "active and enabled" changes.
		internal static void Refresh(MonoBehaviour mb)
		{
			if (SuspendLifecycle > 0 || mb._destroyed || mb._gameObject == null) return;
			var go = mb.gameObject;
			if (go.activeInHierarchy && !mb._awoken)
			{
				mb._awoken = true;
				Messages.Send(mb, "Awake", null, false);
				if (mb._destroyed) return;
			}
			bool live = mb._awoken && mb.enabled && go.activeInHierarchy;
			if (live == mb._live) return;
			mb._live = live;
			Messages.Send(mb, live ? "OnEnable" : "OnDisable", null, false);
		}

		internal static void RefreshHierarchy(GameObject go)
		{
			if (SuspendLifecycle > 0) return;
			foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				Refresh(mb);
				if (!mb.gameObject.activeInHierarchy) mb.StopAllCoroutines();
			}
		}

		internal static void ScheduleDestroy(Object obj, float t) => ToDestroy.Add((obj, t > 0 ? Time.time + t : float.NegativeInfinity));

		internal static void DestroyNow(Object obj)
		{
			if (obj._destroyed) return;
			switch (obj)
			{
				case GameObject go:
					var all = go.transform.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
					var mbs = all.SelectMany(g => g._components.OfType<MonoBehaviour>()).ToArray();
					foreach (var mb in mbs) { mb.StopAllCoroutines(); if (mb._live) { mb._live = false; Messages.Send(mb, "OnDisable", null, false); } }
					foreach (var mb in mbs) if (mb._awoken) Messages.Send(mb, "OnDestroy", null, false);
					go.transform._parent?._children.Remove(go.transform);
					foreach (var g in all) { foreach (var c in g._components) c._destroyed = true; g._destroyed = true; SceneObjects.Remove(g); }
					break;
				case Transform _:
					Debug.LogError("Destroying the transform component is not allowed.");
					break;
				case Component c:
					if (c is MonoBehaviour b)
					{
						b.StopAllCoroutines();
						if (b._live) { b._live = false; Messages.Send(b, "OnDisable", null, false); }
						if (b._awoken) Messages.Send(b, "OnDestroy", null, false);
					}
					c._destroyed = true;
					c.gameObject._components.Remove(c);
					break;
				case ScriptableObject so:
					Messages.Send(so, "OnDisable", null, false);
					Messages.Send(so, "OnDestroy", null, false);
					so._destroyed = true;
					break;
				default:
					obj._destroyed = true;
					break;
			}
		}

		static IEnumerable<MonoBehaviour> Live() => Behaviours.ToArray().Where(mb => mb._live && !mb._destroyed);

		public static void RunFrame()
		{
			Time.Advance();
			SceneManager.ProcessLoads();
			foreach (var mb in Live()) if (!mb._started && mb._live) { mb._started = true; Messages.Send(mb, "Start", null, false); }
			while (Time._fixedTime + Time.fixedDeltaTime <= Time._time)
			{
				Time._fixedTime += Time.fixedDeltaTime; Time._inFixedStep = true;
				foreach (var mb in Live()) if (mb._started && mb._live) Messages.Send(mb, "FixedUpdate", null, false);
				Coroutine.StepAll(Coroutine.Phase.Fixed);
				Time._inFixedStep = false;
			}
			foreach (var mb in Live()) if (mb._started && mb._live) Messages.Send(mb, "Update", null, false);
			Coroutine.StepAll(Coroutine.Phase.Update);
			foreach (var mb in Live()) if (mb._started && mb._live) Messages.Send(mb, "LateUpdate", null, false);
			Coroutine.StepAll(Coroutine.Phase.EndOfFrame);
			foreach (var d in ToDestroy.ToArray())
				if (d.time <= Time.time) { ToDestroy.Remove(d); DestroyNow(d.obj); }
			Behaviours.RemoveAll(mb => mb._destroyed);
		}

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }

		// A scene as Unity would load it: the builder's objects first, then the serialized references wired, then Awake/OnEnable.
		internal static void BuildScene(Action builder, Action wired)
		{
			int start = Behaviours.Count;
			SuspendLifecycle++;
			try
			{
				builder();
				// The wired blank objects are wired in turn, a few levels down, all before any Awake.
				for (int from = start, depth = 0; depth < 4 && from < Behaviours.Count; depth++)
				{
					var batch = Behaviours.Skip(from).ToArray();
					from = Behaviours.Count;
					foreach (var mb in batch) Wire(mb);
				}
				wired?.Invoke();
			}
			catch (Exception e) { Debug.LogException(e); }
			finally { SuspendLifecycle--; }
			foreach (var mb in Behaviours.Skip(start).ToArray()) Refresh(mb);
		}

		// Types of the stand-in libraries: their fields model Unity's own serialized data, not the game's.
		static readonly HashSet<string> StandIns = new HashSet<string> { "UnityEngine", "UnityEngine.UI", "UnityEngine.UI.Extensions", "TextMeshPro", "PlayMaker", "DOTween", "RootMotion", "SRDebugger", "UniRx" };
		internal static bool IsStandIn(Type t) => StandIns.Contains(t.Assembly.GetName().Name);

		// A prefab as authored: its component's serialized references, and theirs, a few levels down.
		internal static void WirePrefab(MonoBehaviour mb, int depth)
		{
			var before = new HashSet<MonoBehaviour>(mb.GetComponentsInChildren<MonoBehaviour>(true));
			Wire(mb, false);
			if (depth > 0)
				foreach (var child in mb.GetComponentsInChildren<MonoBehaviour>(true))
					if (!before.Contains(child)) WirePrefab(child, depth - 1);
		}

		// A prefab made for a game component carries the game components that component looks up on its own object:
		// a get-only property backed by a private, unserialized cache of the same type (e.g. a widget's AnimatorStateSaver,
		// found by GetComponent; not one found in a parent, as a cargo platform's vehicle). Their own RequireComponent (the
		// saver's Animator) comes with them.
		// The stand-in UI components on it are as the editor's default controls make them ("AuthorAsBlank": a scroll
		// view's viewport and content, a control's animator).
		internal static void AddAuthoredCompanions(GameObject go, Type type)
		{
			const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = type; t != null && !IsStandIn(t); t = t.BaseType)
				foreach (var p in t.GetProperties(Declared))
				{
					var pt = p.PropertyType;
					if (!p.CanRead || p.CanWrite || pt.IsAbstract || !typeof(Component).IsAssignableFrom(pt) || IsStandIn(pt) || pt.IsAssignableFrom(type)) continue;
					bool cached = t.GetFields(Declared).Any(f => f.FieldType == pt && f.IsPrivate && !f.IsDefined(typeof(SerializeField)));
					if (cached && go.GetComponent(pt) == null && !CallsInParent(p.GetMethod)) go.AddComponent(pt);
				}
			foreach (var c in go._components.OfType<MonoBehaviour>().Where(c => IsStandIn(c.GetType())).ToArray())
				Messages.Send(c, "AuthorAsBlank", null, false);
		}

		static bool CallsInParent(MethodInfo getter)
		{
			var il = getter.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
			for (int i = 0; i + 4 < il.Length; i++)
			{
				int token = BitConverter.ToInt32(il, i + 1);
				if ((il[i] == 0x28 || il[i] == 0x6F) && ((token >> 24) == 0x0A || (token >> 24) == 0x2B))
					try { if (getter.Module.ResolveMethod(token).Name == "GetComponentInParent") return true; } catch (ArgumentException) { }
			}
			return false;
		}

		static int _prefabNesting;
		// The objects the wiring made as blanks.
		static readonly HashSet<GameObject> Blanks = new HashSet<GameObject>();

		static bool IsOptional(FieldInfo f)
		{
			foreach (var p in f.DeclaringType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				var il = p.GetMethod?.GetMethodBody()?.GetILAsByteArray();
				if (il == null) continue;
				int reads = 0;
				bool nullCheck = false;
				for (int i = 0; i + 4 < il.Length; i++)
				{
					int token = BitConverter.ToInt32(il, i + 1);
					if (il[i] == 0x7B && token == f.MetadataToken) reads++;
					else if (il[i] == 0x7D && token == f.MetadataToken) return false;
					else if (il[i] == 0x28 && ((token >> 24) == 0x0A || (token >> 24) == 0x06))
						try { var m = f.Module.ResolveMethod(token); nullCheck |= m.Name == "op_Inequality" || m.Name == "op_Equality"; } catch (ArgumentException) { }
				}
				if (reads >= 2 && nullCheck) return true;
			}
			return false;
		}

		static void Wire(MonoBehaviour mb, bool sceneRefs = true) => WireFields(mb, mb.GetType(), mb, sceneRefs, 0);

		// The fields of a component, or of a [Serializable] game class it holds (a scene stores those inline, their
		// references wired as the component's own): blank objects go under the component's object.
		static void WireFields(object target, Type type, MonoBehaviour mb, bool sceneRefs, int depth)
		{
			for (var t = type; t != null && t != typeof(object) && !IsStandIn(t); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// A field hidden from the inspector is left as the code sets it: no designer wires it.
					if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(HideInInspector)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
					var v = f.GetValue(target);
					var ft = f.FieldType;
					if (v is Object o ? !Object.IsNull(o) : v != null)
					{
						if (depth < 3 && IsInlineGameClass(v.GetType())) WireFields(v, v.GetType(), mb, sceneRefs, depth + 1);
						continue;
					}
					object value = null;
					// A prefab the game ships under the field's name (Resources/<name>.prefab.json) is referenced as that asset.
					var shipped = typeof(Component).IsAssignableFrom(ft) && Resources.HasPrefab(f.Name.TrimStart('_')) ? Resources.Load(f.Name.TrimStart('_'), ft) : null;
					// A game component the scene holds exactly once (a manager the host built) is referenced; anything else gets a
					// blank object of its own (another field's blank is that field's part, never shared).
					var existing = shipped == null && sceneRefs && typeof(Component).IsAssignableFrom(ft) && !IsStandIn(ft)
						? SceneObjects.Where(g => !g._destroyed && !g._isAsset && !Blanks.Contains(g)).SelectMany(g => g._components).Where(c => ft.IsInstanceOfType(c) && c != mb).Take(2).ToArray() : new Component[0];
					if (shipped != null) value = shipped;
					else if (existing.Length == 1) value = existing[0];
					// A reference the class reads only through a fallback (field != null ? field : other) is optional: left unset, as a scene leaves it.
					else if (IsOptional(f)) continue;
					else if (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && ConcreteFor(ft, f.Name) != null))
					{
						var ct = ft == typeof(GameObject) ? ft : ConcreteFor(ft, f.Name);
						var go = new GameObject(f.Name, mb.transform is RectTransform || ct == typeof(RectTransform) || IsUi(ct) ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
						// A prefab reference (_starPrefab) is a prefab asset, as Resources makes one: outside the scene, never live,
						// only copied by Instantiate. A position (_targetPosition) is a place in the prefab around the holder, not
						// one of its parts: it goes beside the holder, leaving the holder's children (e.g. a tween's particles) as
						// the game makes them. Anything else is a part of the holder, under its object.
						bool prefab = f.Name.EndsWith("Prefab", StringComparison.OrdinalIgnoreCase);
						bool position = typeof(Transform).IsAssignableFrom(ct) && f.Name.EndsWith("Position", StringComparison.OrdinalIgnoreCase) && mb.transform.parent != null;
						Blanks.Add(go);
						if (prefab) { go._isAsset = true; SceneObjects.Remove(go); }
						else if (position) go.transform.SetParent(mb.transform.parent, false);
						// A UI control (a component other than a bare rect) sits in an object of its own under the holder, as a
						// prefab's controls sit in their rows and groups: hiding the control's parent hides the control, not the holder.
						else if (go.transform is RectTransform && ct != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(ct))
						{
							var group = new GameObject(f.Name + "Group", typeof(RectTransform));
							Blanks.Add(group);
							group.transform.SetParent(mb.transform, false);
							go.transform.SetParent(group.transform, false);
						}
						else go.transform.SetParent(mb.transform, false);
						value = ct == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(ct) ? (object)go.transform : go.AddComponent(ct);
						if (value is Component added && !(value is Transform)) AddAuthoredCompanions(go, added.GetType());
						if (prefab && value is MonoBehaviour asset && _prefabNesting < 2)
						{
							_prefabNesting++;
							try { WirePrefab(asset, 2); } finally { _prefabNesting--; }
						}
					}
					else if (ft == typeof(string)) value = "";
					// A UI component's list of rects (the parts it measures or keeps on screen) lists one at least: its own.
					else if (ft == typeof(RectTransform[]) && mb.transform is RectTransform rect) value = new[] { rect };
					else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
					else if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						value = Activator.CreateInstance(ft);
						if (depth < 3 && IsInlineGameClass(ft)) WireFields(value, ft, mb, sceneRefs, depth + 1);
					}
					if (value != null) f.SetValue(target, value);
				}
		}

		// An abstract reference holds one of its concrete classes in a scene: the one the field names (_wheelRotate: a
		// WheelRotateWidget), else the only one there is.
		static Type ConcreteFor(Type type, string fieldName)
		{
			if (!type.IsAbstract) return type;
			var concrete = type.Assembly.GetTypes().Where(t => !t.IsAbstract && !t.ContainsGenericParameters && type.IsAssignableFrom(t)).ToArray();
			var named = concrete.Where(t => t.Name.StartsWith(fieldName.TrimStart('_'), StringComparison.OrdinalIgnoreCase)).ToArray();
			return named.Length == 1 ? named[0] : concrete.Length == 1 ? concrete[0] : null;
		}

		// A UI component (a UIBehaviour) sits on a rect, as UI objects do.
		static bool IsUi(Type t)
		{
			for (; t != null; t = t.BaseType) if (t.FullName == "UnityEngine.EventSystems.UIBehaviour") return true;
			return false;
		}

		// A game component whose serialized parts are UI (controls, graphics, rects) is a UI object: its prefab sits on a rect.
		internal static bool HasUiParts(Type type)
		{
			for (var t = type; t != null && typeof(Component).IsAssignableFrom(t) && !IsStandIn(t); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && (ft == typeof(RectTransform) || IsUi(ft))) return true;
				}
			return false;
		}

		static bool IsInlineGameClass(Type t) => t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !IsStandIn(t)
			&& t.Assembly != typeof(object).Assembly && !t.Assembly.GetName().Name.StartsWith("System");
	}

	public sealed class Time
	{
		internal static float _time, _unscaledTime, _fixedTime, _deltaTime, _unscaledDeltaTime, _timeScale = 1f, _fixedDeltaTime = 0.02f;
		internal static int _frameCount;
		internal static bool _inFixedStep;
		internal static void Advance()
		{
			_frameCount++;
			_unscaledDeltaTime = PlayerLoop.FrameTime;
			_deltaTime = PlayerLoop.FrameTime * _timeScale;
			_unscaledTime += _unscaledDeltaTime;
			_time += _deltaTime;
		}
		public static float deltaTime => _inFixedStep ? _fixedDeltaTime : _deltaTime;
		public static float unscaledDeltaTime => _unscaledDeltaTime;
		public static float smoothDeltaTime => _deltaTime;
		public static float time => _inFixedStep ? _fixedTime : _time;
		public static float unscaledTime => _unscaledTime;
		public static float fixedTime => _fixedTime;
		// The stand-in's clock is the frame clock: real time advances one frame step per frame.
		public static float realtimeSinceStartup => _unscaledTime;
		public static float timeScale { get => _timeScale; set => _timeScale = Math.Max(0f, value); }
		public static float fixedDeltaTime { get => _fixedDeltaTime; set => _fixedDeltaTime = Math.Max(0.0001f, value); }
		public static int frameCount => _frameCount;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float _until;
		public WaitForSecondsRealtime(float time) { _until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting => Time.realtimeSinceStartup < _until;
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> _predicate;
		public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
		public override bool keepWaiting => !_predicate();
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> _predicate;
		public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
		public override bool keepWaiting => _predicate();
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool _done;
		internal float _progress;
		Action<AsyncOperation> _completed;
		public bool isDone => _done;
		public float progress => _progress;
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
		public event Action<AsyncOperation> completed { add { _completed += value; if (_done) value(this); } remove => _completed -= value; }
		internal void Complete() { _done = true; _progress = 1f; _completed?.Invoke(this); }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Phase { Fixed, Update, EndOfFrame }
		static readonly List<Coroutine> All = new List<Coroutine>();
		readonly MonoBehaviour _owner;
		internal readonly IEnumerator _root;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal string _methodName, _invokeName;
		object _wait;
		float _resumeAt;
		int _yieldFrame;
		internal bool _done;

		Coroutine(MonoBehaviour owner, IEnumerator routine) { _owner = owner; _root = routine; _stack.Push(routine); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine(owner, routine);
			owner._coroutines.Add(c);
			All.Add(c);
			c.Advance();
			return c;
		}

		internal void Stop()
		{
			_done = true;
			_owner._coroutines.Remove(this);
			All.Remove(this);
		}

		void Advance()
		{
			while (!_done)
			{
				var top = _stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e, _owner); Stop(); return; }
				if (_done) return;
				if (!moved) { _stack.Pop(); if (_stack.Count == 0) { Stop(); return; } continue; }
				var y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { _stack.Push(nested); continue; }
				_wait = y;
				_yieldFrame = Time.frameCount;
				if (y is WaitForSeconds ws) _resumeAt = Time.time + ws._seconds;
				return;
			}
		}

		bool Ready(Phase phase)
		{
			switch (_wait)
			{
				case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
				case WaitForFixedUpdate _: return phase == Phase.Fixed;
				case WaitForSeconds _: return phase == Phase.Update && Time.time >= _resumeAt;
				case CustomYieldInstruction c: return phase == Phase.Update && !c.keepWaiting;
				case AsyncOperation op: return phase == Phase.Update && op.isDone;
				case Coroutine co: return phase == Phase.Update && co._done;
				default: return phase == Phase.Update && Time.frameCount > _yieldFrame;
			}
		}

		internal static void StepAll(Phase phase)
		{
			foreach (var c in All.ToArray())
			{
				if (c._done) continue;
				if (c._owner._destroyed) { c.Stop(); continue; }
				if (c.Ready(phase)) c.Advance();
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal string _name;
		public string name => _name;
		public bool IsValid() => _name != null;
	}

	public class SceneManager
	{
		static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
		static readonly Dictionary<string, Action> Wired = new Dictionary<string, Action>();
		internal static readonly List<string> _order = new List<string>();
		static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> Pending = new List<(string, LoadSceneMode, AsyncOperation)>();
		static string _active;
		internal static float _levelLoadTime;

		// The host says what each scene holds: the builder creates its GameObjects and components; wired, if given,
		// runs once the references are wired and before Awake, to set what the scene authors (e.g. objects saved inactive).
		public static void RegisterSceneBuilder(string name, Action builder, Action wired = null) { Builders[name] = builder; Wired[name] = wired; if (!_order.Contains(name)) _order.Add(name); }

		public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static Scene GetActiveScene() => new Scene { _name = _active };

		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);
		public static void LoadScene(int sceneBuildIndex) => LoadScene(_order.ElementAtOrDefault(sceneBuildIndex) ?? "#" + sceneBuildIndex);
		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			if (!Builders.ContainsKey(sceneName)) { Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded."); return null; }
			var op = new AsyncOperation();
			Pending.Add((sceneName, mode, op));
			return op;
		}

		internal static void ProcessLoads()
		{
			foreach (var p in Pending.ToArray())
			{
				if (!p.op.allowSceneActivation) { p.op._progress = 0.9f; continue; }
				Pending.Remove(p);
				if (p.mode == LoadSceneMode.Single)
					foreach (var go in PlayerLoop.SceneObjects.ToArray())
						if (!go._destroyed && go.transform.parent == null && !go._dontDestroy && !go._isAsset) PlayerLoop.DestroyNow(go);
				if (p.mode == LoadSceneMode.Single || _active == null) { _active = p.name; _levelLoadTime = Time._time; }
				PlayerLoop.BuildScene(Builders[p.name], Wired[p.name]);
				p.op.Complete();
				sceneLoaded?.Invoke(new Scene { _name = p.name }, p.mode);
			}
		}
	}
}
