/*
 * Makes the object's renderer blink, switching it on or off each time more than 0.5 seconds have
 * built up.
 */
using UnityEngine;

public class CounterFlasher : MonoBehaviour {

	float flashTimer = 0;
	float flashDelay = 0.5f;
	bool flashOn = true;

	void Start () {
	
	}
	
	void Update () {
		flashTimer = flashTimer + Time.deltaTime;
		if (flashTimer > flashDelay) {
			flashTimer = 0;
			flashOn = !flashOn;
		}
		if (flashOn) {
			transform.renderer.enabled = true;
		} else {
			transform.renderer.enabled = false;
		}
	}
}
