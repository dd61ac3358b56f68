/*
 * Shows one of two popup modes chosen by isForRate, which must be set before Start: an offer-wall
 * panel with localized texts, or a rating panel. Start binds the close button plus the button for
 * that mode, and OnDestroy unbinds the same pair. Closing by button or Escape sends closedCallback
 * to callbackTarget and then removes the popup.
 */
using UnityEngine;

public class FreePopup : MonoBehaviour
{
	/// <summary>
	/// The method name is delivered with SendMessage on close. A null callbackTarget makes
	/// onClosePressed throw before the popup is removed.
	/// </summary>
	[HideInInspector]	
	public string         closedCallback;
	[HideInInspector]
	public GameObject     callbackTarget;
	/// <summary>
	/// Read in Start, onClosePressed and OnDestroy. Changing it after Start would make OnDestroy
	/// unbind a different button from the one that was bound.
	/// </summary>
	[HideInInspector]	
	public bool           isForRate;
	
	public GameObject     offerwalls;
	public GameObject     rateOptions;
	
	public GameObject       closeButton;
	public CCText           closeText;
	
	public CCText           titleText;
	public CCText           tapJoyDesc;
	public GameObject       tapjoyButton;
	public GameObject		rateButton;

	
	void Start()
	{
		Configuration.lastScreen( FlurryEvents.SCREEN_FREE );
		
		closeText.Font = FontLocalizer.getFont();
		closeText.renderer.materials = new Material[] { FontLocalizer.getOutline( FontOutlineColor.Black ) };
		closeText.Text = Localizer.getString( "popup_close" );
		
		if( !isForRate )
		{
			rateOptions.SetActive( false );
			offerwalls.SetActive( true );
			
			titleText.Font = FontLocalizer.getFont();
			titleText.renderer.materials = new Material[] { FontLocalizer.getShadow(), 
															 FontLocalizer.getOutline( FontOutlineColor.Black ) };
			titleText.Text = Localizer.getString( "freePopup_title" );
			
			tapJoyDesc.Font = FontLocalizer.getFont();
			tapJoyDesc.renderer.materials = new Material[] { FontLocalizer.getSmooth() };
			tapJoyDesc.Text = Localizer.getString( "freePopup_tapjoyDesc" );

			InteractionUtils.addObject( tapjoyButton, "onTapjoyPressed", gameObject, Utils.getCamera( "HudCam" ) );
		}
		else
		{
			offerwalls.SetActive( false );
			rateOptions.SetActive( true );

			titleText.Text = "Social";

			InteractionUtils.addObject( rateButton, "onRatePressed", gameObject, Utils.getCamera( "HudCam" ) );
		}
		
		InteractionUtils.addObject( closeButton, "onClosePressed", gameObject, Utils.getCamera( "HudCam" ) );
	}
	
	
	/// <summary>
	/// Unlike the summary popup, Escape closes this popup without checking the last-screen marker.
	/// </summary>
	private void Update()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			onClosePressed();
		}
	}
	

	public void onTapjoyPressed()
	{
		TapjoyPlugin.ShowOffers();
	}
	
	
	public void onClosePressed()
	{
		SoundManager.playButton();
		// In rating mode, the scratch-card screen is restored as the last screen before the
		// opener's callback runs.
		if( isForRate )
		{
			Configuration.lastScreen( FlurryEvents.SCREEN_SCRATCH_CARD );
		}

		callbackTarget.SendMessage( closedCallback );
		PopupManager.instance.removePopup( gameObject );
	}


	public void onRatePressed()
	{
		Application.OpenURL( Configuration.MARKET_PAGE );
	}


	/// <summary>
	/// Unbinds the mode-specific button matching the one Start bound, then the close button.
	/// </summary>
	private void OnDestroy()
	{
		if( !isForRate )
		{
			InteractionUtils.removeObject( tapjoyButton );
		}
		else
		{
			InteractionUtils.removeObject( rateButton );
		}

		InteractionUtils.removeObject( closeButton );
	}
}
