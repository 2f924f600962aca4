/*
 * Base platform whose movement and lock hooks do nothing; GetLockedToPlatform returns false unless
 * overridden.
 */
using UnityEngine;

public class Platform : MonoBehaviour {
	protected bool lockedToPlatform;
	
	public virtual void UpdateMovement (Transform thePlayer)
	{
	}
	
	public virtual void SetLockedToPlatform(bool locked, Transform thePlayer)
	{
	}
	
	public virtual bool GetLockedToPlatform()
	{
		return false;
	}
}
