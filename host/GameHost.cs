using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the Unity player's and the scene file's part: builds the objects the game's scene holds, steps
/// frames of 1/60 s and turns script commands into the player's input.
/// </summary>
public class GameHost
{
	public const float FRAME = 1f / 60f;
	const int UI_LAYER = 5;

	bool m_buttonHeld;
	Vector2 m_mouse;

	public bool Quit { get; private set; }

	/// <summary>Data folder (where SavedData/SaveData.bin goes), screen size in pixels and random seed.</summary>
	public GameHost(string dataFolder, int width, int height, int seed, Action<string> output)
	{
		Engine.Reset(seed);
		Engine.DataPath = dataFolder;
		Engine.ScreenWidth = width;
		Engine.ScreenHeight = height;
		Engine.Output = output;
		m_mouse = new Vector2(width / 2, height / 2);
	}

	/// <summary>The scene: the main camera, the UI camera and the object carrying Main.</summary>
	public void Boot()
	{
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.transform.position = new Vector3(0, 0, -10);
		mainCamera.AddComponent<Camera>().cullingMask = ~(1 << UI_LAYER);

		GameObject uiCamera = new GameObject("UICamera");
		uiCamera.layer = UI_LAYER;
		uiCamera.transform.position = new Vector3(0, 0, -10);
		uiCamera.AddComponent<Camera>().cullingMask = 1 << UI_LAYER;

		new GameObject("Main").AddComponent<Main>();
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Quit; i++)
		{
			Input.SetMouse(m_mouse, m_buttonHeld);
			Engine.Step(FRAME);
			Quit = Engine.QuitRequested;
		}
	}

	/// <summary>Runs one script line; unknown commands are reported, not fatal.</summary>
	public void Run(string line)
	{
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "wait":
				Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / FRAME));
				break;
			case "tap":
				Tap(arg);
				break;
			case "press":
				m_mouse = Point(arg);
				m_buttonHeld = true;
				Frames(1);
				break;
			case "move":
				m_mouse = Point(arg);
				Frames(1);
				break;
			case "release":
				m_buttonHeld = false;
				Frames(2);
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
				Frames(2);
				break;
			case "screen":
				PrintScreen();
				break;
			case "add":
				Type type = typeof(Main).Assembly.GetType(arg);
				if (type == null)
					Engine.Print("no class " + arg);
				else
					new GameObject(arg).AddComponent(type);
				Frames(1);
				break;
			case "quit":
				Quit = true;
				break;
			default:
				Engine.Print("unknown command: " + line);
				break;
		}
	}

	static Vector2 Point(string arg)
	{
		float[] p = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
		return new Vector2(p[0], p[1]);
	}

	/// <summary>Moves the mouse over where the object's camera shows it, presses and releases: the game decides what was hit.</summary>
	void Tap(string path)
	{
		GameObject target = Find(path);
		if (target == null)
		{
			Engine.Print("tap: no active object " + path);
			return;
		}
		Camera camera = Camera.allCameras.FirstOrDefault(c => (c.cullingMask & (1 << target.layer)) != 0);
		m_mouse = camera.WorldToScreenPoint(target.transform.position);
		Frames(1);
		m_buttonHeld = true;
		Frames(2);
		m_buttonHeld = false;
		Frames(2);
	}

	/// <summary>An active object by its path from a root object, or by a path below any root.</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/', 2);
		foreach (GameObject go in Engine.Objects.Where(o => o.transform.parent == null && o.activeInHierarchy))
		{
			if (go.name == parts[0])
			{
				Transform t = parts.Length == 1 ? go.transform : go.transform.FindChild(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
		}
		foreach (GameObject go in Engine.Objects.Where(o => o.transform.parent == null && o.activeInHierarchy))
		{
			Transform t = go.transform.FindChild(path);
			if (t != null && t.gameObject.activeInHierarchy)
				return t.gameObject;
		}
		return null;
	}

	void PrintScreen()
	{
		Scene scene = SceneManager.Instance == null ? null : SceneManager.Instance.CurrentScene;
		Engine.Print("Scene: " + (scene == null ? "none" : scene.ToString()));
		foreach (GameObject go in Engine.Objects.Where(o => o.transform.parent == null && o.activeSelf))
			PrintObject(go.transform, 0);
	}

	void PrintObject(Transform t, int depth)
	{
		Vector3 p = t.position;
		string shown = Engine.Describe(t.gameObject);
		Engine.Print(new string(' ', depth * 2) + t.gameObject.name + " " + ((Vector2)p) + (shown.Length > 0 ? " " + shown : ""));
		foreach (Transform child in t)
		{
			if (child.gameObject.activeSelf)
				PrintObject(child, depth + 1);
		}
	}

	/// <summary>The end of play.</summary>
	public void Shutdown()
	{
		Engine.Shutdown();
	}
}
