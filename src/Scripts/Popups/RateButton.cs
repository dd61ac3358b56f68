/*
 * Sets up a localized "rate us" description and button when the object starts. Text size and
 * button scale are adjusted for certain system languages. The button is registered with the
 * interaction system on the HUD camera, so a press calls onRateUsPressed on this object. OnDestroy
 * unregisters the button.
 */
using UnityEngine;

public class RateButton : MonoBehaviour
{
	public CCText rateUsDescription;
	public TextMesh rateUsButtonText;
	public Shader labelTextNewShader;
	public GameObject rateUsButton;
	
	void Start ()
	{
		// RATE US DESCRIPTION	
		rateUsDescription.Font = FontLocalizer.getFont();
		rateUsDescription.gameObject.renderer.materials = new Material[]{FontLocalizer.getSmooth()};
		rateUsDescription.Text = Localizer.getString("buyFruits_rateUsDescription");
		
		// This check reads the language from Application.systemLanguage, while the button checks
		// below go through Localizer.GetApplicationSystemLanguage.
		if(Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Turkish)
		{
			rateUsDescription.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			rateUsDescription.Width = 7;
		}
		
		// RATE US BUTTON TEXT
		rateUsButtonText.renderer.material.shader = labelTextNewShader;
		rateUsButtonText.text = Localizer.getString("buyFruits_rateUs");
		
		// Languages that match none of these branches keep the character size and button scale set
		// on the prefab.
		if(Localizer.GetApplicationSystemLanguage() == SystemLanguage.Bulgarian ||
		   Localizer.GetApplicationSystemLanguage() == SystemLanguage.Spanish ||
		   Localizer.GetApplicationSystemLanguage() == SystemLanguage.French ||
		   Localizer.GetApplicationSystemLanguage() == SystemLanguage.Korean ||
		   Localizer.GetApplicationSystemLanguage() == SystemLanguage.Chinese)
		{
			rateUsButtonText.characterSize = 0.075f;
		}
		else if(Localizer.GetApplicationSystemLanguage() == SystemLanguage.Japanese)
		{
			rateUsButtonText.characterSize = 0.05f;
			rateUsButton.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
		}
		else if(Localizer.GetApplicationSystemLanguage() == SystemLanguage.Russian ||
		        Localizer.GetApplicationSystemLanguage() == SystemLanguage.Turkish ||
		        Localizer.GetApplicationSystemLanguage() == SystemLanguage.German)
		{
			rateUsButtonText.characterSize = 0.07f;
			rateUsButton.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
		}
		
		InteractionUtils.addObject(rateUsButton, "onRateUsPressed", gameObject, Utils.getCamera("HudCam"));
	}
	
	public void onRateUsPressed()
	{
		SoundManager.playButton();
		
		// Opens the app's store listing through a market URL.
		Application.OpenURL("market://details?id=com.velsato.runningwithsanta2");
	}
	
	void OnDestroy()
	{
		// Unregistering on destroy keeps the interaction system from holding a destroyed button.
		InteractionUtils.removeObject(rateUsButton);
	}
}
