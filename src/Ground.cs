/*
 * A ground platform that never moves the player. SetLanded records whether the player is locked on
 * and the player's x offset from the ground's origin, and when locking, snaps the player to a
 * fixed height above that origin.
 */
using UnityEngine;

public class Ground : Platform {

    public float xLockOffset;
    public enum GroundType
    {
        GROUND_START,
        GROUND_MIDDLE,
        GROUND_END
    }
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    public override void UpdateMovement(Transform thePlayer)
    {
    }

    public override bool GetLockedToPlatform()
    {
        return lockedToPlatform;
    }

    /// <summary>
    /// xLockOffset is updated on every call, including when locked is false.
    /// </summary>
    public void SetLanded(bool locked,Transform thePlayer)
    {
        lockedToPlatform = locked;
        xLockOffset = thePlayer.position.x - transform.position.x;
        if (locked)
        {
            SnapPlayerToLandSurface(thePlayer,thePlayer);
        }
    }

    public void SnapPlayerToLandSurface(Transform thePlayer, Transform collisionPoint)
    {
        // For a ground at y = 2, the player is placed at y = 3.74, with x and z unchanged.
        float thePlatformHeight = transform.position.y + 1.74f;
        thePlayer.position = new Vector3(thePlayer.position.x, thePlatformHeight, thePlayer.position.z);
    }

}
