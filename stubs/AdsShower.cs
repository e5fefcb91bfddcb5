// Stand-in for the ad service: it prints which ad it would show.
using UnityEngine;

public class AdsShower : MonoBehaviour {
	public void Showbanner () {
		print ("Ad: banner");
	}
	public void Showchartboost () {
		print ("Ad: chartboost");
	}
	public void ShowInterstitial () {
		print ("Ad: interstitial");
	}
}
