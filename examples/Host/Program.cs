/*
 * The host example: does the engine's part. It registers the scenes, starts at Splash, runs the
 * frames and passes a person's input in, one command a line from standard input. After each
 * command it prints the labels and fields whose text changed and the UI objects shown or hidden.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public static void Main()
	{
		Start();
		Console.WriteLine("scene: " + Engine.SceneName);
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Execute(line);
	}

	/// <summary>Registers the scenes and loads Splash.</summary>
	public static void Start()
	{
		Engine.SceneLoader = Scenes.Load;
		Engine.LoadScene("Splash");
	}

	/// <summary>Runs one command and prints what it changed on the screen.</summary>
	public static void Execute(string line)
	{
		var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		string scene = Engine.SceneName;
		var before = Screen();
		Console.WriteLine("> " + line.Trim());
		string Arg(int i) => words.Length > i ? words[i] : null;
		try
		{
			// A person presses, types or slides only on a screen that has been drawn: a frame passes first.
			if (words[0] == "click" || words[0] == "type" || words[0] == "slide") Engine.Step();
			switch (words[0])
			{
				case "frames": Frames(int.Parse(Arg(1))); break;
				case "click": Click(Arg(1), Arg(2)); break;
				case "type": Find<InputField>(Arg(1)).text = Arg(2) ?? ""; break;
				case "slide": Find<Slider>(Arg(1)).value = float.Parse(Arg(2), CultureInfo.InvariantCulture); break;
				case "key": Input.PressKey(Arg(1)); break;
				case "drag": Drag(float.Parse(Arg(1), CultureInfo.InvariantCulture)); break;
				case "hit": Touch("OnControllerColliderHit", Arg(1), Arg(2)); break;
				case "enter": Touch("OnTriggerEnter", Arg(1), Arg(2)); break;
				case "stay": Touch("OnTriggerStay", Arg(1), Arg(2)); break;
				case "exit": Touch("OnTriggerExit", Arg(1), Arg(2)); break;
				case "pause": Pause(true); break;
				case "resume": Pause(false); break;
				case "show": Show(); return;
				default: Console.WriteLine("unknown command: " + words[0]); return;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + ((e as TargetInvocationException)?.InnerException ?? e).Message);
			return;
		}
		if (Engine.SceneName != scene || before.Keys.Any(g => !g))
		{
			Console.WriteLine("scene: " + Engine.SceneName);
			before.Clear();
		}
		var after = Screen();
		foreach (var (go, text) in after.Where(p => !before.TryGetValue(p.Key, out var old) || old != p.Value))
			Console.WriteLine("  " + go.name + (text == null ? " shown" : ": " + text));
		foreach (var hidden in before.Keys.Where(g => !after.ContainsKey(g)))
			Console.WriteLine("  " + hidden.name + " hidden");
	}

	/// <summary>Active UI objects: a label's or field's text, null for any other object under a Canvas.</summary>
	static Dictionary<GameObject, string> Screen() => Engine.Objects
		.Where(g => g.activeInHierarchy && g.transform.root.gameObject.name == "Canvas" && g.name != "Canvas")
		.ToDictionary(g => g, g => g.GetComponent<Text>()?.text ?? g.GetComponent<InputField>()?.text);

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Step();
	}

	/// <summary>The newest active object so named: a rival that died stays in the scene beside the next one.</summary>
	public static GameObject Active(string name) => Newest(g => g.name == name) ?? throw new ArgumentException("no active object " + name);

	static GameObject Newest(Func<GameObject, bool> match) => Engine.Objects.LastOrDefault(g => g.activeInHierarchy && match(g));

	public static T Find<T>(string name) => Active(name).GetComponent<T>();

	/// <summary>A button press: the public method of that name on a component of the active object so named.</summary>
	public static void Click(string name, string method)
	{
		var target = Active(name).GetComponents<Component>().FirstOrDefault(c => c.GetType().GetMethod(method, Type.EmptyTypes) != null)
			?? throw new ArgumentException(name + " has no method " + method);
		target.GetType().GetMethod(method, Type.EmptyTypes).Invoke(target, null);
	}

	/// <summary>A drag on the runner, DY pixels up (speed up) or down (slow down), held for one frame.</summary>
	public static void Drag(float dy)
	{
		var runner = Active("Player");
		Input.mousePosition = new Vector3(0f, 300f, 0f);
		runner.SendMessage("OnMouseDown");
		Input.mousePosition = new Vector3(0f, 300f + dy, 0f);
		runner.SendMessage("OnMouseDrag");
		Engine.Step();
		runner.SendMessage("OnMouseUp");
	}

	/// <summary>A physics message to the object (the runner when none is named) from an object tagged TAG.</summary>
	public static void Touch(string message, string tag, string name = null)
	{
		var other = Newest(g => g.tag == tag) ?? Engine.Prefab(new GameObject(tag) { tag = tag });
		var collider = other.GetComponent<Collider>() ?? other.AddComponent<Collider>();
		object arg = message == "OnControllerColliderHit" ? new ControllerColliderHit(other) : collider;
		Active(name ?? "Player").SendMessage(message, arg);
	}

	/// <summary>OnApplicationPause to every script: going to the background and back.</summary>
	public static void Pause(bool paused)
	{
		foreach (var go in Engine.Objects.Where(g => g.activeInHierarchy)) go.SendMessage("OnApplicationPause", paused);
	}

	public static void Show()
	{
		Console.WriteLine("scene: " + Engine.SceneName);
		foreach (var (go, text) in Screen())
		{
			var sprite = go.GetComponent<Image>()?.sprite;
			Console.WriteLine("  " + go.name + (text != null ? ": " + text : sprite != null ? " [" + sprite.name + "]" : ""));
		}
		foreach (var name in new[] { "Player", "Enemy(Clone)", "TitleRunner" })
			if (Newest(g => g.name == name) is GameObject go)
				Console.WriteLine("  " + name + " at " + go.transform.position);
	}
}
