/*
 * Labels one shop item, chosen by id, and starts its purchase when tapped. Start applies the
 * localized font, shows a bonus line when the product's bonus entry is positive and hides it when
 * it is zero or less, then fills the quantity text from ProductIds: single counts for cherry and
 * melon items, three counts for packs, and a fixed 20 melons for the rewarded-video item. A tap is
 * ignored while the shared scroller is moving and otherwise buys one unit through
 * PurchaseOperations.
 */
using UnityEngine;
using System.Collections;

public class FruitsBuyQuantity : MonoBehaviour
{
    /// <summary>
    /// Product key looked up in ProductIds tables and passed to the purchase call.
    /// </summary>
    public string id;
    public CCText fruitsQuantityText;
    public CCText description;
    public VerticalScroller scroller;

    // Use this for initialization
    void Start()
    {
        fruitsQuantityText.Font = FontLocalizer.getFont();
        fruitsQuantityText.renderer.materials = new Material[1] {FontLocalizer.getSmooth()};
          
        // With a null bonus entry this block is skipped and the description keeps whatever text it
        // already has.
        if (ProductIds.BONUS[id] != null)
        {
            if ((int)ProductIds.BONUS[id] > 0)
            {
                description.Font = FontLocalizer.getFont();
                description.renderer.materials = new Material[1] { FontLocalizer.getSmooth() };

                // The bonus amount is inserted into the localized bonus template as its single
                // argument.
                description.Text = Localizer.getString("buyFruits_bonus", new string[1] { Utils.intToString((int)ProductIds.BONUS[id])});
            } else {
                description.gameObject.SetActive(false);
            }
        }

        // An id not listed here leaves the quantity text as it was, apart from the rewarded-video
        // case handled after the switch.
        switch (id)
        {
            case "cherries1":
            {
                fruitsQuantityText.Text = Localizer.getString("buyFruits_cherries", new string[1] { Utils.intToString((int)ProductIds.VALUES[id]) });
                break;
            }
            case "cherries2":
            {
                fruitsQuantityText.Text = Localizer.getString("buyFruits_cherries", new string[1] { Utils.intToString((int)ProductIds.VALUES[id]) });
                break;
            }
            case "cherries3":
            {
                fruitsQuantityText.Text = Localizer.getString("buyFruits_cherries", new string[1] { Utils.intToString((int)ProductIds.VALUES[id]) });
                break;
            }
            case "cherries4":
            {
                fruitsQuantityText.Text = Localizer.getString("buyFruits_cherries", new string[1] { Utils.intToString((int)ProductIds.VALUES[id]) });
                break;
            }
            case "melons1":
            {
                fruitsQuantityText.Text = Localizer.getString("buyFruits_melons", new string[1] { Utils.intToString((int)ProductIds.VALUES[id]) });
                break;
            }
            case "melons2":
            {
                fruitsQuantityText.Text = Localizer.getString("buyFruits_melons", new string[1] { Utils.intToString((int)ProductIds.VALUES[id]) });
                break;
            }
            case "melons3":
            {
            fruitsQuantityText.Text = Localizer.getString("buyFruits_melons", new string[1] { Utils.intToString((int)ProductIds.VALUES[id]) });
                break;
            }
            case "melons4":
            {
                fruitsQuantityText.Text = Localizer.getString("buyFruits_melons", new string[1] { Utils.intToString((int)ProductIds.VALUES[id]) });
                break;
            }
            case "pack1":
            {
                // Pack entries hold separate cherries, melons and turbos counts; turbos fill the
                // third slot of the pack template.
                Hashtable values = ProductIds.PACKS_VALUES[id] as Hashtable;

                string cherries = Utils.intToString((int)values["cherries"]);
                string melons = Utils.intToString((int)values["melons"]);
                string flashes = Utils.intToString((int)values["turbos"]);

                fruitsQuantityText.Text = Localizer.getString("buyFruits_pack", new string[3] { cherries, melons, flashes });
                break;
            }
            case "pack2":
            {
                Hashtable values = ProductIds.PACKS_VALUES[id] as Hashtable;

                string cherries = Utils.intToString((int)values["cherries"]);
                string melons = Utils.intToString((int)values["melons"]);
                string flashes = Utils.intToString((int)values["turbos"]);

                fruitsQuantityText.Text = Localizer.getString("buyFruits_pack", new string[3] { cherries, melons, flashes });
                break;
            }
            case "pack3":
            {
                Hashtable values = ProductIds.PACKS_VALUES[id] as Hashtable;

                string cherries = Utils.intToString((int)values["cherries"]);
                string melons = Utils.intToString((int)values["melons"]);
                string flashes = Utils.intToString((int)values["turbos"]);

                fruitsQuantityText.Text = Localizer.getString("buyFruits_pack", new string[3] { cherries, melons, flashes });
                break;
            }
        }

        // The rewarded-video item has no case in the switch; its amount is the literal "20", not a
        // table value.
        if (id == "melonsRewardedVideo")
        {
            fruitsQuantityText.Text = Localizer.getString("buyFruits_melons", new string[1] { "20" });
        }

        // The whole item is the tap target, read through the HUD camera.
        InteractionUtils.addObject(gameObject, "onBuyPressed", gameObject, Utils.getCamera("HudCam"));
    }

    void onBuyPressed()
    {
        // Prevents a purchase when a drag of the scroller ends over this item.
        if (scroller.isMoved()) return;
        SoundManager.playBuy();
        // The HUD camera is handed to PurchaseOperations before the purchase starts.
        PurchaseOperations.instance.hudCam = Utils.getCamera("HudCam");
        // Buys a quantity of 1 and passes null for the last two arguments.
        PurchaseOperations.instance.buyProduct(id, 1, null, null);
    }

    void OnDestroy()
    {
        // Removes the tap registration added in Start.
        InteractionUtils.removeObject(gameObject);
    }
}
