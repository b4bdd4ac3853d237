/*
 * Plays songs on the synth and times them so that each finished song can trigger an interstitial
 * ad. A song method starts only when no song is playing: it sets songLength in seconds, starts the
 * timer, turns music on and sends the song's receiver name through KalimbaPd. Update counts up and
 * calls EndSong once songLength is reached. EndSong bumps songCounter, and ShowAd shows an ad when
 * the counter reaches adThreshold.
 */
using UnityEngine;

public class FartMusic : MonoBehaviour 
{
	public FartSynth fartSynthScript;
	public ButtonFunctionality buttonScript;
	public GoogleMobileAdsDemoScript adScript;

	[HideInInspector]public float timer;
	private float songLength;
	[HideInInspector]public bool timerSet;

	#region AdSettings
	private float songCounter;
	/// <summary>
	/// With the threshold at 1, every finished song shows an ad: the counter goes from 0 to 1, 1
	/// &gt;= 1, the ad is shown and the counter is reset to 0.
	/// </summary>
	private float adThreshold = 1;
	#endregion

	[HideInInspector]public bool songPlaying;

	void Start()
	{
		songCounter = 0;
	}

	/// <summary>
	/// timer and timerSet are cleared before EndSong, so the end of a song is handled only once.
	/// </summary>
	void Update()
	{
		if (timerSet == true) 
		{
			timer += Time.deltaTime;

			if (timer >= songLength) 
			{
				timerSet = false;
				timer = 0;
				EndSong ();
			}
		}
	}

	#region Song Functions

	/// <summary>
	/// Ignored while another song is playing, so a second press can't restart or overlap the
	/// current song.
	/// </summary>
	public void SaintsComeMarching()
	{
		if (songPlaying == false) 
		{
			songPlaying = true;
			songLength = 17;
			timer = 0;
			timerSet = true;
			fartSynthScript.MusicOn ();
			KalimbaPd.SendBangToReceiver ("Saints");
		}
	}

	public void LaCucaracha()
	{
		if (songPlaying == false) 
		{
			songPlaying = true;
			songLength = 16;
			timer = 0;
			timerSet = true;
			fartSynthScript.MusicOn ();
			KalimbaPd.SendBangToReceiver ("LaCuca");
		}
	}

	public void TwinkleTwinkle()
	{
		if (songPlaying == false) 
		{
			songPlaying = true;
			songLength = 20;
			timer = 0;
			timerSet = true;
			fartSynthScript.MusicOn ();
			KalimbaPd.SendBangToReceiver ("Twinkle");
		}
	}

	public void HappyBirthday()
	{
		if (songPlaying == false) 
		{
			songPlaying = true;
			songLength = 20;
			timer = 0;
			timerSet = true;
			fartSynthScript.MusicOn ();
			KalimbaPd.SendBangToReceiver ("HappyBirthday");
		}
	}

	public void TheWheels()
	{
		if (songPlaying == false) 
		{
			songPlaying = true;
			songLength = 16 ;
			timer = 0;
			timerSet = true;
			fartSynthScript.MusicOn ();
			KalimbaPd.SendBangToReceiver ("Wheels");
		}
	}

	public void Kumbaya()
	{
		if (songPlaying == false) 
		{
			songPlaying = true;
			songLength = 34;
			timer = 0;
			timerSet = true;
			fartSynthScript.MusicOn ();
			KalimbaPd.SendBangToReceiver ("Kumbaya");
		}
	}

	/// <summary>
	/// For example, a 22.5-second length means EndSong runs on the first frame timer reaches 22.5.
	/// </summary>
	public void ThisLand()
	{
		if (songPlaying == false) 
		{
			songPlaying = true;
			songLength = 22.5f;
			timer = 0;
			timerSet = true;
			fartSynthScript.MusicOn ();
			KalimbaPd.SendBangToReceiver ("ThisLand");
		}
	}

	public void HotCrossBuns()
	{
		if (songPlaying == false) 
		{
			songPlaying = true;
			songLength = 11;
			timer = 0;
			timerSet = true;
			fartSynthScript.MusicOn ();
			KalimbaPd.SendBangToReceiver ("HotCross");
		}
	}

	public void RowRow()
	{
		if (songPlaying == false) 
		{
			songPlaying = true;
			songLength = 9.5f;
			timer = 0;
			timerSet = true;
			fartSynthScript.MusicOn ();
			KalimbaPd.SendBangToReceiver ("Row");
		}
	}

	public void Ballgame()
	{
		if (songPlaying == false) 
		{
			songPlaying = true;
			songLength = 35;
			timer = 0;
			timerSet = true;
			fartSynthScript.MusicOn ();
			KalimbaPd.SendBangToReceiver ("Ballgame");
		}
	}

	/// <summary>
	/// Stops the synth music and frees songPlaying before the ad check, so a new song can start
	/// right after.
	/// </summary>
	public void EndSong()
	{
		fartSynthScript.MusicStop ();
		songPlaying = false;
		songCounter++;
		ShowAd ();
	}

	public void ShowAd()
	{
		if (songCounter >= adThreshold) 
		{
			songCounter = 0;
			adScript.ShowInterstitial ();
		} 
		else 
		{
			return;
		}
	}
	#endregion
}
