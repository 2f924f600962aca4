/*
 * Turtle that waits at y -2.0 below the water and rises when the player enters its trigger,
 * carrying the player upward. At y -1.4 it stops and starts a shell boost. The caller has to run
 * UpdateMovement every frame. After FinishBoosting, the turtle waits 0.3 s, sinks back to -2.0 and
 * raises HasFinishedSinking, and ResetTurtle readies it for reuse. The enabled field only gates
 * Update and the trigger.
 */
using UnityEngine;

public class Turtle : MonoBehaviour {
	
	
	public Transform turtleDownFrame;
	bool frameUpOn = false;
	bool rising = false;
	float frameUpTimer = 0.0f;
	
	/// <summary>
	/// This ceiling sits 0.6 above the underwater height of -2.0.
	/// </summary>
	float turtleRiseMaxY = -1.4f;
	
	float turtleUnderwaterY = -2.0f;
	
	float turtleSinkTimer = 0.0f;
	float turtleSinkDelay = 0.3f;
	
	bool turtleSinking = false;
	
	bool shellBoosting = false;
	bool finishedBoost = false;
	
	bool finishedSinking = false;
	
	bool enabled = true;
	
	float frameUpDelay = 0.5f;

	
	// Use this for initialization
	void Start () {
	
		//set start position to under the water
		transform.position = new Vector3 (transform.position.x, turtleUnderwaterY, transform.position.z);
		
		UpdateFrame ();
	}
	
	public void ResetTurtle () {
		
		rising = false;
		
		turtleSinkTimer = 0.0f;
		
		turtleSinking = false;
		
		finishedBoost = false;
		
		frameUpTimer = 0.0f;
		
		finishedSinking = false;
		
		
		transform.position = new Vector3 (transform.position.x, turtleUnderwaterY, transform.position.z);
	}
	
	public void SetEnabled (bool enableTurtle) {
		
		enabled = enableTurtle;
	}
	
	void UpdateFrame () {
		
	}
	
	void HideAllFrames () {
		
		Helpers.HideItem(turtleDownFrame);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!enabled)
			return;
		
		UpdateFrame ();
		
	}
	
	public void StartRiseAnimation () {
		
		rising = true;		
	}
		
	void OnTriggerEnter (Collider other) {
		
		//first check if its a frog or player
		if (enabled && other.gameObject.tag == "Player") {
			
			rising = true;
			
		}
		else {
			//do nothing here
		}
	}
	
	public bool IsVisible () {
		
		if (turtleDownFrame.renderer.isVisible) {
			return true;
		}
		
		return false;
	}
	
	public void StartShellBoost () {
		
		shellBoosting = true;
		
	}
	
	public bool IsBoosting () {
		
		return shellBoosting;
	}
	
	public void FinishBoosting () {
		
		shellBoosting = false;
		
		finishedBoost = true;
		
		rising = false;
		
	}
	
	/// <summary>
	/// True only while rising. Reaching the ceiling or calling FinishBoosting clears it.
	/// </summary>
	public bool GetIsLockedToTurtle () {
		
		if (rising) {
			return true;
		}
		
		return false;
	}
	
	public bool HasFinishedSinking () {
		
		return finishedSinking;
	}
	
	//has to be called in update with delta time
	public void UpdateMovement (Transform thePlayer) {
		
		// After a boost the turtle returns early each frame, so it no longer follows the player's
		// x.
		if (finishedBoost) {
			
			turtleSinkTimer += Time.deltaTime;
			
			if (turtleSinkTimer >= turtleSinkDelay) {
				
				turtleSinking = true;
			}
			
			if (turtleSinking) {
				
				if (transform.position.y > turtleUnderwaterY) {
					
					// Sinks 5 units per second: about 0.083 per frame at 60 fps, so the 0.6 drop
					// takes roughly 0.12 s. The last step can end slightly below -2.0.
					transform.position = new Vector3 (transform.position.x, transform.position.y - (5.0f * Time.deltaTime), transform.position.z);
				}
				else {
					
					Debug.Log ("IN TURTLE FINISHED SINKING HERE");
					finishedSinking = true;
				}
				
			}
			
			return;
			
		}
		
		//rise to top height of water of fly
		if (rising) {
			
			// Rises 7 units per second, so -2.0 to -1.4 takes about 0.086 s, roughly 5 frames at
			// 60 fps. The player is held 0.5 above the turtle throughout.
			transform.position = new Vector3 (thePlayer.position.x, transform.position.y + (7.0f * Time.deltaTime), transform.position.z);
			thePlayer.position = new Vector3 (thePlayer.position.x, transform.position.y + 0.5f, thePlayer.position.z);
		}
		else {
			
			// When not rising, the turtle follows the player's x at its current height.
			transform.position = new Vector3 (thePlayer.position.x, transform.position.y, transform.position.z);
		}
		
		
		// Once at the ceiling, this check runs again every frame until FinishBoosting, re-clamping
		// the height and keeping shellBoosting set.
		if (transform.position.y >= turtleRiseMaxY) {
			
			rising = false;
			
			transform.position = new Vector3 (transform.position.x, turtleRiseMaxY, transform.position.z);
			
			StartShellBoost ();
		}
		
	}
	
}
