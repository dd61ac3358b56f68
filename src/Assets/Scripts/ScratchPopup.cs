/*
 * Runs one scratch-card popup. On Start it picks the card's prize by weighted chance and fills a
 * rows×columns grid of scratchable cells so that three of a kind appears only for a won prize.
 * Update turns mouse or touch drags into circles drawn on the cell textures, and charges a card
 * and updates the lose streak at the first scratch. Once TextureModify's reveal event has fired
 * for every cell and input stops, it pays the prize and animates it. Closing the result popup
 * deals a fresh card through resetAndRecreate; with no cards left the board is darkened and a
 * purchase is offered.
 */
using System.Linq;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScratchPopup : MonoBehaviour
{
    /// <summary>
    /// Radius passed to TextureModify.DrawFilledCircle for each scratch sample.
    /// </summary>
    private const int SCRATCH_RADIUS = 100;

    public Camera hudCam;
    [HideInInspector]
    public string closedCallback;
    [HideInInspector]
    public GameObject callbackTarget;

    public GameObject objToInstantiate;

    public Transform parentTransform;

    public int rows;
    public int columns;
    public float xSpacing;
    public float ySpacing;
    public float zOffset;

    public CCText titleText;
    public CCText cardsCountText;
    public GameObject backButton;
    public GameObject cardDarkCollider;

    public ParticleSystem winParticles;
	
    private GameObject[] scratchObjects;
    /// <summary>
    /// Number of cells revealed on the current card, counted by onObjectRevealedEvent and compared
    /// to the grid size.
    /// </summary>
    private int currNumScratched;
    /// <summary>
    /// Makes the card cost, cards-scratched count and lose streak update happen only once per card,
    /// at the first scratch.
    /// </summary>
    private bool isCurrentCardScratched;
    /// <summary>
    /// Set by the reveal event when all cells are open; Update consumes it so the reward runs once,
    /// after the finger or button is lifted.
    /// </summary>
    private bool shouldAnimateEndGame;
    private int raycastLayer;

    private SCRATCH_TYPE[] possibleTypes;
    private SCRATCH_TYPE currWinType;

    /// <summary>
    /// Next free slot in itemsToSpawn; calcWinType and addMoreItems fill slots from here and
    /// resetAndRecreate sets it back to 0.
    /// </summary>
    private int lastItemToSpawnIndex;
    private ScratchItem[] availableItems;
    private ScratchItem[] itemsToSpawn;

    /// <summary>
    /// Idle timer; the board pulses each time it reaches 10 seconds without input.
    /// </summary>
    private float timeSinceAnim;

    private CARD_TYPE currCardType;

    void Start()
    {
        Configuration.lastScreen(FlurryEvents.SCREEN_SCRATCH_CARD);

        hudCam = Utils.getCamera("HudCam");
        // Bit mask of the HUD layer so raycasts only hit HUD objects.
        raycastLayer = 1 << LayerMask.NameToLayer("HUD");

        titleText.Font = FontLocalizer.getFont();
        titleText.renderer.materials = new Material[]
        {
            FontLocalizer.getShadow(),
            FontLocalizer.getOutline(FontOutlineColor.Black)
        };
        titleText.Text = Localizer.getString("scratchCard_title");

        cardsCountText.Font = FontLocalizer.getFont();
        cardsCountText.renderer.materials = new Material[]
        {
            FontLocalizer.getShadow(),
            FontLocalizer.getOutline(FontOutlineColor.Black)
        };

        // Cell i is at row i / columns, column i % columns, and shows itemsToSpawn[i].
        scratchObjects = new GameObject[rows * columns];
       
        availableItems = objToInstantiate.GetComponent<ScratchObject>().scratchItems;
        itemsToSpawn = new ScratchItem[rows * columns];

        possibleTypes = (SCRATCH_TYPE[])Enum.GetValues(typeof(SCRATCH_TYPE));
        // The card type and prize are computed after the bonus call, so any card it grants is
        // counted by setCurrentCardType.
        BonusSystem.instance.tryGiveCardBonus();
        setCurrentCardType();
        calcWinType();
        createGrid(false);

        // TextureModify.objectRevealedEvent is static, so OnDestroy must unsubscribe or the event
        // would keep calling a destroyed popup.
        TextureModify.objectRevealedEvent += onObjectRevealedEvent;
        InteractionUtils.addObject(backButton, "onBackButtonPressed", gameObject, hudCam);
    }

    /// <summary>
    /// Builds per-type win chances in percent, draws one type, and seeds itemsToSpawn with three
    /// copies of the winning item before addMoreItems fills the rest. Each non-USELESS base chance
    /// is raised by percentage bonuses: early cards, paid cards, and the lose streak scaled by
    /// loseStreak / LOSE_STREAK_INTERVAL. For example, with a base of 10 and only a 50 percent paid
    /// bonus, 10 * 0.5 = 5 is added, giving 15.
    /// </summary>
    private void calcWinType()
    {
        // Works on a copy so the bonuses never alter the shared ScratchData table between cards.
        Dictionary<string, float> localChanceDict = Utils.copyDictionary<string, float>(ScratchData.ITEM_TYPE_WIN_CHANCE);
     
        int loseStreak = Configuration.scratchCardLoseStreak();
        float total = 0;
        float chancePercentAdd = 0;

        for(int i = 0; i < possibleTypes.Length; i++)
        {
            SCRATCH_TYPE currType = possibleTypes[i];

            if(currType == SCRATCH_TYPE.USELESS)
                continue;

            chancePercentAdd = 0;

            string curTypeName =  ScratchData.ITEM_TYPE_NAME[currType];
            float curChance = localChanceDict[curTypeName];

            if(Configuration.cardsScratched() < 3)
            {
                chancePercentAdd += curChance * (ScratchData.FIRST_TIME_BONUS * 0.01f);
            }

            if(currCardType == CARD_TYPE.PAID)
            {
                chancePercentAdd += curChance * (ScratchData.PAID_BONUS * 0.01f);
            }

            if(loseStreak > 0)
            {
                chancePercentAdd += loseStreak / ScratchData.LOSE_STREAK_INTERVAL * (curChance * (ScratchData.LOSE_STREAK_BONUS * 0.01f));
            }

            curChance += chancePercentAdd;
            localChanceDict[curTypeName] = curChance;

            total += curChance;
        }
           
        string uselessName = ScratchData.ITEM_TYPE_NAME[SCRATCH_TYPE.USELESS];

        // USELESS takes whatever is left of 100 percent after the boosted chances, so bonuses
        // shrink the losing share.
        localChanceDict[uselessName] = 100.0f - total;
        currWinType = SCRATCH_TYPE.USELESS;

        float counter = 0.0f;
        // Weighted pick in enum order: the first type whose running sum exceeds rand (0 to 99)
        // wins. With CHERRY 15, LIGHTNING 10 and USELESS 75 in that order, rand 12 gives CHERRY,
        // rand 20 gives LIGHTNING (sum 25), and rand 40 gives USELESS. If no sum exceeds rand, the
        // preset USELESS stays.
        int rand = UnityEngine.Random.Range(0, 100);

        for(int i = 0; i < possibleTypes.Length; i++)
        {
            string currChanceKey = ScratchData.ITEM_TYPE_NAME[possibleTypes[i]];

            counter += localChanceDict[currChanceKey];

            if(counter > rand)
            {
                currWinType = possibleTypes[i];
                break;
            }
        }

        if(currWinType != SCRATCH_TYPE.USELESS)
        {
            ScratchItem item = getItemOfType(currWinType);

            // Exactly three copies go into slots 0 to 2; animateWin builds its three-point path
            // from these three cells.
            for(int i = 0; i < 3; i++)
            {
                itemsToSpawn[i] = item;
                lastItemToSpawnIndex++;
            }
        }

        addMoreItems();
    }

    /// <summary>
    /// Fills the remaining slots with random items, letting each item appear at most twice. An item
    /// that already has two or more copies, including the winning one with three, is removed from
    /// the pick pool. The finished array is then shuffled with the current millisecond as seed, so
    /// the winning copies do not stay in the first cells.
    /// </summary>
    private void addMoreItems()
    {
        int specItem = 0;

        ScratchItem[] available = availableItems;

        while(lastItemToSpawnIndex < itemsToSpawn.Length)
        {
            specItem = UnityEngine.Random.Range(0, available.Length);   

            ScratchItem currSelItem = available[specItem];

            // Counts 0 or 1 accept the item, so no filler reaches the three needed for a match.
            if(checkCount(currSelItem) < 2)
            {
                itemsToSpawn[lastItemToSpawnIndex] = currSelItem;
                lastItemToSpawnIndex++;
            }
            else
            {
                available = available.Where(val => val != currSelItem).ToArray();
            }
        }
           
        itemsToSpawn = (ScratchItem[])Utils.randomizeBuiltinArray(itemsToSpawn, DateTime.Now.Millisecond);
    }

    /// <summary>
    /// Returns the first available item whose type matches, or null when none does.
    /// </summary>
    private ScratchItem getItemOfType(SCRATCH_TYPE type)
    {
        for(int i = 0; i < availableItems.Length; i++)
        {
            if(availableItems[i].getType() == type)
                return availableItems[i];
        }

        return null;
    }

    /// <summary>
    /// Reference-equality count of an item among the slots filled so far; cleared slots are null
    /// and never match.
    /// </summary>
    private int checkCount(ScratchItem item)
    {
        int total = 0;

        for(int i = 0; i < itemsToSpawn.Length; i++)
        {
            if(itemsToSpawn[i] == item)
                total++;
        }

        return total;
    }

    private Transform lastModifiedTrans;
    private TextureModify lastModified;

    /// <summary>
    /// The editor branch (mouse button) and the device branch (first touch) run the same logic.
    /// While input is held, each frame scratches the hit cell. When input is released, a pending
    /// end-of-game is rewarded, and the idle timer may pulse the board unless the dark collider
    /// shows there are no cards.
    /// </summary>
    void Update () 
    {
        if(Application.isEditor)
        {
            if(Input.GetButton("Fire1"))
            {
                RaycastHit hit;
                Ray r = hudCam.ScreenPointToRay(Input.mousePosition);
                if(Physics.Raycast(r, out hit, Mathf.Infinity, raycastLayer))
                {
                    // Only objects tagged "front" are scratch surfaces; textureCoord gives the UV
                    // point handed to DrawFilledCircle.
                    if(hit.transform.tag == "front")
                    {
                        Vector2 pixelCoord = hit.textureCoord;
                        // Caches the TextureModify of the last hit cell so GetComponent runs only
                        // when the finger moves onto another cell.
                        if(lastModifiedTrans != hit.transform)
                        {
                            lastModifiedTrans = hit.transform;
                            lastModified = lastModifiedTrans.gameObject.GetComponent<TextureModify>();
                        }

                        lastModified.DrawFilledCircle(pixelCoord.x, pixelCoord.y, SCRATCH_RADIUS);

                        if(!isCurrentCardScratched)
                        {
                            isCurrentCardScratched = true;

                            string currCardTypeName = ScratchData.CARD_TYPE_NAME[currCardType];
                            // The card and the lose streak are settled at the first touch, since
                            // the result was already fixed in calcWinType.
                            Configuration.scratchCards(currCardTypeName, Configuration.scratchCards(currCardTypeName) - 1);
                            Configuration.cardsScratched(Configuration.cardsScratched() + 1);

                            if(currWinType == SCRATCH_TYPE.USELESS)
                            {
                                Configuration.scratchCardLoseStreak(Configuration.scratchCardLoseStreak() + 1);
                            }
                            else
                            {
                                Configuration.scratchCardLoseStreak(0);
                            }
                        }
                    }
                }
            }
            else
            {
                if(shouldAnimateEndGame)
                {
                    rewardPlayer(currWinType);
                    shouldAnimateEndGame = false;
                }

                timeSinceAnim += Time.deltaTime;
                // The activeSelf check stops the pulse while the no-cards overlay is showing.
                if(timeSinceAnim >= 10.0f && !cardDarkCollider.activeSelf)
                {
                    timeSinceAnim = 0.0f;
                    animateBoard();
                }
            }
        }
        else
        {
            // Handle finger movement based on tap
            if (Input.touchCount!=0) 
            {
                RaycastHit hit;
                Ray r = hudCam.ScreenPointToRay(Input.GetTouch(0).position);
                if(Physics.Raycast(r, out hit, Mathf.Infinity, raycastLayer))
                {
                    if(hit.transform.tag == "front")
                    {
                        Vector2 pixelCoord = hit.textureCoord;
                        if(lastModifiedTrans != hit.transform)
                        {
                            lastModifiedTrans = hit.transform;
                            lastModified = lastModifiedTrans.gameObject.GetComponent<TextureModify>();
                        }

                        lastModified.DrawFilledCircle(pixelCoord.x, pixelCoord.y, SCRATCH_RADIUS);

                        if(!isCurrentCardScratched)
                        {
                            isCurrentCardScratched = true;

                            string currCardTypeName = ScratchData.CARD_TYPE_NAME[currCardType];
                            Configuration.scratchCards(currCardTypeName, Configuration.scratchCards(currCardTypeName) - 1);
							Configuration.cardsScratched(Configuration.cardsScratched() + 1);

                            if(currWinType == SCRATCH_TYPE.USELESS)
                            {
                                Configuration.scratchCardLoseStreak(Configuration.scratchCardLoseStreak() + 1);
                            }
                            else
                            {
                                Configuration.scratchCardLoseStreak(0);
                            }
                        }
                    }
                }
            }
            else
            {
                if(shouldAnimateEndGame)
                {
                    rewardPlayer(currWinType);
                    shouldAnimateEndGame = false;
                }

                timeSinceAnim += Time.deltaTime;
                if(timeSinceAnim >= 10.0f && !cardDarkCollider.activeSelf)
                {
                    timeSinceAnim = 0.0f;
                    animateBoard();
                }
            }
        }
            
        // Back key acts only while this popup is recorded as the last screen, so another popup on
        // top handles it instead.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(Configuration.lastScreen() == FlurryEvents.SCREEN_SCRATCH_CARD)
                onBackButtonPressed();
        }
    }

    /// <summary>
    /// The coroutine is started by its string name in createGrid and onCardsBought, which is what
    /// allows it to be stopped here by name.
    /// </summary>
    public void stopScheduledTask()
    {
        StopCoroutine("updateCardsCount");
    }
		
	/// <summary>
	/// Lays cells out centred on parentTransform, row 0 at the top. With 3 columns and xSpacing 2,
	/// gridW is 4, so columns sit at x-2, x and x+2. With reload true, each old cell is destroyed
	/// before its replacement is made.
	/// </summary>
	private void createGrid(bool reload)
    {
        float gridW = xSpacing * (columns - 1);
        float gridH = ySpacing * (rows - 1);
        Vector3 pos = parentTransform.position;

        for(int i = 0; i < columns * rows; i++)
        {
            int currentRow = i / columns;
            int currentColumn = i % columns;
            if(reload)
            {
                Destroy(scratchObjects[i].gameObject);
                scratchObjects[i] = null;
            }

            scratchObjects[i] = (GameObject)Instantiate(objToInstantiate, new Vector3(pos.x + currentColumn * xSpacing - gridW * 0.5f, pos.y - currentRow * ySpacing + gridH * 0.5f, pos.z + zOffset), Quaternion.identity);
            scratchObjects[i].transform.parent = parentTransform;
            // Reset after parenting so every cell keeps a unit local scale whatever the parent's
            // scale.
            scratchObjects[i].transform.localScale = Vector3.one;

            ScratchObject obj = scratchObjects[i].GetComponent<ScratchObject>();
            obj.activateItemOfType(itemsToSpawn[i]);
        }

        StartCoroutine("updateCardsCount");
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper value, hence the + 1: LOWER 5 and UPPER 10
    /// give 5 to 10. Any other type, including USELESS, gets the try-again message and no reward.
    /// </summary>
    private void rewardPlayer(SCRATCH_TYPE winType)
	{
        string msg;
		int rewardAmount = 0;
        switch(winType)
		{
        case SCRATCH_TYPE.CHERRY:
            rewardAmount = UnityEngine.Random.Range(ScratchData.WIN_CHERRIES_LOWER, ScratchData.WIN_CHERRIES_UPPER + 1);
            msg = Localizer.getString("scratchCard_winCherries", new string[]{rewardAmount.ToString()});
            Configuration.cherries(Configuration.cherries() + rewardAmount);
            break;
		case SCRATCH_TYPE.LIGHTNING:
            rewardAmount = UnityEngine.Random.Range(ScratchData.WIN_LIGHTNINGS_LOWER, ScratchData.WIN_LIGHTNINGS_UPPER + 1);
            msg = Localizer.getString("scratchCard_winLightnings", new string[]{rewardAmount.ToString()});
            Configuration.lightnings(Configuration.lightnings() + rewardAmount);
			break;
        case SCRATCH_TYPE.MELON:
            rewardAmount = UnityEngine.Random.Range(ScratchData.WIN_MELONS_LOWER, ScratchData.WIN_MELONS_UPPER + 1);
            msg = Localizer.getString("scratchCard_winMelons", new string[]{rewardAmount.ToString()});
            Configuration.melons(Configuration.melons() + rewardAmount);
            break;
        default:
            msg = Localizer.getString("scratchCard_tryAgain");
            break;
		}

        flurryEventWin(winType);
        animateWin(winType, msg);
	}

    /// <summary>
    /// Paid cards are used first whenever any are owned; the type chosen here sets the paid chance
    /// bonus and which counter is charged at the first scratch.
    /// </summary>
    private void setCurrentCardType()
    {
        if(Configuration.scratchCards(ScratchData.CARD_TYPE_NAME[CARD_TYPE.PAID]) > 0)
        {
            currCardType = CARD_TYPE.PAID;
        }
        else
        {
            currCardType = CARD_TYPE.FREE;
        }
    }

    /// <summary>
    /// Shows the total of free and paid cards. With cards left it clears the overlay and pulses the
    /// board. With none it shows the overlay and, after 2 seconds, offers a purchase whose yes
    /// answer leads to onYesClicked.
    /// </summary>
    private IEnumerator updateCardsCount()
    {
        int cardsCount = Configuration.scratchCards(ScratchData.CARD_TYPE_NAME[CARD_TYPE.FREE]) + Configuration.scratchCards(ScratchData.CARD_TYPE_NAME[CARD_TYPE.PAID]);
        cardsCountText.Text = Localizer.getString("scratchCard_cardsCount", new string[]{Utils.intToString(cardsCount)});

        if(cardsCount > 0)
        {
            cardDarkCollider.SetActive(false);
            animateBoard();
            yield return null;
        }
        else
        {
            cardDarkCollider.SetActive(true);
            yield return new WaitForSeconds(2.0f);

            string msg = Localizer.getString("scratchCard_buyCards");
            PopupManager.instance.showYesNoPopup(msg, "onYesClicked", "onNoClicked", gameObject, false);
        }
    }

    /// <summary>
    /// Clears per-card state before calcWinType, which writes from slot 0 and uses checkCount.
    /// Array.Clear keeps the previous card's items from counting toward the two-copy limit.
    /// </summary>
    private void resetAndRecreate()
    {
        isCurrentCardScratched = false;
        currNumScratched = 0;
        currWinType = SCRATCH_TYPE.USELESS;
        lastItemToSpawnIndex = 0;

        timeSinceAnim = 0;
        
        Array.Clear(itemsToSpawn, 0, itemsToSpawn.Length);
        setCurrentCardType();
        calcWinType();
        createGrid(true);
    }

    /// <summary>
    /// If the overlay was up there was no card on the board, so a new one is dealt; otherwise only
    /// the count text is refreshed.
    /// </summary>
    private void onCardsBought()
    {
        if(cardDarkCollider.activeSelf)
        {
            resetAndRecreate();
        }
        else
        {
            StartCoroutine("updateCardsCount");
        }
    }

    /// <summary>
    /// Each reveal event counts once toward the grid total; the reward itself waits for Update,
    /// which runs it when input stops.
    /// </summary>
    private void onObjectRevealedEvent()
    {
        currNumScratched++;
        if(currNumScratched >= scratchObjects.Length)
        {
            shouldAnimateEndGame = true;
            if(Configuration.vibration())
                Handheld.Vibrate();
        }
    }

    private void onResultMessageClosed()
    {
        resetAndRecreate();
    }

    private void onBackButtonPressed()
    {
        SoundManager.playButton();
        // DontRequireReceiver lets the opener omit the callback method without an error.
        callbackTarget.SendMessage(closedCallback, SendMessageOptions.DontRequireReceiver);

        scratchObjects = null;
        itemsToSpawn = null;
        availableItems = null;

        PopupManager.instance.removePopup(gameObject);
    }

    private void onYesClicked()
    {
        PurchaseOperations.instance.hudCam = Utils.getCamera("HudCam");
        PurchaseOperations.instance.buyProduct(ScratchData.CARDS_1, 1, "onCardsBought", gameObject);
    }

    private void onNoClicked()
    {
    }

    /// <summary>
    /// Scales every cell to 1.1 over 0.3 seconds with a 0.3-second delay per row, so rows pulse top
    /// to bottom; each cell's index goes to reScale through onCompleteParams.
    /// </summary>
    private void animateBoard()
    {
        for(int i = 0; i < rows * columns; i++)
        {
            Hashtable args = new Hashtable();
            args.Add("time", 0.3f);
            args.Add("delay", (i / columns) * 0.3f);
            args.Add("scale", new Vector3(1.1f, 1.1f, 1.1f));
            args.Add("easeType", "easeInSine");
            args.Add("onComplete", "reScale");
            args.Add("onCompleteParams", i);
            args.Add("onCompleteTarget", gameObject);

            iTween.ScaleTo(scratchObjects[i], args);
        }
    }

    /// <summary>
    /// Returns the cell at index to unit scale, ending the pulse started by animateBoard.
    /// </summary>
    private void reScale(int index)
    {
        Hashtable args = new Hashtable();
        args.Add("time", 0.3f);
        args.Add("scale", Vector3.one);
        args.Add("easeType", "easeInSine");

        iTween.ScaleTo(scratchObjects[index], args);
    }

    /// <summary>
    /// For a win, collects the three matching cells' positions, moved 1 unit toward the camera in
    /// z, as a path that the particles follow over 2 seconds after a 0.5-second delay. A loss skips
    /// the particles and goes straight to the message.
    /// </summary>
    private void animateWin(SCRATCH_TYPE type, string winMsg)
    {
        if(type == SCRATCH_TYPE.USELESS)
        {
            StartCoroutine(finishWinAnimation(winMsg));
            return;
        }

        Vector3[] path = new Vector3[3];
        int count = 0;

        for(int i = 0; i < scratchObjects.Length; i++)
        {
            ScratchObject currSO = scratchObjects[i].GetComponent<ScratchObject>();

            if(currSO.getActiveItemType() != type)
                continue;

            Vector3 currPos = scratchObjects[i].transform.position;
            // The path holds three points, matching the three copies calcWinType places for a win.
            path[count] = new Vector3(currPos.x, currPos.y, currPos.z - 1);

            count++;
        }

        winParticles.transform.position = path[0];
        winParticles.Play();

        Hashtable args = new Hashtable();
        args.Add("time", 2.0f);
        args.Add("delay", 0.5f);
        args.Add("path", path);
        args.Add("easeType", "linear");
        args.Add("onComplete", "finishWinAnimation");
        args.Add("onCompleteParams", winMsg);
        args.Add("onCompleteTarget", gameObject);

        iTween.MoveTo(winParticles.gameObject, args);
    }

    /// <summary>
    /// Waits half a second, stops and clears the particles, then shows the result; closing it calls
    /// onResultMessageClosed, which deals a new card.
    /// </summary>
    private IEnumerator finishWinAnimation(string winMsg)
    {
        yield return new WaitForSeconds(0.5f);
        winParticles.Stop();
        winParticles.Clear();
        PopupManager.instance.showOkPopup(winMsg, "onResultMessageClosed", gameObject);
    }

    /// <summary>
    /// Logs the scratched-card result type name as an analytics event.
    /// </summary>
    private void flurryEventWin(SCRATCH_TYPE type)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>() {

            { FlurryEvents.CARDS_RESULT, ScratchData.ITEM_TYPE_NAME[type] }

        };
        Prime31.FlurryAnalytics.logEvent(FlurryEvents.CARDS_SCRATCHED, dict);
    }

    void OnDestroy()
    {
        TextureModify.objectRevealedEvent -= onObjectRevealedEvent;
        InteractionUtils.removeObject(backButton);
    }
}
