/*
 * Shows Vungle incentivized video ads on Android and reports the result to a caller through
 * Unity's SendMessage. showVideoAd stores the receiver and method name, then starts the ad if one
 * is ready. From there, SDK events do the rest: ad start mutes all audio, ad end restores it and
 * counts a replay, and the view event sends the callback. The callback gets true if at least one
 * ad end was counted since the last report, and the count is then reset. The handlers share the
 * callbackObj and replays fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VungleOperations : MonoBehaviour
{
	public static VungleOperations instance;
	public static int VUNGLE_ZOLD_REWARD = 100;
	
	private GameObject msgWindow;
	private int replays;
	
	public string callback;
	public GameObject callbackTarget;
	private Hashtable callbackObj;
	
	void Awake() 
	{
		// A second instance leaves instance pointing at the first and skips SDK init and event
		// subscription.
		if (instance)
		{
			print("Only one instance of the VungleOperations script in a scene is allowed");
			return;
		}
		instance = this;	
		
		
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic["gender"] = VungleGender.VungleGenderMale;
			dic["adOrientation"] = VungleAdOrientation.VungleAdOrientationLandscape;
			VungleAndroid.init(Configuration.VUNGLE_GOOGLE_ID);
			VungleAndroidManager.onVungleAdEndEvent += onGoogleVungleMoviePlayedEvent;
			VungleAndroidManager.onVungleAdStartEvent += onVungleAdStartEvent;
			VungleAndroidManager.onVungleViewEvent += onVungleViewEvent;
		
	}
	
	public void showVideoAd( string callback, GameObject callbackTarget ) 
	{
			// Allow the user to watch an ad for money.	
			if( !string.IsNullOrEmpty( callback ) && callbackTarget != null )
			{
								
			// Stored together so the later view event, which carries no caller data, can find the
			// receiver.
			callbackObj = new Hashtable(){ { "callback", callback }, {"callbackTarget", callbackTarget} };
			
			}	
			else
			{
			// With no callback, videoHidden only clears the replay count.
			callbackObj = null;
			}
		
			print("showVideoAd: "+VungleAndroid.isVideoAvailable());
			// If no video is ready, nothing plays, but callbackObj still holds this call's
			// receiver.
			if(VungleAndroid.isVideoAvailable())
		    {
				VungleAndroid.setSoundEnabled(Configuration.soundIsOn());
				VungleAndroid.displayIncentivizedAdvert(false);
			}
	}

	private void onVungleAdStartEvent()
	{
		Configuration.isPlayingVideoAd = true;
		// Global volume is zeroed during the ad; the end handlers restore it from the sound
		// setting.
		AudioListener.volume = 0;
		
		print("Vungle ad start");
		
		DistimoOperations.onBannerClick("Vungle");
	}	

		private void vungleViewDidDisappearEvent()
		{
			print("vungleViewDidDisappearEvent");
			videoHidden();
		}
		
		private void onVungleViewEvent(double watched, double length)
		{
			print("onVungleViewEvent");
			videoHidden();
		}
		
		private void videoHidden() // for Android is called onVungleViewEvent
		{
			if(callbackObj == null)
			{
				replays = 0;
				return;
			}
			
			string callback = (string)callbackObj[ "callback" ];
			GameObject callbackTarget = (GameObject)callbackObj[ "callbackTarget" ];
			
			// Example: one end event sets replays to 1, so the callback gets true; a view event
			// with no end before it sends false.
			if(replays > 0) 
			{
					callbackTarget.SendMessage( callback, true, SendMessageOptions.DontRequireReceiver );
			}
			else
			{
					callbackTarget.SendMessage( callback, false, SendMessageOptions.DontRequireReceiver );
			}
			// Reset so the next ad counts from zero; callbackObj itself is kept.
			replays = 0;	
		}
		
		void vungleMoviePlayedEvent(Dictionary<string,object> data)
		{
			AudioListener.volume = Configuration.soundIsOn()?1f:0f;
			Configuration.isPlayingVideoAd = false;
			print("vungleMoviePlayedEvent - give money");

			adPlayed();
		
			// The view handler is called here only when the data reports a completed view, passing
			// 0 as length.
			if((bool)data["completedView"])
			{
				onVungleViewEvent((double)data["playTime"], 0);
			}
		}
	
		private void onGoogleVungleMoviePlayedEvent()
		{
			print("onGooglevungleMoviePlayedEvent - give money");
			AudioListener.volume = Configuration.soundIsOn()?1f:0f;
			Configuration.isPlayingVideoAd = false;
			
			adPlayed();
		}
		
		private void adPlayed()
		{
			if(msgWindow != null) 
			{
				PopupManager.instance.removePopup(msgWindow);
			}
			// videoHidden reads this count to choose the true or false flag it sends.
			replays++;
		}
		
		private void vugleSDKwillCloseAdEvent(Dictionary<string,object> result)
		{
		}

	public void OnApplicationPause (bool pause)
  	{
		// Forwards Unity's pause and resume to the SDK.
		if(pause) 
		{
			VungleAndroid.onPause();
		}	
    	else 
		{
			VungleAndroid.onResume();
    	}
  	}
	void OnDestroy ()
    {
		// Removes the handlers that Awake added, so the static manager events drop their
		// references to this object.
		VungleAndroidManager.onVungleAdEndEvent -= onGoogleVungleMoviePlayedEvent;
		VungleAndroidManager.onVungleAdStartEvent -= onVungleAdStartEvent;
		VungleAndroidManager.onVungleViewEvent -= onVungleViewEvent;
	}
}
