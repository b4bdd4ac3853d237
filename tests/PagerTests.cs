/*
 * Drives the PagedRect objects named Screens and FartList through App.Run script commands, then
 * checks CurrentPage, NumberOfPages, which pages are shown and the page buttons. Every test starts
 * with App.Start, and page numbers in the asserts are one-based. Screens has four pages; FartList
 * has two until AddFartListPages adds more. Input arrives either as script commands (key, swipe,
 * scroll, drag, wait) or by setting Input fields and stepping PlayerLoop.Frame directly.
 */
using System;
using UI.Pagination;
using UnityEngine;
using Xunit;

/// <summary>
/// The pager, PagedRect, on the screens and on the fart list.
/// </summary>
public class PagerTests
{
	/// <summary>
	/// Each pass adds one page from the template plus its button, so count 3 takes FartList from
	/// two pages to five.
	/// </summary>
	static void AddFartListPages(int count)
	{
		for (int i = 0; i < count; i++)
		{
			App.Run("call FartList AddPageUsingTemplate", "call FartList CreateNewButton");
		}
	}

	[Fact]
	public void PagesTurnByCallKeySwipeWheelDragAndTimer()
	{
		App.Start();
		PagedRect screens = App.Get<PagedRect>("Screens");
		// Looping is on by default, so PreviousPage from page 1 wraps to the last page, 4, and
		// NextPage then wraps back to 1.
		App.Run("call Screens PreviousPage");
		Assert.Equal(4, screens.CurrentPage);
		App.Run("call Screens NextPage");
		Assert.Equal(1, screens.CurrentPage);
		App.Run("call Screens ShowLastPage");
		Assert.Equal(4, screens.CurrentPage);
		App.Run("call Screens ShowFirstPage", "call Screens SetUseKeyboardInput true", "key RightArrow");
		Assert.Equal(2, screens.CurrentPage);
		App.Run("swipe left");
		Assert.Equal(3, screens.CurrentPage);
		// Scroll input only reaches the pager once the mouse-over requirement is switched off;
		// scroll 1 then goes forward and scroll -1 goes back.
		App.Run("call Screens SetUseScrollWheelInput true", "call Screens SetOnlyUseScrollWheelInputOnlyWhenMouseIsOver false", "scroll 1");
		Assert.Equal(4, screens.CurrentPage);
		App.Run("scroll -1");
		Assert.Equal(3, screens.CurrentPage);
		App.Run("call Screens SetAnimationType Fade", "call Screens NextPage");
		// Right after NextPage under Fade, only the new page is shown and the old one is already
		// hidden.
		Assert.True(App.Shown("Jukebox") && !App.Shown("Motion / Timer"));
		// With a 2 second delay, the timer moves from page 4 and wraps to page 1.
		App.Run("call Screens SetDelayBetweenPages 2", "call Screens SetAutomaticallyMoveToNextPage true", "wait 2");
		Assert.Equal(1, screens.CurrentPage);
		Assert.True(App.Shown("Player") && !App.Shown("Jukebox"));

		PagedRect fartList = App.Get<PagedRect>("FartList");
		AddFartListPages(1);
		// A leftward drag of 50 turns from page 1 to page 2.
		App.Run("drag FartList -50 0");
		Assert.Equal(2, fartList.CurrentPage);
		Assert.Equal(3, fartList.NumberOfPages);
		Assert.Equal("1,2,3", App.Buttons());
		App.Run("call FartList RemovePage Page 3");
		Assert.Equal(2, fartList.NumberOfPages);
	}

	[Fact]
	public void SetCurrentPageClampsAndRefusesAForeignPage()
	{
		App.Start();
		PagedRect screens = App.Get<PagedRect>("Screens");
		App.Run("call Screens SetCurrentPage 9");
		Assert.Equal(4, screens.CurrentPage);
		App.Run("call Screens SetCurrentPage -1");
		Assert.Equal(0, screens.CurrentPage);
		// A page that belongs to another PagedRect is rejected with an exception.
		Assert.Throws<UnityException>(() => screens.SetCurrentPage(App.Get<PagedRect>("FartList").Pages[0]));
		Assert.Throws<ArgumentException>(() => screens.SetAnimationType("Spin"));
		// The rejected name leaves the animation type at its default.
		Assert.Equal(PagedRect.eAnimationType.SlideHorizontal, screens.AnimationType);
	}

	[Fact]
	public void NavigationStopsAtTheEndsWithoutLoopingAndSkipsDisabledPages()
	{
		App.Start();
		PagedRect screens = App.Get<PagedRect>("Screens");
		// With looping off, PreviousPage on the first page stays put, and NextPage on the last
		// page stays on 4 as well.
		App.Run("call Screens SetLoopEndlessly false", "call Screens PreviousPage");
		Assert.Equal(1, screens.CurrentPage);
		App.Run("call Screens ShowLastPage", "call Screens NextPage");
		Assert.Equal(4, screens.CurrentPage);

		// Indices 1 and 3 are pages 2 and 4, so NextPage from 1 skips to 3 and ShowLastPage lands
		// on 3.
		screens.Pages[1].PageEnabled = false;
		screens.Pages[3].PageEnabled = false;
		App.Run("call Screens ShowFirstPage", "call Screens NextPage");
		Assert.Equal(3, screens.CurrentPage);
		App.Run("call Screens PreviousPage");
		Assert.Equal(1, screens.CurrentPage);
		App.Run("call Screens ShowLastPage");
		Assert.Equal(3, screens.CurrentPage);

		// With pages 1, 2 and 4 disabled and no looping, nothing earlier than page 3 can be
		// reached, so PreviousPage keeps 3.
		screens.Pages[0].PageEnabled = false;
		App.Run("call Screens PreviousPage");
		Assert.Equal(3, screens.CurrentPage);
	}

	/// <summary>
	/// Five pages after setup; the window centres on the current page and slides inward at the
	/// ends, e.g. most 3 at page 5 gives 3,4,5. Most 0 shows every button.
	/// </summary>
	[Theory]
	[InlineData(3, 1, "1,2,3")]
	[InlineData(3, 3, "2,3,4")]
	[InlineData(3, 5, "3,4,5")]
	[InlineData(1, 4, "4")]
	[InlineData(0, 4, "1,2,3,4,5")]
	public void PageButtonsShowAWindowAroundTheCurrentPage(int most, int page, string buttons)
	{
		App.Start();
		AddFartListPages(3);
		App.Run("call FartList SetMaximumNumberOfButtonsToShow " + most, "call FartList SetCurrentPage " + page);
		Assert.Equal(buttons, App.Buttons());
	}

	[Fact]
	public void ADragPastTheThresholdTurnsThePageAndAShortOneSnapsToTheNearest()
	{
		App.Start();
		PagedRect fartList = App.Get<PagedRect>("FartList");
		// Page 2 sits 100 to the right, so settling on it puts the content at x = -100.
		fartList.Pages[1].transform.localPosition = new Vector3(100, 0, 0);
		App.Run("drag FartList -0.2 0", "wait 1");
		Assert.Equal(2, fartList.CurrentPage);
		Assert.Equal(-100, fartList.ScrollRect.content.anchoredPosition.x);

		// Short drags snap to the nearer page: at -30 the content is closer to 0 (page 1), and at
		// -70 it is closer to -100 (page 2).
		fartList.ScrollRect.content.anchoredPosition = new Vector2(-30, 0);
		App.Run("drag FartList 0.05 0");
		Assert.Equal(1, fartList.CurrentPage);
		App.Run("wait 1");
		fartList.ScrollRect.content.anchoredPosition = new Vector2(-70, 0);
		App.Run("drag FartList -0.05 0");
		Assert.Equal(2, fartList.CurrentPage);
	}

	[Fact]
	public void RemovingTheCurrentLastPageMovesToTheNewLastPage()
	{
		App.Start();
		AddFartListPages(2);
		// Removing page 4 while it is current leaves three pages, and the current page becomes the
		// new last one, 3.
		App.Run("call FartList SetCurrentPage 4", "call FartList RemovePage Page 4");
		Assert.Equal(3, App.Get<PagedRect>("FartList").NumberOfPages);
		Assert.Equal(3, App.Get<PagedRect>("FartList").CurrentPage);
	}

	/// <summary>
	/// Starting on page 2, the axis with the larger movement decides: left or up goes forward,
	/// right or down goes back. For (-100, -200), |dy| 200 beats |dx| 100, so it goes back to 1. A
	/// 40 drag is too short and stays on 2.
	/// </summary>
	[Theory]
	[InlineData(-300, 0, 3)]
	[InlineData(300, 0, 1)]
	[InlineData(0, 300, 3)]
	[InlineData(0, -300, 1)]
	[InlineData(-40, 0, 2)]
	[InlineData(-100, -200, 1)]
	public void ASwipeLongEnoughTurnsThePageByItsMainDirection(float dx, float dy, int page)
	{
		App.Start();
		App.Run("call Screens SetCurrentPage 2");
		// Press and release fall in separate frames, so the swipe runs from (400, 400) to the
		// offset point.
		Input.mousePosition = new Vector3(400, 400, 0);
		Input.mouseButtonDown = true;
		PlayerLoop.Frame();
		Input.mousePosition = new Vector3(400 + dx, 400 + dy, 0);
		Input.mouseButtonUp = true;
		PlayerLoop.Frame();
		Assert.Equal(page, App.Get<PagedRect>("Screens").CurrentPage);
	}
}
