/*
 * Drives the on-screen controls for a device that triggers FartSynth playback on movement or after
 * a countdown, and shares its state with the MotionDetection component. Pressing arm starts a
 * three-second arming countdown in Update, which then calls ArmedMD to set armed (and timerSet in
 * timer mode) so MotionDetection starts watching or counting down. MotionDetection calls
 * ResetTimer when a countdown ends, and ResetTimer, ArmMDToggle and Update all lead into
 * DisarmedMD, which unlocks the controls and counts disarms for the interstitial ad. The slider
 * maps to 0–60 seconds in motion mode and 0–300 seconds in timer mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class MotionButtonFunctions : MonoBehaviour {
	public MotionDetection motionDetectionScript;
	public FartSynth fartSynthScript;
	public ButtonFunctionality buttonScript;
	public GoogleMobileAdsDemoScript adScript;

	public Image randomButtonImageMD;
	public Text randomButtonTextMD;
	[HideInInspector]
	public bool randomBool;

	public Image modeImage;
	public Text modeText;
	[HideInInspector]
	public bool modeBool;

	public Slider timerSlider;
	public float timerSliderValue;
	public Text timerSliderText;

	public GameObject repeatObject;
	public Image repeatImage;
	public Text repeatText;

	public Image armedImage;
	public Text armedText;
	/// <summary>
	/// Seconds left in the arming countdown; set back to 3 when arming completes, is cancelled or
	/// the timer is reset.
	/// </summary>
	private float armingTimer;
	/// <summary>
	/// True only between pressing arm and the arming countdown finishing or being cancelled; Update
	/// counts down only while this is set.
	/// </summary>
	private bool armingTimerBool;

	public Sprite armedSprite;
	public Sprite disarmedSprite;
	public Sprite armingSprite;
	public Image armButton;

	public Image backgroundImage;
	public bool menuTopBarMD;
	/// <summary>
	/// Counts disarms of a fully armed device; cancelling during the arming countdown does not add
	/// to it.
	/// </summary>
	private float disarmCount;
	public GameObject warningText;

	public bool randomButtonInteractable = true;
	public bool modeButtonInteractable = true;
	public bool repeatTimer = true;
	/// <summary>
	/// Starts true to match repeatTimer and the lime colour set in Start.
	/// </summary>
	private bool repeatButtonBool = true;
	private float disarmCountThreshold = 2f;


	void Start () {
		randomButtonInteractable = true;
		modeButtonInteractable = true;
		armingTimer = 3f;
		repeatImage.color = buttonScript.limeGreen;
		randomButtonImageMD.color = buttonScript.menuGreen;
		randomButtonTextMD.text = "Open Fart Library";
		armedImage.color = Color.cyan;
		armedText.text = "Disarmed";
		// Clamping to 0.166 keeps the shortest re-arm delay near ten seconds: 0.166 lerped over
		// 0–60 gives 9.96 s, shown as Round(10.46) = 10.
		timerSlider.value = Mathf.Clamp(timerSlider.value, 0.166f, 1f);
		timerSliderValue = Mathf.Lerp(0f, 60f, timerSlider.value);
		timerSliderText.text = "Re-arm in: " + Mathf.Round(.5f + timerSliderValue);
		motionDetectionScript.timeThreshold = timerSliderValue;
		// Loading timer with the threshold means the first countdown starts from the full delay.
		motionDetectionScript.timer = motionDetectionScript.timeThreshold;
	}


	void Update () {
		// Losing active while armed or arming disarms at once; after the first call both flags are
		// false, so this branch stops firing.
		if (!motionDetectionScript.active && (motionDetectionScript.armed || armingTimerBool)) {
			DisarmedMD();
		}
		else if (motionDetectionScript.active && armingTimerBool) {
			// Arming only progresses while active; with 2.3 s left the label shows Round(2.8) = 3.
			armingTimer -= Time.deltaTime;
			armedText.text = "Arming Device in: " + Mathf.Round(.5f + armingTimer);
			timerSliderText.text = "Press again to cancel...";
			warningText.SetActive(true);

			// Both completions arm the same way and differ only in the status text; timer mode
			// shows the countdown that MotionDetection is about to run down.
			if (armingTimer <= 0f && !modeBool) {
				armButton.sprite = armedSprite;
				armingTimer = 3f;
				timerSliderText.text = "Holding it in...";
				armingTimerBool = false;
				ArmedMD();
			}
			else if (armingTimer <= 0f && modeBool) {
				armButton.sprite = armedSprite;
				armingTimer = 3f;
				timerSliderText.text = "Countdown: " + Mathf.Round(.5f + timerSliderValue);
				armingTimerBool = false;
				ArmedMD();
			}
		}
		else if (motionDetectionScript.active && !armingTimerBool && !motionDetectionScript.armed) {
			timerSliderText.text = (modeBool ? "Countdown: " : "Re-arm in: ") + Mathf.Round(.5f + timerSliderValue);
		}
	}


	/// <summary>
	/// randomButtonInteractable is false while arming or armed, so the library cannot be toggled
	/// then.
	/// </summary>
	public void MDRandomToggle () {
		if (!randomButtonInteractable) {
			return;
		}

		// Setting randomBool calls MDRandomOff, which opens the menu and turns random playback
		// off; the next press clears it and reverses both.
		if (!randomBool) {
			randomBool = true;
			MDRandomOff();
		}
		else if (randomBool) {
			randomBool = false;
			MDRandomOn();
		}
	}

	private void MDRandomOn () {
		randomButtonTextMD.text = "Open fart Library";
		fartSynthScript.RandomFartsTrue();
		randomButtonImageMD.color = buttonScript.menuGreen;
		buttonScript.MenuClose();
		menuTopBarMD = false;
		buttonScript.MotionMenuConfiguration();
	}

	private void MDRandomOff () {
		randomButtonTextMD.text = "Close Fart Library";
		fartSynthScript.RandomFartsFalse();
		randomButtonImageMD.color = buttonScript.menuGold;
		buttonScript.MenuOpen();
		menuTopBarMD = true;
		buttonScript.MotionMenuConfiguration();
	}


	public void MDModeToggle () {
		// Disarming and resetting run before modeBool flips, so they use the old mode's scale;
		// zeroing the slider then lets MDTimerThreshold clamp it to the new mode's floor, e.g.
		// 0.049 × 300 = 14.7 s for timer mode or 9.96 s for motion mode.
		if (modeButtonInteractable) {
			if (!modeBool) {
				DisarmedMD();
				ResetTimer();
				modeBool = true;
				MDModeTimer();
				timerSlider.value = 0f;
				MDTimerThreshold();
			}
			else if (modeBool) {
				DisarmedMD();
				ResetTimer();
				modeBool = false;
				MDModeMotion();
				timerSlider.value = 0f;
				MDTimerThreshold();
			}
		}
	}

	private void MDModeMotion () {
		modeImage.color = buttonScript.menuBlue;
		modeText.text = "Mode: Motion";
		backgroundImage.color = buttonScript.orange;
	}

	private void MDModeTimer () {
		modeImage.color = buttonScript.orange;
		modeText.text = "Mode: Timer";
		backgroundImage.color = buttonScript.skyBlue;
	}


	/// <summary>
	/// repeatTimer decides in ResetTimer whether the device stays armed after a countdown ends or
	/// disarms.
	/// </summary>
	public void RepeatToggle () {
		if (!repeatButtonBool) {
			repeatButtonBool = true;
			RepeatOn();
		}
		else if (repeatButtonBool) {
			repeatButtonBool = false;
			RepeatOff();
		}
	}

	private void RepeatOn () {
		repeatText.text = "Repeat On";
		repeatImage.color = buttonScript.limeGreen;
		repeatTimer = true;
	}

	private void RepeatOff () {
		repeatText.text = "Repeat Off";
		repeatImage.color = buttonScript.lemonYellow;
		repeatTimer = false;
	}


	public void ArmMDToggle () {
		// A press during arming or while armed cancels; otherwise arming begins, and the random
		// and mode buttons stay locked until DisarmedMD unlocks them.
		if (motionDetectionScript.armed || armingTimerBool) {
			armButton.sprite = disarmedSprite;
			DisarmedMD();
			ResetTimer();
		}
		else if (!motionDetectionScript.armed) {
			armButton.sprite = armingSprite;
			randomButtonInteractable = false;
			modeButtonInteractable = false;
			armingTimerBool = true;
		}
	}

	private void ArmedMD () {
		// Keeping the screen awake and running in the background lets sensing and the countdown
		// continue while the device sits unattended.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.runInBackground = true;

		if (!modeBool) {
			motionDetectionScript.armed = true;
			armedImage.color = Color.yellow;
			armedText.text = "Armed";
		}
		else if (modeBool) {
			motionDetectionScript.armed = true;
			motionDetectionScript.timerSet = true;
			armedImage.color = Color.yellow;
			armedText.text = "Armed";
		}
	}

	private void DisarmedMD () {
		// Returning here keeps repeated calls, such as Update's per-frame check, from recounting
		// disarms or showing the ad again.
		if (!motionDetectionScript.armed && !armingTimerBool) {
			return;
		}

		randomButtonInteractable = true;
		modeButtonInteractable = true;
		armedImage.color = Color.cyan;
		armButton.sprite = disarmedSprite;
		motionDetectionScript.timerSet = false;
		armedText.text = "Disarmed";
		warningText.SetActive(false);
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		Application.runInBackground = false;

		// armed is cleared before ResetTimer below, so any call ResetTimer makes back into
		// DisarmedMD sees it false and does not recurse further.
		if (motionDetectionScript.armed) {
			disarmCount++;
			motionDetectionScript.armed = false;
			print("Disarm Count = " + disarmCount + "DisarmThreshold = " + disarmCountThreshold);
		}

		// With a threshold of 2, every second disarm of an armed device shows an interstitial and
		// restarts the count.
		if (disarmCount >= disarmCountThreshold) {
			adScript.ShowInterstitial();
			disarmCount = 0f;
		}

		ResetTimer();
	}


	/// <summary>
	/// Slider changes are applied only while no countdown is running; in timer mode with timerSet
	/// true nothing changes. timer is reloaded so the next countdown starts full.
	/// </summary>
	public void MDTimerThreshold () {
		if (!modeBool && !motionDetectionScript.timerSet) {
			timerSlider.interactable = true;
			timerSlider.value = Mathf.Clamp(timerSlider.value, 0.166f, 1f);
			timerSliderValue = Mathf.Clamp(timerSliderValue, 0f, 60f);
			timerSliderValue = Mathf.Lerp(0f, 60f, timerSlider.value);
			timerSliderText.text = "Re-arm in: " + Mathf.Round(.5f + timerSliderValue);
			motionDetectionScript.timeThreshold = timerSliderValue;
			motionDetectionScript.timer = motionDetectionScript.timeThreshold;
		}
		else if (!modeBool && motionDetectionScript.timerSet) {
			timerSlider.interactable = false;
		}
		else if (modeBool && !motionDetectionScript.timerSet) {
			timerSlider.interactable = true;
			// The 0.049 floor gives a shortest countdown of 14.7 s, shown as 15.
			timerSlider.value = Mathf.Clamp(timerSlider.value, 0.049f, 1f);
			timerSliderValue = Mathf.Clamp(timerSliderValue, 0f, 300f);
			timerSliderValue = Mathf.Lerp(0f, 300f, timerSlider.value);
			timerSliderText.text = "Countdown: " + Mathf.Round(.5f + timerSliderValue);
			motionDetectionScript.timeThreshold = timerSliderValue;
			motionDetectionScript.timer = motionDetectionScript.timeThreshold;
		}
	}


	public void ResetTimer () {
		armingTimerBool = false;
		armingTimer = 3f;
		// After this, timer equals timeThreshold, so the slider formulas below reduce to
		// threshold/60 or threshold/300; a 30 s threshold puts the slider at 0.5.
		motionDetectionScript.timer = motionDetectionScript.timeThreshold;
		timerSlider.interactable = true;

		if (!modeBool) {
			timerSlider.value = (motionDetectionScript.timeThreshold / 60f) * (motionDetectionScript.timer / motionDetectionScript.timeThreshold);
			timerSliderValue = Mathf.Clamp(motionDetectionScript.timer, 0f, 60f);

			// With repeat on, the device stays armed, and MotionDetection has already cleared
			// timerSet, so motion sensing resumes; with repeat off, it disarms.
			if (motionDetectionScript.armed && repeatTimer) {
				timerSliderText.text = "Holding it in...";
			}
			else if (motionDetectionScript.armed && !repeatTimer) {
				timerSliderText.text = "Rearm in: " + Mathf.Round(.5f + timerSliderValue);
				DisarmedMD();
			}
		}
		else if (modeBool) {
			timerSlider.value = (motionDetectionScript.timeThreshold / 300f) * (motionDetectionScript.timer / motionDetectionScript.timeThreshold);
			timerSliderValue = Mathf.Clamp(motionDetectionScript.timer, 0f, 300f);

			// In timer mode timerSet stays true when repeating, so the reloaded timer runs the
			// countdown again; when not armed, the threshold is recomputed from the slider.
			if (motionDetectionScript.armed && !repeatTimer) {
				DisarmedMD();
			}
			else if (!motionDetectionScript.armed) {
				timerSlider.value = (motionDetectionScript.timeThreshold / 300f) * (motionDetectionScript.timer / motionDetectionScript.timeThreshold);
				MDTimerThreshold();
			}
		}
	}


	/// <summary>
	/// Restores the system sleep setting so a paused or closed app does not keep the screen awake;
	/// resuming while armed keeps it awake again.
	/// </summary>
	void OnApplicationPause (bool paused) {
		Screen.sleepTimeout = (paused || !motionDetectionScript.armed) ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
	}

	/// <summary>
	/// Restores the system sleep setting that ArmedMD changed.
	/// </summary>
	void OnApplicationQuit () {
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
}
