/*
 * Checks whether a player's collision point is in line with this object's box collider and, on a
 * hit, snaps the player onto its top. CheckCollision casts three rays along negative z from the
 * point at heights +0, +0.5 and +1.2, and the first one that strikes the collider triggers
 * SnapPlayerToLandSurface. The snapped x comes from xLockOffset, which SetLanded records.
 * SetLanded therefore has to run before snapping, or the player is placed using a zero or stale
 * offset.
 */
using UnityEngine;

public class GroundSliceLand : MonoBehaviour {

	Ray collisionPointRay;
	Ray collisionPointRayHigher;
	Ray collisionPointRayHigher2;
	
	Bounds colliderBounds;
	RaycastHit colliderHit;
	BoxCollider groundCollider;
	
	Transform collisionPoint;
	
	bool prevCollision = false;
	bool lockedToLand = false;
	
	/// <summary>
	/// Player x minus this object's x, recorded at landing. Snapping adds it back, so the player
	/// keeps the same horizontal distance from this object's origin.
	/// </summary>
	public float xLockOffset = 0.0f;

	// Use this for initialization
	void Start () {
		
		// Fetched once here. CheckCollision raycasts against it, so a BoxCollider must be on this
		// object before the first check.
		groundCollider = (BoxCollider)gameObject.GetComponent(typeof(BoxCollider));
	}
	
	// Update is called once per frame
	void Update () {
	
		
	}
	
	public void SetLanded (bool locked, Transform thePlayer) {
		
		lockedToLand = locked;
		
		// Example: player x 4.5 and land x 3.0 give an offset of 1.5.
		xLockOffset = thePlayer.position.x - transform.position.x;
		
	}
	
	public void SnapPlayerToLandSurface (Transform thePlayer, Transform collisionPoint) {
		
		// Puts the player 0.7 above this object's origin and keeps the player's z. Example: land
		// at (3.0, -1.0) with offset 1.5 puts the player at (4.5, -0.3).
		thePlayer.position = new Vector3 (transform.position.x + xLockOffset, transform.position.y + 0.7f, thePlayer.position.z);
		
		
		Debug.Log ("SNAPPING PLAYER TO LAND POSITION HERE");
		
	}
	
	public bool CheckCollision (Transform thePlayer, Transform collidePoint) {
		
		collisionPoint = collidePoint;
		
		
		// Collider.Raycast only tests groundCollider. A ray hits only when the point's x and y
		// fall within the collider's outline and the collider lies up to 100 units toward negative
		// z.
		collisionPointRay = new Ray (collisionPoint.position, Vector3.back);
		collisionPointRayHigher = new Ray (new Vector3 (collisionPoint.position.x, collisionPoint.position.y + 0.5f, collisionPoint.position.z), Vector3.back);
		collisionPointRayHigher2 = new Ray (new Vector3 (collisionPoint.position.x, collisionPoint.position.y + 1.2f, collisionPoint.position.z), Vector3.back);
		
		
		// The lowest ray is tried first, and the else-if chain stops at the first hit. All three
		// hits snap the same way, so the higher rays only widen the vertical tolerance to 1.2
		// above the point.
		if (groundCollider.Raycast (collisionPointRay, out colliderHit, 100.0f)) {
			
			prevCollision = true;
			
			Debug.Log ("HITTING COLLISION LAND");
			
			SnapPlayerToLandSurface (thePlayer, collidePoint);
			
			
			return true;
		}
		
		//need to check 2 higher options for collision here
		else if (groundCollider.Raycast (collisionPointRayHigher, out colliderHit, 100.0f)) {
			
			prevCollision = true;
			
			Debug.Log ("HITTING COLLISION LAND 2");
			
			SnapPlayerToLandSurface (thePlayer, collidePoint);
			
			
			return true;
			
		}
		else if (groundCollider.Raycast (collisionPointRayHigher2, out colliderHit, 100.0f)) {
			
			prevCollision = true;
			
			Debug.Log ("HITTING COLLISION LAND 3");
			
			SnapPlayerToLandSurface (thePlayer, collidePoint);
			
			return true;
			
		}
		else {
			
			// A miss by all three rays clears prevCollision.
			prevCollision = false;
			
		}
		
		
		return false;
		
	}
}
