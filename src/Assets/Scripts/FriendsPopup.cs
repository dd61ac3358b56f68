/*
 * Shows a popup that lists friends' scores in a vertical scroller. Start sets up the localized
 * texts and either asks the scores service for friend scores or opens a login popup. A later
 * Facebook session or GPG sign-in triggers a load from Facebook if that user is logged in,
 * otherwise from the scores service. When a load event fires, onScoresLoaded drops both sources'
 * load subscriptions and builds rows for the service it was given, reusing and trimming the rows
 * in friendsOnScreen. OnDestroy removes every static event subscription and both button
 * registrations.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using Prime31;

public class FriendsPopup : MonoBehaviour
{
    /// <summary>
    /// Vertical step between newly created rows in scroller-local units: row n is spawned at y = -n
    /// * 1.2 - 0.5, so the third row (n = 2) goes to -2.9.
    /// </summary>
    private const float FRIEND_HS_HEIGHT = 1.2f;
    private const float VERTICAL_SPACING = 0f;

    public GameObject friendHighscorePrefab;
    public CCText loadingText;

    public CCText friendsText;
    public GameObject leaderboardButton;
    public GameObject closeButton;
    /// <summary>
    /// Method name sent with SendMessage to callbackTarget when the popup is closed.
    /// </summary>
    public string closedCallback;
    public GameObject callbackTarget;

    public VerticalScroller scroller;

    /// <summary>
    /// Set once a load has arrived, so a later failure no longer replaces the list with the
    /// no-friends message.
    /// </summary>
    private bool scoresLoaded = false;
    /// <summary>
    /// Rows currently shown, in list order: entry i displays entry i of the last built list and is
    /// reused on the next rebuild.
    /// </summary>
    private List<GameObject> friendsOnScreen = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        loadingText.Font = FontLocalizer.getFont();
        loadingText.renderer.materials = new Material[2] {FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black)};
        loadingText.Text = Localizer.getString("loading");

        print("IsPlayerLoggedIn: " + AchievementsAndScoresOperations.instance.isPlayerLoggedIn());

        // Without a scores-service login, nothing is requested here; loading waits for one of the
        // login events registered below.
        if (AchievementsAndScoresOperations.instance.isPlayerLoggedIn())
        {
            AchievementsAndScoresOperations.scoresLoaded += onScoresLoaded;
            AchievementsAndScoresOperations.scoresFailedToLoad += onScoresFailedToLoad;
            AchievementsAndScoresOperations.instance.updateFriendScores();
        }
        else
        {
            // The login popup reports back through onLoginPopupClosed on this object.
            PopupManager.instance.showLoginPopup("onLoginPopupClosed", gameObject);
        }
        
        // Registered in both branches, so a login that completes while the popup is open still
        // starts a load.
        registerLoginEvents();
        // Update closes the popup on Escape only while this marker is set.
        Configuration.lastScreen(FlurryEvents.SCREEN_FRIENDS);

        friendsText.Font = FontLocalizer.getFont();
        friendsText.renderer.materials = new Material[2] { FontLocalizer.getShadow(), FontLocalizer.getOutline(FontOutlineColor.Black) };
        friendsText.Text = Localizer.getString("friends_friends");

        print("Checking if there is an exception");

        // Taps seen through the HUD camera call these methods by name on this object.
        InteractionUtils.addObject(leaderboardButton, "onLeaderboardPressed", gameObject, Utils.getCamera("HudCam"));
        InteractionUtils.addObject(closeButton, "onClosePressed", gameObject, Utils.getCamera("HudCam"));
    }

    /// <summary>
    /// Any other service value builds nothing and leaves the loading text showing.
    /// </summary>
    void buildFriends(FRIEND_SERVICE currentService)
    {
        switch (currentService)
        {
            case FRIEND_SERVICE.FACEBOOK:
                buildFriendsFacebook();
                break;
            case FRIEND_SERVICE.OTHER:
                buildFriendsOther();
                break;
            default:
                break;
        }
    }

    void buildFriendsOther()
    {
        print("buildFriends");

        // Counts rows built and equals i in the loop; it only sets the spawn height of newly
        // created rows, so reused rows keep their earlier position.
        int position = 0;

        if (AchievementsAndScoresOperations.instance.loadedScores != null)
        {
            int size = AchievementsAndScoresOperations.instance.loadedScores.Count;

            if (size > 0)
            {
                loadingText.gameObject.SetActive(false);

                GPGScore currentUserData;
                GameObject currentHighscore;
                FriendHighscore currentHighscoreScript;

                for (int i = 0; i < size; i++)
                {
                    currentUserData = AchievementsAndScoresOperations.instance.loadedScores[i];
                    // Rows from a previous build are reused instead of being destroyed and
                    // re-created.
                    if (i < friendsOnScreen.Count)
                    {
                        currentHighscore = friendsOnScreen[i];
                    }
                    else
                    {
                        // New rows are created in world space from a scroller-local point and then
                        // parented below, so they scroll with the list.
                        currentHighscore = Instantiate(friendHighscorePrefab, scroller.transform.TransformPoint(new Vector3(-4.2f, ((-position * FRIEND_HS_HEIGHT) - 0.5f), 0.0f)), Quaternion.identity) as GameObject;
                        friendsOnScreen.Add(currentHighscore.gameObject);
                    }

                    currentHighscore.transform.parent = scroller.transform;

                    currentHighscoreScript = currentHighscore.GetComponent<FriendHighscore>();

                    // Clears what a reused row showed for its previous friend before the new
                    // values are written and applied by updateData.
                    currentHighscoreScript.resetData();

                    currentHighscoreScript.position = i;
                    currentHighscoreScript.name = currentUserData.displayName;
                    // The score value is cast to int for display.
                    currentHighscoreScript.score = (int)currentUserData.value;
                    currentHighscoreScript.avatarUrl = currentUserData.avatarUrl;
                    currentHighscoreScript.playerId = currentUserData.playerId;
                    currentHighscoreScript.currentService = FRIEND_SERVICE.OTHER;

                    currentHighscoreScript.updateData();

                    position++;
                }

                // Destroys rows left over from a longer earlier list, from the end backwards; with
                // 5 rows shown and 3 scores, indices 4 and 3 are destroyed and RemoveRange(3, 2)
                // drops them from the list.
                for (int i = friendsOnScreen.Count - 1; i >= size; i--)
                {
                    Destroy(friendsOnScreen[i]);
                }

                friendsOnScreen.RemoveRange(size, friendsOnScreen.Count - size);
            }
            else
            {
                // An empty list shows the no-friends message; a null list leaves the loading text
                // unchanged.
                loadingText.Text = Localizer.getString("friendsPopup_noFriends");
            }
        }
    }

    /// <summary>
    /// Same reuse-and-trim scheme as buildFriendsOther, but names and ids come from the Facebook
    /// user, no avatar URL is set, and an empty or null list leaves the loading text untouched.
    /// </summary>
    void buildFriendsFacebook()
    {
        int position = 0;

        if (FacebookOperations.instance.usersList != null)
        {
            int size = FacebookOperations.instance.usersList.Count;

            if (size > 0)
            {
                loadingText.gameObject.SetActive(false);

                FacebookOperations.FacebookUser currentUserData;
                GameObject currentHighscore;
                FriendHighscore currentHighscoreScript;

                for (int i = 0; i < FacebookOperations.instance.usersList.Count; i++)
                {
                    currentUserData = FacebookOperations.instance.usersList[i];
                    if (i < friendsOnScreen.Count)
                    {
                        currentHighscore = friendsOnScreen[i];
                    }
                    else
                    {
                        currentHighscore = Instantiate(friendHighscorePrefab, scroller.transform.TransformPoint(new Vector3(-4.2f, ((-position * FRIEND_HS_HEIGHT) - 0.5f), 0.0f)), Quaternion.identity) as GameObject;
                        friendsOnScreen.Add(currentHighscore.gameObject);
                    }

                    currentHighscore.transform.parent = scroller.transform;

                    currentHighscoreScript = currentHighscore.GetComponent<FriendHighscore>();

                    currentHighscoreScript.resetData();

                    currentHighscoreScript.position = i;
                    currentHighscoreScript.name = currentUserData.user.name;
                    currentHighscoreScript.score = currentUserData.score;
                    currentHighscoreScript.avatarUrl = string.Empty;
                    currentHighscoreScript.playerId = currentUserData.user.id;
                    currentHighscoreScript.currentService = FRIEND_SERVICE.FACEBOOK;

                    currentHighscoreScript.updateData();

                    position++;
                }

                for (int i = friendsOnScreen.Count - 1; i >= size; i--)
                {
                    Destroy(friendsOnScreen[i]);
                }

                friendsOnScreen.RemoveRange(size, friendsOnScreen.Count - size);
            }
        }
    }

    /// <summary>
    /// Unsubscribes from both sources before building, so a load arriving later from the other
    /// source does not rebuild the list unless onLoginSucceeded subscribes again.
    /// </summary>
    void onScoresLoaded(FRIEND_SERVICE service)
    {
        print("onScoreLoaded");
        FacebookOperations.facebookFriendsLoaded -= onScoresLoaded;
        FacebookOperations.facebookFriendsFailedToLoad -= onScoresFailedToLoad;

        AchievementsAndScoresOperations.scoresLoaded -= onScoresLoaded;
        AchievementsAndScoresOperations.scoresFailedToLoad -= onScoresFailedToLoad;


        scoresLoaded = true;

        buildFriends(service);
    }
    void onScoresFailedToLoad()
    {
        print("onScoresFailedToLoad: ");
        // A failure after a successful load keeps the list already shown.
        if (!scoresLoaded)
        {
            loadingText.Text = Localizer.getString("friendsPopup_noFriends");
        }
    }


    /// <summary>
    /// Restores the friends-screen marker so Escape closes this popup again; closing the login
    /// popup with its close button also stops listening for logins and shows the no-friends
    /// message.
    /// </summary>
    public void onLoginPopupClosed(bool usingCloseButton)
    {
        Configuration.lastScreen(FlurryEvents.SCREEN_FRIENDS);

        if (usingCloseButton)
        {
            unregisterLoginEvents();
            onScoresFailedToLoad();
        }
    }

    public void onLeaderboardPressed()
    {
        SoundManager.playButton();

        // Opens the leaderboard with the id "score".
        AchievementsAndScoresOperations.instance.openLeadeboard("score");
    }

    public void onClosePressed()
    {
        Configuration.lastScreen(FlurryEvents.SCREEN_MAIN);

        SoundManager.playButton();

        // The owner is notified before the popup is removed through PopupManager.
        callbackTarget.SendMessage(closedCallback);

        PopupManager.instance.removePopup(gameObject);
    }

    void Update()
    {
        // onClosePressed sets the marker to the main screen, so a repeated Escape is not handled
        // here again.
        if (Input.GetKeyDown(KeyCode.Escape) && Configuration.lastScreen() == FlurryEvents.SCREEN_FRIENDS)
        {
            onClosePressed();
        }
    }


    /// <summary>
    /// Facebook is checked first, so when both logins are present the list is loaded from Facebook.
    /// </summary>
    void onLoginSucceeded()
    {
        print("Friends popup login succeeded!");

        if (FacebookOperations.instance.isUserLoggedIn)
        {
            FacebookOperations.facebookFriendsLoaded += onScoresLoaded;
            FacebookOperations.facebookFriendsFailedToLoad += onScoresFailedToLoad;
            FacebookOperations.instance.updateUsersData(true);
        }
        else if (AchievementsAndScoresOperations.instance.isPlayerLoggedIn())
        {
            AchievementsAndScoresOperations.scoresLoaded += onScoresLoaded;
            AchievementsAndScoresOperations.scoresFailedToLoad += onScoresFailedToLoad;
            AchievementsAndScoresOperations.instance.updateFriendScores();
        }
    }

    /// <summary>
    /// Adapter for the GPG success event, whose handler takes an argument that is ignored.
    /// </summary>
    void onLoginSucceededWithParam(object arg)
    {
            onLoginSucceeded();
    }
    /// <summary>
    /// Attached to both the Facebook and GPG login-failure events; it does nothing, so a failed
    /// login leaves the loading text showing.
    /// </summary>
    void onLoginFailed(object arg = null)
    {
    }

    /// <summary>
    /// Must stay in step with unregisterLoginEvents so every handler added here is removed.
    /// </summary>
    void registerLoginEvents()
    {
        FacebookManager.sessionOpenedEvent += onLoginSucceeded;
        FacebookManager.loginFailedEvent += onLoginFailed;

        GPGManager.authenticationSucceededEvent += onLoginSucceededWithParam;
        GPGManager.authenticationFailedEvent += onLoginFailed;
    }

    void unregisterLoginEvents()
    {
        FacebookManager.sessionOpenedEvent -= onLoginSucceeded;
        FacebookManager.loginFailedEvent -= onLoginFailed;

        GPGManager.authenticationSucceededEvent -= onLoginSucceededWithParam;
        GPGManager.authenticationFailedEvent -= onLoginFailed;
    }

    /// <summary>
    /// The events are static, so without these removals they would keep calling into this popup
    /// after it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        FacebookOperations.facebookFriendsLoaded -= onScoresLoaded;
        FacebookOperations.facebookFriendsFailedToLoad -=onScoresFailedToLoad;

        AchievementsAndScoresOperations.scoresLoaded -= onScoresLoaded;
        AchievementsAndScoresOperations.scoresFailedToLoad -= onScoresFailedToLoad;

        unregisterLoginEvents();
        InteractionUtils.removeObject(closeButton);
        InteractionUtils.removeObject(leaderboardButton);
    }
}
