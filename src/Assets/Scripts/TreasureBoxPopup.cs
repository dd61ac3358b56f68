/*
 * Runs a treasure box popup in which each tap opens one box and grants a random reward. A
 * three-state machine drives the taps. In BEFORE_OPEN the box bobs in an endless iTween loop, and
 * OPENING lasts through the open animation and the reward tweens. AFTER_OPEN is reached once the
 * reward has landed. Each opening decrements boxes and adds cherries, melons or turbos to
 * Configuration. A tap after opening either resets the scene for the next box or, when boxes has
 * reached zero, closes the popup through the callback.
 */
using UnityEngine;
using Prime31;

public class TreasureBoxPopup : MonoBehaviour {
	
	public string closedCallback;
	public GameObject callbackTarget;
	
	public GameObject box;
	public GameObject background;
	[HideInInspector]
	public int boxes;
	public ParticleEmitter bigSun;
	
	public CCText bonusText;
	public GameObject cherry;
	public GameObject melon;
	public GameObject turbo;
	
	/// <summary>
	/// These bounds go to the int form of Random.Range, whose upper bound is exclusive: cherries
	/// come out 20 to 99, melons and turbos 2 to 9.
	/// </summary>
	public static int TREASUREBOX_CHERRIES_MIN = 20;
	public static int TREASUREBOX_CHERRIES_MAX = 100;
	public static int TREASUREBOX_MELONS_MIN = 2;
	public static int TREASUREBOX_MELONS_MAX = 10;
	public static int TREASUREBOX_TURBOS_MIN = 2;
	public static int TREASUREBOX_TURBOS_MAX = 10;
	
	/// <summary>
	/// There is no case for OPENING in onTapped, so taps during the opening are ignored.
	/// </summary>
	private TreasureBoxState currentState;
	
	// bonus object sent to top
	private GameObject currentBonusObject;
	
	private enum TreasureBoxState {
		BEFORE_OPEN,
		OPENING,
		AFTER_OPEN
	}

	void Start () {
		currentState = TreasureBoxState.BEFORE_OPEN;
		InteractionUtils.addObject(background, "onTapped", this.gameObject, Utils.getCamera("BoxCamera"));
		playIdleBoxAnim();
	}
	
	private void playIdleBoxAnim() {
		playBoxGoUp();
	}
	
	/// <summary>
	/// A hop up by 0.35 with a squash after a one-second delay. Its completion drops the box, and
	/// that drop's completion starts the next hop, so the loop runs until iTween.Stop in onTapped.
	/// Targets are taken from the current transform, so up and down cancel out only when each tween
	/// finishes.
	/// </summary>
	private void playBoxGoUp() {
		iTween.MoveTo(box, iTween.Hash(
			"y", box.transform.position.y + 0.35f,
			"time", 0.2f,
            "delay", 1,
            "easetype", "easeOutQuad",
            "onComplete", "onBoxGoneUp",
			"onCompleteTarget", this.gameObject));
		
		iTween.ScaleTo(box, iTween.Hash(
			"x", box.transform.localScale.x - 0.1f,
			"y", box.transform.localScale.y + 0.05f,
			"z", box.transform.localScale.z - 0.1f,
			"time", 0.2f,
            "delay", 1,
            "easetype", "easeOutQuad"));
	}
	
	private void onBoxGoneUp() {
		playBoxGoDown();
	}
	
	private void playBoxGoDown() {
		// Reverses the hop: down 0.35 with a bounce while undoing the squash.
		iTween.MoveTo(box, iTween.Hash(
			"y", box.transform.position.y - 0.35f,
			"time", 0.8f,
            "easetype", "easeOutBounce",
            "onComplete", "onBoxGoneDown",
			"onCompleteTarget", this.gameObject));
		
		iTween.ScaleTo(box, iTween.Hash(
			"x", box.transform.localScale.x + 0.1f,
			"y", box.transform.localScale.y - 0.05f,
			"z", box.transform.localScale.z + 0.1f,
			"time", 0.8f,
            "easetype", "easeOutBounce"));
	}
	
	private void onBoxGoneDown() {
		playBoxGoUp();
	}
	
	private void onTapped() {
		switch(currentState) {
			case TreasureBoxState.BEFORE_OPEN:
				// Stops the idle loop and snaps the box to its rest transform, because an
				// interrupted hop would leave it raised or squashed.
				iTween.Stop(box);
				box.transform.localScale = new Vector3(1f, 1f, 1f);
				box.transform.localPosition = new Vector3(0f, 0f, -1f);
				// The clip plays at triple speed, so setAfterOpen is scheduled at length divided
				// by 3: a 1.2 s clip opens in 0.4 s.
				box.animation["Open"].speed = 3f;
				box.animation.Play("Open");
				currentState = TreasureBoxState.OPENING;
				Invoke("setAfterOpen", box.animation["Open"].length / 3f);
				
				boxes--;
				
				// The reward is saved at the moment of the tap, before any reward animation plays.
				giveRandomBonus();
				
				break;
			case TreasureBoxState.AFTER_OPEN:
				// With boxes at 1, the first tap opens the box and drops the count to 0, and the
				// next tap closes the popup.
				if(boxes <= 0) {
					onClosePressed();
				} else {
					resetAll();
					currentState = TreasureBoxState.BEFORE_OPEN;
				}
				break;
		}
	}
	
	/// <summary>
	/// Restores what one opening changed: sun off, box back to its rest transform and the clip's
	/// first frame, idle loop restarted, reward hidden, bonus text lowered.
	/// </summary>
	private void resetAll() {
		bigSun.emit = false;
		bigSun.ClearParticles();
		box.transform.localScale = new Vector3(1f, 1f, 1f);
		box.transform.localPosition = new Vector3(0f, 0f, -1f);
		box.animation["Open"].time = 0f;
		box.SampleAnimation(box.animation.clip, 0f);
		playIdleBoxAnim();
		
		// reset currentBonusObject
		currentBonusObject.transform.localScale -= new Vector3(6f, 6f, 6f);
		currentBonusObject.SetActive(false);
		currentBonusObject = null;
		
		// The bonus text's start position, which onCurrentBonusDown raises by 2 in local space.
		bonusText.gameObject.transform.localPosition = new Vector3(0f, -3.7f, -0.2f);
	}
	
	/// <summary>
	/// Called through Invoke when the sped-up Open clip ends.
	/// </summary>
	private void setAfterOpen() {
		bigSun.emit = true;
		playCurrentBonusUp();
		playBoxDisappear();
	}
	
	/// <summary>
	/// Shrinks the box to nothing while dropping it one unit; no completion callback follows.
	/// </summary>
	private void playBoxDisappear() {
		iTween.ScaleTo(box, iTween.Hash(
			"x", 0,
			"y", 0,
			"z", 0,
			"time", 0.5f,
			"easetype", "easeOutSine"));
		
		iTween.MoveTo(box, iTween.Hash(
			"y", box.transform.position.y - 1f,
			"time", 0.5f,
			"easetype", "easeOutSine"));
	}
	
	private void playCurrentBonusUp() {
		// Rises 1.5 while growing by 2; onCurrentBonusUp then drops it back 1.5 with a bounce
		// while it grows 4 more.
		iTween.MoveTo(currentBonusObject, iTween.Hash(
			"y", currentBonusObject.transform.position.y + 1.5f,
			"time", 0.5f,
			"easetype", "easeOutQuad",
            "onComplete", "onCurrentBonusUp",
			"onCompleteTarget", this.gameObject));
		
		iTween.ScaleTo(currentBonusObject, iTween.Hash(
			"x", currentBonusObject.transform.localScale.x + 2f,
			"y", currentBonusObject.transform.localScale.y + 2f,
			"z", currentBonusObject.transform.localScale.z + 2f,
			"time", 0.5f,
			"easetype", "easeInQuad"));
	}
	
	private void onCurrentBonusUp() {
		playCurrentBonusDown();
	}
	
	private void playCurrentBonusDown() {
		iTween.MoveTo(currentBonusObject, iTween.Hash(
			"y", currentBonusObject.transform.position.y - 1.5f,
			"time", 1f,
            "easetype", "easeOutBounce",
            "onComplete", "onCurrentBonusDown",
			"onCompleteTarget", this.gameObject));
		
		iTween.ScaleTo(currentBonusObject, iTween.Hash(
			"x", currentBonusObject.transform.localScale.x + 4f,
			"y", currentBonusObject.transform.localScale.y + 4f,
			"z", currentBonusObject.transform.localScale.z + 4f,
			"time", 1f,
            "easetype", "easeOutQuad"));
	}
	
	private void onCurrentBonusDown() {
		iTween.MoveTo(bonusText.gameObject, iTween.Hash(
			"y", bonusText.gameObject.transform.localPosition.y + 2f,
			"time", 0.2f,
			"islocal", true,
			"easetype", "easeOutSine"));
		
		// This is the only place the state becomes AFTER_OPEN, so taps stay ignored until the
		// reward has landed.
		currentState = TreasureBoxState.AFTER_OPEN;
	}
	
	private void giveRandomBonus() {
		// The int form yields 1, 2 or 3, one per case below.
		int randBonus = Random.Range(1, 4);
		int randAmount = 0;
		
		switch(randBonus) {
			// cherry
			case 1:
				randAmount = Random.Range(TREASUREBOX_CHERRIES_MIN, TREASUREBOX_CHERRIES_MAX);
				cherry.SetActive(true);
				melon.SetActive(false);
				turbo.SetActive(false);
				currentBonusObject = cherry;
				// Each case shows only its own object and adds the amount to its stored total.
				Configuration.cherries(Configuration.cherries() + randAmount);
				bonusText.Text = Localizer.getString("buyFruits_cherries", new string[]{Utils.intToString(randAmount)});
				break;
			// melon
			case 2:
				randAmount = Random.Range(TREASUREBOX_MELONS_MIN, TREASUREBOX_MELONS_MAX);
				cherry.SetActive(false);
				melon.SetActive(true);
				turbo.SetActive(false);
				currentBonusObject = melon;
				Configuration.melons(Configuration.melons() + randAmount);
				bonusText.Text = Localizer.getString("buyFruits_melons", new string[]{Utils.intToString(randAmount)});
				break;
			// turbo
			case 3:
				randAmount = Random.Range(TREASUREBOX_TURBOS_MIN, TREASUREBOX_TURBOS_MAX);
				cherry.SetActive(false);
				melon.SetActive(false);
				turbo.SetActive(true);
				currentBonusObject = turbo;
				Configuration.lightnings(Configuration.lightnings() + randAmount);
				bonusText.Text = Localizer.getString("treasureBox_bonusTurbos", new string[]{Utils.intToString(randAmount)});
				break;
		}
	}
	
	public void onClosePressed(){
		SoundManager.playButton();
		callbackTarget.SendMessage(closedCallback);
		PopupManager.instance.removePopup(this.gameObject);
	}
	
	void OnDestroy() {
		// Pairs with the addObject call in Start on BoxCamera.
		InteractionUtils.removeObject(background);
	}
}
