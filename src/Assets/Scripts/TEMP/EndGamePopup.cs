/*
 * Drives the end-of-run summary popup. Start localizes the labels, computes and reports the score,
 * fills in the run statistics, binds the buttons on the HudCam camera, and logs analytics events.
 * If the cave zone is still locked, a login popup comes first, and onLoginClosed then runs the
 * level-up check and goal setup that the unlocked path runs directly. The store and statistics
 * buttons open child popups and name callbacks that resume the coin animation and restore the
 * last-screen marker, which Update checks before treating Escape as Home. OnDestroy refreshes
 * goals, deletes the share screenshot and unregisters every button bound in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Prime31;

public class EndGamePopup : MonoBehaviour
{
	/// <summary>
	/// A method name and target that are not used here but are handed on to the upgrades popup in
	/// onNextPressed.
	/// </summary>
	public string         tryAgainCallback;
	public GameObject     tryAgainCallbackTarget;
	/// <summary>
	/// Hidden from the inspector, so it must be assigned in code before Start, which reads
	/// distance, cherries and the other run counters from it.
	/// </summary>
	[HideInInspector]
	public LevelController	levelController;
	

	public SummaryGoals   summaryGoals;
	public GameObject     homeButton;
	public CCText         scoreText;
	public CCText         distanceText;
	public CCText         cherriesText;
	public CCText         multiplierText;
	public GameObject     shareButton;
	public GameObject     statisticsButton;
	public GameObject     nextButton;
	public GameObject     cherriesButton;
	public GameObject     melonsButton;
	public CoinButton     coinButton;
	public LevelUpAnimation lvlUpAnimation;


	public CCText		scoreLabel;
	public CCText		distanceLabel;
	public CCText		cherriesLabel;
	public CCText		multiplierLabel;

	public CCText		goalsLabel;

	/// <summary>
	/// Used both to capture the screenshot and to rebuild its path under persistentDataPath for
	/// sharing and deletion.
	/// </summary>
	public string         screenshotFilename = "endgameshareshot.png";
	
	/// <summary>
	/// Set on the first Home action so that repeated taps or Escape presses do not remove the popup
	/// and load the scene twice.
	/// </summary>
	private bool		  homePressed;




	void Start()
	{
		SoundManager.playEndGame();
		
		// Marks the summary as the current screen, which Update requires before Escape acts as
		// Home.
		Configuration.lastScreen( FlurryEvents.SCREEN_SUMMARY );
		
		coinButton.gameObject.SetActive( true );
		
		// The score and goals headings use shadow plus black outline materials, while the three
		// stat labels use the smooth material.
		scoreLabel.Font = FontLocalizer.getFont();
		scoreLabel.renderer.materials = new Material[] { FontLocalizer.getShadow(), 
														 FontLocalizer.getOutline( FontOutlineColor.Black ) };
		scoreLabel.Text = Localizer.getString( "endGame_score" );
		
		
		distanceLabel.Font = FontLocalizer.getFont();
		distanceLabel.renderer.materials = new Material[] { FontLocalizer.getSmooth() };
		distanceLabel.Text = Localizer.getString( "endGame_distance" );
		
		cherriesLabel.Font = FontLocalizer.getFont();
		cherriesLabel.renderer.materials = new Material[] { FontLocalizer.getSmooth() };
		cherriesLabel.Text = Localizer.getString( "endGame_cherries" );
		
		multiplierLabel.Font = FontLocalizer.getFont();
		multiplierLabel.renderer.materials = new Material[] { FontLocalizer.getSmooth() };
		multiplierLabel.Text = Localizer.getString( "endGame_multiplier" );
		
		goalsLabel.Font = FontLocalizer.getFont();
		goalsLabel.renderer.materials = new Material[] { FontLocalizer.getShadow(), 
														 FontLocalizer.getOutline( FontOutlineColor.Black ) };
		goalsLabel.Text = Localizer.getString( "goals_goals" );

		
		// Distance is truncated to whole meters before scoring, and the same truncated value is
		// reported to the metersOneRun board.
		int score = LevelUtils.score( (int)levelController.distancePassed, levelController.cherries );
		scoreText.Text = Utils.intToString( score );
		AchievementsAndScoresOperations.instance.reportScore( score, "score" );
		AchievementsAndScoresOperations.instance.reportScore( (int)levelController.distancePassed, "metersOneRun" );
		AchievementsAndScoresOperations.instance.reportScore( levelController.cherries, "cherriesOneRun" );
		
		distanceText.Font = FontLocalizer.getFont();
		distanceText.renderer.materials = new Material[] { FontLocalizer.getSmooth() };
		// The meter count is inserted into the localized template instead of being concatenated.
		distanceText.Text = Localizer.getString( "endGame_meters", new string[] { Utils.intToString( (int)levelController.distancePassed ) } );

		cherriesText.Text = Utils.intToString( levelController.cherries );
		multiplierText.Text = "x" + LevelUtils.multiplier();

		// Both store buttons share onStorePressed. All six bindings are undone in OnDestroy.
		InteractionUtils.addObject( homeButton      , "onHomePressed"   , gameObject, Utils.getCamera( "HudCam" ) );
		InteractionUtils.addObject( shareButton     , "onSharePressed"  , gameObject, Utils.getCamera( "HudCam" ) );
		InteractionUtils.addObject( statisticsButton, "onStatisticsPressed", gameObject, Utils.getCamera( "HudCam" ) );
		InteractionUtils.addObject( cherriesButton  , "onStorePressed"  , gameObject, Utils.getCamera( "HudCam" ) );
		InteractionUtils.addObject( melonsButton    , "onStorePressed"  , gameObject, Utils.getCamera( "HudCam" ) );
		InteractionUtils.addObject( nextButton      , "onNextPressed"   , gameObject, Utils.getCamera( "HudCam" ) );

		if( levelController.distancePassed >= 100 )
		{
			// The inner check makes sure the action is written only once, on the first run that
			// reaches 100 meters.
			if( !Configuration.actionCompleted( Actions.DISTANCE_100M ) )
			{
				Configuration.actionCompleted( Actions.DISTANCE_100M, true );
			}
		}

		if( !ZoneController.instance.isZoneUnlocked( ZONE_TYPE.CAVE ) )
		{
			// The coin animation is paused while the login popup is open, and onLoginClosed
			// resumes it. Changes to either branch should be mirrored there.
			coinButton.enableAnimation( false );
			PopupManager.instance.showEndGameLoginPopup( "onLoginClosed", gameObject );
		}
		else
		{
			StartCoroutine( checkForLvlUp() );
			summaryGoals.setupGoals();
		}

		Dictionary<string, string> param = new Dictionary<string, string>(); 
		param[FlurryEvents.SAVE_ME_USED] = (levelController.saveMeUsed).ToString();
		FlurryAnalytics.logEvent ( FlurryEvents.SAVE_ME_USED ,param);
		
		Dictionary<string, string> param1 = new Dictionary<string, string>(); 
		int distancePassed = (int)levelController.distancePassed;
		string distance = "";
		// Lower bounds are inclusive and upper bounds exclusive. For example, 150 meters gives
		// "100-200" and exactly 500 gives "500-1000".
		if( distancePassed < 50 )
			distance = "<50";
		else if( distancePassed >= 50 && distancePassed < 100 )
			distance = "50-100";
		else if( distancePassed >= 100 && distancePassed < 200 )
			distance = "100-200";
		else if( distancePassed >= 200 && distancePassed < 500 )
			distance = "200-500";
		else if( distancePassed >= 500 && distancePassed < 1000 )
			distance = "500-1000";
		else if( distancePassed >= 1000 && distancePassed < 2000 )
			distance = "1000-2000";
		else if( distancePassed >= 2000 && distancePassed < 5000 )
			distance = "2000-5000";
		else if( distancePassed >= 5000 )
			distance = "5000+";
		else
			distance = "error..";

		// The bucket is logged under one of two keys, depending on whether save-me was used at
		// least once.
		if(levelController.saveMeUsed > 0)
			param1[FlurryEvents.WITH_SAVE_ME] = distance;
		else
			param1[FlurryEvents.WITHOUT_SAVE_ME] = distance;
				
		FlurryAnalytics.logEvent( FlurryEvents.LONGEST_DISTANCE, param1);
		
		Dictionary<string, string> param2 = new Dictionary<string, string>(); 
		param2[FlurryEvents.TURBO_USED] = (levelController.usedFlashes).ToString();
		FlurryAnalytics.logEvent( FlurryEvents.TURBO_USED, param2);
		
		Dictionary<string, string> param3 = new Dictionary<string, string>(); 
		param3[FlurryEvents.BY_SESSION] = (levelController.melons).ToString();
		FlurryAnalytics.logEvent( FlurryEvents.COLLECTED_MELONS, param3);

		Dictionary<string, string> param4 = new Dictionary<string, string>(); 
		int cherries = levelController.cherries;
		// Integer division floors to the hundred. For example, 250 cherries gives "200-300",
		// exactly 300 gives "300-400", and 0 gives "0-100".
		int cherriesStart = (cherries/100) * 100;
		int cherriesEnd = ((cherries/100) + 1) * 100;
		string cherriesInterval = cherriesStart.ToString() + "-" + cherriesEnd.ToString();
		param4[FlurryEvents.BY_SESSION] = cherriesInterval;
		FlurryAnalytics.logEvent( FlurryEvents.COLLECTED_CHERRIES, param4);
		
		Dictionary<string, string> param5 = new Dictionary<string, string>(); 
		param5[FlurryEvents.BY_SESSION] = (levelController.maxCombos).ToString();
		FlurryAnalytics.logEvent( FlurryEvents.COMBOS_MADE, param5);
		
		Dictionary<string, string> param6 = new Dictionary<string, string>(); 
		param6[FlurryEvents.BY_SESSION] = (levelController.treasureBoxes).ToString();
		FlurryAnalytics.logEvent( FlurryEvents.COLLECTED_BOXES, param6);
	}



	/// <summary>
	/// Compares the level derived from current progress with the stored player level. When it is
	/// higher, the coroutine waits one second, plays the level-up animation and only then saves the
	/// new level. If the popup is destroyed during that second, the coroutine stops and the level
	/// is not saved.
	/// </summary>
	private IEnumerator checkForLvlUp()
	{	
		int currentLevel = LevelUtils.getRealLevel();
		if( currentLevel > Configuration.playerLevel() )
		{
			yield return new WaitForSeconds( 1 );
			
			lvlUpAnimation.startAnim(); 

			Configuration.playerLevel( currentLevel );
		}
	}



	public void onHomePressed()
	{
		if( !homePressed )
		{
			homePressed = true;
			SoundManager.playButton();
			
			// Sets the home-button ad flag only when ads are not removed and an interstitial is
			// ready to show.
			if( !Configuration.adsRemoved() && Heyzap.HZInterstitialAd.IsAvailable() )
			{
				Configuration.SHOW_HOME_BUTTON_AD = true;
			}
			
			PopupManager.instance.removePopup( gameObject );
			// The loading screen is shown before LoadLevel so it stays visible during the
			// synchronous scene load.
			levelController.loadingScreen.SetActive( true );
			
			Dictionary<string, string> param = new Dictionary<string, string>();
			param[FlurryEvents.BY_SESSION] = FlurryEvents.SCREEN_SUMMARY;
			FlurryAnalytics.logEvent( FlurryEvents.HOME_TAPPED, param );
			
			Application.LoadLevel( Scenes.GAME );
		}
	}


	
	/// <summary>
	/// Completes the startup steps deferred by the login popup, the same ones the unlocked branch
	/// of Start runs immediately.
	/// </summary>
	public void onLoginClosed()
	{
		Configuration.lastScreen( FlurryEvents.SCREEN_SUMMARY );
		coinButton.enableAnimation( true );
		
		StartCoroutine( checkForLvlUp() );	
		summaryGoals.setupGoals();
	}



	public void onSharePressed()
	{
		SoundManager.playButton();
		// The screenshot file is not available immediately, so sendShare looks for it after a
		// delay.
		Application.CaptureScreenshot( screenshotFilename );

		StartCoroutine( sendShare() );
		
		Dictionary<string, string> param = new Dictionary<string, string>(); 
		param[FlurryEvents.SHARE_SUMMARY] = "Count";
		FlurryAnalytics.logEvent( FlurryEvents.SHARE_CLICK, param);
	}


	/// <summary>
	/// After a one-second wait, shares the screenshot along with the share link and localized
	/// message. If no file exists at that path, it shares the text alone.
	/// </summary>
	private IEnumerator sendShare()
	{
		yield return new WaitForSeconds( 1 );
		
		string pathToImage = System.IO.Path.Combine( Application.persistentDataPath, screenshotFilename );
		if( !File.Exists( pathToImage ) )
		{
			print( "there is no screenshot avaialable at path: "+pathToImage );

			NativeShareAndroid.ShareText( string.Empty, Configuration.ULTIMATE_SHARE_LINK + " " + Localizer.getString( "shareMsg_screenshot" ) );
		}
		else
		{
			NativeShareAndroid.ShareImageAndText( pathToImage, string.Empty, Configuration.ULTIMATE_SHARE_LINK + " " + Localizer.getString( "shareMsg_screenshot" ) );
		}
	}


	public void onStatisticsPressed()
	{
		// The coin animation is paused while the statistics popup covers the summary, and
		// onStatisticsClosed resumes it.
		coinButton.enableAnimation( false );
		
		SoundManager.playButton();
		
		PopupManager.instance.hudCam = Utils.getCamera( "HudCam" );
		PopupManager.instance.showStatisticsPopup( "onStatisticsClosed", gameObject );
	}
	
	
	public void onStatisticsClosed()
	{
		coinButton.enableAnimation( true );
		Configuration.lastScreen( FlurryEvents.SCREEN_SUMMARY );
	}
	


	public void onStorePressed()
	{
		SoundManager.playButton();
		
		coinButton.enableAnimation( false );
		
		// The popup manager's camera is set before each show call, so child popups use the HUD
		// camera.
		PopupManager.instance.hudCam = Utils.getCamera( "HudCam" );
		PopupManager.instance.showStorePopup( "onStoreClosed", gameObject, false );
	}
	
	
	public void onStoreClosed()
	{
		coinButton.enableAnimation( true );
		Configuration.lastScreen( FlurryEvents.SCREEN_SUMMARY );
	}


	public void onNextPressed()
	{
		print( "on next pressed" );
		SoundManager.playButton();
		PopupManager.instance.hudCam = Utils.getCamera( "HudCam" );
		// Opens the upgrades popup, passing on this popup's try-again callback and target.
		PopupManager.instance.showUpgradesPopup( string.Empty, gameObject, true, levelController, true, tryAgainCallback, tryAgainCallbackTarget );
	}
	
	
	private void Update()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			// Child popups change the last-screen marker, so Escape is left to them until their
			// close callbacks restore it.
			if( Configuration.lastScreen() == FlurryEvents.SCREEN_SUMMARY )
			{
				onHomePressed();
			}
		}
	}


	private void OnDestroy()
	{
		// Goals are rebuilt and the temporary screenshot is removed whenever the summary goes
		// away.
		GoalsData.setupCurrentGoals();
		
		string pathToImage = System.IO.Path.Combine( Application.persistentDataPath, screenshotFilename );
		if( File.Exists( pathToImage ) )
		{
			File.Delete( pathToImage );
		}
		

		InteractionUtils.removeObject( nextButton );
		InteractionUtils.removeObject( cherriesButton );
		InteractionUtils.removeObject( melonsButton );
		InteractionUtils.removeObject( homeButton );
		InteractionUtils.removeObject( shareButton );
		InteractionUtils.removeObject( statisticsButton );
	}
}
