// Stand-in for the Unity engine (UnityEngine): Debug (the game's log on stdout), Application, Input, Screen, SystemInfo, QualitySettings and other static services.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public sealed class Debug
	{
		// Unity's Development Build option: set by UNITY_DEVELOPMENT_BUILD=1, else a release build.
		public static bool isDebugBuild => Environment.GetEnvironmentVariable("UNITY_DEVELOPMENT_BUILD") == "1";
		static void Write(LogType type, string message, string stackTrace = "")
		{
			Console.WriteLine(type == LogType.Log ? message : $"{type}: {message}");
			Application.RaiseLog(message, stackTrace, type);
		}
		public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null");
		/// <summary>
		/// The context object is ignored in this stub; in Unity it links the message to that object
		/// in the editor.
		/// </summary>
		public static void Log(object message, Object context) => Log(message);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogFormat(Object context, string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null");
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
		public static void LogWarningFormat(Object context, string format, params object[] args) => LogWarning(string.Format(format, args));
		public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null");
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
		public static void LogErrorFormat(Object context, string format, params object[] args) => LogError(string.Format(format, args));
		public static void LogException(Exception exception) => Write(LogType.Exception, exception.ToString(), exception.StackTrace ?? "");
		public static void LogException(Exception exception, Object context) => LogException(exception);
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message?.ToString()); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
		public static void Break() { }
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
		public UnityException(string message, Exception innerException) : base(message, innerException) { }
	}

	public class StackTraceUtility
	{
		public static string ExtractStackTrace() => Environment.StackTrace;
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian = 18, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

		static string _persistentDataPath;
		static Assembly Entry => Assembly.GetEntryAssembly();
		public static bool isPlaying => true;
		public static bool isEditor => false;
		public static bool isMobilePlatform => false;
		/// <summary>
		/// Set from the entry assembly here, with a fixed company name, platform and engine
		/// version; Unity reads these from the player settings and the running build.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static string productName => Entry?.GetName().Name ?? "Game";
		public static string companyName => "DefaultCompany";
		public static string version => Entry?.GetName().Version?.ToString(3) ?? "1.0.0";
		public static string identifier => $"com.{companyName}.{productName}";
		public static string bundleIdentifier => identifier;
		public static string unityVersion => "5.6.0f3";
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath != null) return _persistentDataPath;
				var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				// Falls back to the local application-data folder; Unity's Linux player uses a
				// unity3d folder under the user's config directory.
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), companyName, productName);
				Directory.CreateDirectory(p);
				return _persistentDataPath = p;
			}
		}
		public static string temporaryCachePath { get { var p = Path.Combine(Path.GetTempPath(), companyName, productName); Directory.CreateDirectory(p); return p; } }
		public static SystemLanguage systemLanguage
		{
			get
			{
				var c = CultureInfo.CurrentUICulture;
				if (c.Equals(CultureInfo.InvariantCulture)) return SystemLanguage.English;
				if (c.TwoLetterISOLanguageName == "zh") return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
				var n = (c.IsNeutralCulture ? c : c.Parent).EnglishName.Split(' ')[0];
				return Enum.TryParse(n, out SystemLanguage l) ? l : SystemLanguage.Unknown;
			}
		}
		public static event Action quitting;
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>()) Messages.Send(mb, "OnApplicationQuit", null, false);
			quitting?.Invoke();
			PlayerPrefs.Save();
			IsQuitRequested = true;
		}
		// Set once the game asked to quit; the host ends its loop on it.
		public static bool IsQuitRequested { get; private set; }
		/// <summary>
		/// Only logs the link in this stub; Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
	}

	public sealed class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

	public sealed class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720 at 96 dpi and 60 Hz in this stub; Unity reports the real window and
		/// display.
		/// </summary>
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static float dpi => 96f;
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool fullScreen { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Landscape;
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public enum NPOTSupport { None, Restricted, Full }

	public sealed class SystemInfo
	{
		public static string deviceModel => "PC";
		public static string deviceName => Environment.MachineName;
		public static DeviceType deviceType => DeviceType.Desktop;
		public static string deviceUniqueIdentifier
		{
			get
			{
				using (var md5 = System.Security.Cryptography.MD5.Create())
					return BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + Environment.UserName))).Replace("-", "").ToLowerInvariant();
			}
		}
		/// <summary>
		/// Fixed answers here: no graphics device, and every render texture format counts as
		/// supported; Unity queries the real device.
		/// </summary>
		public static GraphicsDeviceType graphicsDeviceType => GraphicsDeviceType.Null;
		public static NPOTSupport npotSupport => NPOTSupport.Full;
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
	}

	public sealed class QualitySettings : Object
	{
		static int _level;
		public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() => _level;
		public static void SetQualityLevel(int index) => _level = Mathf.Clamp(index, 0, names.Length - 1);
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => SetQualityLevel(index);
		public static int shadowCascades { get; set; } = 1;
		public static float shadowDistance { get; set; } = 40f;
		public static int antiAliasing { get; set; }
	}

	public sealed class Caching
	{
		/// <summary>
		/// Deletes the temporary cache folder and always returns true in this stub; Unity's
		/// CleanCache clears the downloaded asset bundle cache instead.
		/// </summary>
		public static bool CleanCache() { try { Directory.Delete(Application.temporaryCachePath, true); } catch (IOException) { } return true; }
	}

	// No Java runtime here: a plain holder whose fields read as their defaults.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public FieldType Get<FieldType>(string fieldName) => default;
		public void Dispose() { }
	}

	public static class Social
	{
		public static SocialPlatforms.ISocialPlatform Active { get; set; } = new SocialPlatforms.Local();
		public static SocialPlatforms.ILocalUser localUser => Active.localUser;
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile { string userName { get; } string id { get; } }
	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
	public interface ISocialPlatform { ILocalUser localUser { get; } }

	// No platform service here: sign-in is refused.
	public class Local : ISocialPlatform
	{
		class User : ILocalUser
		{
			public string userName => "";
			public string id => "0";
			public bool authenticated => false;
			public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
		}
		public ILocalUser localUser { get; } = new User();
	}
}

namespace UnityEngine.Rendering
{
	public enum GraphicsDeviceType { OpenGL2 = 0, Direct3D9 = 1, Direct3D11 = 2, Null = 4, OpenGLES2 = 8, OpenGLES3 = 11, Metal = 16, OpenGLCore = 17, Vulkan = 21 }
}
