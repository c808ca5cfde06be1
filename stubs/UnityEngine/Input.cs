// Stand-in for the Unity engine (UnityEngine): Input with no devices attached (no button or touch is down; axes and sensors read zero);
// the host may press keys together (PressKey): they are down, and just pressed, for the next frame only.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public sealed class Input
	{
		public static Vector3 acceleration => Vector3.zero;
		public static Vector3 mousePosition => Vector3.zero;
		public static Touch[] touches => new Touch[0];
		public static float GetAxis(string axisName) => 0f;
		static KeyCode[] _pressed = new KeyCode[0];
		static int _pressedFrame = -1;

		public static void PressKey(params KeyCode[] keys) { _pressed = keys; _pressedFrame = Time.frameCount + 1; }
		public static bool GetKey(KeyCode key) => GetKeyDown(key);
		public static bool GetKeyDown(KeyCode key) => System.Array.IndexOf(_pressed, key) >= 0 && Time.frameCount == _pressedFrame;
		public static bool GetKeyUp(KeyCode key) => System.Array.IndexOf(_pressed, key) >= 0 && Time.frameCount == _pressedFrame + 1;
		public static bool GetMouseButton(int button) => false;
		public static bool GetMouseButtonDown(int button) => false;
		public static bool GetMouseButtonUp(int button) => false;
	}
}
