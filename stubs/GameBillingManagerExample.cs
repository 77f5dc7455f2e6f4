// Stand-in for the Google Play billing plug-in: no store. A purchase answers the scene's manager
// unpaid, unless a test has set answerPaid.
using UnityEngine;

public static class GameBillingManagerExample {
	public static bool answerPaid;

	public static void init () { Debug.Log ("billing: store connected"); }

	public static void purchase (string sku) {
		Debug.Log ("billing: buying " + sku);
		GameObject manager = GameObject.Find ("GameManager") ?? GameObject.Find ("GUIManager");
		manager.SendMessage (answerPaid ? "OnRemoveAdsSuccess" : "OnPurchaseFail");
	}
}
