/*
 * Watches the accelerometer and runs the shared countdown for MotionButtonFunctions, which sets
 * armed, timerSet, timer and timeThreshold here and reads them back. In motion mode, FixedUpdate
 * sets timerSet and plays the sound when the summed absolute acceleration changes enough, and
 * timerSet then makes Update run motionTimer as a re-arm delay. In timer mode, ArmedMD sets
 * timerSet directly and motionTimer plays the sound at zero. Each countdown end hands control back
 * to ResetTimer.
 */
using UnityEngine;

public class MotionDetection : MonoBehaviour {
	public FartSynth fartScript;
	public MotionButtonFunctions motionButtonScript;
	
	private Vector3 motion;
	private float motionThreshold;
	private float motionAmount;
	private float oldMotion;

	public bool active;
	public bool armed;
	public bool timerSet;

	public float timer;
	public float timeThreshold = 10;
	
	
	void Start () {
		// A change in summed magnitude from 1.00 to 1.25 gives 0.25 and triggers; a change from
		// 1.00 to 1.15 does not.
		motionThreshold = 0.2f;
		motionAmount = 0;
		oldMotion = 0;
	}
	
	
	
	void Update () {
		if (timerSet) {
			motionTimer();
		}
	}
	
	
	void FixedUpdate () {
		
		// Sensing pauses while timerSet runs the re-arm delay, so one movement plays only once per
		// delay.
		if (active && armed && !timerSet && !motionButtonScript.modeBool) {
			// The difference uses last step's absolute-value sum, so a change of at least 0.2 in
			// summed magnitude between physics steps triggers; the first armed step compares
			// the readings taken just before arming.
			motionAmount =  Mathf.Abs(oldMotion - (motion.x + motion.y + motion.z));
			
			oldMotion = motion.x + motion.y + motion.z;
			motion.x = Input.acceleration.x;
			motion.y = Input.acceleration.y;
			motion.z = Input.acceleration.z;
			
			if (motion.x < 0) {
				motion.x = -motion.x;
			}
			if (motion.y < 0) {
				motion.y = -motion.y;
			}
			if (motion.z < 0) {
				motion.z = -motion.z;
			}
						
			if (motionAmount >= motionThreshold && !timerSet && armed) {
				timerSet = true;
				motionPlay();
			}
		}
		else {
			// Kept current while not watching, so arming again never compares readings from before.
			motion = new Vector3(Mathf.Abs(Input.acceleration.x), Mathf.Abs(Input.acceleration.y), Mathf.Abs(Input.acceleration.z));
			oldMotion = motion.x + motion.y + motion.z;
		}
	}

	private void motionTimer () {
		if (timerSet && !motionButtonScript.modeBool) {
			timer -= Time.deltaTime;
			// Reduces to timer/60, so 30 s left puts the slider at 0.5.
			motionButtonScript.timerSlider.value = (timeThreshold/ 60) * (timer/ timeThreshold);
			motionButtonScript.timerSliderValue = Mathf.Clamp(timer, 0, 60);
			motionButtonScript.timerSliderText.text = "Reset in: " + Mathf.Round(.5f + (motionButtonScript.timerSliderValue));

				if (timer <= 0f) {
					// Clearing timerSet with armed still true hands control back to FixedUpdate
					// before ResetTimer decides, by repeatTimer, whether to stay armed.
					timerSet = false;
					armed = true;
					motionButtonScript.ResetTimer();
				}
		}

		else if (timerSet && motionButtonScript.modeBool) {
			timer -= Time.deltaTime;
			motionButtonScript.timerSlider.value = (timeThreshold/ 300) * (timer/ timeThreshold);
			motionButtonScript.timerSliderValue = Mathf.Clamp(timer, 0, 300);
			motionButtonScript.timerSliderText.text = "Countdown: "+ Mathf.Round(.5f + (motionButtonScript.timerSliderValue));
			// timerSet stays set, so ResetTimer reloads timer and the countdown repeats unless
			// repeat is off.
			if (timer <= 0) {
				motionPlay();
				motionButtonScript.ResetTimer();
			}
		}
	}

	private void motionPlay () {
		fartScript.FartSynthPlay();		
	}
}
