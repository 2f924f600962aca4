using UnityEngine;

public class Spear : MonoBehaviour {
	
	// Fields
	private Vector3 moveVector = new Vector3(0, 5, 0);
	private Vector3 spearStartPos;
	private bool movingUp = true;
	private float speerVelocity = 1;
	private float speerVelocityUp = 7;
	private float speerVelocityDown = 2;
	
	
	// MAIN VELOCITY DIFFICULTY CONTROLLER
	private float speerVelocityUpEasy = 7;
	private float speerVelocityDownEasy = 2;
	
	private float speerVelocityUpMedium = 8;
	private float speerVelocityDownMedium = 2.5f;
	
	private float speerVelocityUpHard = 9;
	private float speerVelocityDownHard = 3;
	
	// movement variables
	private float moveRadius = 2.9f;
	private float hardMoveRadius = 2.9f;
	private float easyMoveRadius = 1.2f;
	private float spearFrameDelay = 0.3f;
	private bool spearOn = true;
	
	private bool spearSoundDisabled = true;
	
	public Transform buzzSound;
	
	public Transform spearFrame;
	

	private float spearFrameTimer = 0;
		
	// collision detection counter
	private int collisionCount = 0;
	
	private bool spearGrounded = false;
	
	public void InitSpear(Vector3 startPos, int cloudCount)
	{	
		spearStartPos = startPos;
		
		// ADJUST TIMERS DYNAMICALLY
		if(cloudCount > GlobalSettings.hardDifficultyScore)
		{
			// The tiers use strict greater-than, so a cloudCount equal to a threshold falls
			// through to the next check.
			speerVelocityUp = speerVelocityUpHard;
			speerVelocityDown = speerVelocityDownHard;
		}
		else
		if(cloudCount > GlobalSettings.mediumDifficultyScore)
		{
			speerVelocityUp = speerVelocityUpMedium;
			speerVelocityDown = speerVelocityDownMedium;
		}
		else
		{
			speerVelocityUp = speerVelocityUpEasy;
			speerVelocityDown = speerVelocityDownEasy;
		}
		
		
		// The radius is easyMoveRadius (1.2) for every tier. At easy speeds the spear rises the
		// 2.4 units from bottom to top in about 0.34 s and falls back in 1.2 s.
		moveRadius = easyMoveRadius;

		speerVelocity = speerVelocityUp;
		// Direction follows movingUp, so a spear re-initialised while falling keeps falling at the
		// new speed.
		moveVector.y = movingUp ? speerVelocityUp : -speerVelocityDown;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	void OnTriggerEnter(Collider other) { 

	}
	
	public bool IsVisible()
	{
		// True when spearFrame's renderer is visible to any camera.
		if(spearFrame.renderer.isVisible)
		{
			return true;
		}
		
		return false;
	}
	
	public void GroundSpeer()
	{
		spearGrounded = true;
	}
	
	public void DisableSpearSounds()
	{
		spearSoundDisabled = true;
	}
	
	public void EnableSpearSounds()
	{
		spearSoundDisabled = false;
	}
	
	public void UpdateMovement(Transform thePlayer)
	{
		// use current linear vector
		this.transform.position = new Vector3(this.transform.position.x + (moveVector.x * Time.deltaTime), 
			this.transform.position.y + (moveVector.y * Time.deltaTime),
			this.transform.position.z);
		
		// compute heights
		float startY = spearStartPos.y;
		float currentY = this.transform.position.y;
		
		if(movingUp)
		{
			// check if we need to correct for overbounce
			if(currentY-startY >= moveRadius)
			{
				// invert y velocity
				moveVector.y = -speerVelocityDown;
				// Snapping to startY+moveRadius discards any overshoot from a long frame, so the
				// bounce limits do not drift.
				moveVector.x = 0;
				
				// correct to top height
				this.transform.position = new Vector3(this.transform.position.x, startY+moveRadius, this.transform.position.z);
				
				// now falling
				movingUp = false;
			}
		}
		else
		{
			// check if we need to correct for overbounce
			if(startY-currentY>= moveRadius
			  	&& !spearGrounded)
			{
				// invert y velocity
				moveVector.y = speerVelocityUp;
				// A grounded spear skips this bounce and keeps falling past the bottom limit.
				moveVector.x = 0;
				
				// correct to bottom height
				this.transform.position = new Vector3(this.transform.position.x, startY-moveRadius, this.transform.position.z);
				
				// now rising
				movingUp = true;
			}
		}
	}
}
