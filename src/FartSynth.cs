/*
 * Drives a Pure Data patch through KalimbaPd from Unity UI controls. Each slider handler maps its
 * slider's 0–1 value onto a range, copies the value into the slider's fill image and a percent
 * label, and sends the mapped float to a named receiver. Each toggle handler cycles a numeric mode
 * and sends a bang naming the chosen variant. The shared fartRandom flag decides which sliders are
 * interactable and whether several handlers send anything. The private reset flag is true only
 * during ResetSynth, and while it is set every toggle method applies its default instead of the
 * stored mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class FartSynth : MonoBehaviour
{
    ///Scripts///
    public SaveLoad saveLoadScript;
    /// <summary>
    /// Supplies the Open flag and the limeGreen, orange and lemonYellow colours used by the toggle
    /// labels.
    /// </summary>
    public ButtonFunctionality buttonScript;
    public ScreenControl screenControlScript;

    ///Sliders for each parameter///
    public Slider wobbleSlider;
    /// <summary>
    /// Holds the raw 0–1 slider value, since wobble is sent without any range mapping.
    /// </summary>
    public float wobbleSliderValue;
    public Text wobbleText;

    public Slider lowEndLengthSlider;
    /// <summary>
    /// Each of these private fields keeps only the last mapped value that its handler sent.
    /// </summary>
    float lowEndLengthSliderValue;
    public Text lowEndLengthText;

    public Slider squeekPitchSlider;
    float squeekPitchValue;
    public Text squeekPitchText;

    public Slider squeekLengthSlider;
    float squeekLengthValue;
    public Text squeekLengthText;

    public Slider fartLength;
    float fartLengthValue;
    public Text lengthText;

    public Slider fartP1;
    float fartP1Value;
    public Text p1Text;

    public Slider fartP2;
    float fartP2Value;
    public Text p2Text;

    public Slider tootLength;
    float tootLengthValue;
    public Text tootLengthText;

    public Slider tootPitch;
    float tootPitchValue;
    public Text tootPitchText;

    ///Checks for modes and randomness///
    public bool fartRandom = true;

    public Toggle gassyToggle;
    /// <summary>
    /// Cycles 0, 1, 2 and is stored as a float. The toggle methods compare it by exact equality.
    /// </summary>
    public float gassyMode;
    public Text gassyText;
    public Image gassyImage;

    public Toggle lowEndToggle;
    public float lowEndMode;
    public Text lowEndText;
    public Image lowEndImage;

    public Toggle squeekToggle;
    public float squeekMode;
    public Text squeekText;
    public Image squeekImage;

    public Toggle tootToggle;
    public float tootMode;
    public Text tootText;
    public Image tootImage;

    /// <summary>
    /// Set at the start of ResetSynth and cleared at its end.
    /// </summary>
    bool reset;

    public bool sliding;

    void Start()
    {
        //Activate plugins and get the FartSynth.pd file and start the settings
        Application.runInBackground = false;
        // The plugin is initialised before the patch file is opened, and Start sends nothing until
        // then.
        KalimbaPd.Init();
        KalimbaPd.OpenFile("FartSynth.pd", "pd");

        // resetToggle is banged before ResetSynth pushes every default value.
        KalimbaPd.SendBangToReceiver("resetToggle");

        ResetSynth();        
    }

    void Update()
    {

    }

    /// <summary>
    /// Sends stopAll so the patch stops its audio.
    /// </summary>
    void OnApplicationPause()
    {
        //Stop audio when pausing app
        StopAll();
    }

    /// <summary>
    /// Writes its own label text for toot and gassy, which differs from the labels TootToggle and
    /// GassyToggle write.
    /// </summary>
    void StartingValues()
    {
        tootText.text = "tooted";
        tootImage.color = Color.green;
        tootMode = 1;

        gassyMode = 0;
        gassyText.text = "Butt Pinch";
        gassyImage.color = Color.cyan;
    }



    ///
    ///Toggle for Random Params
    ///
    public void RandomFartsTrue()
    {
        //Code for turning Random Mode On
        if (fartRandom)
        {
            // Already random, so repeated calls send nothing.
            return;
        }
        if (!fartRandom)
        {
            // Locks every manual slider before the patch is told to randomise.
            wobbleSlider.interactable = false;
            fartLength.interactable = false;
            lowEndLengthSlider.interactable = false;
            squeekPitchSlider.interactable = false;
            squeekLengthSlider.interactable = false;
            fartP1.interactable = false;
            fartP2.interactable = false;
            tootLength.interactable = false;
            tootPitch.interactable = false;
            tootLength.interactable = false;

            KalimbaPd.SendBangToReceiver("fartRandomOn");

            fartRandom = true;
        }
    }

    public void RandomFartsFalse()
    {
        //Code for turning Random Mode Off
        if (!fartRandom)
        {
            return;
        }
        if (fartRandom)
        {
            // Cleared before LoadUserValues or ResetSynth runs, so the gated handlers (FartLength,
            // Pitch1, Pitch2, TootLength, TootPitch) send their values instead of returning early.
            fartRandom = false;

            wobbleSlider.interactable = true;
            fartLength.interactable = true;
            lowEndLengthSlider.interactable = true;
            squeekPitchSlider.interactable = true;
            squeekLengthSlider.interactable = true;
            fartP1.interactable = true;
            fartP2.interactable = true;
            tootLength.interactable = true;
            tootPitch.interactable = true;
            tootLength.interactable = true;

            KalimbaPd.SendBangToReceiver("fartRandomOff");

            // With buttonScript.Open set, saved user values are loaded. Otherwise every control
            // falls back to the ResetSynth defaults.
            if (buttonScript.Open)
            {
                saveLoadScript.LoadUserValues();
            }
            else if (!buttonScript.Open)
            {
                ResetSynth();
            } 
        }     
    }



    ///
    ///Music Functions
    ///
    public void MusicOn()
    {
        // The music methods only send bangs and keep no state here.
        KalimbaPd.SendBangToReceiver("fartMusicOn");
    }

    public void MusicOff()
    {
        KalimbaPd.SendBangToReceiver("fartMusicOff");
    }

    public void MusicStop()
    {
        KalimbaPd.SendBangToReceiver("songStop");
    }



    ///
    ///Slider Functions
    ///
    public void FartLength()
    {
        // Gated on random mode. Example: a value of 0.5 gives Lerp(500, 5000, 0.5) = 2750, and the
        // label shows "50%".
        if (!fartRandom)
        {
            // GetComponentInChildren searches the slider's own GameObject first, then its
            // children, and uses the first Image found.
            fartLength.GetComponentInChildren<Image>().fillAmount = fartLength.value;
            fartLengthValue = Mathf.Lerp(500, 5000, fartLength.value);
            // Mathf.Round rounds halves to even, so 0.125 shows as "12%".
            lengthText.text = Mathf.Round(fartLength.value * 100) + "%";
            KalimbaPd.SendFloat(fartLengthValue, "fartLength");
        }
        else
            return;
    }

    public void WobbleSlider()
    {
        // Not gated on fartRandom, so it sends even in random mode. Example: 0.25 sends 0.25 and
        // shows "25%".
        wobbleSlider.GetComponentInChildren<Image>().fillAmount = wobbleSlider.value;
        wobbleSliderValue = wobbleSlider.value;
        wobbleText.text = Mathf.Round(wobbleSlider.value * 100) + "%";
        KalimbaPd.SendFloat(wobbleSliderValue, "fartWobble");
    }

    public void LowEndLength()
    {
        lowEndLengthSlider.GetComponentInChildren<Image>().fillAmount = lowEndLengthSlider.value;
        // Example: 0.5 maps to 500 + 0.5 × 7000 = 4000.
        lowEndLengthSliderValue = Mathf.Lerp(500, 7500, lowEndLengthSlider.value);
        lowEndLengthText.text = Mathf.Round(lowEndLengthSlider.value * 100) + "%";
        KalimbaPd.SendFloat(lowEndLengthSliderValue, "lowEndLength");
    }

    public void SqueekPitch()
    {
        squeekPitchSlider.GetComponentInChildren<Image>().fillAmount = squeekPitchSlider.value;
        // Example: 0.2 maps to 250 + 0.2 × 250 = 300.
        squeekPitchValue = Mathf.Lerp(250, 500, squeekPitchSlider.value);
        squeekPitchText.text = Mathf.Round(squeekPitchSlider.value * 100) + "%";
        KalimbaPd.SendFloat(squeekPitchValue, "squeekPitch");
    }

    public void SqueekLength()
    {
        squeekLengthSlider.GetComponentInChildren<Image>().fillAmount = squeekLengthSlider.value;
        // Example: 0.5 maps to 1500 + 0.5 × 6000 = 4500.
        squeekLengthValue = Mathf.Lerp(1500, 7500, squeekLengthSlider.value);
        squeekLengthText.text = Mathf.Round(squeekLengthSlider.value * 100) + "%";
        KalimbaPd.SendFloat(squeekLengthValue, "squeekLength");
    }

    public void Pitch1()
    {
        if (!fartRandom)
        {
            fartP1.GetComponentInChildren<Image>().fillAmount = fartP1.value;
            // Pitch1 and Pitch2 share the 50–100 range, so 0.5 gives 75 for either one.
            fartP1Value = Mathf.Lerp(50, 100, fartP1.value);
            p1Text.text = Mathf.Round(fartP1.value * 100) + "%";
            KalimbaPd.SendFloat(fartP1Value, "p1");
        }
        else
            return;
    }

    public void Pitch2()
    {
        if (!fartRandom)
        {
            fartP2.GetComponentInChildren<Image>().fillAmount = fartP2.value;
            fartP2Value = Mathf.Lerp(50, 100, fartP2.value);
            p2Text.text = Mathf.Round(fartP2.value * 100) + "%";
            KalimbaPd.SendFloat(fartP2Value, "p2");
        }
        else
            return;
    }

    public void TootLength()
    {
        if (!fartRandom)
        {
            tootLength.GetComponentInChildren<Image>().fillAmount = tootLength.value;
            // Example: 0.4 maps to 750 + 0.4 × 1750 = 1450.
            tootLengthValue = Mathf.Lerp(750, 2500, tootLength.value);
            tootLengthText.text = Mathf.Round(tootLength.value * 100) + "%";
            KalimbaPd.SendFloat(tootLengthValue, "tootLength");
        }
        else
            return;
    }

    public void TootPitch()
    {
        if (!fartRandom)
        {
            tootPitch.GetComponentInChildren<Image>().fillAmount = tootPitch.value;
            // Example: 0.5 maps to 225. Mathf.Lerp clamps t to 0–1, so out-of-range values stop at
            // 150 or 300.
            tootPitchValue = Mathf.Lerp(150, 300, tootPitch.value);
            tootPitchText.text = Mathf.Round(tootPitch.value * 100) + "%";
            KalimbaPd.SendFloat(tootPitchValue, "tootPitch");
        }
        else
            return;
    }


    ///
    ///Toggle Functions
    ///
    ///
    public void TootToggleChange()
     {
        // Flips between 0 and 1. Any other value is left as it is and nothing is sent.
        if (tootMode == 0)
        {
            tootMode = tootMode + 1;
            TootToggle();
        }
        else if (tootMode == 1)
        {
            tootMode = 0;
            TootToggle();
        }
    }

    public void TootToggle()
    {
        // During a reset toot is forced on (mode 1) whatever the stored mode is.
        if (reset)
        {
            tootText.text = "On";
            tootImage.color = buttonScript.limeGreen;
            tootMode = 1;
            tootPitch.interactable = true;
            tootLength.interactable = true;
            KalimbaPd.SendBangToReceiver("tootOn");
        }
        else if (!reset)
        {
            // Mode 0 locks both toot sliders and mode 1 unlocks them, so their interactable state
            // follows the mode.
            if (tootMode == 0)
            {
                tootText.text = "Off";
                tootImage.color = buttonScript.orange;
                tootPitch.interactable = false;
                tootLength.interactable = false;
                KalimbaPd.SendBangToReceiver("tootOff");
            }
            else if (tootMode == 1)
            {
                tootText.text = "On";
                tootImage.color = buttonScript.limeGreen;
                tootPitch.interactable = true;
                tootLength.interactable = true;
                KalimbaPd.SendBangToReceiver("tootOn");
            }
        }
    }


    public void GassyToggleChange()
    {
        // Steps 0→1→2→0. A value below 0 is also incremented, and a value above 2 matches neither
        // branch.
        if (gassyMode <= 1)
        {
            gassyMode = gassyMode + 1;
            GassyToggle();
        }
        else if (gassyMode == 2)
        {
            gassyMode = 0;
            GassyToggle();
        }
    }

    public void GassyToggle()
    {
        if (reset)
        {
            // The reset default is mode 0, labelled "Corny".
            gassyMode = 0;
            gassyText.text = "Corny";
            gassyImage.color = buttonScript.lemonYellow;
            // The receiver number runs opposite to the mode: mode 0 sends gassyToggle2 and mode 2
            // sends gassyToggle0.
            KalimbaPd.SendBangToReceiver("gassyToggle2");
        }
        else if(!reset)
        {
            if (gassyMode == 0)
            {
                gassyText.text = "Corny";
                gassyImage.color = buttonScript.lemonYellow;
                KalimbaPd.SendBangToReceiver("gassyToggle2");
            }
            else if (gassyMode == 1)
            {
                gassyText.text = "Leafy";
                gassyImage.color = buttonScript.limeGreen;
                KalimbaPd.SendBangToReceiver("gassyToggle1");
            }
            else if (gassyMode == 2)
            {
                gassyText.text = "Chili";
                gassyImage.color = buttonScript.orange;
                KalimbaPd.SendBangToReceiver("gassyToggle0");
            }
        }        
    }

    public void LowEndToggleChange()
    {
        // Same 0→1→2→0 cycle as the gassy toggle.
        if (lowEndMode <= 1)
        {
            lowEndMode = lowEndMode + 1;
            LowEndToggle();
        }
        else if (lowEndMode == 2)
        {
            lowEndMode = 0;
            LowEndToggle();
        }
    }

    public void LowEndToggle()
    {
        if (reset)
        {
            // The reset default is mode 2, "Off", which also locks the low-end length slider.
            lowEndMode = 2;
            lowEndText.text = "Off";
            lowEndImage.color = buttonScript.orange;
            KalimbaPd.SendBangToReceiver("lowEndToggle2");
            lowEndLengthSlider.interactable = false;
        }
        else if(!reset)
        {
            // For this toggle the receiver number matches the mode. Modes 0 and 1 unlock the
            // length slider.
            if (lowEndMode == 0)
            {
                lowEndText.text = "Bubbly";
                lowEndImage.color = buttonScript.lemonYellow;
                lowEndLengthSlider.interactable = true;
                KalimbaPd.SendBangToReceiver("lowEndToggle0");
            }
            else if (lowEndMode == 1)
            {
                lowEndText.text = "Steady";
                lowEndImage.color = buttonScript.limeGreen;
                KalimbaPd.SendBangToReceiver("lowEndToggle1");
                lowEndLengthSlider.interactable = true;
            }
            else if (lowEndMode == 2)
            {
                lowEndText.text = "Off";
                lowEndImage.color = buttonScript.orange;
                KalimbaPd.SendBangToReceiver("lowEndToggle2");
                lowEndLengthSlider.interactable = false;
            }
        }      
    }


    public void SqueekToggleChange()
    {
        // Same 0→1→2→0 cycle, and it drives both squeek sliders.
        if (squeekMode <= 1)
        {
            squeekMode = squeekMode + 1;
            SqueekToggle();
        }
        else if (squeekMode == 2)
        {
            squeekMode = 0;
            SqueekToggle();
        }
    }

    public void SqueekToggle()
    {
        if (reset)
        {
            // The reset default is mode 2, "Off", which locks both squeek sliders.
            squeekMode = 2;
            squeekText.text = "Off";
            squeekImage.color = buttonScript.orange;
            KalimbaPd.SendBangToReceiver("squeekToggle2");
            squeekPitchSlider.interactable = false;
            squeekLengthSlider.interactable = false;
        }
        else if (!reset)
        {
            if (squeekMode == 0)
            {
                squeekText.text = "Wobbly";
                squeekImage.color = buttonScript.lemonYellow;
                KalimbaPd.SendBangToReceiver("squeekToggle0");
                squeekPitchSlider.interactable = true;
                squeekLengthSlider.interactable = true;
            }
            else if (squeekMode == 1)
            {
                squeekText.text = "Steady";
                squeekImage.color = buttonScript.limeGreen;
                KalimbaPd.SendBangToReceiver("squeekToggle1");
                squeekPitchSlider.interactable = true;
                squeekLengthSlider.interactable = true;
            }
            else if (squeekMode == 2)
            {
                squeekText.text = "Off";
                squeekImage.color = buttonScript.orange;
                KalimbaPd.SendBangToReceiver("squeekToggle2");
                squeekPitchSlider.interactable = false;
                squeekLengthSlider.interactable = false;
            }
        }        
    }

    ///
    ///Play button function
    ///
    public void FartSynthPlay()
    {
        // Every branch sends the same fartSynth bang. The patch plays with whatever values it last
        // received.
        if (fartRandom)
        {
            KalimbaPd.SendBangToReceiver("fartSynth");
        }
        else if (!fartRandom)
        {
            KalimbaPd.SendBangToReceiver("fartSynth");
        }
        else
        {
            KalimbaPd.SendBangToReceiver("fartSynth");
        }        
    }

    public void PlayPreset()
    {
        // Random mode is left first, which loads user values or resets them, so the play that
        // follows uses fixed parameters.
        if (fartRandom)
        {
            RandomFartsFalse();
        }
        FartSynthPlay();
    }

    public void StopAll()
    {
        KalimbaPd.SendBangToReceiver("stopAll");
    }

    public void ResetSynth()
    {
        // Set before the toggle calls so that each of them applies its default.
        reset = true;
        tootMode = 1;
        gassyMode = 0;
        lowEndMode = 2;
        squeekMode = 2;

        // With every slider at 0, each handler that sends will send the minimum of its range, e.g.
        // 500 for fartLength and 0 for wobble.
        fartLength.value = 0;
        wobbleSlider.value = 0;
        lowEndLengthSlider.value = 0;
        squeekPitchSlider.value = 0;
        squeekLengthSlider.value = 0;
        fartP1.value = 0;
        fartP2.value = 0;
        tootLength.value = 0;
        tootPitch.value = 0;

        // The toggles run before the sliders, so the interactable states they set are in place
        // first.
        TootToggle();
        GassyToggle();
        LowEndToggle();
        SqueekToggle();

        // In random mode, FartLength, Pitch1, Pitch2, TootLength and TootPitch return without
        // sending. Only wobble, low-end length and squeek pitch and length reach the patch then.
        FartLength();
        WobbleSlider();
        LowEndLength();
        SqueekPitch();
        SqueekLength();
        Pitch1();
        Pitch2();
        TootLength();
        TootPitch();

        if (reset)
        {
            // Cleared so that later toggle clicks act on the stored modes.
            reset = false;
        } 
    }
}
