/*
 * Holds just a flag for whether the car takes player control.
 */
using UnityEngine;

public class CarControllerV2 : MonoBehaviour {

	public bool canControl = true;
}
