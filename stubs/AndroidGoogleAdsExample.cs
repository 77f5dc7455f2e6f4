// Stand-in for the Android Google ads plug-in: no ad network; it only logs what it would do.
using UnityEngine;

public class AndroidGoogleAdsExample : MonoBehaviour {
	public void HideAds () { Debug.Log ("Google ads hidden"); }
	public void ShowInterstitialAd () { Debug.Log ("Google interstitial shown"); }
}
