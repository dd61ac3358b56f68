/*
 * Runs the hero-selection screen. It shows one character at a time and moves the main camera
 * between them, with the characters array indexed in step with CharacterData.BUGS_IDS. Start
 * styles the texts, registers the tap callbacks and calls checkCurrentHero, which jumps straight
 * to the saved character. Arrow taps and swipes then move the camera along an arc, and
 * onSwitchHeroAnimEnd refreshes the name, bonus, arrows and unlock state when the move finishes.
 * The shared animatingSwitchHero flag blocks switching, play, home and unlock while a move is
 * running. Unlocking spends melons or cherries, and calcUpgradesCount keeps a pulsing badge
 * showing how many upgrades the player can afford.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class ChooseHeroPopup : MonoBehaviour
{
    public GameObject loadingScreen;

    public GameObject homeButton;
	public GameObject playButton;
	public GameObject playButton2;
	public GameObject upgradesButton;
	public CCText upgradesCountText;
	public GameObject upgradesCount;

    /// <summary>
    /// Must be in the same order as CharacterData.BUGS_IDS and at least as long, because
    /// currentChar indexes both arrays.
    /// </summary>
    public Character[] characters;

    /// <summary>
    /// Camera position for index 0. Hero n is viewed from startCamPoint + camOffset * n.
    /// </summary>
    public Vector3 startCamPoint;
    public Vector3 camOffset;

    public CCText charName;

    public GameObject leftArrow;
    public GameObject rightArrow;

    public BonusGroup bonusGroup;

    public CCText levelRequired;
    public UnlockButton unlockButton;

    /// <summary>
    /// Shared index into characters and BUGS_IDS. The arrow bounds keep it within
    /// 0..BUGS_IDS.Length-1.
    /// </summary>
    int currentChar;
    /// <summary>
    /// Set when a camera arc tween starts and cleared only by its oncomplete callback,
    /// onSwitchHeroAnimEnd.
    /// </summary>
    bool animatingSwitchHero;

	public CCText chooseHeroText;
	public CCText upgradesText;

	/// <summary>
	/// Latched on the first home press so a second press, by tap or Escape, cannot start another
	/// level load.
	/// </summary>
	bool homePressed;

    void Start()
    {
        Configuration.lastScreen(FlurryEvents.SCREEN_CHOOSE_CHAR);

        chooseHeroText.Font = FontLocalizer.getFont();
        chooseHeroText.renderer.materials = new Material[] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
        chooseHeroText.Text = Localizer.getString("chooseHero_chooseHero");

        upgradesText.Font = FontLocalizer.getFont();
        upgradesText.renderer.materials = new Material[] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black) };
        upgradesText.Text = Localizer.getString("chooseHero_upgrades");

        levelRequired.Font = FontLocalizer.getFont();
        levelRequired.renderer.materials = new Material[] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black) };

		// Runs before the buttons are registered so the badge already shows the correct count on
		// the first frame.
		calcUpgradesCount();

        InteractionUtils.addObject(homeButton, "onHomePressed", gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(playButton, "onPlayPressed", gameObject, Utils.getCamera("HudCam"));
		InteractionUtils.addObject(upgradesButton, "onUpgradesPressed", gameObject, Utils.getCamera("HudCam"));

        InteractionUtils.addObject(leftArrow, "onLeftArrowPressed", gameObject, Utils.getCamera("HudCam"));
        InteractionUtils.addObject(rightArrow, "onRightArrowPressed", gameObject, Utils.getCamera("HudCam"));

        InteractionUtils.addObject(unlockButton.gameObject, "onUnlockPressed", gameObject, Utils.getCamera("HudCam"));

        // Snaps to the saved hero without a tween, so the arrows and labels are correct before any
        // input arrives.
        checkCurrentHero();

        // Static event, so it is unsubscribed in OnDestroy. Otherwise the event would keep calling
        // into a destroyed screen.
        SwipeDetect.swipeEvent += swipeDetected;
	}

    /// <summary>
    /// A left swipe moves to the next hero and a right swipe to the previous one. Swipes are
    /// ignored while any popup is open.
    /// </summary>
    void swipeDetected(SwipeDetect.SwipeDirection dir)
    {
        if (!PopupManager.isPopupActive())
        {
            switch (dir)
            {
                case SwipeDetect.SwipeDirection.Left:
                    onRightArrowPressed();
                    break;

                case SwipeDetect.SwipeDirection.Right:
                    onLeftArrowPressed();
                    break;
            }
        }            
    }

	/// <summary>
	/// Counts upgrades that the player's level unlocks, that are below MAX_UPGRADES and whose next
	/// level the current cherries can pay for.
	/// </summary>
	void calcUpgradesCount()
	{
        int counter = 0;			

        for (int i = 0; i < Upgrades.UPGRADE_IDS.Length; i++)
        {
            int reqLevel = (int)Upgrades.REQUIRED_LEVEL[Upgrades.UPGRADE_IDS[i]];

            if (LevelUtils.getRealLevel() >= reqLevel)
            {
                int currentUpgrade = Configuration.upgrade(Upgrades.UPGRADE_IDS[i]);
                int price = (int)Upgrades.PRICE_BASE[Upgrades.UPGRADE_IDS[i]];

                if (currentUpgrade < Upgrades.MAX_UPGRADES)
                {
                    // Cost of the next level for base price p at level n is p + (p*(n+1) +
                    // p*n)*(n+1). With p=100: n=0 gives 200, and n=1 gives 100 + 300*2 = 700.
                    int upgradePrice = price + (((price * (currentUpgrade + 1)) + (price * currentUpgrade)) * (currentUpgrade + 1));

                    if (Configuration.cherries() >= upgradePrice)
                        counter++;
                }
            }
        }

		upgradesCountText.Text = counter.ToString();

		// Any running pulse is stopped before it is restarted. Repeated calls, such as after the
		// upgrades popup closes, therefore never stack two pulse loops.
		if (counter==0) {
			iTween.Stop(upgradesCount);
			upgradesCount.SetActive(false);
		} else {
			upgradesCount.SetActive(true);	
			iTween.Stop(upgradesCount);
			startScaleUp ();
		}
	}

    public void onHomePressed()
	{
        if (!homePressed && !animatingSwitchHero)
        {
            homePressed = true;
            SoundManager.playButton();

            loadingScreen.SetActive(true);

            // Leaves for the game scene without saving the shown hero or setting tryAgain.
            Application.LoadLevel(Scenes.GAME);
        }
    }

	public void onPlayPressed()
	{
        if (!animatingSwitchHero)
        {
            SoundManager.playButton();

            // Saves the shown hero and sets tryAgain before loading. The play buttons are only
            // active for unlocked heroes.
            Configuration.currentCharacterId(CharacterData.BUGS_IDS[currentChar]);
            Configuration.tryAgain(true);

            loadingScreen.SetActive(true);

            Application.LoadLevel(Scenes.GAME);
        }
	}

	public void onUpgradesPressed()
	{
        SoundManager.playButton();

        PopupManager.instance.hudCam = Utils.getCamera("HudCam");
        // When the upgrades popup closes, onUpgradesClosed is called on this object by name.
        PopupManager.instance.showUpgradesPopup("onUpgradesClosed", this.gameObject, false, null, false, string.Empty, null);
	}

    public void onUpgradesClosed()
    {
        // Resets lastScreen to this screen, the value Update checks before acting on Escape. Then
        // recounts, since cherries or upgrade levels may have changed.
        Configuration.lastScreen(FlurryEvents.SCREEN_CHOOSE_CHAR);

        calcUpgradesCount();
    }

    /// <summary>
    /// Scans every id and the last match wins. If nothing matches, currentChar keeps its previous
    /// value, which is 0 on the first call.
    /// </summary>
    void checkCurrentHero()
    {
        for (int i = 0; i < CharacterData.BUGS_IDS.Length; i++)
        {
            if (CharacterData.BUGS_IDS[i] == Configuration.currentCharacterId())
                currentChar = i;
        }

        Character character = characters[currentChar];
        character.enableIdleAnim(true);

        // Example: with currentChar 2, the camera snaps to startCamPoint + 2*camOffset.
        Camera.main.transform.position = startCamPoint + (camOffset * currentChar);
        checkArrows();

        setupCharName();
        setupCharBonus();

        setupUnlockButton();
    }

    /// <summary>
    /// Works only above index 0 and while no tween is running. The idle animation moves to the new
    /// hero before the camera starts moving.
    /// </summary>
    public void onLeftArrowPressed()
    {
        if (currentChar > 0)
        {
            if (!animatingSwitchHero)
            {
                SoundManager.playMovementLeftRight();
                animatingSwitchHero = true;

                Character oldChar = characters[currentChar];
                oldChar.enableIdleAnim(false);

                currentChar--;

                Character newChar = characters[currentChar];
                newChar.enableIdleAnim(true);  

                // The reversed arc carries the camera backward. Its z shift uses the index after
                // the decrement, so moving from 2 to 1 shifts every point by 0.5.
                Vector3[] path = iTweenPath.GetPathReversed("ChooseCharArc");

                //add offset to each point
                for (int i = 0; i < path.Length; i++)
                    path[i] = path[i] + new Vector3(0, 0, (0.5f * currentChar));

                Hashtable h = new Hashtable();
                h.Add("path", path);
                h.Add("movetopath", false);
                h.Add("orienttopath", false);
                // Moves along the whole path in one second. With movetopath false, the camera does
                // not first jump to the path start.
                h.Add("time", 1);
                h.Add("delay", 0);
                h.Add("easetype", "easeInOutCubic");
                // The callback clears animatingSwitchHero. Until it runs, all switching and play
                // input is ignored.
                h.Add("oncomplete", "onSwitchHeroAnimEnd");
                h.Add("oncompletetarget", gameObject);
                iTween.MoveTo(Camera.main.gameObject, h);
            }
        }
    }

    public void onRightArrowPressed()
    {
        // The upper bound comes from BUGS_IDS, so characters must cover that length.
        if (currentChar < CharacterData.BUGS_IDS.Length-1)
        {
            if (!animatingSwitchHero)
            {
                SoundManager.playMovementLeftRight();
                animatingSwitchHero = true;

                // The forward arc is shifted by the index before the increment. Moving 1→2 and 2→1
                // therefore both use a 0.5 z shift, so the two paths mirror each other.
                Vector3[] path = iTweenPath.GetPath("ChooseCharArc");

                //add offset to each point
                for (int i = 0; i < path.Length; i++)
                    path[i] = path[i] + new Vector3(0, 0, (0.5f * currentChar));

                Hashtable h = new Hashtable();
                h.Add("path", path);
                h.Add("movetopath", false);
                h.Add("orienttopath", false);
                h.Add("time", 1);
                h.Add("delay", 0);
                h.Add("easetype", "easeInOutCubic");
                h.Add("oncomplete", "onSwitchHeroAnimEnd");
                h.Add("oncompletetarget", gameObject);
                iTween.MoveTo(Camera.main.gameObject, h);

                // Unlike the left move, the idle swap happens after the tween starts. The offset
                // above has already used the old index.
                Character oldChar = characters[currentChar];
                oldChar.enableIdleAnim(false);

                currentChar++;

                Character newChar = characters[currentChar];
                newChar.enableIdleAnim(true);
            }
        }
    }

    /// <summary>
    /// Labels refresh only on arrival, so they show the previous hero during the move.
    /// </summary>
    void onSwitchHeroAnimEnd()
    {
        animatingSwitchHero = false;
        checkArrows();
        setupCharName();
        setupCharBonus();
        setupUnlockButton();
    }

    /// <summary>
    /// Each arrow is hidden at its end of the list. With a single id, both arrows are hidden.
    /// </summary>
    void checkArrows()
    {
        if (currentChar <= 0)
            leftArrow.SetActive(false);
        else
            leftArrow.SetActive(true);

        if (currentChar >= CharacterData.BUGS_IDS.Length - 1)
            rightArrow.SetActive(false);
        else
            rightArrow.SetActive(true);
    }

    void setupCharName()
    {
        string char_id = CharacterData.BUGS_IDS[currentChar];
        Hashtable h = (Hashtable)CharacterData.BUGS_DATA[char_id];

        charName.Text = (string)h["name"];
    }

    /// <summary>
    /// Magnet takes priority, so only one bonus is ever shown. The int casts require both keys to
    /// be present for every hero.
    /// </summary>
    void setupCharBonus()
    {
        string char_id = CharacterData.BUGS_IDS[currentChar];
        Hashtable h = (Hashtable)CharacterData.BUGS_DATA[char_id];

        if ((int)h["bonusMagnet"] > 0)
        {
            bonusGroup.gameObject.SetActive(true);
            bonusGroup.setupBonus("bonusMagnet", (int)h["bonusMagnet"]);
        }
        else if ((int)h["bonusFlash"] > 0)
        {
            bonusGroup.gameObject.SetActive(true);
            bonusGroup.setupBonus("bonusFlash", (int)h["bonusFlash"]);
        }
        else
        {
            bonusGroup.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A hero counts as unlocked when the saved flag or unlockedDefault is set. Unlocked heroes get
    /// play and upgrades; locked heroes get the unlock button and price instead.
    /// </summary>
    void setupUnlockButton()
    {
        string char_id = CharacterData.BUGS_IDS[currentChar];
        Hashtable h = (Hashtable)CharacterData.BUGS_DATA[char_id];

        if (Configuration.unlockedCharacter(char_id) || (bool)h["unlockedDefault"])
        {
            levelRequired.gameObject.SetActive(false);
            unlockButton.gameObject.SetActive(false);
			upgradesButton.SetActive(true);
			calcUpgradesCount();
			playButton.SetActive(true);
			playButton2.SetActive(true);
        }
        else
        {
            // The level text appears only for a requirement above 1 that exceeds the player's
            // level. Example: levelReq 5 at level 3 shows it, and at level 5 hides it.
            if ((int)h["levelReq"] > 1 && (int)h["levelReq"] > LevelUtils.getRealLevel())
            {
                levelRequired.gameObject.SetActive(true);
                levelRequired.Text = Localizer.getString("chooseHero_requiredLevel", new string[] { h["levelReq"].ToString() });
            }
            else
            {
                levelRequired.gameObject.SetActive(false);
            }

			upgradesButton.SetActive(false);
			// The pulse tween is stopped before the badge is hidden, so it is not left running on
			// an inactive object.
			iTween.Stop(upgradesCount);
			upgradesCount.SetActive(false);

			playButton.SetActive(false);
			playButton2.SetActive(false);

            unlockButton.gameObject.SetActive(true);
            unlockButton.setupUnlock((string)h["currency"], (int)h["price"]);
        }
    }

    /// <summary>
    /// The level check is repeated here because the unlock button is visible even when the level is
    /// too low. In that case the level text shakes instead of buying.
    /// </summary>
    void onUnlockPressed()
    {
        if (animatingSwitchHero)
            return;

        SoundManager.playButton();

        string char_id = CharacterData.BUGS_IDS[currentChar];
        Hashtable h = (Hashtable)CharacterData.BUGS_DATA[char_id];

        if ((int)h["levelReq"] <= LevelUtils.getRealLevel())
        {
            int price = (int)h["price"];

            // Only "melons" and "cherries" are handled. Any other currency string makes the press
            // do nothing beyond the sound.
            if ((string)h["currency"] == "melons")
            {
                if (Configuration.melons() >= price)
                {
                    // Pays first, then saves the unlock. onCharUnclocked selects the hero, and
                    // setupUnlockButton swaps the unlock button for the play buttons.
                    Configuration.melons(Configuration.melons() - price);
                    Configuration.unlockedCharacter(char_id, true);
                    onCharUnclocked(char_id);
                    setupUnlockButton();
                }
                else
                {
                    PopupManager.instance.hudCam = Utils.getCamera("HudCam");
                    // Not enough melons opens the store with true. The cherry branch passes false.
                    PopupManager.instance.showStorePopup("onStoreClosed", gameObject, true);
                }
            }
            else if ((string)h["currency"] == "cherries")
            {
                if (Configuration.cherries() >= price)
                {
                    Configuration.cherries(Configuration.cherries() - price);
                    Configuration.unlockedCharacter(char_id, true);
                    onCharUnclocked(char_id);
                    setupUnlockButton();
                }
                else
                {
                    PopupManager.instance.hudCam = Utils.getCamera("HudCam");
                    PopupManager.instance.showStorePopup("onStoreClosed", gameObject, false);
                }
            }
        }
        else
        {
            Hashtable ht = new Hashtable();
            ht.Add("x", 0.5f);
            ht.Add("time", 0.2f);
            ht.Add("easetype", "linear");
            // Shakes the level text horizontally by 0.5 for 0.2 seconds.
            iTween.ShakePosition(levelRequired.gameObject, ht);
        }
    }

    void onStoreClosed()
    {
        print("onStoreClosed");
        Configuration.lastScreen(FlurryEvents.SCREEN_CHOOSE_CHAR);
    }

    /// <summary>
    /// Saves the current index's id as the chosen hero, which is the id just unlocked, and logs the
    /// unlock with the hero's name.
    /// </summary>
    void onCharUnclocked(string bugID)
    {
        Configuration.currentCharacterId(CharacterData.BUGS_IDS[currentChar]);

        Hashtable h = (Hashtable)CharacterData.BUGS_DATA[bugID];
        Dictionary<string, string> eventStatements = new Dictionary<string, string>();
        eventStatements[FlurryEvents.CHAR_UNLOCKED] = h["name"].ToString();
        FlurryAnalytics.logEvent(FlurryEvents.CHAR_UNLOCKED, eventStatements, false);
    }

    /// <summary>
    /// Shrinks the badge by 0.2 on each axis over 0.5 s. onScaledUp then grows it by 0.2 over 1 s,
    /// and onScaledDown starts again, looping until iTween.Stop. Each step starts from the badge's
    /// current scale.
    /// </summary>
    void startScaleUp()
    {
        Hashtable ht = new Hashtable();
        ht.Add("x", upgradesCount.transform.localScale.x - 0.2f);
        ht.Add("y", upgradesCount.transform.localScale.y - 0.2f);
        ht.Add("z", upgradesCount.transform.localScale.z - 0.2f);
        ht.Add("time", 0.5f);
        ht.Add("easetype", "easeInBack");
        ht.Add("onComplete", "onScaledUp");
        ht.Add("onCompleteTarget", gameObject);

        iTween.ScaleTo(upgradesCount, ht);
    }

    void onScaledUp()
    {
        startScaleDown();
    }

    void startScaleDown()
    {
        Hashtable ht = new Hashtable();
        ht.Add("x", upgradesCount.transform.localScale.x + 0.2f);
        ht.Add("y", upgradesCount.transform.localScale.y + 0.2f);
        ht.Add("z", upgradesCount.transform.localScale.z + 0.2f);
        ht.Add("time", 1);
        ht.Add("easetype", "easeOutElastic");
        ht.Add("onComplete", "onScaledDown");
        ht.Add("onCompleteTarget", gameObject);

        iTween.ScaleTo(upgradesCount, ht);
    }

    void onScaledDown()
    {
        startScaleUp();
    }

    /// <summary>
    /// Escape acts only while lastScreen is this screen. It goes home if the home button is visible
    /// in the hierarchy, and otherwise snaps back to the saved hero.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (Configuration.lastScreen() == FlurryEvents.SCREEN_CHOOSE_CHAR) {
                if (homeButton.activeInHierarchy) {
                    onHomePressed();
                } else {
                    checkCurrentHero();
                }
            }
        }
    }

    /// <summary>
    /// Undoes the swipe subscription and the tap registrations made in Start.
    /// </summary>
    void OnDestroy()
    {
        SwipeDetect.swipeEvent -= swipeDetected;

        InteractionUtils.removeObject(homeButton);
		InteractionUtils.removeObject(playButton);
        InteractionUtils.removeObject(upgradesButton);
        InteractionUtils.removeObject(leftArrow);
        InteractionUtils.removeObject(rightArrow);
        InteractionUtils.removeObject(unlockButton.gameObject);
    }
}
