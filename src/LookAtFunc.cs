/*
 * Each frame turns this object to face the target transform.
 */
using UnityEngine;

public class LookAtFunc : MonoBehaviour {

	public Transform target;

	void Update () {
		transform.LookAt (target);
	}
}
