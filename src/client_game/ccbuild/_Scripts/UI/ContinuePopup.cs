/*
 * Shows a revive offer with a countdown. A timer bar tween lasts `seconds`, and if it completes,
 * the no callback fires. The player can pay priceMelons or watch a rewarded Heyzap video, or be
 * saved through savedFromLike or savedFromOther, which are called from outside. Each success path
 * sends yesCallback to callbackTarget by SendMessage and closes the popup. Opening the store and
 * playing a video pause both the audio and the timer tween, which resume on return. currentMelons
 * holds a balance snapshot so closing the store can log whether a purchase happened.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class ContinuePopup : MonoBehaviour
{
    public string yesCallback;
    public string noCallback;
    /// <summary>
    /// Receives yesCallback and noCallback by method name through SendMessage.
    /// </summary>
    public GameObject callbackTarget;

    public CCText requiredMelonsText;
    public int priceMelons;
    public GameObject saveMeButton;
    public CCText saveMeText;

    public CCText freeText;
    public CCText watchVideoText;
    public GameObject watchVideo;

    public GameObject continueButton;
    public CCText continueText;

    public GameObject timerBarFill;

    /// <summary>
    /// Melon balance saved when the store opens. onStoreClosed compares against it.
    /// </summary>
    public int currentMelons;

    public GameObject gameHud;

    public GameObject mainContainer;

    /// <summary>
    /// Length of the countdown in seconds, used as the timer tween's time.
    /// </summary>
    float seconds = 5;

    void Start()
    {
        // Counts each time this popup starts. The video offer is shown only on count 1 and
        // multiples of 3, and only if an ad is available. Example: 2 hides it, and 3 or 6 shows
        // it.
        Configuration.watchVideoCounter++;

        watchVideoText.Font = FontLocalizer.getFont();
        watchVideoText.renderer.materials = new Material[] { FontLocalizer.getShadow() };
        watchVideoText.Text = Localizer.getString("continue_watchVideo");

        if (!Heyzap.HZIncentivizedAd.IsAvailable() || (Configuration.watchVideoCounter != 1 && Configuration.watchVideoCounter % 3 != 0))
        {
            freeText.gameObject.SetActive(false);
            watchVideo.SetActive(false);
        }

        requiredMelonsText.Text = "x" + Utils.intToString(priceMelons);

        saveMeText.Font = FontLocalizer.getFont();
        saveMeText.renderer.materials = new Material[] { FontLocalizer.getShadow() };
        saveMeText.Text = Localizer.getString("continue_saveMe");

        InteractionUtils.addObject(saveMeButton, "onSaveMePressed", gameObject, Utils.getCamera("HudCam"));
        InteractionUtils.addObject(watchVideo, "onWatchVideoPressed", gameObject, Utils.getCamera("HudCam"));
        InteractionUtils.addObject(continueButton, "onContinuePressed", gameObject, Utils.getCamera("HudCam"));

        audio.Play();

        Hashtable ht = new Hashtable();
        ht.Add("x", 1);
        ht.Add("time", seconds);
        ht.Add("easetype", "linear");

        ht.Add("onComplete", "onTimerFillCompleted");
        ht.Add("onCompleteTarget", gameObject);

        // ScaleFrom animates the bar from x=1 back to its authored scale, linearly over `seconds`.
        // Completing it calls onTimerFillCompleted.
        iTween.ScaleFrom(timerBarFill, ht);
    }

    /// <summary>
    /// Running out of time is treated the same as declining.
    /// </summary>
    void onTimerFillCompleted()
    {
        audio.Pause();
        onNoPressed();
    }

    void onWatchVideoPressed()
    {
        // Availability is checked again because the button stays registered even when it was
        // hidden in Start.
        if (!Heyzap.HZIncentivizedAd.IsAvailable())
            return;

        // On "show" the listener pauses the audio and timer and sets isPlayingVideoAd, so
        // OnApplicationPause will not restart the timer behind the ad. Both result states fetch
        // the next ad before reporting the outcome.
        Heyzap.HZIncentivizedAd.AdDisplayListener l = (string adState, string adTag) =>
        {
            if (adState.Equals("show"))
            {
                audio.Pause();
                iTween.Pause(timerBarFill);
                Configuration.isPlayingVideoAd = true;
            }
                
            if (adState.Equals("incentivized_result_complete"))
            {
                Heyzap.HZIncentivizedAd.Fetch();
                videoWatched(true);
            }

            if (adState.Equals("incentivized_result_incomplete"))
            {
                Heyzap.HZIncentivizedAd.Fetch();
                videoWatched(false);
            }

            if (adState.Equals("audio_starting"))
            {
                AudioListener.volume = 0f;
            }

            if (adState.Equals("audio_finished"))
            {
                // Restores volume from the sound setting, not from the value it had before the ad.
                AudioListener.volume = Configuration.soundIsOn() ? 1 : 0;
            }
        };

        Heyzap.HZIncentivizedAd.SetDisplayListener(l);
        Heyzap.HZIncentivizedAd.Show();
    }

    /// <summary>
    /// On success the timer stays paused and the offer is swapped for a continue button, so no
    /// countdown can still decline. On failure the countdown resumes.
    /// </summary>
    void videoWatched(bool status)
    {
        Configuration.isPlayingVideoAd = false;

        if (status)
        {
			mainContainer.SetActive(false);

			continueButton.SetActive(true);

			continueText.Font = FontLocalizer.getFont();
			continueText.renderer.materials = new Material[] { FontLocalizer.getShadow() };
			continueText.Text = Localizer.getString("continue_continueText");
        }
        else
        {
            audio.Play();
            iTween.Resume(timerBarFill);
        }
    }

	void onContinuePressed()
	{
		// Sends the revive to the target before closing, and logs that the save came from a
		// watched video.
		callbackTarget.SendMessage(yesCallback);    

		Dictionary<string, string> eventStatements = new Dictionary<string, string>();
		eventStatements[FlurryEvents.BY_SESSION] = FlurryEvents.WATCHED_VIDEO;
		FlurryAnalytics.logEvent(FlurryEvents.SAVE_ME_CLICKED, eventStatements, false);

		PopupManager.instance.removePopup(gameObject);
	}

    void onSaveMePressed()
    {
        SoundManager.playButton();

        // Pays first, then revives, logs and closes. A short balance sends the player to the store
        // instead.
        if (Configuration.melons() >= priceMelons)
        {
            Configuration.melons(Configuration.melons() - priceMelons);
		
            callbackTarget.SendMessage(yesCallback);

            Dictionary<string, string> eventStatements = new Dictionary<string, string>();
            eventStatements[FlurryEvents.BY_SESSION] = FlurryEvents.USED;
            FlurryAnalytics.logEvent(FlurryEvents.SAVE_ME_CLICKED, eventStatements, false);

            PopupManager.instance.removePopup(gameObject);
        }
        else
        {
            // Snapshot taken before the store opens so onStoreClosed can detect a purchase.
            currentMelons = Configuration.melons();

            PopupManager.instance.hudCam = Utils.getCamera("HudCam");
            PopupManager.instance.showStorePopup("onStoreClosed", gameObject, true);

            audio.Pause();
            iTween.Pause(timerBarFill);
        }
    }

    /// <summary>
    /// Called from outside with the result. Success clears every popup rather than just this one
    /// and records that the save came from a like.
    /// </summary>
    public void savedFromLike(bool status)
    {
        if (status)
        {
            callbackTarget.SendMessage(yesCallback);
            Configuration.savedFromLike(true);

            Dictionary<string, string> eventStatements = new Dictionary<string, string>();
            eventStatements[FlurryEvents.BY_SESSION] = FlurryEvents.LIKE_SUCCESS;
            FlurryAnalytics.logEvent(FlurryEvents.SAVE_ME_CLICKED, eventStatements, false);

            PopupManager.instance.clearPopups();
        }
        else
        {
            audio.Play();
            resumeTimer();
        }
    }

    /// <summary>
    /// Success revives and clears every popup without logging. Failure restarts the audio and the
    /// countdown.
    /// </summary>
    public void savedFromOther(string who, bool status)
    {
        if (status)
        {
            callbackTarget.SendMessage(yesCallback);
            PopupManager.instance.clearPopups();
        }
        else
        {
            audio.Play();
            resumeTimer();
        }
    }

    /// <summary>
    /// Also reached from the timer completing, so the button sound plays on a timeout too.
    /// </summary>
    public void onNoPressed()
    {
        SoundManager.playButton();

        callbackTarget.SendMessage(noCallback);   
        PopupManager.instance.removePopup(gameObject);
    }

    public void pauseTimer()
    {
        iTween.Pause(timerBarFill);
    }

    public void resumeTimer()
    {
        iTween.Resume(timerBarFill);
    }

    /// <summary>
    /// Logs purchased only if the balance rose above the snapshot, then refreshes the snapshot so a
    /// later store visit compares against the new balance.
    /// </summary>
    void onStoreClosed()
    {
        Dictionary<string, string> eventStatements = new Dictionary<string, string>();
        if (Configuration.melons() > currentMelons)
            eventStatements[FlurryEvents.BY_SESSION] = FlurryEvents.PURCHASED;
        else
            eventStatements[FlurryEvents.BY_SESSION] = FlurryEvents.NOT_PURCHASED;
        FlurryAnalytics.logEvent(FlurryEvents.SAVE_ME_CLICKED, eventStatements, false);

        audio.Play();
        iTween.Resume(timerBarFill);

        currentMelons = Configuration.melons();
    }

    /// <summary>
    /// On returning to the foreground, restores timeScale to 1 and resumes the timer. The ad flag
    /// skips this while a video is playing.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            if (!Configuration.isPlayingVideoAd)
            {
                Time.timeScale = 1;
                resumeTimer();
            }
        }
    }

    void OnDestroy()
    {
        InteractionUtils.removeObject(saveMeButton);
        InteractionUtils.removeObject(watchVideo);
        InteractionUtils.removeObject(continueButton);
    }
}
