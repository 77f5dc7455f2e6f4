/*
 * Runs one parking level. Start reads currentLevel from PlayerPrefs and uses it, minus one, to
 * index LevelTimes, ParkingSlots and CarLaunchPositions; it then places the car and points the
 * arrow at the slot. Update counts timeLeft down and shows it as mm:ss until a fail or complete
 * screen stops the timer. Parked saves progress, and GameEndedFailScreen, which collision handling
 * also calls, is ignored once the car is parked. The pause, restart and level buttons set
 * Time.timeScale and the pause collider. While showAds is 1, ads play through Unity Ads, or
 * through an object named AndroidGoogleAds when no Unity ad is ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

public class GameManager : MonoBehaviour {

	GameObject Car;
	public Transform[] CarLaunchPositions;

	public GameObject[] ParkingSlots;

	/// <summary>
	/// Seconds allowed for each level, indexed by level minus one like the slot and launch arrays.
	/// </summary>
	public int[] LevelTimes;
	public bool isParked;

	public UILabel lblTimeLeft;
	public int level = 1;
	bool runTimer;

	public GameObject[] CameraAngles;  
	/// <summary>
	/// Index of the one active entry in CameraAngles; it starts at 0.
	/// </summary>
	int cameraID;

	int min;
	int sec;

	public float timeLeft;

	public GameObject Arrow;

	public GameObject PausePanel;
	public GameObject FailScreenPanel;
	public GameObject CompleteScreenPanel;
	public UILabel lblGameOverReason;


	public GameObject btnResume;
	public GameObject btnRestart;
	public GameObject btnLevels;


	public GameObject btnRemoveAds1;
	public GameObject btnRemoveAds2;
	public GameObject btnRemoveAds3;
	public GameObject loader;

	public UIButton btnPause;

	// Use this for initialization
	void Start () {
		// Everything is switched off first, so only this level's slot and the first camera end up
		// active.
		DisableAll ();

		CameraAngles [cameraID].SetActive (true);

		if (!PlayerPrefs.HasKey ("showAds")) {
			PlayerPrefs.SetInt("showAds", 1);		// 1=display ad, 0=don't display ad
		}
			

		Car = GameObject.FindGameObjectWithTag ("car");
		if (Car != null) {
			level = PlayerPrefs.GetInt("currentLevel");
			// For example, currentLevel 3 selects LevelTimes[2], ParkingSlots[2] and
			// CarLaunchPositions[2]; a stored 0 or a level past the array ends throws.
			timeLeft = LevelTimes[level-1];
			
			ParkingSlots [level - 1].SetActive (true);
			
			Arrow.GetComponent<LookAtFunc>().target = ParkingSlots [level - 1].transform;
			
			Car.transform.position = CarLaunchPositions[level-1].position;
			Car.transform.rotation = CarLaunchPositions[level-1].rotation;
			
			runTimer = true;
			
			isParked = false;

			if(PlayerPrefs.GetInt("showAds") == 0){
				btnRemoveAds1.SetActive(false);
				btnRemoveAds2.SetActive(false);
				btnRemoveAds3.SetActive(false);
			}else{
				
					if(Advertisement.isSupported){
						Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", true);
						StartCoroutine(ShowUnityAd());
					}
				
			}
			
		} else {
			Debug.Log ("No Car with Tag -car- found");
		}
	}
	
	
	IEnumerator ShowUnityAd() {
		// WaitForSeconds uses scaled time, so while the game is paused at timeScale 0 this wait
		// does not advance; if no ad is ready after it, nothing retries.
		yield return new WaitForSeconds(10);
			if(Advertisement.isReady()){
				Advertisement.Show();
			}
	}

	void DisableAll(){
		foreach (GameObject obj in ParkingSlots) {
			obj.SetActive (false);
		}
		DisableAllCameras ();
	}
	void DisableAllCameras(){
		foreach (GameObject obj in CameraAngles) {
			obj.SetActive(false);
		}
	}

	void OutOfTime(){
		GameEndedFailScreen ("Time Finished");
	}
	// Update is called once per frame
	void Update () {

		// These are updated every frame even with the timer stopped, so the label holds its last
		// value; for example, 125.7 gives 2 and 5.
		min = (int)timeLeft / 60;
		sec = (int)timeLeft % 60;
		
		if (runTimer) {
			if(timeLeft > 0){
				timeLeft -= 1f * Time.deltaTime;
			}else{
				// The first call to GameEndedFailScreen clears runTimer, so this branch runs only
				// once.
				timeLeft = 0;
				OutOfTime();
			}
		}
		lblTimeLeft.text = FormatTime();
	}

	/// <summary>
	/// Pads each part to two digits: min 2 and sec 5 give "02:05".
	/// </summary>
	string FormatTime(){
		string temp;
		if(min < 10){
			temp =  "0"+min.ToString() + ":";
		}else{
			temp = min.ToString() + ":";
		}

		if (sec < 10) {
			temp = temp + "0" + sec.ToString();
		} else {
			temp += sec.ToString();
		}

		return temp;
	}

	public void Parked(){
		isParked = true;

		Debug.Log("Levels Unlocked : "+PlayerPrefs.GetInt("levelsUnlocked"));

		PlayerPrefs.SetInt ("isLevelCleared" + (level + 1), 1);


		// Progress moves only after clearing the furthest unlocked level: 3 and 3 both become 4,
		// while replaying level 1 just sets currentLevel to 2.
		if (PlayerPrefs.GetInt ("levelsUnlocked") == PlayerPrefs.GetInt ("currentLevel")) {
			PlayerPrefs.SetInt ("levelsUnlocked", PlayerPrefs.GetInt ("levelsUnlocked") + 1);
			PlayerPrefs.SetInt("currentLevel", PlayerPrefs.GetInt ("levelsUnlocked"));
		} else {
			PlayerPrefs.SetInt("currentLevel", level+1);
		}
		GameEndedCompleteScreen ();
	}


	public void NextCamera(){
		Debug.Log ("next camera");
		DisableAllCameras ();
		cameraID ++;
		// Wraps around, so with three angles the order is 0, 1, 2, 0.
		if (cameraID >= CameraAngles.Length) {
			cameraID = 0;
		}
		CameraAngles [cameraID].SetActive (true);
	}

	public void btnResumeClicked(){
		ResumeGame ();
	}

	public void btnPauseClicked(){
		PauseGame ();
	}

	void PauseGame(){
		ShowInterstitial ();
		PausePanel.SetActive (true);
		// At timeScale 0, Time.deltaTime is 0, so the countdown in Update stops.
		Time.timeScale = 0;
		btnPause.collider.enabled = false;
	}

	void ShowInterstitial(){
				
		if(PlayerPrefs.HasKey("showAds") && PlayerPrefs.GetInt("showAds") == 1){
		
			if (Advertisement.isReady ()) {
				Advertisement.Show ();
			} else {
				if (GameObject.Find ("AndroidGoogleAds") != null)
					GameObject.Find ("AndroidGoogleAds").GetComponent<AndroidGoogleAdsExample>().ShowInterstitialAd();
			}
		}

	}

	public void btnRestartClicked(){
		btnPause.collider.enabled = true;
		// Time.timeScale is global, so it is restored before reloading; otherwise the new scene
		// would start frozen.
		Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevel);
	}
	
	void ResumeGame(){
		PausePanel.SetActive (false);
		btnPause.collider.enabled = true;
		Time.timeScale = 1;
	}



	public void btnLevelsClicked(){
		Time.timeScale = 1;
		btnPause.collider.enabled = true;
		// GUIManager.Start in the "Main Menu" scene reads this key and opens level select.
		PlayerPrefs.SetString("screenToOpen", "LevelSelect");
		Application.LoadLevel ("Main Menu");
	}

	public void GameEndedFailScreen(string reason){
		// Keeps a crash or timeout after parking from replacing the complete screen.
		if (!isParked) {
			ShowInterstitial();
			Car.GetComponent<CarControllerV2> ().canControl = false;
			btnPause.collider.enabled = false;
			runTimer = false;
			lblGameOverReason.text = reason;
			FailScreenPanel.SetActive (true);
		}
	}

	public void GameEndedCompleteScreen(){
		ShowInterstitial ();
		Car.GetComponent<CarControllerV2> ().canControl = false;
		btnPause.collider.enabled = false;
		runTimer = false;
		CompleteScreenPanel.SetActive (true);
	}

	public void btnRemoveAdsClicked(){
		// The pause-panel buttons stay inactive while the purchase is pending.
		btnResume.collider.enabled = false;
		btnLevels.collider.enabled = false;
		btnRestart.collider.enabled = false;
		loader.SetActive (true);

		GameBillingManagerExample.purchase("com.evvirio.mtdo.removeads");
	}
	
	public void OnRemoveAdsSuccess(){
		PlayerPrefs.SetInt ("showAds", 0);
		if (GameObject.Find ("AndroidGoogleAds") != null)
			GameObject.Find ("AndroidGoogleAds").GetComponent<AndroidGoogleAdsExample>().HideAds();

		btnResume.collider.enabled = true;
		btnLevels.collider.enabled = true;
		btnRestart.collider.enabled = true;
		btnRemoveAds1.SetActive (false);
		btnRemoveAds2.SetActive (false);
		btnRemoveAds3.SetActive (false);
		loader.SetActive (false);
	}
	
	public void OnPurchaseFail(){
		btnResume.collider.enabled = true;
		btnLevels.collider.enabled = true;
		btnRestart.collider.enabled = true;
		loader.SetActive (false);
	}
}
