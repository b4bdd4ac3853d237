/*
 * Starts the app and checks the side effects of UI calls: the pd messages written to the output,
 * the texts and visibility of named objects, component states, and what survives a restart with
 * App.Start(keepPrefs: true). Page changes go through ButtonFunctionality SetPaginationPage,
 * usually after a wait 1, because a call made right after a previous change leaves the page as it
 * was. The Jukebox tests check timing: when a song's songStop is sent, and when the interstitial
 * ad follows it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The player, the screens, the jukebox and the menus.
/// </summary>
public class PlayerTests
{
	[Fact]
	public void StartOpensThePatchSendsTheDefaultsAndShowsThePlayer()
	{
		string output = App.Start();

		// Start opens the patch first and then sends the toggle bangs and default parameter
		// values, in exactly this order.
		Assert.Contains("pd: init\npd: open pd/FartSynth.pd\npd: resetToggle bang\npd: tootOn bang\npd: gassyToggle2 bang\npd: lowEndToggle2 bang\npd: squeekToggle2 bang\npd: fartWobble 0\npd: lowEndLength 500\npd: squeekPitch 250\n", output);
		Assert.Equal("Player", App.Text("titleText"));
		Assert.Equal("Open Fart Library", App.Text("toggleText"));
		Assert.Equal("Random Mode: On", App.Text("randomIndicatorText"));
		Assert.Equal("Random Mode: On", App.Text("randomIndicatorText2"));
		// The count text is 0 joined directly to one of the RandomWords nouns.
		Assert.Contains(App.Get<RandomWords>("RandomWords").fartNouns, noun => App.Text("fartCountText") == "0" + noun);
	}

	[Fact]
	public void PlayingSoundsTheSynthCountsTheFartForLaterRunsAndFadesTheButton()
	{
		App.Start();
		Assert.Equal(0, App.Get<Image>("fartButtonImage").color.a);

		string output = App.Run("call FartSynth FartSynthPlay", "call Statistics AddFart", "call ScreenControl Pressed", "wait 1");

		Assert.Contains("pd: fartSynth bang", output);
		Assert.StartsWith("1 ", App.Text("fartCountText"));
		Assert.InRange(App.Get<Image>("fartButtonImage").color.a, 0.4f, 0.6f);
		App.Start(keepPrefs: true);
		Assert.StartsWith("1 ", App.Text("fartCountText"));
	}

	[Fact]
	public void EachScreenHasItsTitleItsPageAndItsSound()
	{
		App.Start();
		// The Build-A-Fart screen first shows its tutorial and disables the ripple, which is
		// re-enabled only back on Player.
		App.Run("wait 1", "call ButtonFunctionality SetPaginationPage 2");
		Assert.Equal("Build-A-Fart", App.Text("titleText"));
		Assert.False(App.Shown("Player"));
		Assert.True(App.Shown("Build-A-Fart"));
		Assert.True(App.Shown("buildTutorial") && App.Shown("tutorialInfo1"));
		Assert.False(App.Get<UIRipple>("rippleScript").enabled);

		App.Get<Transform>("buildTutorial").gameObject.SetActive(false);
		// This call comes right after the change to page 2 with no wait, so the title stays
		// Build-A-Fart. The same call after wait 1 goes through.
		App.Run("call ButtonFunctionality SetPaginationPage 3");
		Assert.Equal("Build-A-Fart", App.Text("titleText"));
		App.Run("wait 1", "call ButtonFunctionality SetPaginationPage 3");
		Assert.Equal("Motion / Timer", App.Text("titleText"));
		// Motion detection is active on the Motion / Timer page and is turned off when leaving it
		// for the Jukebox.
		Assert.True(App.Get<MotionDetection>("MotionDetection").active);

		string output = App.Run("wait 1", "call ButtonFunctionality SetPaginationPage 4");
		Assert.Equal("Jukebox", App.Text("titleText"));
		Assert.Contains("pd: fartMusicOn bang", output);
		Assert.False(App.Get<MotionDetection>("MotionDetection").active);

		// Leaving the Jukebox sends fartMusicOff and also songStop.
		output = App.Run("wait 1", "call ButtonFunctionality SetPaginationPage 1");
		Assert.Equal("Player", App.Text("titleText"));
		Assert.Contains("pd: fartMusicOff bang", output);
		Assert.Contains("pd: songStop bang", output);
		Assert.True(App.Get<UIRipple>("rippleScript").enabled);
		Assert.True(App.Shown("Player") && !App.Shown("Jukebox"));

		// Once dismissed, the tutorial stays hidden after a restart that keeps prefs.
		App.Start(keepPrefs: true);
		App.Run("wait 1", "call ButtonFunctionality SetPaginationPage 2");
		Assert.False(App.Shown("buildTutorial"));
	}

	/// <summary>
	/// Each row gives the FartMusic method, the pd receiver it bangs, and the song length in
	/// seconds.
	/// </summary>
	[Theory]
	[InlineData("SaintsComeMarching", "Saints", 17)]
	[InlineData("LaCucaracha", "LaCuca", 16)]
	[InlineData("TwinkleTwinkle", "Twinkle", 20)]
	[InlineData("HappyBirthday", "HappyBirthday", 20)]
	[InlineData("TheWheels", "Wheels", 16)]
	[InlineData("Kumbaya", "Kumbaya", 34)]
	[InlineData("ThisLand", "ThisLand", 22.5)]
	[InlineData("HotCrossBuns", "HotCross", 11)]
	[InlineData("RowRow", "Row", 9.5)]
	[InlineData("Ballgame", "Ballgame", 35)]
	public void ASongPlaysAloneForItsLengthThenAnAdShows(string song, string receiver, float length)
	{
		App.Start();
		App.Run("wait 1", "call ButtonFunctionality SetPaginationPage 4", "wait 1");

		// The second request must be a different song, so Kumbaya uses Ballgame; it is ignored
		// while the first song plays.
		string other = song == "Kumbaya" ? "Ballgame" : "Kumbaya";
		string output = App.Run("call FartMusic " + song, "call FartMusic " + other, FormattableString.Invariant($"wait {length - 0.1f}"));
		Assert.Contains("pd: fartMusicOn bang\npd: " + receiver + " bang", output);
		Assert.DoesNotContain("pd: " + other + " bang", output);
		Assert.DoesNotContain("songStop", output);

		Assert.Contains("pd: songStop bang\nad: interstitial shown", App.Run("wait 0.2"));
	}

	[Fact]
	public void MenusHelpPopUpsTheStoreAndPause()
	{
		App.Start();
		App.Run("call ButtonFunctionality MainMenuButton");
		Assert.True(App.Shown("mainMenuObject"));
		App.Run("call ButtonFunctionality MainMenuButton");
		Assert.False(App.Shown("mainMenuObject"));

		// All four help panels can be open at once; CloseHelp hides every one of them.
		App.Run("call ButtonFunctionality HelpMenu1", "call ButtonFunctionality HelpMenu2", "call ButtonFunctionality HelpMenu3", "call ButtonFunctionality HelpMenu4");
		Assert.True(App.Shown("help1") && App.Shown("help2") && App.Shown("help3") && App.Shown("help4"));
		App.Run("call ButtonFunctionality CloseHelp");
		Assert.False(App.Shown("help1") || App.Shown("help2") || App.Shown("help3") || App.Shown("help4"));

		// Saving and confirming the name opens the pop-up; PopUpOk closes it along with the name
		// input.
		App.Run("call ButtonFunctionality SaveFartButton", "call ButtonFunctionality NameDoneButton");
		Assert.True(App.Shown("popUpWindow") && App.Shown("okButton"));
		App.Run("call ButtonFunctionality PopUpOk");
		Assert.False(App.Shown("popUpWindow") || App.Shown("okButton") || App.Shown("nameFartInput"));

		// Rating opens the app's store page through OpenURL, and pausing sends stopAll.
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", App.Run("call ButtonFunctionality RateThisApp"));
		Assert.Contains("pd: stopAll bang", App.Run("pause"));
	}

	[Fact]
	public void AStoppedSongCountsForNoAd()
	{
		App.Start();
		App.Run("wait 1", "call ButtonFunctionality SetPaginationPage 4", "wait 1");

		// RowRow is stopped early and HotCrossBuns then plays its full 11 seconds. Splitting into
		// 2 parts means exactly one ad was shown, so the stopped song triggered none.
		string output = App.Run("call FartMusic RowRow", "call ButtonFunctionality MusicStop", "call FartMusic HotCrossBuns", "wait 11");
		Assert.Contains("pd: songStop bang\npd: fartMusicOn bang\npd: HotCross bang", output);
		Assert.Equal(2, output.Split("ad: interstitial shown").Length);
	}

	[Fact]
	public void TheLibraryClosesOnTheJukebox()
	{
		App.Start();
		// After the library toggle, moving to the Jukebox leaves Open false and fires TriggerOff
		// on the menu animator.
		App.Run("wait 1", "call ButtonFunctionality RandomButtonToggle", "wait 1", "call ButtonFunctionality SetPaginationPage 4", "wait 1");

		Assert.False(App.Get<ButtonFunctionality>("ButtonFunctionality").Open);
		Assert.Equal("TriggerOff", App.Get<Animator>("menuAnimator").lastTrigger);
	}

	/// <summary>
	/// On page 1 the menu sorts at 1 and its functions are usable; the pagination group is usable
	/// only if the library toggle ran. On page 2 the menu sorts at -1 and neither group is usable.
	/// </summary>
	[Theory]
	[InlineData(false, 1, 1, true, false)]
	[InlineData(false, 2, -1, false, false)]
	[InlineData(true, 1, 1, true, true)]
	[InlineData(true, 2, -1, false, false)]
	public void ThePageChangeSetsTheMenuForThePage(bool open, int page, int sorting, bool functionsUsable, bool pagesUsable)
	{
		App.Start();
		App.Run("wait 1", open ? "call ButtonFunctionality RandomButtonToggle" : "", "wait 1", "call ButtonFunctionality SetPaginationPage " + page, "wait 1");

		Assert.Equal(sorting, App.Get<Canvas>("menuSorting").sortingOrder);
		Assert.Equal(functionsUsable, App.Get<CanvasGroup>("menuFunctionCG").interactable);
		Assert.Equal(pagesUsable, App.Get<CanvasGroup>("menuPaginationCG").interactable);
	}
}
