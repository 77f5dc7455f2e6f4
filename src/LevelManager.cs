/*
 * Runs a level-select screen. On start it marks level 1 cleared, then sets each level button's
 * sprite to locked or unlocked from PlayerPrefs flags. A click parses the level number from the
 * button name and, if that level is unlocked, shows the loader, disables button colliders, stores
 * the level and loads the game scene.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
	
	public GameObject [] btnLevels;
	public GameObject [] buttons;
	public GameObject loader;
	
	void Start () {
		PlayerPrefs.SetInt("isLevelCleared1",1);
		init();
	}
	
	public void levelClicked(string levelButtonName)
	{
		Debug.Log("levelbutton name : " + levelButtonName);
		string levelNumberString = levelButtonName.Replace("BtnLevel", string.Empty);
		
		// For example "BtnLevel3" becomes "3", then 3; a name that leaves non-digits makes
		// int.Parse throw.
		int levelNumber = int.Parse(levelNumberString);
		
		if(PlayerPrefs.GetInt("isLevelCleared"+levelNumber) == 1){
			StartLoaderAndDisableButtons();
			PlayerPrefs.SetInt("currentLevel",levelNumber);
			Application.LoadLevelAsync("Limoooo Scene");
			
		}
	}
	
	void StartLoaderAndDisableButtons(){
		loader.SetActive(true);
		//disable all the buttons
		foreach (GameObject button in buttons) {
			if(button.collider != null)
				button.collider.enabled = false;
		}
	}
	
	public void init(){
		int count = 1;
		foreach (GameObject button in btnLevels) {
			// Because count starts at 1, btnLevels[0] reads isLevelCleared1, so the array order
			// must match level numbers.
			if(PlayerPrefs.GetInt("isLevelCleared" + count) == 1){
				button.GetComponent<UIButton>().normalSprite = "unlocked";
			}else{
				button.GetComponent<UIButton>().normalSprite = "locked";
			}
			count++;
		}
	}
	
}
