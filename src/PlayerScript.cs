/*
 * Tracks what the frog touches and which sprite frame it shows. OnTriggerEnter sorts each trigger
 * by tag into flags that other code polls through the getters. A fly also switches to the catch
 * frame and raises a one-shot flag for HasCaughtFly. SetFrame hides every frame transform by
 * shifting it far along local x, then shows one of them. Update ends the catch frame, and the dead
 * or burn frame freezes later changes.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour {
	/// <summary>
	/// Landing flags are set by OnTriggerEnter. ResetCrash clears cloud and ground, and a turtle
	/// landing clears cloud, but nothing in this class clears the turtle flag.
	/// </summary>
	private bool hasLandedOnCloud = false;
	private bool hasLandedOnGround = false;
	private bool hasLandedOnTurtle = false;

	public GameObject theHit;
	/// <summary>
	/// Hazard flags are public, are set on contact even after death, and are not cleared anywhere
	/// in this class.
	/// </summary>
	public bool attackedByShark = false;
	public bool hitEel = false;
	public bool hitScorpion = false;
	public bool hitSpear = false;
	public bool hitFire = false;
	public bool caughtFly = false;
	
	public Transform jumpFrame;
	public Transform parachuteFrame;
	public Transform normalFrame;
	public Transform catchFlyFrame;
	public Transform deadFrame;
	public Transform burnFrame;
	public Transform soundCatchFly;
	
	/// <summary>
	/// The catch-fly frame stays up for just over 0.2 s. Update then forces prevFrame back: the
	/// frame before the catch, or the last request made during it.
	/// </summary>
	private float catchFlyFrameDelay = 0.2f;
	private float catchFlyFrameTimer = 0f;
	private PlayerAnimation currentFrame = PlayerAnimation.FRAME_NORMAL;
	private PlayerAnimation prevFrame = PlayerAnimation.FRAME_NORMAL;
	
	public enum PlayerAnimation {FRAME_JUMP, FRAME_PARACHUTE, FRAME_NORMAL, FRAME_CATCH_FLY, FRAME_DEAD, FRAME_BURN};
	
	private int collisionCount = 0;
	private bool isDead = false;
	
	/// <summary>
	/// Textures load from Resources by a prefix plus the current frog number, and the burn frame
	/// keeps its own. Hiding every frame first leaves only the normal frame visible, matching the
	/// starting value of currentFrame.
	/// </summary>
	void Start()
	{
		int currentFrog = GlobalSettings.GetCurrentFrog();
		jumpFrame.renderer.material.mainTexture = (Texture2D)Resources.Load("FROG_JUMP_"+currentFrog, typeof (Texture2D));
		parachuteFrame.renderer.material.mainTexture = (Texture2D)Resources.Load("FROG_PARACHUTE_"+currentFrog, typeof (Texture2D));
		catchFlyFrame.renderer.material.mainTexture = (Texture2D)Resources.Load("FROG_CATCH_"+currentFrog, typeof (Texture2D));
		normalFrame.renderer.material.mainTexture = (Texture2D)Resources.Load("FROG_STAND_"+currentFrog, typeof (Texture2D));
		deadFrame.renderer.material.mainTexture = (Texture2D)Resources.Load("DEAD_"+currentFrog, typeof (Texture2D));
		
		HideItem(jumpFrame);
		HideItem(parachuteFrame);
		HideItem(catchFlyFrame);
		HideItem(normalFrame);
		HideItem(deadFrame);
		HideItem(burnFrame);
		
		ShowItem(normalFrame);
	}
	
	/// <summary>
	/// The timer counts only while the catch frame is up. At a steady 0.02 s per frame, the strict
	/// test against 0.2 passes on about the eleventh frame. The call is forced so that SetFrame's
	/// catch-fly hold does not swallow it.
	/// </summary>
	void Update() {
		if (currentFrame == PlayerAnimation.FRAME_CATCH_FLY)
		{
			catchFlyFrameTimer += Time.deltaTime;
			if (catchFlyFrameTimer > catchFlyFrameDelay)
			{
				catchFlyFrameTimer = 0;
				SetFrame (prevFrame, true);
			}
		}
	}
	public bool HasCaughtFly()
	{
		if (caughtFly)
		{
			caughtFly = false;
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// If the catch frame is already up, this SetFrame call changes nothing and the timer keeps
	/// running, but caughtFly is still raised.
	/// </summary>
	void OnEatFly(GameObject theFly)
	{
		Helpers.HideItem (theFly.transform);
		SetFrame(PlayerAnimation.FRAME_CATCH_FLY);
		caughtFly = true;
		
		if (GlobalSettings.soundEnabled)
		{
			soundCatchFly.audio.Play ();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		
		theHit = other.gameObject;
	    if (other.gameObject.tag == "Shark")
		{
			attackedByShark = true;
			
		}	
		else if (other.gameObject.tag == "Eel")
		{
			hitEel = true;
		}	
		else if (other.gameObject.tag == "Scorpion")
		{
			hitScorpion = true;
		}	
		else if (other.gameObject.tag == "Spear")
		{
			hitSpear = true;
		}	
		else if (other.gameObject.tag == "Fire")
		{
			hitFire = true;
		}	
		else if (other.gameObject.tag == "Fly")
		{
			if (!isDead)
				OnEatFly(other.gameObject);
		} 
		else if (other.gameObject.tag == "Land")
		{
			hasLandedOnGround = true;
		}
		else if (other.gameObject.tag == "Turtle")
        {
			if (GlobalSettings.hasTurtle)
        	{
				hasLandedOnTurtle = true;
				hasLandedOnCloud = false;
        	}
    	}
		else if (other.gameObject.tag == "Cloud")
        {
            hasLandedOnCloud = true;
        }
	}
	
	public void SetFrame(PlayerAnimation theFrame)
	{
		SetFrame(theFrame, false);
	}
	
	/// <summary>
	/// Example: from jump, a catch request stores jump in prevFrame. A parachute request during the
	/// catch replaces it, and Update then forces the parachute frame.
	/// </summary>
	public void SetFrame(PlayerAnimation theFrame, bool forceFrame)
	{
		if (isDead)
			return;
		
		// While the catch-fly frame is up, non-forced requests are not shown. The request is
		// stored in prevFrame, which Update shows once the catch-fly frame is over.
		if (currentFrame == PlayerAnimation.FRAME_CATCH_FLY && !forceFrame)
		{
			if (theFrame != PlayerAnimation.FRAME_CATCH_FLY)
				prevFrame = theFrame;
			return;
		}
		
		// prevFrame is saved before the switch, so a forced return from the catch frame leaves
		// prevFrame holding FRAME_CATCH_FLY.
		prevFrame = currentFrame;
		HideItem(jumpFrame);
		HideItem(parachuteFrame);
		HideItem(normalFrame);
		HideItem(catchFlyFrame);
		HideItem(deadFrame);
		HideItem(burnFrame);	
		
		if (theFrame == PlayerAnimation.FRAME_NORMAL)
		{
			ShowItem(normalFrame);
		}
		else if (theFrame == PlayerAnimation.FRAME_JUMP)
		{
			ShowItem(jumpFrame);
		}
		else if (theFrame == PlayerAnimation.FRAME_PARACHUTE)
		{
			ShowItem(parachuteFrame);
		}
		else if (theFrame == PlayerAnimation.FRAME_CATCH_FLY)
		{
			ShowItem(catchFlyFrame);
		}
		else if (theFrame == PlayerAnimation.FRAME_DEAD)
		{
			ShowItem(deadFrame);
			// After the dead or burn frame, isDead makes every later SetFrame return at once,
			// including the forced call from Update.
			isDead = true;
		}
		else if (theFrame == PlayerAnimation.FRAME_BURN)
		{
			ShowItem(burnFrame);
			isDead = true;
		}
		
		currentFrame = theFrame;
	}
	
	/// <summary>
	/// The -900 guard keeps hide and show from stacking: an item at local x 0 goes to -999999 once,
	/// and ShowItem adds the offset back only while x is below -900.
	/// </summary>
	void HideItem (Transform theItem)
	{
		if (theItem.localPosition.x > -900)
			theItem.localPosition = new Vector3 (theItem.localPosition.x -999999, theItem.localPosition.y, theItem.localPosition.z);
	}
	
	void ShowItem (Transform theItem)
	{
		if (theItem.localPosition.x < -900)
			theItem.localPosition = new Vector3 (theItem.localPosition.x+999999, theItem.localPosition.y, theItem.localPosition.z);
	}
	
	public bool HasLandedOnCloud()
	{
		return hasLandedOnCloud;
	}
	
    public bool HasHitTurtle()
    {
		return hasLandedOnTurtle;
   	}
	
	public bool HasLandedOnGround()
	{
		return hasLandedOnGround;

	}
	
	public PlayerAnimation GetFrame()
	{
		return currentFrame;
	}
	
	public bool GetAttackedByShark()
	{
		return attackedByShark;
	}
	
	public bool GetHitEel()
	{
		return hitEel;
	}
	
	public bool GetHitScorpion()
	{
		return hitScorpion;
	}
	
	public bool GetHitSpear()
	{
		return hitSpear;
	}
	
	public bool GetHitFire()
	{
		return hitFire;
	}
	
	/// <summary>
	/// Only the cloud and ground landings are cleared; the turtle landing and hazard flags stay
	/// set.
	/// </summary>
	public void ResetCrash()
	{
		hasLandedOnCloud = false;
		hasLandedOnGround = false;
	}
}
