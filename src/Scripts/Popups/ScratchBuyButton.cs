/*
 * A purchase button for scratch cards. Start reads the card count and price for this product id
 * and fills in the labels. A press stops the popup's scheduled task, logs an analytics event and
 * starts the purchase, which reports back to the scratch popup through onCardsBought.
 */
using UnityEngine;

public class ScratchBuyButton : MonoBehaviour
{
	public GameObject scratchPopup;
	public string id;

	public CCText cardsText;
	public TextMesh costTextBox;

	private int cardsCount;

	private void Start()
	{
		cardsCount = (int)ProductIds.VALUES[id];
		cardsText.Font = FontLocalizer.getFont();
		cardsText.gameObject.renderer.materials = new []{ FontLocalizer.getShadow() };
		// For example, a product value of 5 shows as "5" followed by the localized word for
		// scratch cards.
		cardsText.Text = cardsCount.ToString() + " " + Localizer.getString("scratchCard_scratchCards");

		string price = (string)ProductIds.PRODUCTS_PRICE[id];

		// When no price is stored, the localized "buy" text takes its place.
		if (string.IsNullOrEmpty(price))
		{
			price = Localizer.getString("buyFruits_buy");
		}

		costTextBox.text = price;

		InteractionUtils.addObject(gameObject, "onBuyButtonPressed", gameObject, Utils.getCamera("HudCam"));
	}

	private void onBuyButtonPressed()
	{
		scratchPopup.SendMessage("stopScheduledTask");
		SoundManager.playBuy();

		// In the editor, cards are added straight to the paid count and the popup is told about
		// them before the real purchase call.
		if (Application.isEditor)
		{
			var freeCards = ScratchData.CARD_TYPE_NAME[CARD_TYPE.PAID];
			Configuration.scratchCards(freeCards, Configuration.scratchCards(freeCards) + (int)ProductIds.VALUES[id]);
			scratchPopup.SendMessage("onCardsBought");
		}

		flurryBuyButton();

		// The purchase code is given the HUD camera before buyProduct runs.
		PurchaseOperations.instance.hudCam = Utils.getCamera("HudCam");
		PurchaseOperations.instance.buyProduct(id, 1, "onCardsBought", scratchPopup);
	}

	private void flurryBuyButton()
	{
		Prime31.FlurryAnalytics.logEvent(FlurryEvents.CARDS_BUY_CLICK);
	}

	private void OnDestroy()
	{
		InteractionUtils.removeObject(gameObject);
	}
}
