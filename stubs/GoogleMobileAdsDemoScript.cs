// Stand-in for the ad service: no ad is fetched or shown; showing an interstitial prints one line.
using System;
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	public void ShowInterstitial()
	{
		Console.WriteLine("ad: interstitial shown");
	}
}
