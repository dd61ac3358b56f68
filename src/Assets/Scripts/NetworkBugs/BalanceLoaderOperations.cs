/*
 * Loads game balance settings from XML and writes them into static fields of many game classes.
 * The coroutine loadBalanceDataXML either reads the bundled TextAsset or, when the static flag is
 * off, downloads the XML and falls back to the bundled copy on a network error. Both routes build
 * an XmlDocument and pass it to parseData, which reads fixed paths under the balanceData root.
 * Other classes see the new values only once this coroutine has reached parseData, so reads made
 * earlier get whatever the fields held before. A missing node or a malformed number stops parsing
 * partway, keeping values already written and leaving the rest unchanged.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class BalanceLoaderOperations : MonoBehaviour {

	/// <summary>
	/// While this is true the download branch is not taken and only the bundled XML is read.
	/// </summary>
	private static bool USING_LOCAL_XML = true;
	/// <summary>
	/// Address requested by the download branch; its response must use the same balanceData layout
	/// that parseData expects.
	/// </summary>
	private string BALANCE_DATA_XML = "http://balance.example/game-configuration/google/com.example.turbobugs2";

	/// <summary>
	/// Bundled balance XML assigned in the Inspector; it is both the default source and the
	/// fallback after a failed download, and an unassigned asset makes loadLocalXml throw.
	/// </summary>
	public TextAsset xmlData;

	//if unable to get remote xml, default to local
	public IEnumerator loadBalanceDataXML () {

		if (USING_LOCAL_XML) {
			loadLocalXml ();
			print ("Using Local Balance");
		} else {
			// Must be run through StartCoroutine, since the download result is only available
			// after the yield below resumes.
			WWW www = new WWW (BALANCE_DATA_XML);
			yield return www;
	
			// Only an empty or null error counts as success, so the body text is parsed only when
			// no error was reported.
			if (string.IsNullOrEmpty (www.error)) {
			
				// Hands the raw downloaded text to Configuration before parsing, so it receives
				// the text even if parseData later throws on it.
				Configuration.remoteBalance(www.text);

				XmlDocument xmlDoc = new XmlDocument ();
				// With no resolver, external references in the document, such as a DTD, are not
				// fetched while loading.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml (www.text);
				parseData (xmlDoc);

			} else {
				Debug.Log ("ERROR remote balance: " + www.error);
				// A failed download falls back to the bundled asset, so the game still gets a full
				// set of values.
				loadLocalXml ();
			}
		}
	}

	private void loadLocalXml () {
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc.XmlResolver = null;
		print ("loading local balance XML");

		xmlDoc.LoadXml (xmlData.text);
		parseData (xmlDoc);
	}

	/// <summary>
	/// Every SelectSingleNode here returns null for a missing element, and reading InnerText then
	/// throws; outside the character loop nothing catches it, so later assignments are skipped.
	/// Single.Parse and Int32.Parse follow the current culture, so decimal separators depend on the
	/// device settings.
	/// </summary>
	private void parseData (XmlDocument xmlDoc) {
		Configuration.MODULE_TYPE_CHANGE_DISTANCE 	= System.Int32.Parse (xmlDoc.SelectSingleNode ("balanceData/moduleTypeChangeDistance").InnerText);
		Configuration.MIN_START_SPEED 				= System.Single.Parse (xmlDoc.SelectSingleNode ("balanceData/minStartSpeed").InnerText);
		Configuration.MIN_START_SPEED_TUTORIAL 		= System.Single.Parse (xmlDoc.SelectSingleNode ("balanceData/minStartSpeedTutorial").InnerText);
		
		Configuration.MAX_SPEED 					= System.Single.Parse (xmlDoc.SelectSingleNode ("balanceData/maxSpeed").InnerText);
		Configuration.DISTANCE_BEFORE_FIRST_POWERUP = System.Int32.Parse (xmlDoc.SelectSingleNode ("balanceData/distanceBeforeFirstPowerUp").InnerText);
		Configuration.DISTANCE_BEFORE_NEXT_POWERUP  = System.Int32.Parse (xmlDoc.SelectSingleNode ("balanceData/distanceBeforeNextPowerUp").InnerText);
		Configuration.DISTANCE_BEFORE_YELLOW 		= System.Int32.Parse (xmlDoc.SelectSingleNode ("balanceData/distanceBeforeYellow").InnerText);
		Configuration.XP_PER_LEVEL 					= System.Int32.Parse (xmlDoc.SelectSingleNode ("balanceData/xpPerLevel").InnerText);
		Configuration.EASY_MODE 					= System.Int32.Parse (xmlDoc.SelectSingleNode ("balanceData/easyModeLevel").InnerText);
		Configuration.REVIEW_REWARD 				= System.Int32.Parse (xmlDoc.SelectSingleNode ("balanceData/reviewReward").InnerText);
		Configuration.LOGIN_REWARD 					= System.Int32.Parse (xmlDoc.SelectSingleNode ("balanceData/loginReward").InnerText);
		
		Configuration.DISTANCE_BEFORE_FIRST_POWERDOWN = System.Int32.Parse (xmlDoc.SelectSingleNode ("balanceData/distanceBeforeFirstPowerDown").InnerText);
		Configuration.DISTANCE_BEFORE_NEXT_POWERDOWN = System.Int32.Parse (xmlDoc.SelectSingleNode ("balanceData/distanceBeforeNextPowerDown").InnerText);
		
		// These read elements spelled shoudPlacePowerUp and shoudPlacePowerDown, so the XML must
		// use that exact spelling.
		Module.SHOULD_PLACE_POWER_UP				= System.Int32.Parse (xmlDoc.SelectSingleNode ("balanceData/shoudPlacePowerUp").InnerText);
		Module.SHOULD_PLACE_POWER_DOWN				= System.Int32.Parse (xmlDoc.SelectSingleNode ("balanceData/shoudPlacePowerDown").InnerText);

		//ProductIds
		XmlNodeList products		= xmlDoc.SelectNodes ("balanceData/store/product");
		foreach (XmlNode product in products) {
			// The id attribute is the key in both tables; a product without a bonus attribute
			// throws on this line after its VALUES entry has already been written.
			ProductIds.VALUES[product.Attributes.GetNamedItem("id").Value.ToString()]	= int.Parse (product.InnerText.ToString());	
			ProductIds.BONUS[product.Attributes.GetNamedItem("id").Value.ToString()]	= int.Parse (product.Attributes.GetNamedItem("bonus").Value.ToString());	
		}
	
		//StorePackes
		XmlNodeList storePacks		= xmlDoc.SelectNodes ("balanceData/storePacks/product");
		foreach (XmlNode storePack in storePacks) {
			// The pack table for this id must already exist in PACKS_VALUES; this loop only
			// overwrites its three counts and never adds a new pack.
			Hashtable h				= (Hashtable)ProductIds.PACKS_VALUES[storePack.Attributes.GetNamedItem("id").Value.ToString()];
				
			h["cherries"]			= int.Parse (storePack.SelectSingleNode("cherries").InnerText.ToString());
			h["melons"]				= int.Parse (storePack.SelectSingleNode ("melons").InnerText.ToString());
			h["turbos"]				= int.Parse (storePack.SelectSingleNode("turbos").InnerText.ToString());
		}

		//Upgrades
		XmlNodeList upgrades		= xmlDoc.SelectNodes ("balanceData/upgrades/upgrade");
		foreach (XmlNode upgrade in upgrades) {
			Upgrades.PRICE_BASE[upgrade.Attributes.GetNamedItem("id").Value.ToString()]			= int.Parse (upgrade.SelectSingleNode("basePrice").InnerText.ToString());
			// reqLevel is optional; when it is absent the upgrade keeps whatever REQUIRED_LEVEL
			// value it already had.
			if (upgrade.SelectSingleNode("reqLevel") != null) {
				Upgrades.REQUIRED_LEVEL[upgrade.Attributes.GetNamedItem("id").Value.ToString()]	= int.Parse (upgrade.SelectSingleNode("reqLevel").InnerText.ToString());
			}
		}

		//powerUps
		PowerUp.BASE_GREEN_CHERRY_AMOUNT 				= int.Parse (xmlDoc.SelectSingleNode ("balanceData/baseGreenCherryAmount").InnerText);
		PowerUp.UPDATE_DISTANCE_BEFORE_YELLOW			= int.Parse (xmlDoc.SelectSingleNode ("balanceData/updateDistanceBeforeYellow").InnerText);
		PowerUp.UPDATE_YELLOW_CHERRY_AMOUNT 			= int.Parse (xmlDoc.SelectSingleNode ("balanceData/updateYellowCherryAmount").InnerText);
		PowerUp.UPDATE_SAVE_ME_COST						= int.Parse (xmlDoc.SelectSingleNode ("balanceData/upgradeSaveMeCost").InnerText);
	
		//MagnetController
		MagnetController.BASE_MAGNET_TIME 				= int.Parse (xmlDoc.SelectSingleNode ("balanceData/baseMagnetTime").InnerText);
		MagnetController.UPDATE_MAGNET_TIME				= int.Parse (xmlDoc.SelectSingleNode ("balanceData/upgradeMagnetTime").InnerText);
		
		//LightningController
		LightningController.BASE_LIGHTNING_TIME 		= int.Parse (xmlDoc.SelectSingleNode ("balanceData/baseFlashTime").InnerText);
		LightningController.UPDATE_LIGHTNING_TIME 		= int.Parse (xmlDoc.SelectSingleNode ("balanceData/upgradeFlashTime").InnerText);
		LightningController.FILL_TURBO_TIME				= int.Parse (xmlDoc.SelectSingleNode ("balanceData/fillFlashTime").InnerText);
		LightningController.UPDATE_TURBO_RECHARGE_TIME 	= int.Parse (xmlDoc.SelectSingleNode ("balanceData/upgradeFlashRechargeTime").InnerText);

		//ShieldController
		ShieldController.BASE_SHIELD_TIME				= int.Parse (xmlDoc.SelectSingleNode ("balanceData/baseShieldTime").InnerText);

		//DrunkController
		DrunkController.UPDATE_DRUNK_DECREASE_TIME 		= int.Parse (xmlDoc.SelectSingleNode ("balanceData/upgradeDrunkDecreaseTime").InnerText);
		
		//MistController
		MistController.UPDATE_MIST_DECREASE_TIME 		= int.Parse (xmlDoc.SelectSingleNode ("balanceData/upgradeMistDecreaseTime").InnerText);

		// The base drunk and mist times come after their upgrade values, so a missing upgrade
		// element leaves these base times unread as well.
		DrunkController.BASE_DRUNK_TIME					= int.Parse (xmlDoc.SelectSingleNode ("balanceData/baseDrunkTime").InnerText);
		MistController.BASE_MIST_TIME					= int.Parse (xmlDoc.SelectSingleNode ("balanceData/baseMistTime").InnerText);

		//scratch cards balance
		ScratchData.WIN_CHERRIES_LOWER					= int.Parse (xmlDoc.SelectSingleNode ("balanceData/scratchCardsWinCherriesLowerBound").InnerText);
		ScratchData.WIN_CHERRIES_UPPER					= int.Parse (xmlDoc.SelectSingleNode ("balanceData/scratchCardsWinCherriesUpperBound").InnerText);

		ScratchData.WIN_LIGHTNINGS_LOWER				= int.Parse (xmlDoc.SelectSingleNode ("balanceData/scratchCardsWinLightningsLowerBound").InnerText);
		ScratchData.WIN_LIGHTNINGS_UPPER				= int.Parse (xmlDoc.SelectSingleNode ("balanceData/scratchCardsWinLightningsUpperBound").InnerText);

		ScratchData.WIN_MELONS_LOWER					= int.Parse (xmlDoc.SelectSingleNode ("balanceData/scratchCardsWinMelonsLowerBound").InnerText);
		ScratchData.WIN_MELONS_UPPER					= int.Parse (xmlDoc.SelectSingleNode ("balanceData/scratchCardsWinMelonsUpperBound").InnerText);

		ScratchData.FIRST_TIME_BONUS					= int.Parse (xmlDoc.SelectSingleNode ("balanceData/scratchCardsFirstTimeBonus").InnerText);
		ScratchData.PAID_BONUS							= int.Parse (xmlDoc.SelectSingleNode ("balanceData/scratchCardsPaidBonus").InnerText);
		ScratchData.LOSE_STREAK_BONUS					= int.Parse (xmlDoc.SelectSingleNode ("balanceData/scratchCardsLoseStreakBonus").InnerText);
		ScratchData.LOSE_STREAK_INTERVAL				= int.Parse (xmlDoc.SelectSingleNode ("balanceData/scratchCardsLoseStreak").InnerText);

		XmlNodeList scratchItems		= xmlDoc.SelectNodes ("balanceData/scratchItems/item");
		foreach (XmlNode scratchItemNode in scratchItems) {
			// Win chances are parsed as floats, keyed by the item id; an id repeated in the XML
			// ends with its last value.
			ScratchData.ITEM_TYPE_WIN_CHANCE[scratchItemNode.Attributes.GetNamedItem("id").Value.ToString()] = float.Parse (scratchItemNode.InnerText.ToString());	
		}

		//treasure box
		TreasureBoxPopup.TREASUREBOX_CHERRIES_MIN		= int.Parse (xmlDoc.SelectSingleNode ("balanceData/treasureboxCherriesMin").InnerText);
		TreasureBoxPopup.TREASUREBOX_CHERRIES_MAX		= int.Parse (xmlDoc.SelectSingleNode ("balanceData/treasureboxCherriesMax").InnerText);
		TreasureBoxPopup.TREASUREBOX_MELONS_MIN		    = int.Parse (xmlDoc.SelectSingleNode ("balanceData/treasureboxMelonsMin").InnerText);
		TreasureBoxPopup.TREASUREBOX_MELONS_MAX		    = int.Parse (xmlDoc.SelectSingleNode ("balanceData/treasureboxMelonsMax").InnerText);
		TreasureBoxPopup.TREASUREBOX_TURBOS_MIN		    = int.Parse (xmlDoc.SelectSingleNode ("balanceData/treasureboxTurbosMin").InnerText);
		TreasureBoxPopup.TREASUREBOX_TURBOS_MAX		    = int.Parse (xmlDoc.SelectSingleNode ("balanceData/treasureboxTurbosMax").InnerText);

		//DCS
		DailyChallengeSystem.DCS_LETER_AWARD	        = int.Parse (xmlDoc.SelectSingleNode ("balanceData/dcsLetterAward").InnerText);
		Configuration.DISTANCE_BEFORE_FIRST_LETTERTILE  = int.Parse (xmlDoc.SelectSingleNode ("balanceData/distanceBeforeFirstLetterTile").InnerText);
		Configuration.DISTANCE_BEFORE_NEXT_LETTERTILE   = int.Parse (xmlDoc.SelectSingleNode ("balanceData/distanceBeforeNextLetterTile").InnerText);

		XmlNodeList bugs		= xmlDoc.SelectNodes ("balanceData/characters/character");
		foreach (XmlNode bugNode in bugs) {
			// Every character node needs an id attribute; without one this line throws outside the
			// try below and stops parsing.
			string id = bugNode.Attributes.GetNamedItem("id").Value;

			// A character id with no entry in BUGS_DATA, or any missing child element, raises a
			// NullReferenceException that is swallowed, so that character is skipped while others
			// still load. Fields written before the failing element stay changed; for example, a
			// missing price keeps the new name and currency.
			try {
				Hashtable bugHs = (Hashtable)CharacterData.BUGS_DATA[id];
				
				string name = bugNode.SelectSingleNode ("name").InnerText;
				bugHs["name"] = name;
				
				string currency = bugNode.SelectSingleNode ("currency").InnerText;
				bugHs["currency"] = currency;
				
				int price = System.Int32.Parse (bugNode.SelectSingleNode ("price").InnerText);
				bugHs["price"] = price;
				
				int requiredLevel = System.Int32.Parse (bugNode.SelectSingleNode ("levelReq").InnerText);
				bugHs["levelReq"] = requiredLevel;
				
				int magnetBonus = System.Int32.Parse (bugNode.SelectSingleNode ("bonusMagnet").InnerText);
				bugHs["bonusMagnet"] = magnetBonus;
				
				int flashBonus = System.Int32.Parse (bugNode.SelectSingleNode ("bonusFlash").InnerText);
				bugHs["bonusFlash"] = flashBonus;
				
				// Only the exact text "true" unlocks by default; "True" or "1" yields false.
				bool isUnlocked = bugNode.SelectSingleNode ("unlockedDefault").InnerText == "true" ? true : false;
				bugHs["unlockedDefault"] = isUnlocked;
			}
			
			catch (NullReferenceException) {}
		}
	}
}
