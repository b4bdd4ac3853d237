/*
 * Animates the main button's front and back colors while the list is on its first page, once
 * Pressed has been called. Update advances colorTimer by half the frame time, so a fade takes
 * about two seconds, and buttonColor interpolates the colors by it. When the timer reaches 1, the
 * end color becomes the start and a new random end is picked, and the next fade waits for another
 * Pressed. The front alpha fades in and out on alternate passes, and a new random background
 * sprite is picked at full opacity.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class ScreenControl : MonoBehaviour {

	public GameObject fartMenu;
	private Transform fartRect;
	private Vector2 fartRectPosition;



	public Animator menuAnimator;
	public ButtonFunctionality buttonScript;
	public FartSynth fartSynthScript;

	[HideInInspector]
	public Color fartButtonColor;
	[HideInInspector]
	public Color fartButtonColorBack;

	public Image fartButtonImage;
	public Image fartButtonImage2;

	public Image fartButtonImageBack;
	public Image fartButtonImage2Back;

	public List<Sprite> backgrounds = new List<Sprite>();
	private Sprite backgroundSprite;


	private float colorTimer;
	private Color colorStart;
	private Color colorEnd;

	private Color colorStartBack;
	private Color colorEndBack;


	private bool colorSwitch;

	private bool alphaSwitch;

	private bool screenActive = true;
	private bool pressed = false;

	public Image currentPageButton;

	void Start(){

		Resources.UnloadUnusedAssets ();

		// Random.Range with ints excludes the upper bound, so any index in the list can be picked.
		backgroundSprite = backgrounds [Random.Range(0,backgrounds.Count)];
		fartButtonImageBack.sprite = backgroundSprite;

		colorStart = buttonScript.colorList[Random.Range(0,buttonScript.colorList.Count)];
		colorEnd = buttonScript.colorList[Random.Range(0,buttonScript.colorList.Count)];

		colorStartBack = buttonScript.skyBlue;
		colorEndBack = buttonScript.colorList[Random.Range(0,buttonScript.colorList.Count)];
		// The front starts fully transparent at its end color; with alphaSwitch true, the first
		// fade brings it in.
		colorStart.a = 1;
		colorEnd.a = 0;

		fartButtonImage.color = colorEnd;
		fartButtonImageBack.color = colorStartBack;


		colorTimer = 0;

		alphaSwitch = true;
		colorSwitch = false;//while it ads to front
		//front sets the back


		fartRect = fartMenu.GetComponent<RectTransform>();
		fartRectPosition = fartRect.localPosition;

	}


	void Update(){

		// Only page 1 or below counts as the active screen; on other pages the fade is paused, not
		// reset.
		if (buttonScript.paginationScript.CurrentPage <= 1) {
		

			screenActive = true;
	

		} else if (buttonScript.paginationScript.CurrentPage > 1) {
			screenActive = false;
	
		}

		if (colorSwitch == false && (screenActive == true) && (pressed == true)) {//ALPHA!!!!!!


				colorTimer += Time.deltaTime / 2;

				buttonColor ();

		}
		//............
		if (colorTimer >= 1 && (screenActive == true) && (pressed == true)) {

			// At the end of a fade the timer resets and colorSwitch makes buttonColor roll the
			// colors forward; pressed is cleared so the next fade waits for another Pressed.
			Resources.UnloadUnusedAssets ();

			colorTimer = 0;
			colorSwitch = true;
			pressed = false;

			buttonColor ();

		}

	}

	//called when new sound played
	public void Pressed () {

		pressed = true;

	}



	public void OpenList(){

		menuAnimator.SetTrigger("TriggerOn");

	}

	public void CloseList(){

		menuAnimator.SetTrigger("TriggerOff");

	}

	void buttonColor(){

		// Both colors get the same alpha, so Color.Lerp between them keeps that alpha.
		if (alphaSwitch == false) {

			colorStart.a = Mathf.Lerp (1, 0, colorTimer);
			colorEnd.a = Mathf.Lerp (1, 0, colorTimer);

		} else if (alphaSwitch == true) {

			colorStart.a = Mathf.Lerp (0, 1, colorTimer);
			colorEnd.a = Mathf.Lerp (0, 1, colorTimer);

		}

		// The direction flips based on the color from the previous call: at full opacity the next
		// fade goes out and the background sprite changes, and at zero it comes back in.
		if (fartButtonColor.a >= 1) {
			alphaSwitch = false;


			backgroundSprite = backgrounds [Random.Range(0,backgrounds.Count)];

			fartButtonImageBack.sprite = backgroundSprite;


		} else if  (fartButtonColor.a <= 0) {
			alphaSwitch = true;
		}




		if(colorSwitch == false){
		
			fartButtonColor = Color.Lerp(colorStart, colorEnd, colorTimer);
			fartButtonColorBack = Color.Lerp(colorStartBack, colorEndBack, colorTimer);

			fartButtonImage.color = fartButtonColor;
			fartButtonImageBack.color = fartButtonColorBack;

		} else if (colorSwitch == true) {


			// The new end color keeps the current alpha, so the next fade starts where this one
			// ended; the recursive call then runs with colorSwitch false and colorTimer 0, so it
			// recurses only once.
			colorStart.a = colorEnd.a;
		
			colorStart = colorEnd;
			colorEnd = buttonScript.colorList[Random.Range(0,buttonScript.colorList.Count)];
			colorEnd.a = colorStart.a;


			colorStartBack = colorEndBack;
			colorEndBack = buttonScript.colorList[Random.Range(0,buttonScript.colorList.Count)];


			colorSwitch = false;
			buttonColor ();
		} 






	} 



}
