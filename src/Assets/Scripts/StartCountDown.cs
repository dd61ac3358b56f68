/*
 * Plays a 3, 2, 1 countdown followed by a localized "go", each step with a sound and a 20×
 * scale-from tween whose completion calls onCountFinished for the next step. After "go" it hides
 * itself and sends the stored callback message to the target.
 */
using UnityEngine;

public class StartCountDown : MonoBehaviour 
{
    public CCText text;
    public CCTextVerticalColorer modifier;

    string completeCallback;
    GameObject callbackTarget;

    /// <summary>
    /// Remaining count; reset to 3 on each start.
    /// </summary>
    int current = 3;

    public void startCountDown(string complete, GameObject target)
    {
        completeCallback = complete;
        callbackTarget = target;

        current = 3;

        gameObject.SetActive(true);

        text.Modifier = modifier;
        text.Font = FontLocalizer.getFont();
        text.renderer.materials = new Material[]
        { 
            FontLocalizer.getShadow(),
            FontLocalizer.getOutline(FontOutlineColor.Black) 
        };

        text.Text = current.ToString();
        processCowntDown(current.ToString());
    }

    private void processCowntDown(string str)
    {
        text.Text = str;

        if(current > 0)
            SoundManager.playcountDownSecond();
        else
            SoundManager.playcountDownGo();

        // ignoretimescale lets the tween run even when Time.timeScale is zero.
        iTween.ScaleFrom(gameObject, iTween.Hash("x"    , 20,
                                         "y"        , 20,
                                         "z"        , 20,
                                         "time"     , 0.6f,
                                         "easetype" , "easeOutQuint",
                                         "onComplete", "onCountFinished",
                                         "onCompleteTarget", gameObject,
                                         "ignoretimescale", true));
    }

    /// <summary>
    /// Trace from 3: 2, then 1, then current becomes 0 and shows "go" without the colour modifier;
    /// the next call, with current at 0, hides the object and fires the callback.
    /// </summary>
    public void onCountFinished()
    {
        if(current - 1 > 0)
        {
            current--;
            processCowntDown(current.ToString());
        }
        else if(current - 1 == 0)
        {
            current--;
            text.Modifier = null;
            processCowntDown(Localizer.getString("countdown_go"));
        }
        else
        {
            gameObject.SetActive(false);

            if(completeCallback != null && callbackTarget != null)
            {
                callbackTarget.SendMessage(completeCallback);
            }
        }
    }
}
