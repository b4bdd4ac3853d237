using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static, so tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the app as the program does: the host's scene, the stand-in's loop and the host's commands,
/// with what reaches the console (the KalimbaPd lines among it) returned.
/// </summary>
public static class App
{
	static readonly string prefs = Path.Combine(Path.GetTempPath(), "tests-PlayerPrefs.txt");

	/// <summary>
	/// A new run, from empty PlayerPrefs unless they are kept from the run before.
	/// </summary>
	public static string Start(bool keepPrefs = false)
	{
		if (!keepPrefs)
		{
			File.Delete(prefs);
		}
		PlayerPrefs.FilePath = prefs;
		return Capture(SceneBuilder.Start);
	}

	public static string Run(params string[] commands)
	{
		string output = Capture(() => commands.ToList().ForEach(c => Commands.Run(c)));
		Assert.DoesNotContain("Exception", output);
		return output;
	}

	public static T Get<T>(string name)
	{
		return PlayerLoop.objects.First(o => o.name == name).GetComponent<T>();
	}

	public static string Text(string name)
	{
		return Get<Text>(name).text;
	}

	static string Capture(Action action)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
