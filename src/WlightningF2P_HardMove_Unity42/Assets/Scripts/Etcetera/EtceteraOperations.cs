/*
 * Turns the outcomes of the Android review prompt into analytics and a reward. Awake keeps the
 * first instance as the static singleton and subscribes its three handlers to
 * EtceteraAndroidManager events, which OnDestroy removes. Each handler logs an ASK_FOR_REVIEW
 * event whose BY_SESSION parameter names the user's choice. Choosing to open the market also adds
 * REVIEW_REWARD cherries and, after a delay, refreshes the popup camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Prime31;

public class EtceteraOperations : MonoBehaviour {

	public static EtceteraOperations instance;

	void Awake() {
		// A later copy only prints a warning, without replacing instance or subscribing, so each
		// event is handled once.
		if( instance ) {
			print("Only one instance of the EtceteraOperations script in a scene is allowed");
		} else {
			instance = this;
		
		// Register for all of our events
        EtceteraAndroidManager.askForReviewDontAskAgainEvent 		+= askForReviewDontAskAgainEvent;
        EtceteraAndroidManager.askForReviewRemindMeLaterEvent 		+= askForReviewRemindMeLaterEvent;
        EtceteraAndroidManager.askForReviewWillOpenMarketEvent 		+= askForReviewWillOpenMarketEvent;
		}
	}

	private void askForReviewDontAskAgainEvent() {
        print( "askForReviewDontAskAgainEvent" );
		Dictionary<string, string> parameters 	= new Dictionary<string, string>();
		parameters[ FlurryEvents.BY_SESSION ] 	= FlurryEvents.DONT_ASK_AGAIN;
		FlurryAnalytics.logEvent( FlurryEvents.ASK_FOR_REVIEW, parameters );
    }
    
    
    private void askForReviewRemindMeLaterEvent() {
        print( "askForReviewRemindMeLaterEvent" );
		Dictionary<string, string> parameters 	= new Dictionary<string, string>();
		parameters[ FlurryEvents.BY_SESSION ] 	= FlurryEvents.REMIND_ME_LATER;
		FlurryAnalytics.logEvent( FlurryEvents.ASK_FOR_REVIEW, parameters );
    }


    private void askForReviewWillOpenMarketEvent()
    {
    	print ( "askForReviewWillOpenMarketEvent" );

    	// The reward goes straight onto the stored cherry count, e.g. 40 cherries plus a reward of
    	// 10 stores 50.
    	Configuration.cherries (Configuration.cherries () + Configuration.REVIEW_REWARD);
		StartCoroutine (showReward ());
    	Dictionary<string, string> parameters 	= new Dictionary<string, string>();
		parameters[ FlurryEvents.BY_SESSION ] 	= FlurryEvents.RATE;
		FlurryAnalytics.logEvent( FlurryEvents.ASK_FOR_REVIEW, parameters );
    }

	IEnumerator showReward () {
		// The three-second wait comes before the HudCam lookup.
		yield return new WaitForSeconds(3.0f);

		PopupManager.instance.hudCam = Utils.getCamera ("HudCam");
	}

	void OnDestroy() {
        EtceteraAndroidManager.askForReviewDontAskAgainEvent 		-= askForReviewDontAskAgainEvent;
        EtceteraAndroidManager.askForReviewRemindMeLaterEvent 		-= askForReviewRemindMeLaterEvent;
        EtceteraAndroidManager.askForReviewWillOpenMarketEvent 		-= askForReviewWillOpenMarketEvent;
		}
}
