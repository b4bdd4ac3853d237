/*
 * Checks the motion screen on page 3 through App's commands: arming counts down three seconds, a
 * tilt of the device and back stands for a move, and a fart is the pd line fartSynth bang. The
 * timer slider sets the re-arm delay in motion mode and the countdown in timer mode, and the
 * repeat toggle, the mode toggle and the ads shown on disarming are checked with it.
 */
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The motion and timer triggers on page 3.
/// </summary>
public class MotionTests
{
	static void MotionPage()
	{
		App.Start();
		App.Run("wait 1", "call ButtonFunctionality SetPaginationPage 3", "wait 1");
	}

	[Fact]
	public void AnArmedDeviceFartsWhenMovedThenRearmsAfterTheDelay()
	{
		MotionPage();
		// The slider at 0.5 reads a 30 second re-arm delay.
		App.Run("set timerSlider 0.5", "call MotionButtonFunctions MDTimerThreshold");
		Assert.Equal("Re-arm in: 30", App.Text("timerSliderText"));

		App.Run("call MotionButtonFunctions ArmMDToggle");
		Assert.Equal("Arming Device in: 3", App.Text("armedText"));
		App.Run("wait 3");
		Assert.Equal("Armed", App.Text("armedText"));

		// Tilting to 0.6, 0.6 and back counts as a move, and after the fart the label counts down
		// the 30 seconds.
		string output = App.Run("tilt 0.6 0.6 -1", "wait 0.1", "tilt 0 0 -1", "wait 0.1");
		Assert.Contains("pd: fartSynth bang", output);
		Assert.Equal("Reset in: 30", App.Text("timerSliderText"));
		App.Run("wait 15");
		Assert.Equal("Reset in: 15", App.Text("timerSliderText"));

		App.Run("wait 15");
		// At the end of the delay the device is armed again, and a further move farts.
		Assert.Equal("Holding it in...", App.Text("timerSliderText"));
		Assert.Equal("Armed", App.Text("armedText"));
		Assert.Contains("pd: fartSynth bang", App.Run("tilt 0.6 0.6 -1", "wait 0.1", "tilt 0 0 -1", "wait 0.1"));
	}

	[Fact]
	public void TheTimerFartsAtTheEndOfEachCountdownUntilRepeatIsOff()
	{
		MotionPage();
		App.Run("call MotionButtonFunctions MDModeToggle");
		Assert.Equal("Mode: Timer", App.Text("modeText"));
		Assert.Equal("Countdown: 15", App.Text("timerSliderText"));

		App.Run("call MotionButtonFunctions ArmMDToggle", "wait 3");
		Assert.Equal("Armed", App.Text("armedText"));
		// The 15 second countdown fires only once the whole 15 seconds have passed: none by 14.5,
		// one by 15.
		Assert.DoesNotContain("fartSynth", App.Run("wait 14.5"));
		Assert.Contains("pd: fartSynth bang", App.Run("wait 0.5"));
		Assert.Equal("Armed", App.Text("armedText"));

		// With repeat turned off the next countdown still farts, then the device disarms and
		// nothing follows.
		Assert.Contains("pd: fartSynth bang", App.Run("call MotionButtonFunctions RepeatToggle", "wait 15"));
		Assert.Equal("Disarmed", App.Text("armedText"));
		Assert.DoesNotContain("fartSynth", App.Run("wait 15"));
	}

	[Theory]
	[InlineData("0.15", false)]
	[InlineData("0.25", true)]
	public void OnlyAMoveOfTheThresholdOrMoreFarts(string tilt, bool farts)
	{
		MotionPage();
		App.Run("tilt 0 0 -1", "call MotionButtonFunctions ArmMDToggle", "wait 3");
		// A tilt of 0.15 along x stays below the move threshold, and 0.25 reaches it.
		string output = App.Run("tilt " + tilt + " 0 -1", "wait 0.1", "tilt 0 0 -1", "wait 0.1");
		Assert.Equal(farts, output.Contains("pd: fartSynth bang"));
	}

	[Fact]
	public void ArmingAgainInAnotherOrientationComparesNoReadingsFromBefore()
	{
		MotionPage();
		// A tilt already held when arming is taken as the start, so no fart.
		Assert.DoesNotContain("fartSynth", App.Run("tilt 0.6 0.6 -1", "call MotionButtonFunctions ArmMDToggle", "wait 3.5"));
		App.Run("call MotionButtonFunctions ArmMDToggle", "tilt 0 0 -1", "wait 1");
		// Re-armed flat after a disarm, the device compares none of the tilted readings from
		// before, so again no fart.
		Assert.DoesNotContain("fartSynth", App.Run("call MotionButtonFunctions ArmMDToggle", "wait 3.5"));
		Assert.Equal("Armed", App.Text("armedText"));
	}

	[Fact]
	public void WithRepeatOffTheDeviceDisarmsAfterTheRearmDelay()
	{
		MotionPage();
		App.Run("call MotionButtonFunctions RepeatToggle", "call MotionButtonFunctions ArmMDToggle", "wait 3", "tilt 0.6 0.6 -1", "wait 0.1", "tilt 0 0 -1");
		// Without a slider change the re-arm delay is 10 seconds.
		Assert.Equal("Reset in: 10", App.Text("timerSliderText"));
		App.Run("wait 10");
		Assert.Equal("Repeat Off", App.Text("repeatText"));
		Assert.Equal("Disarmed", App.Text("armedText"));
		Assert.False(App.Get<MotionDetection>("MotionDetection").armed);
	}

	[Fact]
	public void CancellingWhileArmingCountsForNoAdAndEverySecondDisarmShowsOne()
	{
		MotionPage();
		// Disarming one second into arming cancels it.
		App.Run("call MotionButtonFunctions ArmMDToggle", "wait 1", "call MotionButtonFunctions ArmMDToggle", "wait 3");
		Assert.Equal("Disarmed", App.Text("armedText"));

		// The cancelled arming is not counted: the next full arm and disarm shows no ad, and the
		// one after shows one.
		Assert.DoesNotContain("ad:", App.Run("call MotionButtonFunctions ArmMDToggle", "wait 3", "call MotionButtonFunctions ArmMDToggle"));
		Assert.Contains("ad: interstitial shown", App.Run("call MotionButtonFunctions ArmMDToggle", "wait 3", "call MotionButtonFunctions ArmMDToggle"));
	}

	[Theory]
	[InlineData(false, 0.166f, "Re-arm in: 10")]
	[InlineData(true, 0.049f, "Countdown: 15")]
	public void TheTimerSliderHasAFloor(bool timerMode, float floor, string text)
	{
		MotionPage();
		// With the slider at 0 the value is raised to each mode's floor: 0.166 shows 10 in motion
		// mode and 0.049 shows 15 in timer mode.
		App.Run(timerMode ? "call MotionButtonFunctions MDModeToggle" : "", "set timerSlider 0", "call MotionButtonFunctions MDTimerThreshold");
		Assert.Equal(text, App.Text("timerSliderText"));
		Assert.Equal(floor, App.Get<Slider>("timerSlider").value);
	}
}
