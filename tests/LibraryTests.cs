/*
 * Checks saved presets end to end through App's commands: saving a named sound adds a page after
 * the two built-in ones, together with a pagination button; its values go to PlayerPrefs, picking
 * its page sends them to the patch, they come back in a later run that keeps the prefs, and
 * deleting removes pages and keys. App.Save sets the fart length slider, so each saved preset is
 * told apart by its fartLength, 500 + slider × 4500.
 */
using UI.Pagination;
using UnityEngine;
using Xunit;

/// <summary>
/// Saved presets: saving, loading, keeping them for the next run and deleting them.
/// </summary>
public class LibraryTests
{
	[Fact]
	public void SavingAddsAPageAndItsButtonKeepsTheValuesAndOpensTheLibrary()
	{
		App.Start();
		App.BuildPage();

		App.Run("call ButtonFunctionality SaveFartButton");
		// Save opens the name input; App.Save then names the fart and confirms it.
		Assert.True(App.Shown("nameFartInput"));
		App.Save("Windy", "0.5");

		// Two built-in pages plus Windy's; the name is kept under NewPage_0 and the values under
		// the page number, hence Preset_Length_3 for the third page.
		Assert.Equal(3, App.Get<PagedRect>("FartList").NumberOfPages);
		Assert.Equal("1,2,3", App.Buttons());
		Assert.Equal("Windy", PlayerPrefs.GetString("NewPage_0"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("Preset_Length_3"));
		// Saving also leaves the library open, with the title on Build-A-Fart.
		Assert.Equal("Close Fart Library", App.Text("toggleText"));
		Assert.Equal("Build-A-Fart", App.Text("titleText"));
	}

	[Fact]
	public void PickingAPresetPageLoadsItsValues()
	{
		App.Start();
		App.BuildPage();
		// A at 0.1 and B at 0.2 land on pages 3 and 4 with fartLength 950 and 1400.
		App.Save("A", "0.1");
		App.Save("B", "0.2");

		Assert.Contains("pd: fartLength 950", App.Run("call FartList SetCurrentPage 3"));
		Assert.Contains("pd: fartLength 1400", App.Run("call FartList NextPage"));
		Assert.Contains("pd: fartLength 950", App.Run("call FartList PreviousPage"));
		// Page 2 is built in and sends no fartLength.
		Assert.DoesNotContain("fartLength", App.Run("call FartList SetCurrentPage 2"));
		// A drag of -50 in x from page 2 moves on to page 3.
		Assert.Contains("pd: fartLength 950", App.Run("drag FartList -50 0"));
		// Clicking the fourth pagination button leads to page 4.
		App.Get<Transform>("FartListPagination").GetChild(3).GetComponent<PaginationButton>().Button.onClick.Invoke();
		Assert.Equal(4, App.Get<PagedRect>("FartList").CurrentPage);
		Assert.EndsWith("pd: fartSynth bang\n", App.Run("call FartSynth PlayPreset"));
	}

	[Fact]
	public void SavedPresetsComeBackInTheNextRun()
	{
		App.Start();
		App.BuildPage();
		App.Save("A", "0.1");
		App.Save("B", "0.2");
		// quit ends the run, and the next Start keeps the same PlayerPrefs file.
		App.Run("quit");

		App.Start(keepPrefs: true);
		PagedRect fartList = App.Get<PagedRect>("FartList");
		// Pages is zero-based, so indexes 2 and 3 are pages 3 and 4.
		Assert.Equal(new[] { "A", "B" }, new[] { fartList.Pages[2].PageTitle, fartList.Pages[3].PageTitle });
		Assert.Equal("1,2,3,4", App.Buttons());
		// The new run starts with the library closed, so it is opened here, as saving did in the
		// first run, before the pages are picked.
		App.Run("wait 1", "call ButtonFunctionality RandomButtonToggle", "wait 1");
		Assert.Contains("pd: fartLength 950", App.Run("call FartList SetCurrentPage 3"));
		Assert.Contains("pd: fartLength 1400", App.Run("call FartList SetCurrentPage 4"));
	}

	/// <summary>
	/// A, B and C are saved on pages 3, 4 and 5 with lengths 950, 1400 and 1850; one is deleted.
	/// </summary>
	[Theory]
	[InlineData(3, "1400", "1850")]
	[InlineData(4, "950", "1850")]
	[InlineData(5, "950", "1400")]
	public void DeletingAPresetLeavesTheOthersWithTheirOwnValues(int page, string third, string fourth)
	{
		App.Start();
		App.BuildPage();
		App.Save("A", "0.1");
		App.Save("B", "0.2");
		App.Save("C", "0.3");

		// Deleting asks first; PopUpYes confirms, and a further second lets the page go.
		App.Run("call FartList SetCurrentPage " + page, "call ButtonFunctionality DeleteFartButton");
		Assert.Equal("Are you sure you want to delete this fart?", App.Text("popUpText"));
		App.Run("call ButtonFunctionality PopUpYes", "wait 1");

		// One of five pages is gone; the later presets move down a page but keep their own
		// lengths, as the data rows give.
		Assert.Equal(4, App.Get<PagedRect>("FartList").NumberOfPages);
		Assert.Equal(4, App.Get<Transform>("FartListPagination").GetComponentsInChildren<PaginationButton>(true).Length);
		Assert.DoesNotContain("fartLength", App.Run("call FartList SetCurrentPage 2"));
		Assert.Contains("pd: fartLength " + third, App.Run("call FartList SetCurrentPage 3"));
		Assert.Contains("pd: fartLength " + fourth, App.Run("call FartList SetCurrentPage 4"));
		// No preset keys are left for the built-in pages 1 and 2 or for the now missing page 5.
		Assert.False(PlayerPrefs.HasKey("Preset_1") || PlayerPrefs.HasKey("Preset_2") || PlayerPrefs.HasKey("Preset_5"));
	}

	[Fact]
	public void DeletingAllLeavesTheBuiltInPresetsAndWipingKeepsTheFartCount()
	{
		App.Start();
		App.BuildPage();
		App.Save("A", "0.1");
		App.Save("B", "0.2");

		// One fart is counted and then all saved farts are deleted, which leaves the two built-in
		// pages and removes the saved names and page keys.
		App.Run("call Statistics AddFart", "call SaveLoad DeleteAllCustomFarts", "wait 1");
		Assert.Equal(2, App.Get<PagedRect>("FartList").NumberOfPages);
		Assert.Equal(2, App.Get<Transform>("FartListPagination").GetComponentsInChildren<PaginationButton>(true).Length);
		Assert.False(PlayerPrefs.HasKey("NewPage_0") || PlayerPrefs.HasKey("NewPage_1") || PlayerPrefs.HasKey("Preset_3"));

		// Wiping PlayerPrefs removes keys such as BuildTutorial, but FartCount keeps its value of
		// 1.
		App.Run("call SaveLoad DeletePlayerPrefs");
		Assert.False(PlayerPrefs.HasKey("BuildTutorial"));
		Assert.Equal(1, PlayerPrefs.GetInt("FartCount"));
	}

	[Fact]
	public void AFartNeedsANameAndASavedNameAsksBeforeOverwriting()
	{
		App.Start();
		App.BuildPage();
		// Confirming an empty name shows a pop-up, keeps the input open and saves nothing.
		App.Run("call ButtonFunctionality SaveFartButton", "call ButtonFunctionality NameDoneButton");
		Assert.Equal("This fart needs a name!", App.Text("popUpText"));
		Assert.True(App.Shown("nameFartInput"));
		Assert.False(PlayerPrefs.HasKey("NewPage_0"));

		App.Save("A", "0.1");
		// A second save under a taken name asks first, and No keeps A's first length, 0.1.
		App.Save("A", "0.2");
		Assert.Equal("Do you want to overwrite this fart with the same name?", App.Text("popUpText"));
		App.Run("call ButtonFunctionality PopUpNo");
		Assert.False(App.Shown("popUpWindow"));
		Assert.Equal(0.1f, PlayerPrefs.GetFloat("Preset_Length_3"));

		App.Save("A", "0.3");
		// Yes overwrites in place: length 0.3, still three pages, and an interstitial ad is shown.
		string output = App.Run("call ButtonFunctionality PopUpYes");
		Assert.Equal("Fart Overwritten", App.Text("popUpText"));
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("Preset_Length_3"));
		Assert.Equal(3, App.Get<PagedRect>("FartList").NumberOfPages);
		Assert.Contains("ad: interstitial shown", output);

		// With the library closed the same overwrite still works, and the yes and no buttons are
		// hidden for its result.
		App.Run("call ButtonFunctionality PopUpOk", "call ButtonFunctionality RandomButtonToggle", "call ButtonFunctionality SaveFartButton", "set nameInput A", "call ButtonFunctionality NameDoneButton", "call ButtonFunctionality PopUpYes");
		Assert.Equal("Fart Overwritten", App.Text("popUpText"));
		Assert.False(App.Shown("yesButton") || App.Shown("noButton"));
	}

	[Fact]
	public void DeleteAsksFirstAndOnlyForASavedPresetInTheOpenLibrary()
	{
		App.Start();
		App.BuildPage();
		App.Save("A", "0.1");

		// Right after A is saved, delete asks, and No keeps all three pages.
		App.Run("call ButtonFunctionality DeleteFartButton", "call ButtonFunctionality PopUpNo");
		Assert.False(App.Shown("popUpWindow"));
		Assert.Equal(3, App.Get<PagedRect>("FartList").NumberOfPages);

		App.Run("call FartList SetCurrentPage 2", "call ButtonFunctionality DeleteFartButton");
		// Built-in page 2 cannot be deleted.
		Assert.Equal("Cannot delete a preset!", App.Text("popUpText"));

		// With the library closed, delete shows no pop-up even on a saved page.
		App.Run("call ButtonFunctionality PopUpOk", "call FartList SetCurrentPage 3", "call ButtonFunctionality RandomButtonToggle", "wait 1", "call ButtonFunctionality DeleteFartButton");
		Assert.False(App.Shown("popUpWindow"));
	}

	[Fact]
	public void SavedNamesArePackedAfterAGap()
	{
		App.Start();
		// Two saved names with a gap at index 1 and a NewPageID of 4; the next run packs them into
		// indexes 0 and 1.
		PlayerPrefs.SetInt("NewPageID", 4);
		PlayerPrefs.SetString("NewPage_0", "A");
		PlayerPrefs.SetString("NewPage_2", "C");

		App.Start(keepPrefs: true);
		Assert.Equal(new[] { "A", "C" }, App.Get<SaveLoad>("SaveLoad").newPageList);
		Assert.Equal("C", PlayerPrefs.GetString("NewPage_1"));
		Assert.False(PlayerPrefs.HasKey("NewPage_2"));
		// C shows on the fourth page, right after A.
		Assert.Equal("C", App.Get<PagedRect>("FartList").Pages[3].PageTitle);
	}
}
