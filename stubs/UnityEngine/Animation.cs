// Stand-in for the Unity engine (UnityEngine): animation curves (evaluated), Animator holding its parameters and state, StateMachineBehaviour, audio that holds its values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0, 0) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] _keys;
		public AnimationCurve(params Keyframe[] keys) { _keys = (keys ?? new Keyframe[0]).OrderBy(k => k.time).ToArray(); }
		public AnimationCurve() : this(new Keyframe[0]) { }
		public Keyframe[] keys { get => (Keyframe[])_keys.Clone(); set => _keys = value.OrderBy(k => k.time).ToArray(); }
		public int length => _keys.Length;
		public Keyframe this[int index] => _keys[index];
		public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
		public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) { float s = (valueEnd - valueStart) / (timeEnd - timeStart); return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, s), new Keyframe(timeEnd, valueEnd, s, 0)); }
		// Cubic Hermite between keys, with the wrap modes outside them.
		public float Evaluate(float time)
		{
			if (_keys.Length == 0) return 0;
			if (_keys.Length == 1) return _keys[0].value;
			float start = _keys[0].time, end = _keys[_keys.Length - 1].time, len = end - start;
			var mode = time < start ? preWrapMode : time > end ? postWrapMode : WrapMode.Clamp;
			if (len > 0 && mode == WrapMode.Loop) time = start + Mathf.Repeat(time - start, len);
			else if (len > 0 && mode == WrapMode.PingPong) time = start + Mathf.PingPong(time - start, len);
			if (time <= start) return _keys[0].value;
			if (time >= end) return _keys[_keys.Length - 1].value;
			int i = 1; while (_keys[i].time < time) i++;
			Keyframe a = _keys[i - 1], b = _keys[i];
			float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * a.outTangent * dt + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * b.inTangent * dt;
		}
	}

	public class RuntimeAnimatorController : Object { }

	public struct AnimatorStateInfo
	{
		internal int _hash;
		internal float _time, _length;
		public int shortNameHash => _hash;
		public float normalizedTime => _length > 0 ? _time / _length : 0;
		public float length => _length;
		public bool loop => false;
	}

	public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> _params = new Dictionary<int, object>();
		readonly Dictionary<int, int> _states = new Dictionary<int, int>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;
		public bool isInitialized => runtimeAnimatorController != null;
		// CRC-32 of the name, as Unity hashes state and parameter names.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (var b in Encoding.UTF8.GetBytes(name)) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1; }
			return (int)~crc;
		}
		T Get<T>(int id) => _params.TryGetValue(id, out var v) && v is T t ? t : default;
		public void SetBool(string name, bool value) => _params[StringToHash(name)] = value;
		public void SetBool(int id, bool value) => _params[id] = value;
		public bool GetBool(string name) => Get<bool>(StringToHash(name));
		public bool GetBool(int id) => Get<bool>(id);
		public void SetInteger(string name, int value) => _params[StringToHash(name)] = value;
		public void SetInteger(int id, int value) => _params[id] = value;
		public void SetFloat(string name, float value) => _params[StringToHash(name)] = value;
		public void SetFloat(int id, float value) => _params[id] = value;
		public float GetFloat(string name) => Get<float>(StringToHash(name));
		public void SetTrigger(string name) => _params[StringToHash(name)] = true;
		public void SetTrigger(int id) => _params[id] = true;
		public void ResetTrigger(string name) => _params[StringToHash(name)] = false;
		public void ResetTrigger(int id) => _params[id] = false;
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);
		/// <summary>
		/// Only records the state hash, under layer 0 when layer is -1; the normalized time is
		/// ignored, and CrossFade lands here with no blend, unlike Unity's Animator.
		/// </summary>
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) => _states[Math.Max(0, layer)] = stateNameHash;
		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(stateName, layer, normalizedTime);
		public void CrossFade(int stateNameHash, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(stateNameHash, layer, normalizedTime);
		/// <summary>
		/// Only the hash of the last Play on that layer is filled in; normalizedTime and length
		/// read 0 and loop is false, where Unity reports the playing state.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { _hash = _states.TryGetValue(layerIndex, out var h) ? h : 0 };
		/// <summary>
		/// Does nothing in this stub, so time never advances and a trigger stays set until
		/// ResetTrigger; Unity's Animator runs transitions and consumes triggers.
		/// </summary>
		public void Update(float deltaTime) { }
		public void Rebind() { _params.Clear(); _states.Clear(); }
		/// <summary>
		/// Always null here, and GetBehaviours always empty; Unity returns the behaviours attached
		/// to the controller's states.
		/// </summary>
		public T GetBehaviour<T>() where T : StateMachineBehaviour => null;
		public T[] GetBehaviours<T>() where T : StateMachineBehaviour => new T[0];
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
		public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
	}

	public sealed class AudioClip : Object
	{
		public float length => frequency > 0 ? (float)samples / frequency : 0f;
		public int samples { get; private set; }
		public int frequency { get; private set; } = 44100;
		public int channels { get; private set; } = 1;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
	}

	public sealed class AudioSource : Behaviour
	{
		bool _playing, _paused;
		float _startedAt, _pausedAt;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public int priority { get; set; } = 128;
		public float time => _paused ? _pausedAt : _playing ? (Time.time - _startedAt) * pitch : 0f;
		// Playing from Play until the clip has run its length (or until Stop/Pause).
		public bool isPlaying => _playing && !_paused && (loop || (clip != null && time < clip.length));
		public void Play() { _playing = true; _paused = false; _startedAt = Time.time; }
		public void Play(ulong delay) { Play(); _startedAt += delay / 44100f; }
		/// <summary>
		/// Silent in this stub; Unity plays the clip once over whatever the source is playing.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { _playing = false; _paused = false; }
		public void Pause() { if (_playing && !_paused) { _pausedAt = time; _paused = true; } }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
