/*
 * A moving platform whose motion pattern is chosen by InitCloud. A left-right cloud swings 0.7
 * units either side of its start x, and an up-down cloud swings 1.5 units either side of its start
 * y. A dark cloud stays still until a player has locked onto it and then sinks at a speed set by
 * the score. UpdateMovement steps the cloud by cloudMoveVector times the frame time, then carries
 * a locked player along. It uses the horizontal offset that SetLockedToPlatform recorded.
 * InitCloud must run after the cloud is placed, because it captures the current position as the
 * centre of the swing.
 */
using UnityEngine;

public class Cloud : Platform {

	Quaternion startRotation;

	/// <summary>
	/// With CLOUD_NONE, InitCloud leaves the move vector at its initial (-5,0,0), so the cloud
	/// drifts left at 5 units per second and never turns.
	/// </summary>
	public enum CloudType {
		CLOUD_NONE,
		CLOUD_DARK_FALL,
		CLOUD_UP_DOWN,
		CLOUD_LEFT_RIGHT
	}

	// vars

	private Vector3 startPos;
	private bool cloudActivated;
	private bool cloudBlocked;
	Vector3 cloudVelocity;
	Vector3 initCloudVelocity = new Vector3(15,-15,0);
	Rect cloudCollisionRect;
	BoxCollider cloudCollider;
	Vector3 cloudStartPos;

	Ray collisionPointRay;
	Ray collisionPointRayHigher;
	Ray collisionPointRayHigher2;


	Bounds colliderBounds;
	float cloudDropYSpeed = -3;

	float cloudDropYSpeedEasy = -3;
	float cloudDropYSpeedMedium = -4;
	float cloudDropYSpeedHard = -5;

	float cloudUpVelocity = 45;
	float cloudDownVelocity = -65;
	float cloudAcceleration = 450;
	float maxCloudUpVelocity = 45;
	float maxCloudDownVelocity = 45;
	Vector3 initCloudMoveVector = new Vector3(-5,0,0);
	Vector3 cloudMoveVector = new Vector3(-5,0,0);
	float initHorizontalResistance = 2;
	float horizontalResistance = 2;

	public Material darkCloudMaterial;
	public Material lightCloudMaterial;
	bool onceLockedToCloud;

	float initCloudHorizontalVelocity = 2;
	float cloudHorizontalVelocity = 1;
	float initCloudVerticalVelocity = 2;
	float cloudVerticalVelocity = 2;
	float cloudMoveDelay = 1.0f;
	bool movingLeft = true;

	CloudType cloudType = CloudType.CLOUD_NONE;

	bool cloudFrozen = false;

	RaycastHit colliderHit;
	Transform playerTransform;
	Transform collisionPoint;
	public bool prevCollision;
	public float xLockOffset;
	Vector3 returnPos;
	float initCloudMoveTimer;
	float cloudMoveTimer;
	bool movingUp;

	public Vector3 GetCloudVelocity() {
		return cloudVelocity;
	}

	public void SetCloudType(CloudType theType) {
		cloudType = theType;
	}

	void Start () {
		cloudCollider = (BoxCollider)this.gameObject.GetComponent(typeof(BoxCollider));
		colliderBounds = cloudCollider.bounds;
	}

	public Vector3 GetCloudMoveVector() {
		return cloudMoveVector;
	}

	/// <summary>
	/// Puts direction, speed and lock state back to their initial values and takes the current
	/// transform as the new start, so one object can be reused for a fresh cloud.
	/// </summary>
	public void ResetCloud() {
		onceLockedToCloud = false;
		cloudActivated = false;
		cloudBlocked = false;
		movingLeft = true;
		movingUp = false;
		lockedToPlatform = false;
		cloudFrozen=false;

		horizontalResistance = initHorizontalResistance;
		cloudHorizontalVelocity = initCloudHorizontalVelocity;
		cloudVerticalVelocity = initCloudVerticalVelocity;
		cloudMoveVector = initCloudMoveVector;

		startPos = transform.position;
		startRotation = transform.rotation;
		cloudVelocity = initCloudVelocity;
		transform.renderer.material = lightCloudMaterial;
	}

	/// <summary>
	/// ResetCloud runs first so nothing from the previous use of this object carries over, and only
	/// the chosen type's speeds are then overwritten.
	/// </summary>
	public void InitCloud(CloudType theCloudType, int currentScore) {
		ResetCloud();
        cloudType = theCloudType;
		if (cloudType == CloudType.CLOUD_UP_DOWN) {
			cloudType = CloudType.CLOUD_UP_DOWN;
			// The hard threshold is tested first and both tests are strict, so a score equal to a
			// threshold falls into the lower band.
			if (currentScore > GlobalSettings.hardDifficultyScore) {
				cloudVerticalVelocity = GetRandomSpeedHard();
			} else if (currentScore > GlobalSettings.mediumDifficultyScore) {
 				cloudVerticalVelocity = GetRandomSpeedMedium();
			} else {
 				cloudVerticalVelocity = GetRandomSpeed();
			}
			cloudMoveVector = new Vector3(0, cloudVerticalVelocity,0);

			// The random speed helpers return only positive values, so an up-down cloud starts by
			// rising.
			if (cloudVerticalVelocity > 0) {
				movingUp=true;
			} else {
				movingUp=false;
		}
		} else if (cloudType == CloudType.CLOUD_LEFT_RIGHT) {
			cloudType = CloudType.CLOUD_LEFT_RIGHT;
			if (currentScore > GlobalSettings.hardDifficultyScore) {
				cloudHorizontalVelocity = GetRandomSpeedHard();
			} else if (currentScore > GlobalSettings.mediumDifficultyScore) {
 				cloudHorizontalVelocity = GetRandomSpeedMedium();
			} else {
 				cloudHorizontalVelocity = GetRandomSpeed();
			}
			cloudMoveVector = new Vector3(cloudHorizontalVelocity,0,0);
			// As with vertical speed, a positive value means a new left-right cloud starts moving
			// right, despite the initial leftward move vector.
			if (cloudHorizontalVelocity > 0) {
				movingLeft = false;
			} else {
				movingLeft = true;
			}
		} else if (cloudType == CloudType.CLOUD_DARK_FALL) {
			if (currentScore > GlobalSettings.hardDifficultyScore) {
				cloudDropYSpeed = cloudDropYSpeedHard;
			} else if (currentScore > GlobalSettings.mediumDifficultyScore) {
 				cloudDropYSpeed = cloudDropYSpeedMedium;
			} else {
 				cloudDropYSpeed = cloudDropYSpeedEasy;
			}
			// A dark cloud starts motionless; UpdateMovement gives it its fall speed only after
			// the player has stood on it.
			cloudMoveVector = new Vector3(0,0,0);
			transform.renderer.material = darkCloudMaterial;
		}
		// This becomes the centre that the swing limits in UpdateMovement are measured from.
		cloudStartPos = transform.position;
		cloudActivated = true;
	}

	public bool IsValidCarTile(int tileID) {
		if (tileID == 1) {
			return true;
		} else {
			return false;
		}
	}

	public  void StopMotion() {
		cloudFrozen = true;
	}

	override public void SetLockedToPlatform(bool locked, Transform thePlayer) {
		lockedToPlatform = locked;
		// The horizontal gap between player and cloud is stored so that the player keeps the same
		// relative spot while the cloud moves beneath them.
		xLockOffset = thePlayer.position.x - transform.position.x;
    }

	override public bool GetLockedToPlatform() {
		return lockedToPlatform;
	}

	public void SnapPlayerToCloudSurface(Transform thePlayer, Transform collisionPoint) {
		// Places the player at the stored x offset and 0.7 units above the cloud's origin, leaving
		// the player's z unchanged.
		thePlayer.position = new Vector3(transform.position.x + xLockOffset, transform.position.y + 0.7f, thePlayer.position.z);

	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so the extra value is 5 to 14, giving 12 to
	/// 21, then 1.2 to 2.1 units per second. The medium band gives 1.6 to 2.4 and the hard band
	/// gives 1.9 to 2.6.
	/// </summary>
	public float GetRandomSpeed() {
		int extraHorizontalSpeed = Random.Range(5,15);
		float initVelocity = 7 + extraHorizontalSpeed;
		return initVelocity / 10;
	}

	public float GetRandomSpeedMedium() {
		int extraHorizontalSpeed = Random.Range(9,18);
		float initVelocity = 7 + extraHorizontalSpeed;
		return initVelocity / 10;
	}

	public float GetRandomSpeedHard() {
		int extraHorizontalSpeed = Random.Range(12,20);
		float initVelocity = 7 + extraHorizontalSpeed;
		return initVelocity / 10;
	}

	override public void UpdateMovement(Transform thePlayer) {

		// A cloud set up through InitCloud moves at once. One that has only been reset stays put
		// until a player locks onto it, and then keeps moving after the player leaves.
		if (lockedToPlatform || cloudActivated) {
			if (lockedToPlatform) onceLockedToCloud = true;
			cloudActivated = true;
			// A frozen cloud still carries a locked player below; the freeze is cleared on that
			// same call, so freezing only holds while nobody is locked on.
			if (!cloudFrozen) {
				transform.position = new Vector3(transform.position.x + (cloudMoveVector.x * Time.deltaTime), transform.position.y + (cloudMoveVector.y * Time.deltaTime), transform.position.z);

				cloudMoveTimer += Time.deltaTime;

				if (cloudType == CloudType.CLOUD_LEFT_RIGHT) {
					float startX = cloudStartPos.x;
					float newX = transform.position.x;
					float radius = 0.7f;
					if (movingLeft) {
                        // On reaching the limit the position is clamped to exactly 0.7 from the
                        // start. This stops the frame-time overshoot from widening or shifting the
                        // swing. For example, at 1.5 units per second a swing from the centre
                        // takes about 0.47 seconds.
                        if (startX - newX >= radius) {
							cloudMoveTimer = 0;
                            cloudMoveVector.x = cloudHorizontalVelocity;
							transform.position = new Vector3(startX - radius, transform.position.y, transform.position.z);
							cloudMoveVector.y = 0;
							movingLeft = false;
                        }
					} else { // right
                        if (newX - startX >= radius) {
							cloudMoveTimer = 0;
                            cloudMoveVector.x = -cloudHorizontalVelocity;
							transform.position = new Vector3(startX + radius, transform.position.y, transform.position.z);
							cloudMoveVector.y = 0;
							movingLeft = true;
                        }
                    }
				} else if (cloudType == CloudType.CLOUD_UP_DOWN) {
					float startY = cloudStartPos.y;
					float newY = transform.position.y;
					float radius = 1.5f;
					if (movingUp) {
                        // Same clamp and reversal as the horizontal case, but with a 1.5 unit
                        // limit on the y axis.
                        if (newY - startY >= radius) {
							cloudMoveTimer = 0;
							cloudMoveVector.y = -cloudVerticalVelocity;
							cloudMoveVector.x = 0;
							transform.position = new Vector3(transform.position.x, startY + radius, transform.position.z);
							movingUp = false;
						}
					} else {
                        if (startY - newY >= radius) {
							cloudMoveTimer = 0;
							cloudMoveVector.y = cloudVerticalVelocity;
							cloudMoveVector.x = 0;
							transform.position = new Vector3(transform.position.x, startY - radius, transform.position.z);
							movingUp = true;
						}
					}
				} else if (cloudType == CloudType.CLOUD_DARK_FALL) {
					// onceLockedToCloud is only cleared by ResetCloud, so a dark cloud keeps
					// sinking after the player steps off.
					if (onceLockedToCloud) {
					    cloudMoveVector.x = 0;
					    cloudMoveVector.y = cloudDropYSpeed;
                        cloudMoveVector.z = 0;
					} else {
					    cloudMoveVector.x = 0;
                        cloudMoveVector.y = 0;
                        cloudMoveVector.z = 0;
					}
				}
			}
		
			// Snapping happens after the cloud has moved, so the player lands on the cloud's new
			// position for this frame.
			if (lockedToPlatform) {
				cloudFrozen = false;
             	SnapPlayerToCloudSurface(thePlayer, collisionPoint);
			}
		}
	}
}
