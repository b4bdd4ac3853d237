using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI.Pagination
{
	[ExecuteInEditMode]
	public class PagedRect : MonoBehaviour, IEndDragHandler
	{
    public PagedRect FartList;
    public SaveLoad SaveLoadScript;
    public bool readyUpdateStart = false;
    public int DefaultPage;
    [Tooltip("If this is true, then the pages property will automatically be populated from any child GameObjects with the 'Page' component.")]
    public bool AutoDiscoverPages = true;		//	If this is true, then the pages property will automatically be populated from any child GameObjects with the 'Page' component.
    [Tooltip("Will this instance of the script update pagination?")]
		public bool UpdatesPagination = true;		//	Will this instance of the script update pagination?
    [Tooltip("This is for default big page script")]
    public bool DefaultPagination = true;

		/*========
		PAGINATION
		========*/
		[Header("Pagination")]
		[Tooltip("If this is set to false, the page buttons will not be shown.")]
		public bool ShowPagination = true;		//	If this is set to false, the page buttons will not be shown.
		public bool ShowFirstAndLastButtons = true;		//	Set this to false to hide the 'first page' and 'last page' buttons.
		public bool ShowPreviousAndNextButtons = true;		//	Set this to false to hide the 'previous page' and 'next page' buttons.
		[Tooltip("If there are too many page buttons to show at once, use this field to limit the number of visible buttons. 0 == No Limit")]
		public int MaximumNumberOfButtonsToShow = 15;		//	If there are too many page buttons to show at once, use this field to limit the number of visible buttons. 0 == No Limit
    [Tooltip("Set this to false to hide the button templates in edit mode")]
    public bool ShowButtonTemplatesInEditor = true;
    public bool ShowPageButtons = true;		//	Set this to false to hide the numbered page buttons (also disables the Button Templates too).
    public bool ShowNumbersOnButtons = true;
    public bool ShowPageTitlesOnButtons = false;		//	Set this to false to show the numbers instead of the page titles on the number buttons.  Does nothing if ShowPageButtons == false.

    /*========
    ANIMATION
    ========*/
    [Header("Animation")]
    public eAnimationType AnimationType = eAnimationType.SlideHorizontal;	//	This determines how the pages will be animated when changing page.
    [Range(0.1f, 5f)]
    public float AnimationSpeed = 1f;

    /*========
    AUTOMATION
    ========*/
    [Header("Automation")]
    public bool AutomaticallyMoveToNextPage = false;		//	Automatically switch pages after the specified Delay time.
    public float DelayBetweenPages = 5f;		//	When using the AutomaticallyMoveToNextPage property, this property determines the amount of time each page is shown on screen for (in seconds).
    public bool LoopEndlessly = true;		//	On the last page, if you try to move to the next page, automatically wrap back around to the first page.
    protected float _timeSinceLastPage = 0f;		//	How long since we last changed pages.


    /*========
      NEW PAGE TEMPLATE
      ========*/
    [Header("New Page Template")]
    [Tooltip("Optional Template for adding new pages dynamically at runtime.")]
    public Page NewPageTemplate;	//	Optional Template for adding new pages dynamically at runtime.

    /*========
		KEYBOARD INPUT
		========*/
    [Header("Keyboard Input")]
    public bool UseKeyboardInput = false;		//	Use keyboard input to navigate pages.
		public KeyCode PreviousPageKey = KeyCode.LeftArrow;		//	Key for moving to the previous page.
		public KeyCode NextPageKey = KeyCode.RightArrow;		//	Key for moving to the next page.
		public KeyCode FirstPageKey = KeyCode.Home;		//	Key for moving to the first page.
		public KeyCode LastPageKey = KeyCode.End;		//	Key for moving to the last page.

		/*========
		MOBILE INPUT
		========*/
		[Header("Mobile Input")]
    public bool UseSwipeInput = true;		//	Use swipe gestures to navigate pages.

    [Header("ScrollRect - Continuous Scrolling")]
    [Tooltip("How large a swipe is needed in order to move to the next/previous page?")]
    public float SwipeDeltaThreshold = 0.1f;

    /*========
    SCROLL WHEEL INPUT
    ========*/
    [Header("Scroll Wheel Input")]
    public bool UseScrollWheelInput = false;
    public bool OnlyUseScrollWheelInputWhenMouseIsOver = true;
    
    /*========
    HIGHLIGHT
    ========*/
    [Header("Highlight")]
    public bool HighlightWhenMouseIsOver = false;
    protected bool mouseIsOverPagedRect = false;

    /*========
    REFERENCES
    ========*/
    [Header("References")]
    public ScrollRect ScrollRect;
    public GameObject ScrollRectViewport;
    public GameObject Viewport;   
    public GameObject Pagination;
    public GameObject FartListPagination;
    public PaginationButton ButtonTemplate_CurrentPage;
		public PaginationButton ButtonTemplate_OtherPages;
		public PaginationButton ButtonTemplate_DisabledPage;
		public PaginationButton Button_PreviousPage;
		public PaginationButton Button_NextPage;
		public PaginationButton Button_FirstPage;
		public PaginationButton Button_LastPage;
    public RuntimeAnimatorController AnimationControllerTemplate;
    public RectTransform sizingTransform;
    public int editorSelectedPage = 1;

		public List<Page> Pages = new List<Page>();	//	The collection of pages that are managed by this instance of the script.

    private MobileInput _MobileInput;
    public MobileInput MobileInput
    {
      get
      {
        if (_MobileInput == null)
        {
          _MobileInput = this.GetComponent<MobileInput>();

          // A component is only added in play mode. In edit mode this can return null.
          if (_MobileInput == null && Application.isPlaying)
          {
            _MobileInput = this.gameObject.AddComponent<MobileInput>();
            // A swipe left or up goes forward, and a swipe right or down goes back.
            _MobileInput.OnSwipeLeft = _MobileInput.OnSwipeUp = () => this.NextPage();
            _MobileInput.OnSwipeRight = _MobileInput.OnSwipeDown = () => this.PreviousPage();
          }
        }

        return _MobileInput;
      }
    }
    private ScrollWheelInput _ScrollWheelInput;
    public ScrollWheelInput ScrollWheelInput
    {
      get
      {
        if (_ScrollWheelInput == null)
        {
          _ScrollWheelInput = this.GetComponent<ScrollWheelInput>();

          if (_ScrollWheelInput == null && Application.isPlaying)
          {
            _ScrollWheelInput = this.gameObject.AddComponent<ScrollWheelInput>();
            // Scrolling up goes forward, and scrolling down goes back.
            _ScrollWheelInput.OnScrollUp = () => this.NextPage();
            _ScrollWheelInput.OnScrollDown = () => this.PreviousPage();
          }
        }

        return _ScrollWheelInput;
      }
    }

    private Image _imageComponent;
    protected Image imageComponent
    {
      get
      {
        if (_imageComponent == null)
        {
          _imageComponent = GetComponent<Image>();
        }

        return _imageComponent;
      }
    }

    /// <summary>
    /// Cached on first read. Assigning ScrollRect later does not change this value.
    /// </summary>
    private bool? _UsingScrollRect;
    public bool UsingScrollRect
    {
      get
      {
        if (!_UsingScrollRect.HasValue)
        {
          _UsingScrollRect = this.ScrollRect != null;
        }

        return _UsingScrollRect.Value;
      }
    }

		[Serializable]
		public class PageChangedEventType : UnityEvent<Page, Page> { }
		[Header("Events")]
		public PageChangedEventType PageChangedEvent = new PageChangedEventType();	//	A delegate that is fired when changing pages.

    public int CurrentPage { get; set; }
		public int NumberOfPages { get { return this.Pages.Count; } }
		protected List<Page> _pages = new List<Page>();

    #region SCROLL RECT FIELDS

    protected Vector2 _ScrollRectPosition = new Vector2(0,0);

    protected float _lerp_timeStartedMoving;
    protected Vector2 _lerp_ScrollRectInitialPosition = new Vector2();
    protected Vector2 _lerp_DesiredScrollRectPosition = new Vector2();

    #endregion

    //  ========

		public enum eAnimationType
		{
			None = 0,
			SlideHorizontal,
			SlideVertical,
			Fade
		}

		public enum eDirection
		{
			Left = 0,
			Right = 1
		}

		/*========
		APPEARANCE
		========*/
		public Color NormalColor = new Color(1, 1, 1);
		public Color HighlightColor = new Color(0.9f, 0.9f, 0.9f);

    //  ========

    //  This exists so we can detect when the value changes.
    protected eAnimationType previousAnimationTypeValue = eAnimationType.None;

    void Awake()
    {
      CurrentPage = DefaultPage;

      if (UsingScrollRect)
      {
        this.ScrollRect.horizontalNormalizedPosition = 0f;
      }
    }

    void LateUpdate()
    {
      // Buttons are refreshed every frame until SaveLoadScript reports that deleting is done.
      if (!SaveLoadScript.doneDeleting)
      {
        UpdatePagination();
      }
      // Runs once. The second centring 0.01 s later covers the layout settling after the first
      // frame.
      if (!firstPageSet) {
        if (UsingScrollRect) {
          CenterScrollRectOnCurrentPage(true);
          StartCoroutine(DelayedCall(0.01f, () => {
            CenterScrollRectOnCurrentPage(true);
          }));

        }
        UpdatePagination();
        firstPageSet = true;
      }
    }

    void FixedUpdate() {
    }


    void EditorUpdate()
		{
			if (Application.isPlaying)
			{
        return;
			}
		}
    /*========
    UNITY METHODS
    ========*/
    void Start()
		{
      // Expects a Viewport component under this object. Start fails without one.
      GetComponentInChildren<Viewport>().Initialise(this);
      // Add the event listener for ScrollRect events if we are configured that way
      if (UsingScrollRect)
      {
        this.ScrollRect.onValueChanged.AddListener(ScrollRectValueChanged);
      }

      UpdateDisplay();
			

      if (Application.isPlaying)
      {
        // Set a ScrollWheelInput component on this GameObject if we need it and don't have one yet.
        if (UseSwipeInput && !UsingScrollRect)
        {
          // Swipe input is only enabled without a ScrollRect. With a ScrollRect, OnEndDrag handles
          // swipes instead.
          this.MobileInput.enabled = true;
        }
        if (UseScrollWheelInput) { 
          this.ScrollWheelInput.enabled = true;
        } 
      }
			if (Application.isPlaying)
			{
        if (DefaultPagination) {
          SetCurrentPage(this.DefaultPage, true);
          ShowFirstPage();
          UpdateDisplay();

          // Set after the initial page setup, so that setup is not treated as a page list change.
          isDirty = false;
        }
        
			}
		}

		void Update()
		{
			if (!Application.isPlaying)
				return;
			
			// Switching between slide and fade leaves pages offset or transparent, so they are all
			// reset whenever the type changes.
			if (this.previousAnimationTypeValue != this.AnimationType) 
			{
				this.Pages.ForEach(p => { p.ResetPositionAndAlpha(); });
			}
			this.previousAnimationTypeValue = this.AnimationType;
			
			if (UseKeyboardInput)
			{
				HandleKeyboardInput();
			}

			// Handle automatically animation pages if we're configured that way.
			_timeSinceLastPage += Time.deltaTime;
			// The timer runs every frame. Any page change resets it in SetCurrentPage.
			if (this.AutomaticallyMoveToNextPage && _timeSinceLastPage >= this.DelayBetweenPages)
			{
				if (this.CurrentPage >= this.NumberOfPages) // ON THE LAST PAGE
				{
					//Loop back around to the start
					if (this.LoopEndlessly)
					{
						SetCurrentPage(1, false);
					}
				}
				else
				{
					SetCurrentPage(this.CurrentPage + 1, false);
				}
			}

      // Overrides the enabled state every frame, so scroll wheel input follows the mouse-over
      // rule.
      if (!this.mouseIsOverPagedRect && OnlyUseScrollWheelInputWhenMouseIsOver)
      {
        this.ScrollWheelInput.enabled = false;
      }
      else
      {
        this.ScrollWheelInput.enabled = this.UseScrollWheelInput;
      }
    }
    

    void OnValidate()
		{
			// Refresh the display if we update some fields through the inspector.
			if (Application.isPlaying)
			{
				this.UpdateDisplay();
			}
    }

    /*========
    PUBLIC METHODS
    ========*/

    private void HandleKeyboardInput()
		{
			//Handle keyboard input
			if (Input.GetKeyDown(this.NextPageKey))
			{
				NextPage();
			}
			else if (Input.GetKeyDown(this.PreviousPageKey))
			{
				PreviousPage();
			}
			else if (Input.GetKeyDown(this.FirstPageKey))
			{
				ShowFirstPage();
			}
			else if (Input.GetKeyDown(this.LastPageKey))
			{
				ShowLastPage();
			}
		}

		public void UpdateDisplay()
		{
			if (this.ShowPagination)
			{
				// Templates stay visible only in the editor when ShowButtonTemplatesInEditor is
				// set.
				if (Application.isPlaying || !this.ShowButtonTemplatesInEditor)
				{
					//Turn off all the button templates if we're in game mode.
					ToggleTemplateButtons(false);
				}
				else if (!Application.isPlaying && this.ShowButtonTemplatesInEditor) 
				{
					//Turn on all the button templates if we're in desgin mode.
					ToggleTemplateButtons(true);
				}

				//Turn off the buttons for first, prev, next, last if we want to.
				ToggleFirstAndLastButtons(this.ShowFirstAndLastButtons);

				//Show/Hide the prev and next buttons too.
				TogglePreviousAndNextButtons(this.ShowPreviousAndNextButtons);
			}
			else
			{
				//Hide all the pagination buttons.
				ToggleTemplateButtons(false);
				ToggleFirstAndLastButtons(false);
				TogglePreviousAndNextButtons(false);
			}
			
			//Make sure the correct pages are active.
			UpdatePages();
			
		}

    public bool isDirty {  get; set; }

    [NonSerialized]
    protected bool firstPageSet = false;

    void ToggleTemplateButtons(bool show)
		{
			if (ButtonTemplate_CurrentPage != null)
			{
				ButtonTemplate_CurrentPage.gameObject.SetActive(show);
			}
			if (ButtonTemplate_OtherPages != null)
			{
				ButtonTemplate_OtherPages.gameObject.SetActive(show);
			}
			if (ButtonTemplate_DisabledPage != null)
			{
				ButtonTemplate_DisabledPage.gameObject.SetActive(show);
			}
		}

		void ToggleFirstAndLastButtons(bool show)
		{
			if (Button_FirstPage != null)
			{
				Button_FirstPage.gameObject.SetActive(show);
			}
			if (Button_LastPage != null)
			{
				Button_LastPage.gameObject.SetActive(show);
			}
		}

		void TogglePreviousAndNextButtons(bool show)
		{
			if (Button_NextPage != null)
			{
				Button_NextPage.gameObject.SetActive(show);
			}
			if (Button_PreviousPage != null)
			{
				Button_PreviousPage.gameObject.SetActive(show);
			}
		}

		/// <summary>
		/// Sets the current page displayed.
		/// </summary>
		/// <param name="i">Index of the page to show, starting at 1.</param>
		public void SetThisPage(int i)
		{
			// i is 1-based. 0 or a value above NumberOfPages throws from the list index.
			this.SetCurrentPage(Pages[i - 1], false);
		}

		/// <summary>
		/// Sets the current page displayed.
		/// </summary>
		/// <param name="newPage">The new Page component to show.</param>
		/// <param name="initial">Whether or not to skip animation.</param>
		public virtual void SetCurrentPage(Page newPage, bool initial = false)
		{
			int newPageIndex = this.Pages.IndexOf(newPage);
			// Only pages in Pages are accepted. Any other page throws.
			if (newPageIndex < 0)
			{
				throw new UnityException("PagedRect.SetCurrentPag(Page newPage) :: The value provided for 'newPage' is not in the collection of pages!");
			}

			this.SetCurrentPage(newPageIndex + 1, initial);
		}

		/// <summary>
		/// Sets the current page displayed.
		/// </summary>
		/// <param name="newPage">Index of the page to show, starting at 1.</param>
		/// <param name="initial">Whether or not to skip animation.</param>
		public virtual void SetCurrentPage(int newPage, bool initial = false)
		{
			// Out-of-range values are clamped, not rejected. Too large becomes the last page. Zero
			// or negative becomes 0, which matches no page.
			if (newPage > this.NumberOfPages)
			{
				print("PagedRect.SetCurrentPage(int newPage) :: The value provided for 'newPage' is greater than the number of pages.");
        print("New Page = " + newPage + "Number of Pages = " + NumberOfPages);
				newPage = this.NumberOfPages;
			}
			else if (newPage <= 0)
			{
				print("PagedRect.SetCurrentPage(int newPage) :: The value provided for 'newPage' is less than zero.");
				newPage = 0;
			}

			// Returns early when the page is unchanged. The one exception is a ScrollRect setup
			// that has not yet set its first page, which must still be positioned once.
			if (this.CurrentPage == newPage &&
          !(this.UsingScrollRect && !this.firstPageSet))  // If this is the first time setting the current page, we want to execute the code below to get the PagedRect into the correct state, even though the CurrentPage may match the newPage that is being set.
			{
				return;
			}

			// Kept so the event can report both the new page and the old one.
			int prevPage = this.CurrentPage;

			// Remove auto animation timer to prevent flickering.
			_timeSinceLastPage = 0f;

			this.CurrentPage = newPage;
			int newPageIndex = newPage - 1; // Because newPage starts at 1, not 0.

			// Move or fade the pages in/out.
			if (!this.UsingScrollRect)
			{
				// Animate the pages moving in/out
				eDirection newDirection = prevPage >= newPage ? eDirection.Left : eDirection.Right;

				for (int i = 0; i < this.NumberOfPages; i++)
				{
					var page = this.Pages[i];

					if (i == newPageIndex)
					{
						PageEnterAnimation(page, newDirection, initial);

						if (Application.isPlaying)
						{
							page.OnShow();
						}
					}
					else if (page.gameObject.activeSelf)
					{
						if (Application.isPlaying)
						{
							page.OnHide();
						}

						PageExitAnimation(page, (newDirection == eDirection.Left) ? eDirection.Right : eDirection.Left);
					}
				}
			}
			else
			{
				if (Application.isPlaying)
				{
					for (int i = 0; i < this.NumberOfPages; i++)
					{
						var page = this.Pages[i];
						if (i == newPageIndex)
						{
							page.OnShow();
						}
						else if (page.Visible)
						{
							page.OnHide();
						}
					}
				}

				// Buttons are refreshed before centring, so the highlight follows the new
				// CurrentPage.
				UpdatePagination();
				CenterScrollRectOnCurrentPage(initial);
			}


			// Fire events after the code above has executed to ensure our PagedRect has the correct, updated state by the time the event handlers are called.
			if (this.PageChangedEvent != null)
			{
				// GetPageByNumber returns null for 0 or out-of-range numbers. Handlers can
				// therefore receive null for the previous page on first use.
				this.PageChangedEvent.Invoke(GetPageByNumber(this.CurrentPage), this.GetPageByNumber(prevPage));
			}
		}

    public void CenterScrollRectOnCurrentPage(bool initial = false)
		{

			if (NumberOfPages == 0)
			{
        return;
			}

      Transform T_page = GetCurrentPage().transform;

      _lerp_ScrollRectInitialPosition = this.ScrollRect.content.anchoredPosition;
      // The target offset is the content's position minus the page's position, both in the
      // ScrollRect's local space. Moving the content by this offset brings the page to the
      // ScrollRect's origin.
      _lerp_DesiredScrollRectPosition = (Vector2)this.ScrollRect.transform.InverseTransformPoint(this.ScrollRect.content.position) - (Vector2)this.ScrollRect.transform.InverseTransformPoint(T_page.position);

      // Only animates in play mode. Coroutines do not run in edit mode, and initial calls must
      // land at once.
      if (Application.isPlaying && !initial)
      {
        StartCoroutine(ScrollToDesiredPosition());
      }
      else
      {
        SetScrollRectNormalizedPosition();
      }
    }

    protected void SetScrollRectNormalizedPosition()
    {
      // Maps the 1-based page to a 0..1 scroll fraction. For example, page 3 of 5 gives (3 - 1) /
      // (5 - 1) = 0.5, and the first page, or a single page, gives 0.
      float calculatedPosition = NumberOfPages > 1 ? (CurrentPage - 1f) / (NumberOfPages - 1f) : 0f;

      if (this.ScrollRect.horizontal)
      {
        this.ScrollRect.horizontalNormalizedPosition = calculatedPosition;
        if (Application.isPlaying) {
          // Sets the same horizontal position again 0.01 s later, so the page stays centred after
          // the ScrollRect reapplies its own layout.
          StartCoroutine(DelayedCall(0.01f, () => {
            this.ScrollRect.horizontalNormalizedPosition = calculatedPosition;
          }));
        }
        
      }
      else
      {
        this.ScrollRect.verticalNormalizedPosition = calculatedPosition;
      }
    }

    protected IEnumerator ScrollToDesiredPosition()
    {
      _lerp_timeStartedMoving = Time.time;

      float percentageComplete = 0;

      while (percentageComplete < 1f)
      {
        float timeSinceStarted = Time.time - _lerp_timeStartedMoving;
        // The scroll takes 0.25 / AnimationSpeed seconds. A speed of 1 gives 0.25 s and a speed of
        // 2 gives 0.125 s.
        percentageComplete = timeSinceStarted / (0.25f / AnimationSpeed);

        // percentageComplete can pass 1 on the last frame. The exact target is applied after the
        // loop.
        ScrollRect.content.anchoredPosition = Vector2.Lerp(_lerp_ScrollRectInitialPosition, _lerp_DesiredScrollRectPosition, percentageComplete);
        
        yield return new WaitForEndOfFrame();
      }

      ScrollRect.content.anchoredPosition = _lerp_DesiredScrollRectPosition;
      // Snaps the normalized position after the lerp, so it matches the page index exactly.
      SetScrollRectNormalizedPosition();
    }

    

		protected void PageEnterAnimation(Page page, eDirection direction, bool initial=false)
		{
			if (!Application.isPlaying || this.AnimationType == eAnimationType.None || initial)
			{
				page.gameObject.SetActive(true);
			}
			else
			{
				switch (this.AnimationType)
				{
					case eAnimationType.Fade:
						page.FadeIn();
						break;
					case eAnimationType.SlideHorizontal:
					case eAnimationType.SlideVertical:
						page.SlideIn(direction, this.AnimationType == eAnimationType.SlideVertical);
						break;
				}
			}
		}
		protected void PageExitAnimation(Page page, eDirection direction)
		{
			if (!Application.isPlaying || this.AnimationType == eAnimationType.None)
			{
				page.gameObject.SetActive(false);
			}
			else
			{
				switch (this.AnimationType)
				{
					case eAnimationType.Fade:
						page.FadeOut();
						break;
					case eAnimationType.SlideHorizontal:
					case eAnimationType.SlideVertical:
						page.SlideOut(direction, this.AnimationType == eAnimationType.SlideVertical);
						break;
				}
			}
		}

		/*========
		NAVIGATION
		========*/
		/// <summary>
		/// Move to the next page if there is one.
		/// </summary>
		public virtual void NextPage()
		{
			// On the last page, the next page either wraps to the first enabled page or does
			// nothing.
			if (this.CurrentPage == this.NumberOfPages)
			{
				if (this.LoopEndlessly)
				{
					this.ShowFirstPage();
				}
				return;
			}
			// Picks the first enabled page after the current one, skipping disabled pages. If none
			// is found, nothing happens.
			var page = Pages.Where(p => Pages.IndexOf(p) + 1 > this.CurrentPage).FirstOrDefault(p => p.PageEnabled == true);
			if (page != null)
			{
				SetCurrentPage(page);
			}
		}

		/// <summary>
		/// Move to the previous page if there is one.
		/// </summary>
		public virtual void PreviousPage()
		{
			// On page 1, the previous page either wraps to the last enabled page or does nothing.
			if (this.CurrentPage == 1)
			{
				if (this.LoopEndlessly)
				{
					ShowLastPage();
				}
				return;
			}
			// Picks the nearest enabled page before the current one.
			var page = Pages.Where(p => Pages.IndexOf(p) + 1 < this.CurrentPage).LastOrDefault(p => p.PageEnabled == true);
			if (page != null)
			{
				SetCurrentPage(page);
			}
		}

		/// <summary>
		/// Move to the first page.
		/// </summary>
		public virtual void ShowFirstPage()
		{
			var page = Pages.FirstOrDefault(p => p.PageEnabled == true);
			if (page != null)
			{
				SetCurrentPage(page);
				UpdatePagination();
			}
		}

		/// <summary>
		/// Move to the last page.
		/// </summary>
		public virtual void ShowLastPage()
		{
			var page = Pages.LastOrDefault(p => p.PageEnabled == true);
			if (page != null)
			{
				SetCurrentPage(page);
				UpdatePagination();
			}
		}

		public void UpdatePages(bool force = false)
		{
			if (!this.AutoDiscoverPages)
				return;

			if (this == null)
				return;

			if (force)
			{
				isDirty = true;
			}

			// Only direct children of Viewport with ShowOnPagination count as pages. Inactive ones
			// are included too, in hierarchy order.
			List<Page> newList = this.Viewport.GetComponentsInChildren<Page>(true).Where(p => p.ShowOnPagination == true && p.transform.parent == Viewport.transform).ToList();
			if (!_pages.Any())
      {
        _pages = newList;
      }
      else
      {
        // The list is marked dirty when the set of pages or their order changes. The very first
        // discovery does not mark it dirty.
        isDirty |= !newList.SequenceEqual(_pages);
      }

      Pages = _pages = newList;

      // Each page is initialised once with this PagedRect as its owner.
      Pages.ForEach(p => {
				if (!p.Initialised)
				{
					p.Initialise(this);
				}
			});
			if (!isDirty)
			{
				return;
			}


			// If pages were removed and the current page no longer exists, it moves back to the last
			// page. For example, on page 5 when only 4 pages remain, it moves to page 4.
			if (this.CurrentPage > this.NumberOfPages && this.NumberOfPages > 0)
			{
				SetCurrentPage(this.NumberOfPages);
			}
    }

		/// <summary>
		/// Gets the specified Page by its number.
		/// </summary>
		/// <param name="pageNumber">Page number, starting at 1.</param>
		/// <returns>The 'Page' Component inside the collection of pages. Returns null if the specified page doesn't exist.</returns>
		public Page GetPageByNumber(int pageNumber)
		{
			if (pageNumber <= 0 || pageNumber > this.NumberOfPages)
			{
				return null;
			}

			return Pages[pageNumber - 1];
		}

		/// <summary>
		/// Gets the current Page Component.
		/// </summary>
		public Page GetCurrentPage()
		{
			return GetPageByNumber(this.CurrentPage);
		}

		/// <summary>
		/// Gets the number (index starting at 1) for the supplied Page.
		/// </summary>
		public int GetPageNumber(Page page)
		{
			return this.Pages.IndexOf(page) + 1;
		}
    public void UpdatePagination()
    {
      if(readyUpdateStart) {
        if (UpdatesPagination) {
          if (!this.ShowPagination || !this.ShowPageButtons) {
            return;
          }
          int startPage = 0;
          int endPage = NumberOfPages - 1;

          // Limit the number of page buttons shown if needed.
          if (this.MaximumNumberOfButtonsToShow != 0)
          {
            // A maximum of 1 shows only the current page's button.
            if (this.MaximumNumberOfButtonsToShow == 1)
            {
              startPage = this.CurrentPage - 1;
              endPage = this.CurrentPage - 1;
            }
            else if (this.NumberOfPages > this.MaximumNumberOfButtonsToShow)
            {
              // Centres a window of MaximumNumberOfButtonsToShow buttons on the current page,
              // shifting it when the current page is near either end. Indices are 0-based and
              // CurrentPage is 1-based. With 20 pages, a maximum of 5 and page 10: floor = 2,
              // startPage = 7 and endPage = 11, so pages 8 to 12 get buttons. On page 19 the else
              // branch keeps endPage = 19 and sets startPage = 15, so pages 16 to 20 get buttons.
              int floor = (int)Math.Floor(this.MaximumNumberOfButtonsToShow / 2f);

              int diffBetweenStartPage = (this.CurrentPage - startPage);
              int diffBetweenEndPage = (endPage - (this.CurrentPage - 1));

              // The current page is nearer the start, or equally far from both ends, so the start
              // is fixed first and the end is clamped to the window size.
              if (diffBetweenStartPage <= diffBetweenEndPage)
              {
                if (this.CurrentPage > floor)
                {
                  startPage = (this.CurrentPage - 1) - floor;
                }
                endPage = Math.Min(endPage, startPage + this.MaximumNumberOfButtonsToShow - 1);
              }
              else
              {
                // The current page is nearer the end, so the end is fixed first and the start is
                // pulled back to fill the window.
                if (diffBetweenEndPage > floor)
                {
                  endPage = (this.CurrentPage - 1) + floor;
                }
                startPage = Math.Max(startPage, endPage - this.MaximumNumberOfButtonsToShow + 1);
              }
            }
          }

          // Buttons are matched to pages by child index under FartListPagination. Child i must be
          // page i + 1's button, and there must be at least NumberOfPages children.
          for (int i = 0; i <= NumberOfPages - 1; i++)
          {

            if (this.FartListPagination == null)
              return;

            if (this.FartListPagination != null)
            {
              Transform child = this.FartListPagination.transform.GetChild(i);

              if (i >= startPage && i <= endPage)
              {
                int pageNumber = i + 1;

                PaginationButton btn = child.GetComponent<PaginationButton>();

                // The listeners are cleared first, so each button keeps one for its own page.
                btn.Button.onClick.RemoveAllListeners();
                btn.Button.onClick.AddListener(() => SetCurrentPage(pageNumber));

  

                // Every visible button gets the dimmer tint first. Only the current page's button
                // gets the higher alpha, and only once SaveLoadScript reports new pages loaded.
                this.FartListPagination.transform.GetChild(i).GetComponent<Image>().color = new Vector4(1, 0.73f, 0.49f, 0.45f);
                if (i == CurrentPage - 1 && SaveLoadScript.newPagesLoaded) 
                {
                  this.FartListPagination.transform.GetChild(i).GetComponent<Image>().color = new Vector4(1, 0.73f, 0.49f, 0.75f);
                }

                // While deleting all, the loop stops at the first visible button. Buttons after it
                // keep their previous active state.
                if (!SaveLoadScript.deletingAll) {
                  child.gameObject.SetActive(true);
                } else if (SaveLoadScript.deletingAll){
                  return;
                }
                
              }
              else
              {
                child.gameObject.SetActive(false);
              }

              
            }

          }

        }
      }
    }

    public void StartingPageMaker(){

      if (this.FartListPagination == null)
        return;

      if (this.FartListPagination != null) {
        
        for (int i = 0; i <= NumberOfPages - 1; i++) {

          int pageNumber = i + 1;
          Page page = Pages[i];

        // Skips pages that already have a button, found by the exact names set below. Note the
        // trailing space on non-current names. GameObject.Find searches the whole scene and only
        // active objects.
        if (GameObject.Find("Button - Page " + pageNumber + " (Current Page)") != null || GameObject.Find("Button - Page " + pageNumber + " ") != null) {
            continue;
          }

          PaginationButton template = this.ButtonTemplate_OtherPages;
          // Disabled pages use the disabled template when there is one, and get no click listener.
          if (!page.PageEnabled && ButtonTemplate_DisabledPage != null)
            template = ButtonTemplate_DisabledPage;

          // Create the Button gameObject
          PaginationButton buttonCopy = Instantiate(template);

          

            // Set the onClick event.
            if (page.PageEnabled) {
              buttonCopy.Button.onClick.AddListener(() => SetCurrentPage(pageNumber));
            }
                

          // Move the new button into the correct parent, and reset its scale to Normal
          buttonCopy.gameObject.transform.SetParent(this.FartListPagination.transform, false);

         

          // Set the button text.
          string text = string.Empty;

          if (this.ShowNumbersOnButtons)
          {
            text = pageNumber.ToString();
            if (this.ShowPageTitlesOnButtons)
            {
              text += ". \t";
            }
          }
          if (this.ShowPageTitlesOnButtons)
          {
            text += page.PageTitle;
          }

          buttonCopy.SetText(text);

          // Set the name of our button.
          buttonCopy.gameObject.name = string.Format("Button - Page {0} {1}", pageNumber, (pageNumber == CurrentPage ? "(Current Page)" : string.Empty));

          // Make sure we update the next time UpdatePagination is called, whether or not the script hasn't been initialised.
          if (buttonCopy.DontUpdate)
          {
            buttonCopy.DontUpdate = false;
          }

          // Activate the gameObject.
          buttonCopy.gameObject.SetActive(true);

        }

        // Move other buttons to the top of the hierarchy so they sit on top of the numbers.
        Button_PreviousPage.gameObject.transform.SetAsFirstSibling();
        Button_FirstPage.gameObject.transform.SetAsFirstSibling();
        Button_NextPage.gameObject.transform.SetAsFirstSibling();
        Button_LastPage.gameObject.transform.SetAsFirstSibling();

          // Make sure everything has been initialised properly.
        UpdateDisplay();

        if (Application.isPlaying) {
          // Runs the initial setup, then forces CurrentPage back to DefaultPage, so the first
          // enabled page is shown while CurrentPage still holds DefaultPage.
          SetCurrentPage(this.DefaultPage, true);
          ShowFirstPage();
          UpdateDisplay();

          isDirty = false;

          CurrentPage = DefaultPage;
        }

        // UpdatePagination does nothing until this is set.
        readyUpdateStart = true;
      }
    }

    public void CreateNewButton() {
      if (this.FartListPagination == null)
        return;

      if (this.FartListPagination != null) {

        // Only builds the button for the last page. It must be called right after a page has been
        // appended.
        int i = NumberOfPages - 1;
      
          int pageNumber = i + 1;
          Page page = Pages[i];

          PaginationButton template = (pageNumber == CurrentPage) ? this.ButtonTemplate_CurrentPage : this.ButtonTemplate_OtherPages;

          // Create the Button gameObject
          PaginationButton buttonCopy = Instantiate(template);

          // Set the onClick event.
          buttonCopy.Button.onClick.AddListener(() => SetCurrentPage(pageNumber));

          // Move the new button into the correct parent, and reset its scale to Normal
          buttonCopy.gameObject.transform.SetParent(this.FartListPagination.transform, false);

          // Set the button text.
          string text = string.Empty;

          if (this.ShowNumbersOnButtons) {
            text = pageNumber.ToString();
            if (this.ShowPageTitlesOnButtons) {
              text += ". \t";
            }
          }
          if (this.ShowPageTitlesOnButtons) {
            text += page.PageTitle;
          }

          buttonCopy.SetText(text);

          // Set the name of our button.
          buttonCopy.gameObject.name = string.Format("Button - Page {0} {1}", pageNumber, (pageNumber == CurrentPage ? "(Current Page)" : string.Empty));


          // Make sure we update the next time UpdatePagination is called, whether or not the script hasn't been initialised.
          if (buttonCopy.DontUpdate) {
            buttonCopy.DontUpdate = false;
          }
        // Move other buttons to the top of the hierarchy so they sit on top of the numbers.
        Button_PreviousPage.gameObject.transform.SetAsFirstSibling();
        Button_FirstPage.gameObject.transform.SetAsFirstSibling();
        Button_NextPage.gameObject.transform.SetAsFirstSibling();
        Button_LastPage.gameObject.transform.SetAsFirstSibling();
      }
    }
    public void DeleteButton() {
      if (this.FartListPagination == null)
        return;

      if (this.FartListPagination != null) {

        // Removes the button at the current page's index, then rewires all buttons.
        int i = CurrentPage -1 ;

        Transform child = this.FartListPagination.transform.GetChild(i);

        Destroy(child.gameObject);

        // Clears stacked click listeners. The UpdatePagination call inside RemoveAllListeners adds
        // them back.
        RemoveAllListeners();

        
      }
    }

    public void DeleteAllNewButtons() {

      if (this.FartListPagination == null)
        return;

      if (this.FartListPagination != null) {

        // Destroys the children at indices from startingPageNumber to deleteCount - 1. If
        // deleteCount is not greater than startingPageNumber, nothing is destroyed.
        for (int i2 = 0; i2 < SaveLoadScript.deleteCount - SaveLoadScript.startingPageNumber; i2++) {

          int i = SaveLoadScript.startingPageNumber + i2;

          Transform child = this.FartListPagination.transform.GetChild(i);

          Destroy(child.gameObject);
        }
        
        RemoveAllListeners();
      }
    }

    public void RemoveAllListeners() {

      if (this.FartListPagination == null)
        return;

      if (this.FartListPagination != null) {
        for (int i = 0; i <= NumberOfPages - 1; i++) {
          Transform child = this.FartListPagination.transform.GetChild(i);

          PaginationButton btn = child.GetComponent<PaginationButton>();

          btn.Button.onClick.RemoveAllListeners();

          // All buttons are re-enabled first, so UpdatePagination decides visibility from a known
          // state.
          this.FartListPagination.transform.GetChild(i).gameObject.SetActive(true);
        }
        
        UpdatePagination();
      }
    }
    
    public void AddPage(Page page)
		{
			// Reset or set new transform properties for the page
			page.transform.SetParent(Viewport.transform);
			// Zero offsets and zero sizeDelta make the page fill the Viewport.
			page.transform.localPosition = Vector3.zero;
			RectTransform rectTransform = (RectTransform)page.transform;
			rectTransform.offsetMax = Vector2.zero;
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.sizeDelta = Vector2.zero;
			page.ShowOnPagination = true;
			this.isDirty = true;

			UpdateDisplay();

      if (this.UsingScrollRect)
      {
        // Centring waits 0.1 s, so the new page's layout is settled first.
        StartCoroutine(this.DelayedCall(0.1f, () => { this.CenterScrollRectOnCurrentPage(true); }));
        ViewportDimensionsChanged();
      }
    }

    /// <summary>
    /// Uses the NewPageTemplate (set in the editor) to add a new page to this instance.
    /// </summary>
    /// <returns></returns>
    public Page AddPageUsingTemplate()
    {
      print("AddPageUsingTemplate");
      if (NewPageTemplate == null)
      {
        print("Attempted to use PagedRect.AddPageUsingTemplate(), but this PagedRect instance has no NewPageTemplate set!");
      }

      var newPage = Instantiate(NewPageTemplate);

      AddPage(newPage);

      // Named after it has been added, so the number is the new page count.
      newPage.name = "Page " + NumberOfPages;
      newPage.transform.localScale = new Vector3(1, 1, 1);

      if (newPage.gameObject != null)
      {
        newPage.gameObject.SetActive(true);
      }

      return newPage;
    }

    public void RemovePage(Page page, bool destroyPageObject = false)
		{
			// Make sure this instance contains this page; set its ShowOnPagination to false and remove it from the collection.
			if (Pages.Contains(page))
			{
				page.ShowOnPagination = false;
				Pages.Remove(page);
				if (destroyPageObject)
				{
					Destroy(page.gameObject);
				}

				this.isDirty = true;
				UpdatePages();
			}
		}

		public void RemoveAllPages(bool destroyPageObjects = false)
		{
			// Iterates over a copy, because RemovePage removes from Pages during the loop.
			var pagesClone = Pages.ToList();
			foreach (var page in pagesClone)
			{
				RemovePage(page, destroyPageObjects);
			}
		}

		public void SetEditorSelectedPage(int page)
		{
			this.editorSelectedPage = page;
		}

	  public IEnumerator DelayedCall(float delay, Action call)
		{
			yield return new WaitForSeconds(delay);
			call();
		}
		
		protected void ShowHighlight()
		{
      imageComponent.color = HighlightColor;
		}

		protected void ClearHighlight()
		{
      imageComponent.color = NormalColor;
		}

		protected List<KeyValuePair<double, Action>> delayedEditorActions = new List<KeyValuePair<double, Action>>();

		public void ScrollRectValueChanged (Vector2 newPosition)
		{
      _ScrollRectPosition = newPosition;
		}

		public void OnEndDrag(PointerEventData data)
		{
			// The Paged Rect content scrolled to the right (= clicked Left)
			if(!this.UsingScrollRect)
				return;

      bool scrolledRight = false;
      bool scrolledLeft = false;
			
			if (ScrollRect.horizontal)
			{
        // A positive delta goes to the previous page and a negative one to the next page.
        if (data.delta.x > SwipeDeltaThreshold)
        {
          scrolledLeft = true;
        }
        else if (data.delta.x < -SwipeDeltaThreshold)
        {
          scrolledRight = true;
        }
        else
        {
          // For a small drag, a normalized position outside 0..1 means the content was pulled past
          // an end, and that counts as a swipe.
          scrolledLeft = _ScrollRectPosition.x < 0f;
          scrolledRight = _ScrollRectPosition.x > 1f;
        }
      }
			else if (ScrollRect.vertical)
			{
        if (data.delta.y > SwipeDeltaThreshold)
        {
          scrolledLeft = true;
        }
        else if (data.delta.y < -SwipeDeltaThreshold)
        {
          scrolledRight = true;
        }
        else
        {
          scrolledLeft = _ScrollRectPosition.y < 0f;
          scrolledRight = _ScrollRectPosition.y > 1f;
        }
      }

			if (scrolledRight)
			{
				NextPage();
			}
			if (scrolledLeft)
			{
				PreviousPage();
			}
			
			// A swipe has already changed the page, so the snap to the nearest page is skipped.
			if (scrolledRight || scrolledLeft)
			{
				return;
			}
			
			// Work out which distance was the smallest so we know which page to go to.
			var paginationCenter = ScrollRect.GetComponent<RectTransform>().position;
			// Keys are the pages' own numbers, so a disabled page leaves a gap.
			Dictionary<int, float> pageDistances = new Dictionary<int, float>();

			foreach(var page in Pages)
			{
				if(!page.enabled)
					continue;

				float pageDistance = Vector2.Distance(paginationCenter, page.GetComponent<RectTransform>().position);
				pageDistances.Add(GetPageNumber(page), pageDistance);
			}

			if (pageDistances.Any())
			{
				// Snaps to the page whose centre is closest to the ScrollRect's centre.
				int targetPage = pageDistances.OrderBy(p => p.Value).First().Key;
				SetCurrentPage(targetPage);
			}
		}

		public void ViewportDimensionsChanged()
		{
			this.Pages.ForEach(p => { p.UpdateDimensions(); });
			if (this.UsingScrollRect)
			{
				if (Application.isPlaying)
				{
          // In play mode, centring waits for layout after the page sizes change. In the editor,
          // the normalized position is set straight away.
          StartCoroutine(DelayedCall(0.05f, () => { CenterScrollRectOnCurrentPage(true); }));
        }
        else
        {
          SetScrollRectNormalizedPosition();
        }
      }
		}


		public void SetShowFirstAndLastButtons(bool show)
		{
			this.ShowFirstAndLastButtons = show;
			ToggleFirstAndLastButtons(show);
		}

		public void SetShowPreviousAndNextButtons(bool show)
		{
			this.ShowPreviousAndNextButtons = show;
			TogglePreviousAndNextButtons(show);
		}

		public void SetAnimationSpeed(float animationSpeed)
		{
			this.AnimationSpeed = animationSpeed;
		}

		public void SetAnimationType(string animationType)
		{
			// Enum.Parse is case-sensitive and throws for names that are not in eAnimationType.
			eAnimationType at = (eAnimationType)Enum.Parse(typeof(eAnimationType), animationType);
			this.AnimationType = at;
			// Pages are reset so no leftover offset or alpha from the previous animation type
			// remains.
			this.Pages.ForEach(p => { p.ResetPositionAndAlpha(); });
		}

		public void SetDelayBetweenPages(float delay)
		{
			DelayBetweenPages = delay;
		}

		public void SetLoopEndlessly(bool loop)
		{
			LoopEndlessly = loop;
		}

		public void SetAutomaticallyMoveToNextPage(bool move)
		{
			this.AutomaticallyMoveToNextPage = move;
			_timeSinceLastPage	= 0f;
    }

    

		public void SetShowPageNumbersOnButtons(bool show)
		{
			this.ShowNumbersOnButtons = show;
			UpdatePagination();
		}

		public void SetShowPageTitlesOnButtons(bool show)
		{
			this.ShowPageTitlesOnButtons = show;
			UpdatePagination();
		}

		public void SetMaximumNumberOfButtonsToShow(int maxNumber)
		{
			this.MaximumNumberOfButtonsToShow = maxNumber;
			this.UpdatePagination();
		}

		/// <summary>
		/// Float overload for UI sliders. The value is truncated, so 4.7 becomes 4.
		/// </summary>
		public void SetMaximumNumberOfButtonsToShow(float maxNumber)
		{
			SetMaximumNumberOfButtonsToShow((int)maxNumber);
		}

		public void SetUseKeyboardInput(bool useInput)
		{
			this.UseKeyboardInput = useInput;
		}

		public void SetUseSwipeInput(bool useInput)
		{
      if (UsingScrollRect)
        useInput = false;

      this.MobileInput.enabled = useInput;
    }

    public void SetUseScrollWheelInput(bool useInput)
    {
      this.UseScrollWheelInput = useInput;
      this.ScrollWheelInput.enabled = useInput;
    }

    public void SetOnlyUseScrollWheelInputOnlyWhenMouseIsOver(bool onlyWhenMouseIsOver)
    {
      this.OnlyUseScrollWheelInputWhenMouseIsOver = onlyWhenMouseIsOver;
    }

    public void SetHighlightWhenMouseIsOver(bool highlight)
		{
			this.HighlightWhenMouseIsOver = highlight;
			if (!highlight)
			{
				ClearHighlight();
			}
			else
			{
				if (this.mouseIsOverPagedRect)
				{
					ShowHighlight();
				}
			}
		}
	}


}
