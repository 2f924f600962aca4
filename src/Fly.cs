/*
 * Animates wing flaps by swapping two frames every 0.05 seconds. Start shows frame 1, and the
 * first flap switches to frame 2.
 */
using UnityEngine;

public class Fly : MonoBehaviour {

	public Transform flyFrame1;
	public Transform flyFrame2;

	float flapTimer;
	bool flapping = true;
	float flapDelay = 0.05f;

	// Use this for initialization
	void Start () {
		Helpers.ShowItem(flyFrame1);
		Helpers.HideItem(flyFrame2);
	}
	
	// Update is called once per frame
	void Update () {
		flapTimer = flapTimer + Time.deltaTime;
		// At low frame rates a frame can take longer than 0.05 seconds, so the flaps then happen
		// once per frame.
		if (flapTimer >= flapDelay) {
			flapTimer = 0;
			FlapWings();
		}
	}

	void FlapWings() {
		if (flapping) {
			Helpers.HideItem(flyFrame1);
			Helpers.ShowItem(flyFrame2);
		} else {
			Helpers.ShowItem(flyFrame1);
			Helpers.HideItem(flyFrame2);
		}
		flapping = !flapping;
	}
}
