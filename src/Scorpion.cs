/*
 * Animates a scorpion's two-frame walk and moves it toward the player once the player is up to 20
 * units to its right. Update flips the walk frame every 0.3 s unless DisableScorpion was called.
 * The caller drives UpdateMovement, which starts the chase once and then steps the scorpion on
 * each call until it enters a LandEnd trigger. InitScorpion resets the chase and picks the speed
 * from the score.
 */
using UnityEngine;

public class Scorpion : MonoBehaviour {
	public enum ScorpionSpeed {SPEED_PAUSED, SPEED_SLOW, SPEED_MED, SPEED_FAST};
	private bool walkingLeft = true;
	
	public Transform buzzSound;
	
	public Transform walkingLeftFrame1;
	public Transform walkingLeftFrame2;
	public Transform walkingRightFrame1;
	public Transform walkingRightFrame2;
	
	private Vector3 moveVector = new Vector3(0,0);
	private bool startedChasing = false;
	private bool disabled = false;
	/// <summary>
	/// The velocities are negative and UpdateMovement negates them, so the chase moves toward +x at
	/// 1.8, 2.0 or 2.1 units per second.
	/// </summary>
	private float scorpionVelocity = -1.8f;
	private float scorpionVelocityEasy = -1.8f;
	private float scorpionVelocityMedium = -2.0f;
	private float scorpionVelocityHard = -2.1f; 
	private float moveRadius = 2.9f;
	private float hardMoveRadius = 4.0f;
	private float easyMoveRadius = 2.7f;
	private Vector3 scorpionStartPos;
	private float scorpionFrameDelay = 0.3f;
	private float scorpionFrameTimer = 0.0f;
	
	private bool frameOneOn = true;
	private int collisionCount = 0;
	private bool reachedEndOfLand = false;
	private bool scorpionGrounded = false;
	
	private bool scorpionSoundDisabled = true;
	
	/// <summary>
	/// This does not clear disabled.
	/// </summary>
	public void ResetScorpion()
	{
		startedChasing = false;
		walkingLeft = true;
		scorpionVelocity = scorpionVelocityEasy;
		moveVector = new Vector3(0,0);
		reachedEndOfLand = false;
	}
	
	public void DisableScorpion()
	{
		disabled = true;
	}
	
	/// <summary>
	/// The thresholds are strict and hard is tested first: a score equal to hardDifficultyScore is
	/// not above it, so it falls through to the medium check.
	/// </summary>
	public void InitScorpion (Vector3 startPos, int currentScore)
	{
		ResetScorpion();
		scorpionStartPos = startPos;
		if (currentScore > GlobalSettings.hardDifficultyScore)
		{
			Debug.Log ("SCORPION 1");
			scorpionVelocity = scorpionVelocityHard;
		}
		else if (currentScore > GlobalSettings.mediumDifficultyScore)
		{
			Debug.Log ("SCORPION 2");
			scorpionVelocity = scorpionVelocityMedium;
		}
		else
		{
			Debug.Log ("SCORPION 3");
			scorpionVelocity = scorpionVelocityEasy;
		}
		moveRadius = easyMoveRadius;
		
		
	}
	
	void Start()
	{
		UpdateFrame();
	}
	
	void Update()
	{
		// Disabling stops only the frame animation. UpdateMovement does not check this flag, and
		// ResetScorpion does not clear it.
		if (disabled)
			return;
		
		scorpionFrameTimer += Time.deltaTime;
		if (scorpionFrameTimer >= scorpionFrameDelay)
		{
			UpdateFrame();
			scorpionFrameTimer = 0;
		}
	}
	
	void HideAllFrames()
	{
		Helpers.HideItem (walkingLeftFrame1);
		Helpers.HideItem (walkingLeftFrame2);	
		Helpers.HideItem (walkingRightFrame1);	
		Helpers.HideItem (walkingRightFrame2);
	}
	
	/// <summary>
	/// The frame shown is the one opposite the flag before it toggles. The extra call made when a
	/// chase starts also advances the alternation.
	/// </summary>
	void UpdateFrame()
	{
		if (walkingLeft)
		{
			if (frameOneOn)
			{
				HideAllFrames ();
				Helpers.ShowItem (walkingLeftFrame2);
			}
			else
			{
				HideAllFrames ();
				Helpers.ShowItem (walkingLeftFrame1);
			}
		}
		else
		{
			if (frameOneOn)
			{
				HideAllFrames ();
				Helpers.ShowItem (walkingRightFrame2);
			}
			else
			{
				HideAllFrames ();
				Helpers.ShowItem (walkingRightFrame1);
			}
		}
		
		frameOneOn = !frameOneOn;
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "LandEnd")
        {
         	reachedEndOfLand = true;
		}
	}
		
	public bool IsVisible()
	{
		if ( walkingRightFrame1.renderer.isVisible || walkingRightFrame2.renderer.isVisible || walkingLeftFrame1.renderer.isVisible || walkingLeftFrame2.renderer.isVisible)
            return true;

        return false;
	}
	
	public void DisableScorpionSounds()
	{
		scorpionSoundDisabled = true;
	}
	
	public void EnableScorpionSounds()
	{
		scorpionSoundDisabled = false;
	}
	
	public void UpdateMovement (Transform thePlayer)
	{
		// Example: with the player at x 30 and the scorpion at 15, 15 < 30 and 15 > 10, so the
		// chase starts and moveVector.x becomes 1.8 to the right.
		if (transform.position.x < thePlayer.position.x )
		{
			if (transform.position.x > thePlayer.position.x - 20 && !startedChasing)
			{
				startedChasing = true;
			
				moveVector.x = -scorpionVelocity;
				moveVector.y = 0;
				walkingLeft = false;
				UpdateFrame();
			}
		}
		
		// Each call steps by Time.deltaTime. Passing the player does not stop the chase; only a
		// LandEnd trigger does, until ResetScorpion clears it.
		if (startedChasing && !reachedEndOfLand)
		{
		
			transform.position = new Vector3 (transform.position.x + (moveVector.x * Time.deltaTime), transform.position.y + (moveVector.y * Time.deltaTime), transform.position.z);
		}
	}
}
