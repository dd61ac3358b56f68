/*
 * Drives the in-game HUD: score, cherry and distance labels, the pause flow, the turbo (lightning)
 * button and its recharge, blinking power-up icons and new-highscore detection. Pausing opens a
 * pause popup with the run's statistics; closing it starts a countdown whose end unpauses the
 * level. Pressing lightning clears canTurbo, and fillTurbo schedules resetTurbo while a tween
 * refills the button overlay over the same recharge time. updateDistance recomputes the score on
 * each call and checks it against the best score stored at the start of the run, and resetHud
 * restores all of this for a new run.
 */
using UnityEngine;
using System.Collections;

public class GameHud : MonoBehaviour
{
	public LevelController levelController;
	public CCText scoreLabel;
	public CCText cherriesLabel;
	public CCText metersLabel;
	public TextMesh currentModuleText;
	public StartCountDown countDownScr;
    public NewHighScoreAnimation newHighscoreScript;
    public GameObject pauseButton;
    public GameObject lightningButton;
    public GameObject boltIcon;
    public GameObject boltOverlay;
	public GameObject boldEffect;
    public GameObject magnetIcon;
    public FriendScore friendScore;
    public DailyChallengeCompletedBonus dailyChallengeCompletedBonus;

    /// <summary>
    /// Best score read at Start and at each reset, so a run is compared with the best from before
    /// it began.
    /// </summary>
    private int currentHighscore;
	/// <summary>
	/// Latched on the first time the score passes currentHighscore, so the check and animation
	/// happen at most once per run.
	/// </summary>
	private bool hadNewHighscore = false;
    private int currentScore = 0;
    /// <summary>
    /// False from a lightning press until resetTurbo runs at the end of the recharge.
    /// </summary>
    private bool canTurbo = true;
	
	// Use this for initialization
	void Start()
	{
        boltIcon.SetActive(false);
        magnetIcon.SetActive(false);

        currentHighscore = Configuration.highestScore();

        InteractionUtils.addObject(pauseButton, "onPause", gameObject, Utils.getCamera("HudCam"));
        InteractionUtils.addObject(lightningButton, "onLightningPressed", gameObject, Utils.getCamera("HudCam"));
    }

    public void startDailyChallengeCompletedBonusAnim(int amount)
    {
        dailyChallengeCompletedBonus.startAnimation(amount);
    }

	public void resetHud()
	{
        enableMagnet(false);
        enableLightning(false);
		// Cancels a pending resetTurbo scheduled by fillTurbo; resetTurbo(true) then also stops
		// the overlay tween and shows the button as full.
		CancelInvoke();
		resetTurbo(true);

		currentHighscore = Configuration.highestScore();
	
		cherriesLabel.Text = "0";
		scoreLabel.Text = "0";
		metersLabel.Text = "0";
        currentScore = 0;
	
		hadNewHighscore = false;

        friendScore.gameStarted();
    }

    public void gameStarted()
    {
        gameObject.SetActive(true);
        friendScore.gameStarted();
    }

    /// <summary>
    /// Unity calls this when the app loses or regains focus; leaving the app pauses a running
    /// level, and resuming does nothing here.
    /// </summary>
    public void OnApplicationPause(bool pauseState)
    {
        if (pauseState)
        {
            if (!levelController.paused)
            {
                onPause();
            }
        }
    }

    void onPause()
    {
        // Pausing is refused while the countdown object has running tweens, so the resume
        // countdown cannot be interrupted by another pause.
        if (!levelController.paused && iTween.Count(countDownScr.gameObject) == 0)
        {
            SoundManager.playButton();
            levelController.pause(true);
            BackgroundMusic.instance.pauseMusic(true);

            PopupManager.instance.hudCam = Utils.getCamera("HudCam");
            // Distance and longest distance without cherries are cast to int for the popup; it
            // calls onPausePopupClosed here when closed.
            PopupManager.instance.showPausePopup((int)levelController.distancePassed, levelController.cherries, levelController.redCherries, levelController.greenCherries, levelController.magnets, levelController.usedMelons, levelController.usedFlashes, (int)levelController.maxDistanceNoCherries, levelController.maxCombos, "onPausePopupClosed", gameObject);
        }
    }

    public void onPausePopupClosed()
    {
        startCountDown("onPauseCountDownFinished", gameObject);
    }

    public void onPauseCountDownFinished()
    {
        levelController.pause(false);
        BackgroundMusic.instance.pauseMusic(false);
    }

	public void animateNewHighscore(string msg)
	{           
		newHighscoreScript.AnimateHighscore(msg);
	}

    void onLightningPressed()
    {
        // Turbo starts only after the tutorial, with no magnet or lightning active, once the
        // previous recharge has ended and with at least one lightning in stock.
        if (Configuration.tutorialPassed() && !MagnetController.instance.hasMagnet && !LightningController.instance.hasLightning && canTurbo && Configuration.lightnings() > 0)
        {
            canTurbo = false;
            levelController.gotLightning();
            // A cutoff of 0.01 draws the overlay as empty; fillTurbo tweens it back up to 1.
            boltOverlay.renderer.material.SetFloat("_Cutoff", 0.01f);
        }
    }

    public void enableLightning(bool status)
    {
        // Scale is restored before stopping because the blink tweens scale relative to the current
        // size; stopping mid-blink would otherwise leave the icon shrunken for the next blink.
        boltIcon.transform.localScale = new Vector3(1, 1, 1);
        iTween.Stop(boltIcon);
        boltIcon.SetActive(status);
    }

	public void fillTurbo()
	{               
		// Recharge time is FILL_TURBO_TIME minus one UPDATE_TURBO_RECHARGE_TIME per upgrade level,
		// e.g. with level 2 it is FILL_TURBO_TIME - 2 * UPDATE_TURBO_RECHARGE_TIME; the same value
		// drives the overlay tween below.
		Invoke("resetTurbo", LightningController.FILL_TURBO_TIME - Configuration.upgrade("turboRechargeDecrease") * LightningController.UPDATE_TURBO_RECHARGE_TIME);

        iTween.ValueTo(boltOverlay, new Hashtable()
            {
                {  "name", "fillTurbo"},
                { "from",0.01f},
                { "to", 1.0f},
                { "time", LightningController.FILL_TURBO_TIME - Configuration.upgrade("turboRechargeDecrease") * LightningController.UPDATE_TURBO_RECHARGE_TIME},
                { "delay", 0},
                { "easetype", "linear"},
                { "oncomplete", "onfillTurboTimerComplete" },
                { "oncompletetarget", gameObject },
                { "onupdate", "onfillTurboTimerUpdate" },
                { "onupdatetarget", gameObject }
            });
			
		// The particle effect starts at local y -1 and is moved below to y 1.
		boldEffect.transform.localPosition = new Vector3(0.0f, -1.0f, -0.2f);
		boldEffect.particleEmitter.emit = true;
		
		// The effect's move is one second shorter than the overlay fill, so it reaches y 1 before
		// onfillTurboTimerComplete stops its emission.
		iTween.MoveTo(boldEffect, new Hashtable()
		{
			{ "y", 1 },
			{ "time", LightningController.FILL_TURBO_TIME - Configuration.upgrade("turboRechargeDecrease") * LightningController.UPDATE_TURBO_RECHARGE_TIME - 1 },
			{ "islocal", true },
			{ "easetype", "linear" }
		});
	}
	
	private void onfillTurboTimerComplete()
	{
		boldEffect.particleEmitter.emit = false;
	}
	
	/// <summary>
	/// Receives each tweened value from 0.01 to 1 and applies it as the overlay cutoff.
	/// </summary>
	private void onfillTurboTimerUpdate(float val)
	{
		boltOverlay.renderer.material.SetFloat("_Cutoff", val);
	}
	
	/// <summary>
	/// Parameterless overload so Invoke can call it by name when the recharge time ends; the fill
	/// tween has finished by then, so it is not stopped.
	/// </summary>
	public void resetTurbo()
	{
		resetTurbo(false);
	}
	
	public void resetTurbo(bool stopTween)
	{
		if(stopTween)
		{
			iTween.Stop(boltOverlay);
		}
		
        canTurbo = true;
		boltOverlay.renderer.material.SetFloat("_Cutoff", 1.0f);
		boldEffect.particleEmitter.emit = false;
	}

    public void lightningStartBlink()
    {
        lightningStartScaleUp();
    }

    /// <summary>
    /// Shrinks each axis by 0.3 from the current scale over 0.2 s; onLightningScaledUp then grows
    /// it back, and the pair loops until enableLightning stops the tween.
    /// </summary>
    void lightningStartScaleUp()
    {
        iTween.ScaleTo(boltIcon, new Hashtable() 
                                { 
                                    { "x", boltIcon.transform.localScale.x - 0.3f }, 
                                    { "y", boltIcon.transform.localScale.y - 0.3f }, 
                                    { "z", boltIcon.transform.localScale.z - 0.3f }, 
                                    { "time", 0.2 }, 
                                    { "easetype", "easeInBack" },
                                    { "onComplete", "onLightningScaledUp" }, 
                                    { "onCompleteTarget", gameObject } 
                                });
    }

    void onLightningScaledUp()
    {
        lightningStartScaleDown();
    }

    /// <summary>
    /// Grows each axis back by 0.3 and on completion starts the next shrink, keeping the blink
    /// going.
    /// </summary>
    void lightningStartScaleDown()
    {
        iTween.ScaleTo(boltIcon, new Hashtable() 
                                { 
                                    { "x", boltIcon.transform.localScale.x + 0.3f }, 
                                    { "y", boltIcon.transform.localScale.y + 0.3f }, 
                                    { "z", boltIcon.transform.localScale.z + 0.3f }, 
                                    { "time", 0.2 }, 
                                    { "easetype", "easeOutElastic" },
                                    { "onComplete", "onLightningScaledDown" }, 
                                    { "onCompleteTarget", gameObject } 
                                });
    }

    void onLightningScaledDown()
    {
        lightningStartScaleUp();
    }

    public void enableMagnet(bool status)
    {
        magnetIcon.transform.localScale = new Vector3(1, 1, 1);
        iTween.Stop(magnetIcon);
        magnetIcon.SetActive(status);
    }

    public void magnetStartBlink()
    {
        magnetStartScaleUp();
    }

    /// <summary>
    /// Same shrink-and-grow loop as the lightning icon, stopped by enableMagnet.
    /// </summary>
    void magnetStartScaleUp()
    {
        iTween.ScaleTo(magnetIcon, new Hashtable() 
                            { 
                                { "x",magnetIcon.transform.localScale.x - 0.3f }, 
                                { "y", magnetIcon.transform.localScale.y - 0.3f }, 
                                { "z", magnetIcon.transform.localScale.z - 0.3f }, 
                                { "time", 0.2 }, 
                                { "easetype", "easeInBack" },
                                { "onComplete", "onMagnetScaledUp" }, 
                                { "onCompleteTarget", gameObject } 
                            });
    }

    void onMagnetScaledUp()
    {
        magnetStartScaleDown();
    }

    void magnetStartScaleDown()
    {
        iTween.ScaleTo(magnetIcon, new Hashtable() 
                            { 
                                { "x", magnetIcon.transform.localScale.x + 0.3f }, 
                                { "y", magnetIcon.transform.localScale.y + 0.3f }, 
                                { "z", magnetIcon.transform.localScale.z + 0.3f }, 
                                { "time", 0.2 }, 
                                { "easetype", "easeOutElastic" },
                                { "onComplete", "onMagnetScaledDown" }, 
                                { "onCompleteTarget", gameObject } 
                            });
    }

    void onMagnetScaledDown()
    {
        magnetStartScaleUp();
    }

	public void updateCherries(int amount)
	{
		cherriesLabel.Text = Utils.intToString(amount);
	}

	public void updateDistance(float distancePassed)
	{
		metersLabel.Text = Utils.intToString((int)distancePassed) + "m";

        // The score is rebuilt from the level's distance, cherries and multiplier, not from the
        // distancePassed argument.
        currentScore = LevelUtils.score((int)levelController.distancePassed, levelController.cherries, levelController.multiplier);
		scoreLabel.Text = Utils.intToString(currentScore);

        friendScore.updateScore(currentScore);

		checkForNewHighscore(currentScore);
	}
	
	public void startCountDown(string complete, GameObject target)
	{
		countDownScr.startCountDown(complete, target);
	}

	public void startCountDown()
	{
		countDownScr.startCountDown(null, null);
	}


    void Update()
    {
        // Escape pauses a running level through the same path as the pause button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!levelController.paused)
            {
                onPause();
            }
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && levelController.paused && PopupManager.isPopupActive())
        {
            PopupManager.instance.clearPopups();
        }
    }

    /// <summary>
    /// Runs on every distance update until the first time the score passes the best from the start
    /// of the run.
    /// </summary>
    private void checkForNewHighscore(int currentScore)
	{
		if(hadNewHighscore)
		{ 
			return;
        }

        if (currentScore > currentHighscore)
        {
            hadNewHighscore = true;

            // The banner is shown only when the stored best exceeds 1000, but hadNewHighscore is
            // latched either way.
            if (Configuration.highestScore() > 1000)
            {
                animateNewHighscore("NEW HIGHSCORE");
            }
        }
    }

	public void OnDestroy()
    {
        // Removes the tap registrations added in Start.
        InteractionUtils.removeObject(pauseButton);
        InteractionUtils.removeObject(lightningButton);
    }
}
