/*
 * Initialises Upsight with the Android key pair, registers for push notifications and reports an
 * app open. It persists across scene loads and reports another app open each time the app resumes
 * from pause.
 */
using UnityEngine;

public class TCUpsightHandler : MonoBehaviour
{
	public string iosKey = "UPSIGHT_IOS_KEY_PLACEHOLDER";
	public string iosSecret = "UPSIGHT_IOS_SECRET_PLACEHOLDER";

	public string androidKey = "UPSIGHT_ANDROID_KEY_PLACEHOLDER";
	public string androidSecret = "UPSIGHT_ANDROID_SECRET_PLACEHOLDER";
		
	void Start ()
	{
		Upsight.init( androidKey, androidSecret );	
		Upsight.registerForPushNotifications();
		Upsight.requestAppOpen();
		
		DontDestroyOnLoad(this);
	}
	
	
	void OnApplicationPause( bool pauseStatus )
	{
		// the app was un-paused so send another app_open event
		if( !pauseStatus )
			Upsight.requestAppOpen();
	}
	
}
