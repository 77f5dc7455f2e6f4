/*
 * Prepares the menu scene on load: it starts billing, optionally wipes saved preferences, seeds
 * any missing PlayerPrefs defaults and picks the main menu or level select screen from the
 * "screenToOpen" key. That key is then reset to "MainMenu", so a level-select request from the
 * game scene lasts for one load only. Tapping remove ads turns off the play and remove-ads
 * colliders and shows the loader while a purchase is pending, and OnRemoveAdsSuccess or
 * OnPurchaseFail turn them back on.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour {


	public GameObject MainMenuScreen;
	public GameObject LevelSelectScreen;

	/// <summary>
	/// When ticked in the inspector, Start erases every saved preference before the defaults are
	/// written, as on a first install.
	/// </summary>
	public bool DeletePreferences;


	public GameObject btnPlay;
	public GameObject btnRemoveAds;
	public GameObject loader;

	// Use this for initialization
	void Start () {	
		GameBillingManagerExample.init();		
		// The defaults below recreate showAds, levelsUnlocked, currentLevel and screenToOpen after a wipe.
		if (DeletePreferences) {
			PlayerPrefs.DeleteAll();

			Debug.Log("deleted");
		}

		if (!PlayerPrefs.HasKey ("showAds")) {
			PlayerPrefs.SetInt("showAds", 1);		// 1=display ad, 0=don't display ad
		}

		// On a first run the default just written is 1, so the button stays visible.
		if (PlayerPrefs.GetInt ("showAds") == 0) {
			btnRemoveAds.SetActive(false);
		}
	

		// Both keys are seeded only when levelsUnlocked is missing, so a lone missing currentLevel
		// is not recreated here.
		if (!PlayerPrefs.HasKey ("levelsUnlocked")) {
			PlayerPrefs.SetInt ("levelsUnlocked", 1);
			PlayerPrefs.SetInt ("currentLevel", 1);
		}
		if (!PlayerPrefs.HasKey ("screenToOpen")) {
			PlayerPrefs.SetString ("screenToOpen", "MainMenu");
		}
		if (MainMenuScreen != null && LevelSelectScreen != null) {
			// Any value other than the two known names leaves both screens as the scene set them.
			string screenToOpen = PlayerPrefs.GetString("screenToOpen");
			if(screenToOpen == "MainMenu"){
				MainMenuScreen.SetActive(true);
				LevelSelectScreen.SetActive(false);
			}else if(screenToOpen == "LevelSelect"){
				LevelSelectScreen.SetActive(true);
				MainMenuScreen.SetActive(false);
			}
			PlayerPrefs.SetString("screenToOpen", "MainMenu");
		}
	}
	
	public void ShowLevelSelectScreen(){
		MainMenuScreen.SetActive (false);
		LevelSelectScreen.SetActive (true);
	}	


	public void btnRemoveAdsClicked(){
		// With colliders off, neither button reacts to taps while the purchase is in progress.
		btnPlay.collider.enabled = false;
		btnRemoveAds.collider.enabled = false;
		loader.SetActive (true);
		
		GameBillingManagerExample.purchase("com.evvirio.mtdo.removeads");
	}
	
	public void OnRemoveAdsSuccess(){
		// A stored 0 makes later loads of both scenes skip ads and hide the remove-ads buttons.
		PlayerPrefs.SetInt ("showAds", 0);
		if (GameObject.Find ("AndroidGoogleAds") != null)
			GameObject.Find ("AndroidGoogleAds").GetComponent<AndroidGoogleAdsExample>().HideAds();
		
		btnPlay.collider.enabled = true;
		btnRemoveAds.collider.enabled = true;
		btnRemoveAds.SetActive (false);
		loader.SetActive (false);
	}

	public void OnPurchaseFail(){
		btnPlay.collider.enabled = true;
		btnRemoveAds.collider.enabled = true;
		loader.SetActive (false);
	}
}
