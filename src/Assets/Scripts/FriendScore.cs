/*
 * Shows, next to the player's running score, one leaderboard entry that beats it, along with that
 * entry's avatar. gameStarted selects the Play Games source, and checkForScore scans the loaded
 * scores for an entry above the player's score. After that, updateScore counts down the gap and
 * searches again once the gap closes. Avatars arrive asynchronously, either through the Play Games
 * image-loaded event and a local file, or through a Facebook picture download. The iAmTopScore and
 * currentFriendScore fields carry the chosen target between calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using System.IO;

public class FriendScore : MonoBehaviour
{
    public Texture2D emptyAvatar;
    public GameObject avatar;
    public CCText score;

    private int currentFriendScore;
    /// <summary>
    /// Starting as true makes updateScore do nothing until a search has found a higher score.
    /// </summary>
    private bool iAmTopScore = true;
    private FRIEND_SERVICE currentService = FRIEND_SERVICE.NONE;
	// Use this for initialization
	public void Start ()
	{
        // register for events
        GPGManager.profileImageLoadedAtPathEvent += profileImageLoadedAtPathEvent;
	}

    /// <summary>
    /// Example: the target is 300. A call with 200 shows the gap of 100, and a call with 300 gives
    /// a gap of 0, which starts a new search for a score above 300.
    /// </summary>
    public void updateScore(int myCurrentScore)
    {
        if (!iAmTopScore)
        {
            int difference = currentFriendScore - myCurrentScore;
            if (difference > 0)
            {
                score.Text = Utils.intToString(difference);
            } else
            {
                // The search clears iAmTopScore and shows the next higher entry, or hides the
                // object if no entry is higher.
                checkForScore(myCurrentScore);
            }
        } 
    }

    public void gameStarted()
    {
        currentService = FRIEND_SERVICE.OTHER;
        checkForScore(0);
    }

    private void checkForScore(int myCurrentScore)
    {
        switch (currentService)
        {
            case FRIEND_SERVICE.FACEBOOK:
                // Facebook avatars come from a web download, so the Play Games image event is
                // dropped here.
                GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
                checkForScoreFacebook(myCurrentScore);
                break;
            case FRIEND_SERVICE.OTHER:
                checkForScoreOther(myCurrentScore);
                break;
            default:
                gameObject.SetActive(false);
                break;
        }
    }

    private void checkForScoreOther(int myCurrentScore)
    {
        // If the list is null or empty, nothing changes: the object keeps its active state and
        // iAmTopScore keeps its value.
        if (AchievementsAndScoresOperations.instance.loadedScores != null && AchievementsAndScoresOperations.instance.loadedScores.Count > 0)
        {
            int foundBiggerScore = -1;
            GPGScore currentUserData;

            // The scan runs from the last index backward, so the higher entry with the largest
            // index wins. Example: with values [500, 300, 100] and a score of 150, index 2 fails
            // and index 1 matches, giving 300.
            for (int i = AchievementsAndScoresOperations.instance.loadedScores.Count - 1; i >= 0; i--)
            {
                currentUserData = AchievementsAndScoresOperations.instance.loadedScores[i];
                if ((int)currentUserData.value > myCurrentScore)
                {
                    foundBiggerScore = i;
                    break;
                }
            }

            if (foundBiggerScore != -1)
            {
                gameObject.SetActive(true);
                
                currentUserData = AchievementsAndScoresOperations.instance.loadedScores[foundBiggerScore];
                currentFriendScore = (int)currentUserData.value;
                if (string.IsNullOrEmpty(currentUserData.avatarUrl)) {
                    avatar.renderer.material.mainTexture = emptyAvatar;
                } else {
                    // The image arrives later through profileImageLoadedAtPathEvent.
                    PlayGameServices.loadProfileImageForUri(currentUserData.avatarUrl);
                }
                // The first display is the friend's full score, while updateScore later shows only
                // the remaining gap.
                score.Text = Utils.intToString((int)currentUserData.value);
                iAmTopScore = false;
            }
            else
            {
                gameObject.SetActive(false);
                iAmTopScore = true;
            }
        }
    }
    private void checkForScoreFacebook(int myCurrentScore)
    {
        if (FacebookOperations.instance.usersList != null && FacebookOperations.instance.usersList.Count > 0)
        {
            int foundBiggerScore = -1;
            FacebookOperations.FacebookUser currentUserData;

            for (int i = FacebookOperations.instance.usersList.Count - 1; i >= 0; i--)
            {
                currentUserData = FacebookOperations.instance.usersList[i];
                if (currentUserData.score > myCurrentScore)
                {
                    foundBiggerScore = i;
                    break;
                }
            }

            if (foundBiggerScore != -1)
            {
                gameObject.SetActive(true);

                currentUserData = FacebookOperations.instance.usersList[foundBiggerScore];
                // From here on, updateScore measures the gap against this score.
                currentFriendScore = currentUserData.score;
                StartCoroutine(getUserAvatar(currentUserData.user.id));
                score.Text = currentUserData.score.ToString();
                iAmTopScore = false;
            }
            else
            {
                gameObject.SetActive(false);
                iAmTopScore = true;
            }
        }
    }

    void profileImageLoadedAtPathEvent(string path)
    {
        print("profileImageLoadedAtPathEvent: " + path);
        StartCoroutine(loadProfileImage(path));
    }

    IEnumerator loadProfileImage(string path)
    {
        print("loadProfileImage");
        // The path from the event is joined onto persistentDataPath and read as a local file URL.
        WWW www = new WWW("file://" + System.IO.Path.Combine(Application.persistentDataPath, path));
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            // LoadImageIntoTexture resizes the texture to fit the image, so 128x128 is only a
            // starting size.
            avatar.renderer.material.mainTexture = new Texture2D(128, 128);
            www.LoadImageIntoTexture(avatar.renderer.material.mainTexture as Texture2D);
        } else {
            avatar.renderer.material.mainTexture = emptyAvatar;
        }
    }

    IEnumerator getUserAvatar(string userId)
    {
        WWW www = new WWW("https://graph.facebook.com/" + userId + "/picture?type=large");
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            avatar.renderer.material.mainTexture = new Texture2D(64, 64);
            www.LoadImageIntoTexture(avatar.renderer.material.mainTexture as Texture2D);
        }
        else
        {
            Debug.LogWarning("Failed to retrieve player avatar for id: " + userId);
            avatar.renderer.material.mainTexture = emptyAvatar;
        }
    }

    // remove event handlers
    private void OnDestroy()
    {
        // Unsubscribing stops the event from calling into a destroyed component.
        GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
    }
}
