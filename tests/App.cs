using System;
using System.IO;
using System.Linq;
using Host;
using UI.Pagination;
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

	/// <summary>
	/// The Build-A-Fart page with the library closed, where the sliders reach the patch.
	/// </summary>
	public static void BuildPage()
	{
		Run("wait 1", "call ButtonFunctionality SetPaginationPage 2", "wait 1");
	}

	/// <summary>
	/// Saves the current sound, with the fart length slider at length, under name.
	/// </summary>
	public static string Save(string name, string length)
	{
		return Run("set fartLength " + length, "call FartSynth FartLength", "call ButtonFunctionality SaveFartButton", "set nameInput " + name, "call ButtonFunctionality NameDoneButton", "wait 2");
	}

	/// <summary>
	/// The numbers on the fart list's page buttons that are shown.
	/// </summary>
	public static string Buttons()
	{
		return string.Join(",", Get<Transform>("FartListPagination").GetComponentsInChildren<PaginationButton>(false).Select(b => b.GetComponentInChildren<Text>().text));
	}

	public static bool Shown(string name)
	{
		return Get<Transform>(name).gameObject.activeSelf;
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
