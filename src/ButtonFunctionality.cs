/*
 * Drives the main screen UI: opening and closing the fart library panel, switching between four
 * pages, randomizing synth settings, and showing delete and overwrite prompts. The flags Open,
 * paging and saving choose which fade AnimateMenu plays. While startTimer is set, Update advances
 * a shared timer from 0 to 1 and resets it when the fade ends. SetPaginationPage does nothing
 * while Opening is set or that timer is non-zero, so page changes wait for a running fade. Pop-ups
 * are driven by flags: a caller sets one and calls PopUpMessage, and PopUpYes or PopUpNo sets Yes
 * or No and calls it again to act on the answer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UI.Pagination;

public class ButtonFunctionality : MonoBehaviour
{
	public SaveLoad saveLoadScript;
	public PagedRect fartListScript;
	public PagedRect paginationScript;
	public FartSynth fartSynthScript;
	public GameObject ScrollRectObject;
	public ScreenControl screenControlScript;
	public MotionDetection motionDetectionScript;
	public MotionButtonFunctions motionButtonScript;
	public FartMusic musicScript;
	public GameObject rippleScript;

	public Text titleText; 
	public Canvas menuSorting;
	public Canvas topRowSorting;
	public Canvas titleSorting;
	public Button pagingButton;
	/// <summary>
	/// Filled in Awake with twelve colours in a fixed order, so an index names the same colour on
	/// every run.
	/// </summary>
	public List<Color> colorList = new List<Color>();
	public bool nameChosen;
	public GameObject nameFartInput;
	/// <summary>
	/// Scales the fade timer: 1 gives the one-second open and close fades, and 2 (set by
	/// MenuConfiguration) gives half-second page fades. Update resets it to 1 when a fade ends.
	/// </summary>
	private float timerSpeed = 1f;
	public bool musicNavigationActive = true;

	/// <summary>
	/// RGBA values in 0..1 that Awake overwrites, whatever the inspector holds. They are assigned
	/// to Color fields through Unity's implicit Vector4-to-Color conversion.
	/// </summary>
	public Vector4 orange;
	public Vector4 purple;
	public Vector4 skyBlue;
	public Vector4 gold;
	public Vector4 steelBlueFaded;
	public Vector4 steelFaded;
	public Vector4 lemonYellow;
	public Vector4 limeGreen;
	public Vector4 menuBlue;
	public Vector4 menuGreen;
	public Vector4 menuGold;
	
	public CanvasGroup menuPaginationCG;
	public CanvasGroup topRowCG;
	public CanvasGroup titleCG;
	public CanvasGroup menuFunctionCG;
	public CanvasGroup fartDesignerCG;

	public Image fartMenuImage;
	/// <summary>
	/// Working copy of the menu image colour. The fades change only its alpha and then write the
	/// whole colour back, because Image.color returns a struct whose alpha can't be set in place.
	/// </summary>
	[HideInInspector]public Color fartMenuImageColor;
	/// <summary>
	/// Fade progress from 0 to 1, advanced by Update. It must be back at 0 before SetPaginationPage
	/// accepts a page change.
	/// </summary>
	private float timer;
	private bool startTimer;
	/// <summary>
	/// Set when an open or close fade starts and cleared by AnimateMenu once timer reaches 1. While
	/// it is set, SetPaginationPage does nothing.
	/// </summary>
	private bool Opening;
	/// <summary>
	/// True while a page-change fade runs. It blocks MenuOpen and RandomButtonToggle and selects
	/// the paging branches of AnimateMenu, which clear it at the end of the fade.
	/// </summary>
	private bool paging;
	private bool offPage;
	/// <summary>
	/// While true, Update calls MenuOpen each frame and AnimateMenu plays the save fade, which
	/// clears this flag when it finishes.
	/// </summary>
	public bool saving;
	[HideInInspector]public bool Open;

	public Text toggleText;
	public Text randomIndicatorText;
	public Image randomIndicatorImage;
	public Text randomIndicatorText2;
	public Image randomIndicatorImage2;
	public GameObject deleteButton;

	public GameObject popUpWindow;
	public Text popUpText;
	public GameObject okButton;
	public GameObject yesButton;
	public GameObject noButton;
	/// <summary>
	/// Pop-up request flags, read by PopUpMessage in this order: cannotDelete, needName, delete,
	/// overWrite, overWriteConfirm. The first flag that is set decides the message.
	/// </summary>
	[HideInInspector]public bool cannotDeleteText;
	[HideInInspector]public bool needNameText;
	[HideInInspector]public bool deleteText;
	[HideInInspector]public bool deleteYes;
	[HideInInspector]public bool overWriteText;
	[HideInInspector]public bool overWriteConfirmText;
	[HideInInspector]public bool overWriteYes;
	/// <summary>
	/// Set by PopUpYes or PopUpNo just before PopUpMessage runs again to act on the pending prompt.
	/// </summary>
	[HideInInspector]public bool Yes;
	[HideInInspector]public bool No;

	[HideInInspector]public int specificPage;
	public GameObject mainMenuObject;
	private bool mainMenuBool;

	public GameObject help1;
	public GameObject help2;
	public GameObject help3;
	public GameObject help4;

	public GameObject buildTutorial;
	private bool firstPageSet;
	public GameObject tutorialInfo1;

	/// <summary>
	/// Runs before any Start, so the colour values and colorList exist before Start and
	/// StartingColors use them.
	/// </summary>
	void Awake()
	{
		orange = new Vector4(1f, .39f, 0, 1);
		purple = new Vector4(.54f, 0, 1, 1);
		skyBlue = new Vector4(0, .73f, 1, 1);
		gold = new Vector4(.76f, .67f, 0f, 1);
		steelBlueFaded = new Vector4(0f, .35f, 1f, .8f);
		steelFaded = new Vector4(.91f, .91f, .91f, .8f);
		menuBlue = new Vector4(.02f, .29f, .7f, 1f);
		menuGreen = new Vector4(.29f, .63f, .46f, 1f);
		menuGold = new Vector4(.76f, .69f, .38f, 1f);
		lemonYellow = new Vector4(.95f, 1f, .37f, 1f);
		limeGreen = new Vector4(.37f, 1f, .37f, 1f);

		colorList.Add(Color.blue);
		colorList.Add(Color.cyan);
		colorList.Add(orange);
		colorList.Add(purple);
		colorList.Add(skyBlue);
		colorList.Add(gold);
		colorList.Add(Color.gray);
		colorList.Add(Color.green);
		colorList.Add(Color.magenta);
		colorList.Add(Color.red);
		colorList.Add(Color.white);
		colorList.Add(Color.yellow);		
	}

	void Start()
	{
		Tutorials();
		StartingColors ();		

		deleteButton.SetActive (false);
		nameFartInput.SetActive (false);
		popUpWindow.SetActive (false);	
		okButton.SetActive (false);
		yesButton.SetActive (false);
		noButton.SetActive(false);	

		if (!Open) 
		{
			toggleText.text = "Open Fart Library";
		}

		// The library starts closed, so its pagination and top-row groups start invisible and
		// unclickable, which matches the end state of the closing fade.
		menuPaginationCG.alpha = 0;
		menuPaginationCG.interactable = false;
		topRowCG.alpha = 0;
		topRowCG.interactable = false;
	}

	void Tutorials()
	{
		if (PlayerPrefs.GetInt ("BuildTutorial") == 1) 
		{
			return;
		}
	}

	/// <summary>
	/// Uses the closed-state colour, the same colour the closing branch of AnimateMenu ends on.
	/// </summary>
	void StartingColors()
	{
		randomIndicatorImage.color = steelBlueFaded;
		randomIndicatorImage2.color = steelBlueFaded;
	}	

	#region Update

	void Update()
	{
		// Runs once, on the first frame the pager reports ready, so page 1 gets its title, sound
		// and input setup through the same path as a user page change.
		if(paginationScript.readyUpdateStart == true && firstPageSet == false)
		{
			SetPaginationPage(1);
			firstPageSet = true;
		}

		// Each frame adds scaled time. For example, with timerSpeed 2 and 0.25 s elapsed, timer is
		// 0.5 and the fades are halfway.
		if (startTimer) 
		{
			timer += Time.deltaTime * timerSpeed;
			// AnimateMenu runs before the reset below, so the last frame draws the fade's end
			// values. Mathf.Lerp clamps, so a timer slightly over 1 lands exactly on them.
			AnimateMenu ();
			if (timer >= 1f) 
			{
				// Resetting timer to 0 is what lets SetPaginationPage run again. The rest of
				// Update is skipped on this frame only; earlier frames of the fade fall through to
				// the checks below.
				startTimer = false;
				timer = 0;
				timerSpeed = 1f;
				return;
			} 
			else if (!startTimer) 
			{
				return;
			}
		}

		// MenuOpen returns at once when the library is already open, so calling it every frame
		// while saving opens it only once.
		if (saving == true) {
			MenuOpen ();
		}

		// The jukebox page (4) can't keep the library open. Once the page fade has finished, the
		// library is closed and the motion page's random flag is dropped.
		if (Open == true && paginationScript.CurrentPage == 4 && paging == false) 
		{
			MenuClose();
			motionButtonScript.randomBool = false;

		}
	}

	#endregion

	#region Functionality

	#region SaveFart

	/// <summary>
	/// Only shows the name field; the save continues in NameDoneButton.
	/// </summary>
	public void SaveFartButton()
	{
		nameFartInput.SetActive(true);
	}		

	#endregion

	#region RandomizeFart

	/// <summary>
	/// Stops all sound, then picks random modes and slider values for the synth. Each value is
	/// written to its slider before the matching FartSynth handler is called.
	/// </summary>
	public void RandomizeButton()
	{
		KalimbaPd.SendBangToReceiver ("stopAll");
		// Integer Random.Range excludes the upper bound, so toot mode is 0 or 1 and the other
		// three modes are 0, 1 or 2.
		fartSynthScript.tootMode = Random.Range (0, 2);
		fartSynthScript.TootToggle ();
		fartSynthScript.gassyMode = Random.Range (0, 3);
		fartSynthScript.GassyToggle ();
		fartSynthScript.lowEndMode = Random.Range (0, 3);
		fartSynthScript.LowEndToggle ();
		fartSynthScript.squeekMode = Random.Range (0, 3);
		fartSynthScript.SqueekToggle ();

		// Toot mode 0 zeroes the toot sliders instead of randomizing them. Below, low-end mode 2
		// and squeek mode 2 zero their sliders the same way.
		if (fartSynthScript.tootMode != 0f) 
		{
			fartSynthScript.tootLength.value = Random.Range (0f, 1f);
			fartSynthScript.TootLength ();
			fartSynthScript.tootPitch.value = Random.Range (0f, 1f);
			fartSynthScript.TootPitch ();
		} 
		else 
		{
			fartSynthScript.tootLength.value = 0;
			fartSynthScript.TootLength();
			fartSynthScript.tootPitch.value = 0;
			fartSynthScript.TootPitch ();
		}

		if (fartSynthScript.lowEndMode != 2) 
		{
			fartSynthScript.lowEndLengthSlider.value = Random.Range (0f, 1f);
			fartSynthScript.LowEndLength();
		} 
		else 
		{
			fartSynthScript.lowEndLengthSlider.value = 0;
			fartSynthScript.LowEndLength();
		}

		if (fartSynthScript.squeekMode != 2) 
		{
			fartSynthScript.squeekPitchSlider.value = Random.Range (0f, 1f);
			fartSynthScript.SqueekPitch ();
			fartSynthScript.squeekLengthSlider.value = Random.Range (0f, 1f);
			fartSynthScript.SqueekLength ();
		} 
		else 
		{
			fartSynthScript.squeekPitchSlider.value = 0;
			fartSynthScript.SqueekPitch ();
			fartSynthScript.squeekLengthSlider.value = 0;
			fartSynthScript.SqueekLength ();
		}

		// Float Random.Range includes both ends, so these values are drawn from 0 to 1 inclusive.
		fartSynthScript.fartLength.value = Random.Range (0f, 1f);
		fartSynthScript.FartLength ();
		fartSynthScript.fartP1.value = Random.Range (0f, 1f);
		fartSynthScript.Pitch1 ();
		fartSynthScript.fartP2.value = Random.Range (0f, 1f);
		fartSynthScript.Pitch2 ();
		fartSynthScript.wobbleSlider.value = Random.Range (0f, 1f);
		fartSynthScript.WobbleSlider ();
		fartSynthScript.sliding = false;
	}

	#endregion

	#region NameYourFart

	/// <summary>
	/// Hides the name field and marks a name as chosen before SaveLoad.NameYourFart runs.
	/// </summary>
	public void NameDoneButton()
	{		
		nameFartInput.SetActive (false);
		nameChosen = true;
		saveLoadScript.NameYourFart ();
	}

	#endregion

	#region FartRandomToggle

	/// <summary>
	/// Ignored during a page fade. Opens the library when it is closed and FartSynth's random flag
	/// is on, and closes it when it is open and the flag is off; any other combination does
	/// nothing. The motion page's button colour and label follow the new state.
	/// </summary>
	public void RandomButtonToggle()
	{
		if (paging == false) 
		{
			if (Open == false && fartSynthScript.fartRandom == true) {
				MenuOpen ();
				motionButtonScript.randomButtonImageMD.color = menuGold;
				motionButtonScript.randomButtonTextMD.text = "Close Fart Library";
			} else if (Open == true && fartSynthScript.fartRandom == false) {
				MenuClose ();
				motionButtonScript.randomButtonImageMD.color = menuGreen;
				motionButtonScript.randomButtonTextMD.text = "Open Fart Library";
			} else {
				return;
			}
		} 
		else 
		{
			return;
		}
	}

	#endregion

	#region MainMenu

	/// <summary>
	/// Each press flips the main menu object between shown and hidden.
	/// </summary>
	public void MainMenuButton()
	{
		if (mainMenuBool == false) 
		{
			mainMenuBool = true;
			mainMenuObject.SetActive (true);
		} 
		else if (mainMenuBool == true) 
		{
			mainMenuBool = false;
			mainMenuObject.SetActive (false);
		}
	}

	#endregion

	#region RandomToggleText

	/// <summary>
	/// The labels read in reverse: an open library means random mode is off. On page 3 only the
	/// second indicator is updated, leaving toggleText and the first indicator as they were.
	/// </summary>
	public void RandomButtonText()
	{
		if (Open == true && paginationScript.CurrentPage != 3) {
			toggleText.text = "Close Fart Library";
			randomIndicatorText.text = "Random Mode: Off";
			randomIndicatorText2.text = "Random Mode: Off";
		} 
		else if (Open == false && paginationScript.CurrentPage != 3)  {
			toggleText.text = "Open Fart Library";
			randomIndicatorText.text = "Random Mode: On";
			randomIndicatorText2.text = "Random Mode: On";
		}		

		if (Open == true && paginationScript.CurrentPage == 3)  {	
			randomIndicatorText2.text = "Random Mode: Off";
		} else if (Open == false && paginationScript.CurrentPage == 3)  {	
			randomIndicatorText2.text = "Random Mode: On";
		}	
	}

	#endregion

	#region OpenAndClose

	/// <summary>
	/// Opens only from the closed state and not during a page fade. The fade runs at whatever
	/// timerSpeed is current, which Update leaves at 1 after each fade.
	/// </summary>
	public void MenuOpen()
	{
		if (Open == false && paging == false) 
		{
			Open = true;
			Opening = true;
			startTimer = true;
			menuPaginationCG.interactable = true;
			topRowCG.interactable = true;
			topRowCG.interactable = true;

			// While saving, the menu keeps its sorting order and only the top row is raised.
			if (saving == false) 
			{
				menuSorting.sortingOrder = 1;
			}

			topRowSorting.sortingOrder = 2;
			deleteButton.SetActive (true);
			screenControlScript.OpenList ();
			fartSynthScript.RandomFartsFalse ();
			saveLoadScript.LoadUserValues ();
			motionButtonScript.randomBool = true;
			RandomButtonText ();		
		} 
		else if (Open == true) 
		{
			return;
		}
	}

	/// <summary>
	/// Unlike MenuOpen it has no guard, so calling it while already closed restarts the closing
	/// fade and reapplies the closed state.
	/// </summary>
	public void MenuClose()
	{
		if (Open == true) {
			Open = false;
		}

		Opening = true;
		startTimer = true;
		menuPaginationCG.interactable = false;
		topRowCG.interactable = false;
		menuSorting.sortingOrder = 0;
		topRowSorting.sortingOrder = 0;
		deleteButton.SetActive (false);	
		screenControlScript.CloseList();
		fartSynthScript.RandomFartsTrue ();
		motionButtonScript.randomBool = false;	
		RandomButtonText ();
	}


	#endregion

	#region MenuConfigurationBool

	/// <summary>
	/// Starts a half-second page fade and sets which menu groups are clickable, for each
	/// combination of open or closed and on or off page 1. SetPaginationPage sets paging before
	/// calling this, so AnimateMenu takes a paging branch. The direct AnimateMenu call draws the
	/// first frame at once instead of waiting for Update.
	/// </summary>
	public void MenuConfiguration()
	{
		if (offPage == false) 
		{
			offPage = true;
		} 
		else if (offPage == true) 
		{
			offPage = false;
		}

		if (Open == true && paginationScript.CurrentPage != 1)
		{
			menuFunctionCG.interactable = false;
			menuPaginationCG.interactable = false;
			timerSpeed = 2;
			startTimer = true;
			AnimateMenu ();
		} 
		else if (Open == true && paginationScript.CurrentPage == 1)
		{
			menuFunctionCG.interactable = true;
			menuPaginationCG.interactable = true;
			menuSorting.sortingOrder = 1;
			topRowSorting.sortingOrder = 2;
			timerSpeed = 2;
			startTimer = true;
			AnimateMenu ();
		} 
		else if (Open == false && paginationScript.CurrentPage != 1)
		{	
			menuSorting.sortingOrder = -1;
			menuFunctionCG.interactable = false;
			timerSpeed = 2;
			startTimer = true;
			AnimateMenu ();
		} 
		else if (Open == false && paginationScript.CurrentPage == 1)
		{	
			menuSorting.sortingOrder = 1;
			menuFunctionCG.interactable = true;
			timerSpeed = 2;
			startTimer = true;
			AnimateMenu ();
		}
	}

	/// <summary>
	/// Acts only when Open and the motion page's menuTopBarMD agree. Both false hides the top row.
	/// Both true shows only the top row, hides the menu groups and image, and drops the menu
	/// behind. Mixed states change nothing.
	/// </summary>
	public void MotionMenuConfiguration()
	{
		if (Open == false && motionButtonScript.menuTopBarMD == false) 
		{
			topRowCG.alpha = 0;
		} 
		else if (Open == true && motionButtonScript.menuTopBarMD == true)
		{
			topRowCG.alpha = 1;
			menuFunctionCG.interactable = false;
			menuPaginationCG.interactable = false;
			menuFunctionCG.alpha = 0;
			menuPaginationCG.alpha = 0;
			fartMenuImageColor.a = 0;
			fartMenuImage.color = fartMenuImageColor;
			menuSorting.sortingOrder = -1;
			topRowSorting.sortingOrder = 2;
		}
	}

	#endregion

	#region AnimateMenu

	/// <summary>
	/// Sets the fades from timer (0 to 1) using the first branch whose state matches. The branches,
	/// in order: open, closed, paging away from page 1 while open, paging onto page 1 while open,
	/// paging while closed, and saving. Each branch clears its own flag (Opening, paging or saving)
	/// once timer reaches 1.
	/// </summary>
	void AnimateMenu()
	{
		if (Open == true && paging == false && saving == false) 
		{
			menuPaginationCG.alpha = Mathf.Lerp (0f, 1f, timer * 1f);
			topRowCG.alpha = Mathf.Lerp (0, 1f, timer * 1f);
			titleCG.alpha = Mathf.Lerp (1f, 0f, timer * 1f);
			fartMenuImageColor.a = Mathf.Lerp (0f, 1f, timer * 1f);
			fartMenuImage.color = fartMenuImageColor;
			// The indicator images move from the closed blue to the open grey as the menu opens;
			// the close branch runs the reverse.
			randomIndicatorImage.color = Color.Lerp (steelBlueFaded, steelFaded, timer);
			randomIndicatorImage2.color = Color.Lerp (steelBlueFaded, steelFaded, timer);

			if (timer >= 1) 
			{
				Opening = false;
			}
		}	 
		else if (Open == false && paging == false)
		{
			menuPaginationCG.alpha = Mathf.Lerp (1f, 0f, timer * 1f);
			// The top row fades 1.1 times as fast, so it is gone by about timer 0.91. For example,
			// at timer 0.5 its alpha is 1 - 0.55 = 0.45.
			topRowCG.alpha = Mathf.Lerp (1f, 0f, timer * 1.1f);
			titleCG.alpha = Mathf.Lerp (0f, 1f, timer * 1f);
			fartMenuImageColor.a = Mathf.Lerp (1f, 0f, timer * 1f);
			fartMenuImage.color = fartMenuImageColor;
			randomIndicatorImage.color = Color.Lerp (steelFaded, steelBlueFaded, timer);
			randomIndicatorImage2.color = Color.Lerp (steelFaded, steelBlueFaded, timer);

			if (timer >= 1) 
			{
				Opening = false;
			}		
		} 
		else if (Open == true && paginationScript.CurrentPage != 1 && paging == true)
		{
			menuFunctionCG.alpha = Mathf.Lerp (1f, 0f, timer * 1f);
			menuPaginationCG.alpha = Mathf.Lerp (1f, 0f, timer * 1f);
			fartMenuImageColor.a = Mathf.Lerp (1f, 0f, timer * 1f);
			fartMenuImage.color = fartMenuImageColor;

			if (timer >= 1) 
			{
				// Only after the fade-out is the menu dropped behind other canvases, with the top
				// row kept above.
				menuSorting.sortingOrder = -1;
				topRowSorting.sortingOrder = 2;				
				paging = false;
			}
		} 
		else if (Open == true && paginationScript.CurrentPage == 1 && paging == true && saving == false)
		{
			// Coming back to page 1 while open fades the menu groups and image back in.
			menuFunctionCG.alpha = Mathf.Lerp (0f, 1f, timer * 1f);
			menuPaginationCG.alpha = Mathf.Lerp (0f, 1f, timer * 1f);
			fartMenuImageColor.a = Mathf.Lerp (0f, 1f, timer * 1f);
			fartMenuImage.color = fartMenuImageColor;

			if (timer >= 1) 
			{
				paging = false;
			}
		}
		else if (Open == false && paging == true)
		{
			// While closed, a page change only fades the function group in.
			menuFunctionCG.alpha = Mathf.Lerp (0f, 1f, timer * 1f);

			if (timer >= 1) 
			{
				paging = false;
			}
		} 
		else if (saving == true) 
		{
			// The save fade leaves the menu groups alone and swaps the title for the top row. It
			// clears both Opening and saving.
			topRowCG.alpha = Mathf.Lerp (0, 1f, timer * 1f);
			titleCG.alpha = Mathf.Lerp (1f, 0f, timer * 1f);

			if (timer >= 1) 
			{
				Opening = false;
				saving = false;
			}
		}
	}

	#endregion

	#region DeleteFart

	/// <summary>
	/// Does nothing while the library is closed. Pages up to and including startingPageNumber hold
	/// presets and can't be deleted; higher pages ask for confirmation.
	/// </summary>
	public void DeleteFartButton()
	{		
		if (Open == false) 
		{
			return;
		} 
		else if (Open == true && fartListScript.CurrentPage > saveLoadScript.startingPageNumber)
		{
			deleteText = true;
			PopUpMessage ();
		} 
		else if (Open == true && fartListScript.CurrentPage <= saveLoadScript.startingPageNumber)
		{
			cannotDeleteText = true;
			PopUpMessage ();
		}
	}

	#endregion

	#region PopUpWindow

	/// <summary>
	/// The delete and overwrite prompts keep their flag set while waiting, so any call made before
	/// an answer lands back on the same prompt. The other messages clear their flag when shown and
	/// need only Ok.
	/// </summary>
	public void PopUpMessage()
	{
		if (cannotDeleteText == true) 
		{
			cannotDeleteText = false;
			popUpText.text = "Cannot delete a preset!";
			popUpWindow.SetActive (true);
			okButton.SetActive (true);
			yesButton.SetActive (false);
			noButton.SetActive(false);
			return;
		} 
		else if (needNameText == true) 
		{
			needNameText = false;
			popUpText.text = "This fart needs a name!";
			popUpWindow.SetActive (true);
			okButton.SetActive (true);
			yesButton.SetActive (false); 
			noButton.SetActive(false);
			return;
		} 
		else if (deleteText == true) 
		{			
			popUpText.text = "Are you sure you want to delete this fart?";
			popUpWindow.SetActive (true);
			okButton.SetActive (false);
			yesButton.SetActive (true);
			noButton.SetActive (true);				
		
			// Delete confirmed: the pop-up closes, the page is deleted, and Invoke runs
			// DirtyHackUpdate 0.1 seconds later.
			if (Yes == true) 
			{
				Yes = false;
				deleteText = false;
				PopUpOk ();
				saveLoadScript.DeletePage ();
				Invoke ("DirtyHackUpdate", 0.1f);
				return;
			} 
			else if (No == true) 
			{
				deleteText = false;
				No = false;
				PopUpOk ();
				return;
			} 
			else
			{
				// No answer yet, so the prompt stays up with Yes and No showing.
				return;
			}		
		} 
		else if (overWriteText == true) 
		{			
			popUpText.text = "Do you want to overwrite this fart with the same name?";
			popUpWindow.SetActive (true);
			okButton.SetActive (false);
			yesButton.SetActive (true);
			noButton.SetActive (true);

			// Overwrite confirmed: the page is overwritten, and the recursive call finds
			// overWriteText cleared and overWriteConfirmText set, so it shows the confirmation.
			if (Yes == true) 
			{
				Yes = false;
				overWriteText = false;
				overWriteConfirmText = true;
				saveLoadScript.OverWritePage ();
				PopUpMessage ();
				return;
			} 
			else if (No == true) 
			{
				No = false;
				overWriteText = false;
				PopUpOk ();
				return;
			} 
			else 
			{
				return;
			}
		} 
		else if (overWriteConfirmText == true) 
		{
			// Cleared here, and Yes and No hidden, so only Ok answers this message.
			overWriteConfirmText = false;
			popUpText.text = "Fart Overwritten";
			popUpWindow.SetActive (true);
			okButton.SetActive (true);
			yesButton.SetActive (false);
			noButton.SetActive (false);
		}
		else 
		{
			// Reached when no request flag is set; nothing is shown.
			print ("Pop-Up Null Request");
			return;
		}
	}

	/// <summary>
	/// Runs only through the delayed Invoke after a delete, so SaveLoad sees doneDeleting 0.1
	/// seconds after DeletePage.
	/// </summary>
	public void DirtyHackUpdate()
	{
		saveLoadScript.doneDeleting = true;
	}

	/// <summary>
	/// Also closes the name field. It is called after Yes/No answers and on every page change.
	/// </summary>
	public void PopUpOk()
	{
		popUpWindow.SetActive (false);
		okButton.SetActive (false);
		yesButton.SetActive (false);
		noButton.SetActive (false);		
		nameFartInput.SetActive (false);
	}

	/// <summary>
	/// Yes is set before PopUpMessage re-enters so the pending prompt can act on it; PopUpNo does
	/// the same with No.
	/// </summary>
	public void PopUpYes()
	{
		Yes = true;
		PopUpMessage ();
	}

	public void PopUpNo()
	{
		No = true;
		PopUpMessage ();
	}

	#endregion

	#region Help

	/// <summary>
	/// Each help button shows one panel; CloseHelp hides all four at once.
	/// </summary>
	public void HelpMenu1()
	{
		help1.SetActive (true);
	}

	public void HelpMenu2()
	{
		help2.SetActive (true);
	}

	public void HelpMenu3()
	{
		help3.SetActive (true);
	}

	public void HelpMenu4()
	{
		help4.SetActive (true);
	}

	public void CloseHelp()
	{
		help1.SetActive (false);
		help2.SetActive (false);
		help3.SetActive (false);
		help4.SetActive (false);
	}

	#endregion

	#region Music

	/// <summary>
	/// Also clears FartMusic's timer and flags, so its Update never reaches EndSong for a song
	/// stopped here and the song isn't counted toward an ad.
	/// </summary>
	public void MusicStop()
	{	
		fartSynthScript.MusicStop ();
		musicScript.timerSet = false;
		musicScript.timer = 0;
		musicScript.songPlaying = false;
	}

	/// <summary>
	/// Called on every page change except to page 4, so leaving the jukebox stops playback.
	/// </summary>
	public void JukeBoxInteractionOn()
	{
		MusicStop ();
		fartSynthScript.MusicOff ();
	}
	#endregion

	#region ScreenPagination

	/// <summary>
	/// Does nothing while Opening is set or timer is non-zero. Otherwise it stops all sound and
	/// closes pop-ups, moves to page i, and reloads the list and user values. It then sets the
	/// page's title, music and random-fart state and starts a page fade.
	/// </summary>
	public void SetPaginationPage(int i)
	{
		KalimbaPd.SendBangToReceiver ("stopAll");

		if (Opening == false && timer == 0) 
		{
			PopUpOk ();
			paginationScript.SetThisPage (i);
			fartListScript.UpdatePagination ();
			saveLoadScript.LoadUserValues ();
			RandomButtonText ();

			if (paginationScript.CurrentPage == 1) {
				titleText.text = "Player";
				fartSynthScript.MusicOff ();

				if (Open == true) {
					fartSynthScript.RandomFartsFalse ();
				} else if (Open == false) {
					fartSynthScript.RandomFartsTrue ();
				}
			} else if (paginationScript.CurrentPage == 2) {
				titleText.text = "Build-A-Fart";
				fartSynthScript.MusicOff ();

				if (Open == true) {
					fartSynthScript.RandomFartsFalse ();
				} else if (Open == false) {
					fartSynthScript.RandomFartsTrue ();
				}

				// The tutorial shows once: the PlayerPrefs flag is set right after it appears, so
				// later visits to page 2 skip it.
				if (PlayerPrefs.HasKey ("BuildTutorial") == false || PlayerPrefs.GetInt ("BuildTutorial") != 1) {
					buildTutorial.SetActive (true);
					tutorialInfo1.SetActive (true);
					print ("Showing Tutorial");
					PlayerPrefs.SetInt ("BuildTutorial", 1);
				}
			} else if (paginationScript.CurrentPage == 3) {
				titleText.text = "Motion / Timer";
				fartSynthScript.MusicOff ();

				if (Open == true) {
					fartSynthScript.RandomFartsFalse ();
				} else if (Open == false) {
					fartSynthScript.RandomFartsTrue ();
				}
			} else if (paginationScript.CurrentPage == 4) {
				titleText.text = "Jukebox";
				fartSynthScript.MusicOn ();
			}

			// Net effect of the four cases below: random farts stay on only while closed on page 1
			// or 3, undoing page 2's RandomFartsTrue above. Motion detection runs only on page 3,
			// the ripple only on page 1, and music is stopped on every page but 4.
			if (Open == false && paginationScript.CurrentPage == 1)
			{
				JukeBoxInteractionOn ();
				paging = true;
				MenuConfiguration ();
				fartSynthScript.RandomFartsTrue ();
				motionDetectionScript.active = false;
				rippleScript.GetComponent<UIRipple> ().enabled = true;
			} 
			else if (Open == false && paginationScript.CurrentPage != 1)
			{
				paging = true;
				MenuConfiguration ();
				fartSynthScript.RandomFartsFalse ();
				motionDetectionScript.active = false;
				rippleScript.GetComponent<UIRipple> ().enabled = false;

				if (paginationScript.CurrentPage == 3) {
					fartSynthScript.RandomFartsTrue ();
					motionDetectionScript.active = true;
					rippleScript.GetComponent<UIRipple> ().enabled = false;
					JukeBoxInteractionOn ();
				} else if (paginationScript.CurrentPage != 4) {
					JukeBoxInteractionOn ();
				}
			} else if (Open == true && paginationScript.CurrentPage == 1)
			{
				paging = true;
				MenuConfiguration ();
				fartSynthScript.RandomFartsFalse ();
				print ("Now on Page " + paginationScript.GetCurrentPage ().ToString ());
				motionDetectionScript.active = false;
				rippleScript.GetComponent<UIRipple> ().enabled = true;
				JukeBoxInteractionOn ();
			}
			else if (Open == true && paginationScript.CurrentPage != 1)
			{
				paging = true;
				MenuConfiguration ();
				fartSynthScript.RandomFartsFalse ();
				motionDetectionScript.active = false;
				rippleScript.GetComponent<UIRipple> ().enabled = false;

				if (paginationScript.CurrentPage == 3) {
					motionDetectionScript.active = true;
					rippleScript.GetComponent<UIRipple> ().enabled = false;
					JukeBoxInteractionOn ();
				} else if (paginationScript.CurrentPage != 4) {
					JukeBoxInteractionOn ();
				}
			} else if (Opening == true) {
				return;
			}
		}
	}

	#endregion

	#region FartListPagination

	/// <summary>
	/// Sets the list page directly, without the sound stop, fade and reload steps of
	/// SetPaginationPage.
	/// </summary>
	public void SetFartListPage(int i)
	{
		fartListScript.CurrentPage = i;
	}

	#endregion

	#region RateThisApp
	/// <summary>
	/// Passes the listing URL to Application.OpenURL, which opens it outside the app.
	/// </summary>
	public void RateThisApp()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.Torlevex.Fartiste");
	}
	#endregion
	#endregion
}
