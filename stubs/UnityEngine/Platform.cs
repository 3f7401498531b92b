// Stand-in for Unity's engine (UnityEngine): time, input, application, logging and device services.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal const double Frame = 1.0 / 30;
		internal static double timeD, realD;
		public static float time => (float)timeD;
		/// <summary>
		/// Every frame here lasts a fixed 1/30 second times timeScale, and realtimeSinceStartup
		/// also steps by 1/30 per frame. In Unity, deltaTime is the measured length of the last
		/// frame and realtimeSinceStartup follows the clock.
		/// </summary>
		public static float deltaTime => (float)(Frame * timeScale);
		public static float realtimeSinceStartup => (float)realD;
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		internal static void Advance() { frameCount++; timeD += Frame * timeScale; realD += Frame; }
		internal static void Reset() { frameCount = 0; timeD = realD = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323,
	}

	// Mouse-only pointer input, set through Engine.SetMouse/MouseDown/MouseUp/PressKey.
	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool pendDown, pendUp;
		internal static List<KeyCode> pendKeys = new List<KeyCode>();
		static bool down, up;
		static List<KeyCode> keys = new List<KeyCode>();

		public static Vector3 mousePosition => mouse;
		/// <summary>
		/// Only button 0 can report a press in this stub; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool multiTouchEnabled { get; set; } = true;

		internal static void BeginFrame()
		{
			down = pendDown;
			up = pendUp;
			keys = pendKeys;
			pendKeys = new List<KeyCode>();
			pendDown = pendUp = false;
		}
		internal static void EndFrame()
		{
			down = up = false;
			keys.Clear();
		}
		internal static void Reset() { mouse = Vector3.zero; pendDown = pendUp = false; EndFrame(); pendKeys.Clear(); }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;
		static string dataPath = Path.Combine(Path.GetTempPath(), "persistent-data");

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Settable by the start program and tests; the folder is created on use.
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set => dataPath = value;
		}
		public static void RegisterLogCallback(LogCallback handler) => logCallback = handler;
		/// <summary>
		/// This stub only prints the URL; Unity opens it with the device's browser or handler.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL: " + url);
		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Engine.quitRequested = true;
		}
		internal static void Reset()
		{
			logCallback = null;
			platform = RuntimePlatform.Android;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	// Writes to the console (stdout) and to the callback given to Application.RegisterLogCallback.
	public static class Debug
	{
		public static void Log(object message) => Write(LogType.Log, Text(message), "");
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Write(LogType.Warning, Text(message), "");
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Write(LogType.Error, Text(message), Environment.StackTrace);
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogException(Exception e) => Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");
		public static void LogException(Exception e, Object context) => LogException(e);

		static string Text(object m) => m == null ? "Null" : m.ToString();

		static void Write(LogType type, string condition, string stackTrace)
		{
			string prefix = type == LogType.Log ? "" : type + ": ";
			Console.WriteLine(prefix + condition + (type == LogType.Exception ? Environment.NewLine + stackTrace : ""));
			var cb = Application.logCallback;
			if (cb == null) return;
			try { cb(condition, stackTrace, type); }
			catch (Exception e) { Console.WriteLine("Exception in log callback: " + e); }
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; } = Convert.ToHexString(
			System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
		public static string operatingSystem => Environment.OSVersion.ToString();
	}

	public static class Resources
	{
		/// <summary>
		/// Returns at once and unloads nothing, unlike Unity, which frees unused assets.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	public static class AndroidJNI
	{
		/// <summary>
		/// Always returns 0 and attaches no thread to a Java VM.
		/// </summary>
		public static int AttachCurrentThread() => 0;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	// The keyboard keeps the text typed into it (set text, then active = false or done = true).
	public class TouchScreenKeyboard
	{
		public static bool hideInput { get; set; }
		public string text { get; set; }
		public bool active { get; set; } = true;
		public bool done { get; set; }
		public TouchScreenKeyboardType type { get; private set; }

		/// <summary>
		/// No keyboard is shown, and every option after keyboardType is ignored. The game sees
		/// typed text only as it is set on the returned object.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
			bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "") =>
			new TouchScreenKeyboard { text = text ?? "", type = keyboardType };
	}
}
