/*
 * A hazard that bobs up and down around a start point, with the swing size picked from the cloud
 * count at InitEel. The owner drives movement each frame through UpdateMovement. Update meanwhile
 * alternates two sprite frames every 0.3 seconds. The buzz plays on each switch to the "on" frame
 * when sound is enabled globally and for this eel. GroundEel stops it turning upward again at the
 * bottom. InitEel must set the start point before movement begins.
 */
using UnityEngine;

public class Eel : MonoBehaviour {

	Vector3 moveVector = new Vector3(0,5,0); 
	bool movingUp = true;
	float eelVelocity = 7;
	float moveRadius = 2.9f;
	float hardMoveRadius = 3.1f;
	float mediumMoveRadius = 2.7f;
	float easyMoveRadius = 2.1f;
	private Vector3 eelStartPos;

	public Transform buzzSound;

	public Transform eelOnFrame;
	public Transform eelOffFrame;
	
	float eelFrameTimer = 0;
	float eelFrameDelay = 0.3f;
	bool eelOn = true;

	int collisionCount = 0;
	bool eelGrounded = false;

	/// <summary>
	/// Eels start silent; a caller must use EnableEelSounds to let the buzz play.
	/// </summary>
	bool eelSoundDisabled = true;

	public Eel() {
	}

	public void ResetEel() {
		eelGrounded = false;
		eelSoundDisabled = true;
		// The first climb uses 5 units per second; after the first turn the speed is eelVelocity,
		// 7. On easy, for example, the first climb to 2.1 above the start takes about 0.42
		// seconds.
		moveVector = new Vector3(0,5,0); 
		eelVelocity = 7;
		moveRadius = 2.9f;
		movingUp = true;
		eelFrameTimer = 0;
		eelFrameDelay = 0.3f;
		eelOn = true;
		collisionCount = 0;
	}

	public void InitEel(Vector3 startPos, int cloudCount) {
		ResetEel();
		eelStartPos = startPos;
		// Both tests are strict and the hard one comes first, so a count equal to a threshold uses
		// the smaller radius below it.
		if (cloudCount > GlobalSettings.hardDifficultyScore) {
        	moveRadius = hardMoveRadius;
		} else if (cloudCount > GlobalSettings.mediumDifficultyScore) {
        	moveRadius = mediumMoveRadius;
		} else {
        	moveRadius = easyMoveRadius;
		}
	}


	// Use this for initialization
	void Start () {
		ToggleFrame();
	}
	
	// Update is called once per frame
	void Update () {
		eelFrameTimer = eelFrameTimer + Time.deltaTime;
		if (eelFrameTimer >= eelFrameDelay) {
			ToggleFrame();	
			eelFrameTimer = 0;
		}
	}

	/// <summary>
	/// eelOn names the frame about to be shown, and it flips after each switch.
	/// </summary>
	void ToggleFrame() {
		if (eelOn) {
			Helpers.HideItem(eelOffFrame);
			Helpers.ShowItem(eelOnFrame);
			if (GlobalSettings.soundEnabled && !eelSoundDisabled) {
				buzzSound.audio.Play();
			}
		} else {
			Helpers.HideItem(eelOnFrame);
			Helpers.ShowItem(eelOffFrame);
		}
		eelOn = !eelOn;
	}

	void OnTriggerEnter(Collider other) {
	}

	public bool IsVisible() {
		// Renderer.isVisible is true if any camera sees the renderer, so either frame being in
		// view counts.
		if (eelOnFrame.renderer.isVisible || eelOffFrame.renderer.isVisible ) {
			return true;
		} else {
			return false;
		}
	}

	public void GroundEel() {
		eelGrounded = true;
	}

	public void DisableEelSounds() {
		eelSoundDisabled = true;
	}

	public void EnableEelSounds() {
		eelSoundDisabled = false;
	}

	/// <summary>
	/// thePlayer is not used in this method.
	/// </summary>
	public void UpdateMovement(Transform thePlayer) {
		transform.position = new Vector3(transform.position.x + (moveVector.x * Time.deltaTime), transform.position.y + (moveVector.y * Time.deltaTime), transform.position.z);

		float startY = eelStartPos.y;
		float newY = transform.position.y;
		if (movingUp) {
            if (newY - startY >= moveRadius) {
				moveVector.y = -eelVelocity;
				moveVector.x = 0;
				// Clamping to exactly the radius keeps frame-time overshoot from shifting the
				// swing.
				transform.position = new Vector3(transform.position.x, startY + moveRadius, transform.position.z);
				movingUp = false;
			}
		} else {
            // Once grounded, the eel keeps moving down past the lower limit and never turns back
            // up.
            if (startY - newY >= moveRadius && !eelGrounded) {
				moveVector.y = eelVelocity;
				moveVector.x = 0;
				transform.position = new Vector3(transform.position.x, startY - moveRadius, transform.position.z);
				movingUp = true;
			}
		}
	}
}
