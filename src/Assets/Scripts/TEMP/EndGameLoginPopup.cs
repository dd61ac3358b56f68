/*
 * An end-of-game popup that animates in, fills localized text, and at certain real levels either
 * shows a play message or unlocks the cave zone. Every close route (close button, second button,
 * Escape, invite success) goes through onClosePressed. That method shrinks the content and, when
 * the animation ends, onContentScaled calls closedCallback on callbackTarget by SendMessage and
 * removes the popup through PopupManager. Facebook event handlers are attached on demand and all
 * detached again in OnDestroy. Analytics go out under one event name with a single key/value
 * parameter.
 */
using UnityEngine;
using Prime31;
using System.Collections.Generic;

public class EndGameLoginPopup : MonoBehaviour
{
	/// <summary>
	/// Compared with LevelUtils.getRealLevel() to choose which variant of the popup to show.
	/// </summary>
	private const int     PLAY_POPUP_LEVEL  = 1;
	private const int     LOGIN_POPUP_LEVEL = 2;

	public GameObject     content;
	public CCText         titleText;
	public CCText         description;
	public GameObject     closeButton;
	public GameObject     uselessButton;
	public Texture2D      newTexture;
	public Renderer       pictureRenderer;

	public string         closedCallback;
	public GameObject     callbackTarget;



	void Start()
	{
		// Grows the content from zero to its authored scale over 0.5 s with an overshoot.
		iTween.ScaleFrom( content, iTween.Hash(	"x", 0, 
												"y", 0, 
												"time", 0.5f,
												"easetype", "easeOutBack" ) );

		// Marks this popup as the current screen; Update's Escape handling depends on this value.
		Configuration.lastScreen( FlurryEvents.SCREEN_SUMMARY_LOGIN );

		titleText.Font = FontLocalizer.getFont();
		titleText.renderer.materials = new Material[] { FontLocalizer.getShadow(), 
														 FontLocalizer.getOutline( FontOutlineColor.Black ) };
		titleText.Text = Localizer.getString( "loginPopup_title" );

		description.Font = FontLocalizer.getFont();
		description.renderer.materials = new Material[] { FontLocalizer.getSmooth() };
		description.Text = Localizer.getString( "unlockModule_description", new string[] { ZoneController.LVL_UNLOCK_CAVE.ToString() } );

		pictureRenderer.material.mainTexture = newTexture;
		
		// For any other level the default title and description set above remain. Level 1 shows
		// the play title. The cave level unlocks the zone on display. Both show the second button.
		int level = LevelUtils.getRealLevel();
		if( level == PLAY_POPUP_LEVEL )
		{
        	titleText.Text = Localizer.getString( "unlockModule_titlePlay", new string[] { ZoneController.LVL_UNLOCK_CAVE.ToString() } );
        	description.Text = string.Empty;
			uselessButton.SetActive( true );
		}
		else if( level == ZoneController.LVL_UNLOCK_CAVE )
		{
			ZoneController.instance.unlockZone( ZONE_TYPE.CAVE );
        	titleText.Text = Localizer.getString( "unlockModule_titleUnlocked" );
        	description.Text = string.Empty;
			uselessButton.SetActive( true );
		}
		
		// Both buttons call onClosePressed on this object, hit-tested with the HUD camera.
		InteractionUtils.addObject( closeButton, "onClosePressed", gameObject, Utils.getCamera( "HudCam" ) );
		InteractionUtils.addObject( uselessButton, "onClosePressed", gameObject, Utils.getCamera( "HudCam" ) );
	}


	private void onInvitePressed()
	{
		SoundManager.playButton();
		// These handlers are detached on invite success or in OnDestroy.
		FacebookManager.dialogCompletedWithUrlEvent += onInviteDialogSuccess;
		FacebookManager.dialogFailedEvent += onInviteDialogFailed;
		FacebookOperations.instance.openInviteDialog();
		
		logFlurryEvent( FlurryEvents.WITH_INVITE, FlurryEvents.CLICKED );
	}
	
	
	public void onClosePressed()
	{
		Configuration.lastScreen( FlurryEvents.SCREEN_SUMMARY );		
		SoundManager.playButton();
		
		// Removal waits for this 0.5 s shrink, because onContentScaled only runs from its
		// onComplete.
		iTween.ScaleTo( content, iTween.Hash(	"x", 0, 
												"y", 0, 
												"time", 0.5f,
												"easetype", "easeInBack" ,
												"onComplete", "onContentScaled",
												"onCompleteTarget", gameObject ) );
		
		if( LevelUtils.getRealLevel() == LOGIN_POPUP_LEVEL )
		{
		}
	}
	
	
	private void onContentScaled()
	{
		Configuration.lastScreen( FlurryEvents.SCREEN_SUMMARY );
		// Whoever creates the popup must set callbackTarget and closedCallback.
		callbackTarget.SendMessage( closedCallback );
		PopupManager.instance.removePopup( gameObject );
	}
	
	
	private void onLoginSucceeded()
	{
		// Detaching first means one login session unlocks and closes only once.
		FacebookManager.sessionOpenedEvent -= onLoginSucceeded;
		
		ZoneController.instance.unlockZone( ZONE_TYPE.CAVE );
		onClosePressed();
		
		logFlurryEvent( FlurryEvents.WITH_LOGIN, FlurryEvents.SUCCEEDED );
	}
	
	
	private void onInviteDialogSuccess( string url )
	{
		// Detaching both handlers keeps a later dialog from unlocking and closing again.
		FacebookManager.dialogCompletedWithUrlEvent -= onInviteDialogSuccess;
		FacebookManager.dialogFailedEvent -= onInviteDialogFailed;
		
		ZoneController.instance.unlockZone( ZONE_TYPE.CAVE );
		onClosePressed();
		
		logFlurryEvent( FlurryEvents.WITH_INVITE, FlurryEvents.SUCCEEDED );
	}
	
	
	private void onInviteDialogFailed( P31Error error )
	{
	
		
	}


	private void Update()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			// onClosePressed switches lastScreen to the summary, so repeated Escape presses during
			// the closing animation do nothing.
			if( Configuration.lastScreen() == FlurryEvents.SCREEN_SUMMARY_LOGIN )
			{
				onClosePressed();
			}
		}
	}

	private void logFlurryEvent( string key, string param )
	{
		// One entry, e.g. WITH_INVITE → CLICKED, logged under the cave-unlock popup event.
		Dictionary<string, string> param1 = new Dictionary<string, string>(); 
		param1[ key ] = param;
		FlurryAnalytics.logEvent( FlurryEvents.CAVE_UNLOCK_POPUP, param1 );
	}


	private void OnDestroy()
	{
		// Removing a handler that was never added has no effect, so this runs unconditionally.
		FacebookManager.dialogCompletedWithUrlEvent -= onInviteDialogSuccess;
		FacebookManager.dialogFailedEvent -= onInviteDialogFailed;
		FacebookManager.sessionOpenedEvent -= onLoginSucceeded;
		
		InteractionUtils.removeObject( closeButton );
		InteractionUtils.removeObject( uselessButton );
	}
}
