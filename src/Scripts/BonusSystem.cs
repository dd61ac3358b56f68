/*
 * A scene singleton that grants time-based rewards. On Awake the first instance registers itself
 * and sorts the time since the stored bonus timestamp into a BonusState; later instances do
 * neither. The card and weekly grants read the server clock and do nothing when the connection
 * failed. After their interval of one or seven days, each grant adds a reward and stores the
 * current server time, so the next grant waits a full interval again.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class BonusSystem : MonoBehaviour {
	
	public static BonusSystem instance;
	public static BonusState bonusState;
	
	public void Awake() {
		// A second copy returns here, leaving instance and bonusState as the first one set them.
		if(instance) {
			print ("Only one instance of the BonusSystem script in a scene is allowed");
			return;
		}else{
			instance = this;
		}
		
		willShowBonus();
	}
	
	private void willShowBonus() {
		// Uses the device clock, unlike the grant methods, which use server time.
		int now = (int)Utils.getTimeStamp(System.DateTime.Now);
		// Example: with a stored stamp of 1000, oneDayAfter is 87400 and twoDaysAfter is 173800. A
		// now of 87400 is still NO_MELONS_YET, 87401 is GET_MELONS, and 173800 is RESET.
		int oneDayAfter = Configuration.bonusTimestamp() + (24*60*60);
		int twoDaysAfter = Configuration.bonusTimestamp() + (2*24*60*60);
		
		if(now <= oneDayAfter) {
			bonusState = BonusState.NO_MELONS_YET;
		}else if(now > oneDayAfter && now < twoDaysAfter) {
			bonusState = BonusState.GET_MELONS;
		}else if(now >= twoDaysAfter) {
			bonusState = BonusState.RESET;
		}
	}
	
	public void tryGiveCardBonus() {
		if(ServerTime.instance.conState == CONNECTION_STATE.FAILED) {
			print("Time unknown! Not giving bonus card.");
			return;
		}
		
		int intervalSecs = 24 * 60 * 60;
		if(Configuration.cardBonusTimestamp() + intervalSecs <= ServerTime.instance.serverTime) {
			print ("Giving card bonus.");
			string freeCard = ScratchData.CARD_TYPE_NAME[CARD_TYPE.FREE];
			Configuration.scratchCards(freeCard, Configuration.scratchCards(freeCard) + 1);
			// Storing the current server time, rather than the old stamp plus the interval, means
			// missed days do not pile up into extra cards.
			Configuration.cardBonusTimestamp(ServerTime.instance.serverTime);
		}
	}
	
	//return true if bonus was increased
	public bool tryGiveJuliusBonus() {
		
		if(ServerTime.instance.conState == CONNECTION_STATE.FAILED) {
			print("Time unknown! Not giving bonus card.");
			return false;
		}
		
		int intervalSecs = 7 * 24 * 60 * 60;
		if(Configuration.juliusBonusTimestamp() + intervalSecs <= ServerTime.instance.serverTime) {
			print ("Giving julius bonus.");
			receivePack("pack1", 1);
			Configuration.juliusBonusTimestamp(ServerTime.instance.serverTime);
			return true;
		}
		return false;
	}
	
	private void receivePack(string valueId, int quantity) {
		print("receivePack");
		// Each pack amount is multiplied by quantity. The casts throw if the pack or one of its
		// keys is missing.
		Hashtable pack = (Hashtable)ProductIds.PACKS_VALUES[valueId];
		int cherries = (int)pack["cherries"] * quantity;
		int melons = (int)pack["melons"] * quantity;
		int lightnings = (int)pack["turbos"] * quantity;
		
		//add the packets to our inventory
		Configuration.cherries(Configuration.cherries() + cherries);
		Configuration.melons(Configuration.melons() + melons);
		Configuration.lightnings(Configuration.lightnings() + lightnings);
		// Saves before the popup so the added currency persists even if the game closes.
		PlayerPrefs.Save();
		
		//inform the user that their purchase was successful
		string msg = "Congratulations! Your weekly reward is: Starter Pack";
		PopupManager.instance.showOkPopup(msg, "onBonusGiven",gameObject);
	}
	
	/// <summary>
	/// Does nothing; it gives the popup above a method of that name on this object.
	/// </summary>
	private void onBonusGiven() {}
}
