using UnityEngine;

public class GameEndCollision : MonoBehaviour {

	GameManager Game;
	// Use this for initialization
	void Start () {
		Game = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnCollisionEnter(Collision collision){
		// Touching anything not tagged road or Park Area fails the level as a crash.
		if (collision.gameObject.tag != "road" && collision.gameObject.tag != "Park Area") {
			Debug.Log("Game End, Car Hits : "+collision.gameObject.name);
			Game.GameEndedFailScreen("Crashed and Scratched");
		}
	}
}
