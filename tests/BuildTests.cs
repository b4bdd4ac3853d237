/*
 * Drives the app through App's commands and checks what reaches the patch, as the "pd:" lines in
 * the captured console, and what the screen then shows: the library toggle and its fade, each
 * Build-A-Fart slider and mode toggle, reset, random mode and pop-ups. Each test starts a fresh
 * run with empty PlayerPrefs through App.Start. Several tests first wait a second and switch page,
 * since the library toggle does nothing straight after start (see the toggle test near the end).
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The fart library's opening and closing, and the Build-A-Fart page.
/// </summary>
public class BuildTests
{
	[Fact]
	public void TheLibraryOpensAndClosesWithItsFade()
	{
		App.Start();
		// One second into the run, the toggle opens the library: random mode goes off, the menu
		// animation gets TriggerOn and the page fade is fully shown.
		string output = App.Run("wait 1", "call ButtonFunctionality RandomButtonToggle", "wait 1");

		Assert.Contains("pd: fartRandomOff bang", output);
		Assert.Equal("TriggerOn", App.Get<Animator>("menuAnimator").lastTrigger);
		Assert.Equal(1, App.Get<CanvasGroup>("menuPaginationCG").alpha);
		Assert.Equal("Close Fart Library", App.Text("toggleText"));
		Assert.Equal("Random Mode: Off", App.Text("randomIndicatorText"));
		Assert.Equal("Random Mode: Off", App.Text("randomIndicatorText2"));
		Assert.True(App.Get<Slider>("fartLength").interactable);

		output = App.Run("call ButtonFunctionality RandomButtonToggle");
		Assert.Contains("pd: fartRandomOn bang", output);
		Assert.Equal("TriggerOff", App.Get<Animator>("menuAnimator").lastTrigger);
		// Closing sends fartRandomOn at once, but the fade has only begun, so alpha stays above
		// zero until another second has passed.
		Assert.True(App.Get<CanvasGroup>("menuPaginationCG").alpha > 0);
		App.Run("wait 1");
		Assert.Equal(0, App.Get<CanvasGroup>("menuPaginationCG").alpha);
		Assert.Equal("Open Fart Library", App.Text("toggleText"));
		Assert.Equal("Random Mode: On", App.Text("randomIndicatorText"));
		Assert.False(App.Get<Slider>("fartLength").interactable);
	}

	[Fact]
	public void TheSlidersRandomizeAndPlayPresetReachThePatch()
	{
		App.Start();
		App.BuildPage();

		// With the slider at 0.5 on the 500 to 5000 range, 500 + 0.5 × 4500 = 2750 is sent, while
		// the label shows the position, 50%.
		string output = App.Run("set fartLength 0.5", "call FartSynth FartLength");
		Assert.Contains("pd: fartLength 2750", output);
		Assert.Equal("50%", App.Text("lengthText"));

		output = App.Run("call ButtonFunctionality RandomizeButton");
		// Randomize first stops all sound and then sends a new value to every receiver in the list
		// below, with the toot toggle first.
		Assert.StartsWith("pd: stopAll bang\npd: toot", output);
		foreach (string receiver in new[] { "gassyToggle", "lowEndToggle", "squeekToggle", "tootLength", "tootPitch", "lowEndLength", "squeekPitch", "squeekLength", "fartLength", "p1", "p2", "fartWobble" })
		{
			Assert.Contains("pd: " + receiver, output);
		}

		// Random mode is switched on outside App.Run, so its own pd line is not captured;
		// PlayPreset then turns it off before the final fartSynth bang.
		App.Get<FartSynth>("FartSynth").RandomFartsTrue();
		output = App.Run("call FartSynth PlayPreset");
		Assert.Contains("pd: fartRandomOff bang", output);
		Assert.EndsWith("pd: fartSynth bang\n", output);
		Assert.False(App.Get<FartSynth>("FartSynth").fartRandom);
	}

	[Fact]
	public void TheMotionScreenOpensAndClosesTheLibraryUnlessArmed()
	{
		App.Start();
		App.Run("wait 1", "call ButtonFunctionality SetPaginationPage 3", "wait 1");

		// On page 3 the motion screen's own button opens the library once a second has passed, and
		// a second press closes it with its fade.
		App.Run("call MotionButtonFunctions MDRandomToggle", "wait 1");
		Assert.Equal("Close Fart Library", App.Text("randomButtonTextMD"));
		Assert.True(App.Get<ButtonFunctionality>("ButtonFunctionality").Open);
		Assert.Equal(1, App.Get<CanvasGroup>("topRowCG").alpha);

		App.Run("call MotionButtonFunctions MDRandomToggle", "wait 1");
		Assert.False(App.Get<ButtonFunctionality>("ButtonFunctionality").Open);
		Assert.Equal(0, App.Get<CanvasGroup>("topRowCG").alpha);

		// Once arming has begun, and also after the three seconds of arming, the motion screen's
		// button leaves the library closed.
		App.Run("call MotionButtonFunctions ArmMDToggle", "call MotionButtonFunctions MDRandomToggle");
		Assert.False(App.Get<ButtonFunctionality>("ButtonFunctionality").Open);
		App.Run("wait 3", "call MotionButtonFunctions MDRandomToggle");
		Assert.False(App.Get<ButtonFunctionality>("ButtonFunctionality").Open);
	}

	[Theory]
	[InlineData("fartLength", "FartLength", "fartLength", "lengthText", 500, 5000, false)]
	[InlineData("wobbleSlider", "WobbleSlider", "fartWobble", "wobbleText", 0, 1, true)]
	[InlineData("lowEndLengthSlider", "LowEndLength", "lowEndLength", "lowEndLengthText", 500, 7500, true)]
	[InlineData("squeekPitchSlider", "SqueekPitch", "squeekPitch", "squeekPitchText", 250, 500, true)]
	[InlineData("squeekLengthSlider", "SqueekLength", "squeekLength", "squeekLengthText", 1500, 7500, true)]
	[InlineData("fartP1", "Pitch1", "p1", "p1Text", 50, 100, false)]
	[InlineData("fartP2", "Pitch2", "p2", "p2Text", 50, 100, false)]
	[InlineData("tootLength", "TootLength", "tootLength", "tootLengthText", 750, 2500, false)]
	[InlineData("tootPitch", "TootPitch", "tootPitch", "tootPitchText", 150, 300, false)]
	public void EachSliderSendsItsRangeAndShowsItsPosition(string slider, string handler, string receiver, string label, float min, float max, bool sentInRandomMode)
	{
		App.Start();
		App.BuildPage();

		string output = App.Run("set " + slider + " 0.25", "call FartSynth " + handler);
		// At 0.25 every slider sends the first quarter of its range, e.g. fartLength 500 + 4500 /
		// 4 = 1625; Invariant keeps a decimal point in fractional values such as fartWobble 0.25
		// whatever the culture.
		Assert.Contains(FormattableString.Invariant($"pd: {receiver} {min + (max - min) / 4}\n"), output);
		Assert.Equal("25%", App.Text(label));
		// The fill of the slider's child Image follows the slider value.
		Assert.Equal(0.25f, App.Get<Slider>(slider).GetComponentInChildren<Image>().fillAmount);

		// In random mode only the sliders marked sentInRandomMode still reach the patch; random
		// mode is set directly, so its own pd line is not captured.
		App.Get<FartSynth>("FartSynth").RandomFartsTrue();
		Assert.Equal(sentInRandomMode, App.Run("call FartSynth " + handler).Contains("pd: " + receiver));
	}

	[Theory]
	[InlineData("GassyToggleChange", "gassyText", "gassyToggle1 Leafy,gassyToggle0 Chili,gassyToggle2 Corny")]
	[InlineData("LowEndToggleChange", "lowEndText", "lowEndToggle0 Bubbly,lowEndToggle1 Steady,lowEndToggle2 Off")]
	[InlineData("SqueekToggleChange", "squeekText", "squeekToggle0 Wobbly,squeekToggle1 Steady,squeekToggle2 Off")]
	[InlineData("TootToggleChange", "tootText", "tootOff Off,tootOn On")]
	public void EachModeToggleStepsThroughItsModes(string toggle, string label, string steps)
	{
		App.Start();
		// Each step is one press, giving the single bang it sends and the label it leaves; e.g.
		// GassyToggleChange goes Leafy, Chili, Corny while sending gassyToggle1, 0 and then 2.
		foreach (string[] step in steps.Split(',').Select(s => s.Split(' ')))
		{
			Assert.Equal("pd: " + step[0] + " bang\n", App.Run("call FartSynth " + toggle));
			Assert.Equal(step[1], App.Text(label));
		}
	}

	[Fact]
	public void ResetForcesTheDefaultModesWhateverIsStored()
	{
		App.Start();
		FartSynth synth = App.Get<FartSynth>("FartSynth");
		// Moves every mode one step from its start and the P1 slider off zero, so the reset below
		// has something to undo.
		App.Run("call FartSynth TootToggleChange", "call FartSynth GassyToggleChange", "call FartSynth LowEndToggleChange", "call FartSynth SqueekToggleChange", "set fartP1 0.7");

		// Reset sends the four defaults in this order: toot on, then gassy, low end and squeek
		// each at 2.
		Assert.Contains("pd: tootOn bang\npd: gassyToggle2 bang\npd: lowEndToggle2 bang\npd: squeekToggle2 bang\n", App.Run("call FartSynth ResetSynth"));
		// After reset the stored modes are toot 1, gassy 0, low end 2 and squeek 2; gassy 0 is why
		// the next press below sends gassyToggle1, as the first press after start does.
		Assert.Equal(new[] { 1f, 0, 2, 2 }, new[] { synth.tootMode, synth.gassyMode, synth.lowEndMode, synth.squeekMode });
		Assert.Equal(0, App.Get<Slider>("fartP1").value);
		// Low end at 2 is its Off mode (see the mode toggle data), and the low end length slider
		// is locked with it.
		Assert.False(App.Get<Slider>("lowEndLengthSlider").interactable);
		Assert.Equal("pd: gassyToggle1 bang\n", App.Run("call FartSynth GassyToggleChange"));
	}

	[Fact]
	public void RandomModeIsSentOnlyWhenItChanges()
	{
		App.Start();
		// Random mode is on from the start, so turning it on sends nothing.
		Assert.Equal("", App.Run("call FartSynth RandomFartsTrue"));
		string output = App.Run("call FartSynth RandomFartsFalse", "call FartSynth RandomFartsFalse");
		// Two presses give one fartRandomOff, since splitting on a single occurrence gives two
		// parts.
		Assert.Equal(2, output.Split("fartRandomOff").Length);
		Assert.Equal("pd: fartRandomOn bang\n", App.Run("call FartSynth RandomFartsTrue", "call FartSynth RandomFartsTrue"));
	}

	[Fact]
	public void TheLibraryToggleWaitsForAPageChangeAndNeedsRandomModeOn()
	{
		App.Start();
		// Straight after start, before any wait or page change, the toggle leaves the library
		// closed.
		App.Run("call ButtonFunctionality RandomButtonToggle");
		Assert.False(App.Get<ButtonFunctionality>("ButtonFunctionality").Open);

		App.BuildPage();
		// After BuildPage the toggle again does nothing, and the menu animation has had no trigger
		// at all.
		App.Run("call ButtonFunctionality RandomButtonToggle");
		Assert.False(App.Get<ButtonFunctionality>("ButtonFunctionality").Open);
		Assert.Null(App.Get<Animator>("menuAnimator").lastTrigger);
	}

	[Fact]
	public void PopUpsServeOneRequestAtATimeInOrder()
	{
		App.Start();
		ButtonFunctionality buttons = App.Get<ButtonFunctionality>("ButtonFunctionality");
		// Both pop-up requests are raised at once; each PopUpMessage call serves one, the
		// cannot-delete one first, and a call with none left reports a null request.
		buttons.needNameText = buttons.cannotDeleteText = true;

		App.Run("call ButtonFunctionality PopUpMessage");
		Assert.Equal("Cannot delete a preset!", App.Text("popUpText"));
		App.Run("call ButtonFunctionality PopUpMessage");
		Assert.Equal("This fart needs a name!", App.Text("popUpText"));
		Assert.Contains("Pop-Up Null Request", App.Run("call ButtonFunctionality PopUpMessage"));
	}
}
