/*
 * Animates a fire by swapping two frames every 0.3 seconds. Start switches the frame once
 * immediately, so frame 2 shows first. IsVisible reports whether either frame is in any camera's
 * view.
 */
using UnityEngine;

public class Fire : MonoBehaviour {

	public Transform buzzSound;
	
	public Transform fireFrame1;
	public Transform fireFrame2;
	
	float fireFrameTimer = 0;
	float fireFrameDelay = 0.3f;
	bool alternateFrame = true;

	int collisionCount = 0;

	// Use this for initialization
	void Start () {
		ToggleFrame();
	}
	
	// Update is called once per frame
	void Update () {
		fireFrameTimer = fireFrameTimer + Time.deltaTime;
		// The timer resets to zero rather than subtracting the delay, so any overshoot is dropped
		// and the flicker can drift slightly slower than 0.3 seconds.
		if (fireFrameTimer >= fireFrameDelay) {
			ToggleFrame();	
			fireFrameTimer = 0;
		}
	}

	void ToggleFrame() {
		if (alternateFrame) {
			Helpers.HideItem(fireFrame1);
			Helpers.ShowItem(fireFrame2);
		} else {
			Helpers.HideItem(fireFrame2);
			Helpers.ShowItem(fireFrame1);
		}
		alternateFrame = !alternateFrame;
	}

	void OnTriggerEnter(Collider other) {
	}

	public bool IsVisible() {
		if (fireFrame1.renderer.isVisible || fireFrame2.renderer.isVisible ) {
			return true;
		} else {
			return false;
		}
	}
}
