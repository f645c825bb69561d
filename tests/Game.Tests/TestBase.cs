using System;
using System.IO;
using System.Linq;
using Beltelio.Lobi.SDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine, ranking server and save folder, and ends with no script error.</summary>
public abstract class TestBase : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());

	protected TestBase()
	{
		Environment.SetEnvironmentVariable("LOBI_RANKING_FILE", dataPath + ".lobi.json");
		Device(dataPath);
	}

	/// <summary>The program started anew on the device whose persistent data folder is PATH.</summary>
	protected static void Device(string path)
	{
		Assert.Empty(Engine.Errors);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", path);
		Engine.Reset();
		LobiService.Reset();
		Engine.SceneLoader = Scenes.Load;
		ScriptsManager.ForceInit();
	}

	public void Dispose()
	{
		var errors = Engine.Errors.ToArray();
		Engine.Reset();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
		File.Delete(dataPath + ".lobi.json");
		Assert.Empty(errors);
	}

	/// <summary>What the action printed on standard output.</summary>
	protected static string Printed(Action action)
	{
		var saved = Console.Out;
		var writer = new StringWriter();
		Console.SetOut(writer);
		try { action(); }
		finally { Console.SetOut(saved); }
		return writer.ToString();
	}

	/// <summary>Runs the host's commands, one a line, and returns what they printed.</summary>
	protected static string Play(string commands) => Printed(() =>
	{
		foreach (var line in commands.Split('\n')) Host.Execute(line);
	});

	protected static void Title()
	{
		Engine.LoadScene("Title");
		Host.Frames(1);
	}

	/// <summary>From the title into a run, as the start button does.</summary>
	protected static void Run()
	{
		Title();
		Play("click Title OnStartButtonClicked\nframes 25");
		Assert.Equal("Main", Engine.SceneName);
	}

	protected static GameObject Object(string name) => Engine.Objects.First(g => g.name == name);
	protected static T Get<T>(string name) => Object(name).GetComponent<T>();
	protected static bool Shown(string name) => Engine.Objects.Any(g => g.name == name && g.activeInHierarchy);
	protected static string Label(string name) => Get<Text>(name).text;
	protected static bool Playing(string clip) =>
		Engine.Objects.SelectMany(g => g.GetComponents<AudioSource>()).Any(s => s.isPlaying && s.clip?.name == clip);
	protected static Vector3 Runner => Object("Player").transform.position;
}
