/*
 * Moves a shark sprite group along its x axis and makes it leap up and drop back. After StartShark
 * and a one-time 1 s delay, Update swims it at the speed SetSharkSpeed picks, and StartAttack
 * switches to a rise then a fall. A normal attack climbs 4 units and returns to the fin at its
 * start height. An underwater attack is armed by SetSharkUnderwaterAttack and fires on passing
 * maxXPos; it climbs 2 units, sinks at a third of the speed and then stops. Pause returns before
 * any other check.
 */
using UnityEngine;

public class Shark : MonoBehaviour {
	public enum SharkSpeed {SPEED_PAUSED, SPEED_SLOW, SPEED_MED, SPEED_FAST};
	
	public Transform sharkFin;
	public Transform sharkAttack;
	public Transform sharkAttackCaught;
	public Transform sharkLegs;
	private Transform currentJumpTransform;

	private float sharkSpeedSlow = 2.0f;
	private float sharkSpeedMedium = 7.0f;
	private float sharkSpeedFast = 10.0f;
	private float sharkJumpSpeed = 6.0f;
	private float currentSharkSpeed;
	private float sharkStartDelay = 1.0f;
	/// <summary>
	/// The start timer only grows and is never reset, so the delay applies once per shark, not
	/// after each StartShark.
	/// </summary>
	private float sharkStartTimer = 0.0f;
	
	private bool jumpingUp = true;
	private bool started = false;
	private bool attacking = false;
	private bool noMoreJumps = false;
	private Vector3 sharkStartPos;
	private float jumpDistance = 5.0f;
	private float underwaterAttackJumpDistance = 2.0f;
	private float normalAttackJumpDistance = 4.0f;
	private bool paused = false;
	
	bool setMaxXPos = false;
	bool underwaterAttack = false;
	float maxXPos = 0;
	private bool frogCaught = false;
	private bool hasUnderwaterAttacked = false;
	void Start()
	{
		currentJumpTransform = sharkAttack;
		HideItem(sharkAttackCaught);
		HideItem(sharkAttack);
		ShowItem(sharkFin);
		sharkStartPos = transform.position;
		
		currentSharkSpeed = sharkSpeedSlow;
		jumpDistance = normalAttackJumpDistance;
		int currentFrog = GlobalSettings.GetCurrentFrog();
		sharkLegs.renderer.material.mainTexture = (Texture2D)Resources.Load("LEGS_"+currentFrog, typeof (Texture2D));
	}
	
	public void StartShark()
	{
		started = true;
	}
	
	/// <summary>
	/// These flags are not cleared in this class, so once they are set every later attack is an
	/// underwater one.
	/// </summary>
	public void SetSharkUnderwaterAttack(float sharkX)
	{
		setMaxXPos = true;
		maxXPos = sharkX;
		underwaterAttack = true;
		jumpDistance = underwaterAttackJumpDistance;

	}
	
	public void CatchFrog()
	{
		HideItem(sharkFin);
		HideItem(sharkAttack);
		ShowItem(sharkAttackCaught);
		currentJumpTransform = sharkAttackCaught;
		frogCaught = true;
	}
	
	public void SetSharkSpeed(SharkSpeed theSpeed)
	{
		if (theSpeed == SharkSpeed.SPEED_SLOW)
			currentSharkSpeed = sharkSpeedSlow;
		else if (theSpeed == SharkSpeed.SPEED_MED)
			currentSharkSpeed = sharkSpeedMedium;
		else if (theSpeed == SharkSpeed.SPEED_FAST)
			currentSharkSpeed = sharkSpeedFast;
		else if (theSpeed == SharkSpeed.SPEED_PAUSED)
			currentSharkSpeed = 0;
		
	}
	
	public void ResetShark ()
	{
	}
	
	public void StopShark()
	{
	}
	
	public bool HasUnderwaterAttacked()
	{
		if (hasUnderwaterAttacked)
		{
			hasUnderwaterAttacked = false;
			return true;
		}
		
		return false;
	}
	
	public void StartAttack()
	{
		if (underwaterAttack)
		{
			ShowItem(sharkAttackCaught);
			HideItem(sharkFin);
			attacking = true;
			hasUnderwaterAttacked = true;
		}
		else
		{
			ShowItem(sharkAttack);
			HideItem(sharkFin);
			attacking = true;
		}
	}
	
	/// <summary>
	/// Sprites hide by shifting world x by 999999. The -500 guard keeps repeated calls from
	/// stacking, so shown parts must sit right of x -500.
	/// </summary>
	void HideItem (Transform theItem)
	{
		if (theItem.position.x > -500)
			theItem.position = new Vector3 (theItem.position.x -999999, theItem.position.y, theItem.position.z);
	}
	
	void ShowItem (Transform theItem)
	{
		if (theItem.position.x < -500)
			theItem.position = new Vector3 (theItem.position.x + 999999, theItem.position.y, theItem.position.z);
	}
	
	public void Pause()
	{
		paused = true;	
	}
	
	public void Resume()
	{
		paused = false;
	}

	void Update () {	
		if (paused)
			return;
		
		if (!started)
			return;
		
		if (attacking)
		{
			if (jumpingUp)
			{
				transform.Translate (0,sharkJumpSpeed * Time.deltaTime,0);
				
				// Once the frog is caught, the rise ends on its first frame. Example: a normal
				// attack at 6 units per second passes 4 units above the start after about 0.67 s.
				if (frogCaught || transform.position.y - sharkStartPos.y > jumpDistance)
					jumpingUp = false;
			}
			else
			{
				// Sinking at a third of the speed, 2 units per second, an underwater attack takes
				// about 2.5 s to fall from 2 above the start to 3 below.
				if (underwaterAttack)
					transform.Translate (0,-sharkJumpSpeed/3 * Time.deltaTime,0);
				else
					transform.Translate (0,-sharkJumpSpeed * Time.deltaTime,0);
				
				// An underwater attack ends 3 units below the start. The shark snaps back to its
				// start height and stops, and it needs StartShark to move again; its next attack
				// rises again.
				if (underwaterAttack && transform.position.y < sharkStartPos.y - 3)
				{
					transform.position = new Vector3 (transform.position.x, sharkStartPos.y, transform.position.z);
					attacking = false;
					started = false;
					jumpingUp = true;
				}
			
				// A normal attack restores the fin sprite and can attack again. It stays started,
				// so swimming resumes on the next frame.
				if (!underwaterAttack && transform.position.y < sharkStartPos.y)
				{
					transform.position = new Vector3 (transform.position.x, sharkStartPos.y, transform.position.z);
					attacking = false;
					if (!underwaterAttack)
					{
						jumpingUp = true;
						HideItem(sharkAttackCaught);
						HideItem(sharkAttack);
						ShowItem(sharkFin);
					}
				}
			}
		}
		else if (sharkStartTimer > sharkStartDelay)
		{
			transform.Translate (currentSharkSpeed * Time.deltaTime,0,0);
			
			if (setMaxXPos)
			{
				// Passing maxXPos clamps the shark to it and triggers the attack in the same
				// frame.
				if (transform.position.x > maxXPos)
				{
					transform.position = new Vector3 (maxXPos, transform.position.y, transform.position.z);
					StartAttack();
				}
			}
		}
		else
		{
			sharkStartTimer += Time.deltaTime;
		}
	}
}
