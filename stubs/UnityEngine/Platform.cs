// Engine stand-in (not Unity): input fed by the host each frame, time, screen, the application
// (the editor's part: WindowsEditor, data path from a setting), Debug output and system info.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		static Vector3 s_mousePosition;
		static bool s_button, s_buttonBefore;
		static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		/// <summary>
		/// Only the left button is tracked; buttons 1 and 2 always read false here, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_button; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_button && !s_buttonBefore; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !s_button && s_buttonBefore; }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }

		/// <summary>The host's side: where the mouse is and whether its left button is held.</summary>
		public static void SetMouse(Vector2 position, bool buttonHeld)
		{
			s_mousePosition = position;
			s_button = buttonHeld;
		}

		/// <summary>The host's side: a key pressed for the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			s_keysDown.Add(key);
		}

		internal static void EndFrame()
		{
			s_buttonBefore = s_button;
			s_keysDown.Clear();
		}

		internal static void Reset()
		{
			s_mousePosition = Vector3.zero;
			s_button = s_buttonBefore = false;
			s_keysDown.Clear();
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
		public static bool isEditor { get { return true; } }
		public static string dataPath { get { return Engine.DataPath; } }
		/// <summary>
		/// Both paths give the same folder here; in Unity persistentDataPath is a separate writable
		/// folder, not the data folder.
		/// </summary>
		public static string persistentDataPath { get { return Engine.DataPath; } }
		public static int targetFrameRate = -1;

		public static void OpenURL(string url)
		{
			Engine.Print("[OpenURL] " + url);
		}

		public static void Quit()
		{
			// Unity ignores Quit in the editor, yet here it sets a flag for the host even though
			// isEditor is true.
			Engine.QuitRequested = true;
		}
	}

	public enum ScreenOrientation
	{
		Portrait = 1,
		LandscapeLeft = 3
	}

	public static class Screen
	{
		public static int width { get { return Engine.ScreenWidth; } }
		public static int height { get { return Engine.ScreenHeight; } }
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Engine.Print("Warning: " + message); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Engine.DeviceId; }
		}
	}
}
