/*
 * Derives a daily word index from the server clock. Once ServerTime stops loading, the seconds
 * since a fixed start time are cut into whole days and wrapped onto WORDS_LIST. It runs on Start
 * and again on each refresh call, and when a new day has begun it resets the stored letter
 * progress through Configuration. A failed connection sets currentWordIndex to -1, the same value
 * it starts with.
 */
using UnityEngine;
using System.Collections;

public class DailyChallengeSystem : MonoBehaviour 
{
    public static DailyChallengeSystem instance;

    private const string SERVER_TIME_SERVICE = "http://mobile.bralavik.example/ultimate/server-time";
    public static int DCS_LETER_AWARD = 100;
    private const int BEGINING_OF_DGS = 1394539200; // 11/03/2014 @ 12:00pm (UTC)
    private const int SECONDS_IN_ONE_DAY = 60 * 60 * 24;

    /// <summary>
    /// Holds 108 words, and the day count wraps on this length, so day 108 reuses the first word
    /// and day 110 the third.
    /// </summary>
    public static string[] WORDS_LIST = {"queen","card","break","again","stone","beam","green","react",
        "jump","racer","shine","maze","brave","joke","level","great","ninja","pizza","jewel","might",
        "floor","paint","dust","melon","clown","move","fire","meter","micro","eagle","glass","onion",
        "dash","dots","tiny","fruit","retro","tweet","ocean","vital","light","rock","climb","plum","moon",
        "rain","miles","fans","label","house","proud","cave","leaf","lucky","sunny","unite","pink",
        "bolt","quake","feel","turbo","frog","panda","hello","hawk","pines","magic","intro","small",
        "lake","olive","frame","smile","laugh","chase","dream","shape","hobby","crash","hint",
        "fall","cute","snow","leap","flash","rate","world","juice","coin","speed","bugs","combo",
        "hazel","trees","rally","river","catch","pile","ahead","lotus","power","funny","water","earth",
        "swipe","slide","crab","enjoy"};

    public int currentWordIndex = -1;

    public void Awake()
    {
        // A second copy logs and returns without replacing instance, so other code keeps reaching
        // the first copy.
        if (DailyChallengeSystem.instance)
        {
            print("Only one instance of the DailyChallengeSystem script in a scene is allowed");
            return;
        }
        instance = this;
    }

    // Use this for initialization
    void Start () 
    {
       StartCoroutine(getCurrentData());
    }

    public void refresh()
    {
        ServerTime.instance.askForTime();
        // askForTime is called before the coroutine starts, so the wait loop sees whatever
        // connection state that call leaves.
        StartCoroutine(getCurrentData());
    }

    private IEnumerator getCurrentData()
    {
        // Yields one frame at a time until the request is no longer LOADING.
        while (ServerTime.instance.conState == CONNECTION_STATE.LOADING)
        {
            yield return null;
        }
        if (ServerTime.instance.conState == CONNECTION_STATE.FAILED)
        {
            currentWordIndex = -1;
            yield break;
        }
        // Integer division keeps whole days only, so 864,000 seconds past the start gives day 10.
        // For days 0 to 107 the else branch gives the same result as the modulo.
        int currentDay = (ServerTime.instance.serverTime - BEGINING_OF_DGS) / SECONDS_IN_ONE_DAY; 
        if (currentDay > WORDS_LIST.Length-1)
        {
            currentWordIndex = currentDay % WORDS_LIST.Length;
        }
        else
        {
            currentWordIndex = currentDay;
        }
        // Progress resets only when the day moves forward, so a second refresh on the same day
        // keeps it.
        if (currentDay > Configuration.lastDayPlayed())
        {
            Configuration.currentLetter(0);
            Configuration.lastDayPlayed(currentDay);
        }
    }
}
