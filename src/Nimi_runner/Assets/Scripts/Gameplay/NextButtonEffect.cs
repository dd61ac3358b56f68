/*
 * Moves the effect object around a square forever. Four chained iTween moves of 1.8 local units,
 * 0.3 s each, go right, down, left and then up. The last move's completion calls moveToRight
 * again, so one full loop takes 1.2 s.
 */
using UnityEngine;

public class NextButtonEffect : MonoBehaviour 
{
    public GameObject nextButtonEffect;
	void Start () 
	{
        moveToRight();
	}

    void moveToRight()
    {
        // Each target is taken from the position when the step starts, so every side is relative
        // to where the previous tween ended, not to a fixed origin.
        iTween.MoveTo(nextButtonEffect, iTween.Hash(
          "x", nextButtonEffect.transform.localPosition.x + 1.8,
          "islocal", true,
          "time", 0.3f,
          "easetype", "linear",
          "onComplete", "onMovedToRight",
          "onCompleteTarget", this.gameObject
          ));
    }

    void onMovedToRight()
    {
        iTween.MoveTo(nextButtonEffect, iTween.Hash(
          "y", nextButtonEffect.transform.localPosition.y - 1.8,
          "time", 0.3f,
          "islocal", true,
          "easetype", "linear",
          "onComplete", "onMovedToBottom",
          "onCompleteTarget", this.gameObject
          ));
    }

    void onMovedToBottom()
    {
        iTween.MoveTo(nextButtonEffect, iTween.Hash(
          "x", nextButtonEffect.transform.localPosition.x - 1.8,
          "time", 0.3f,
          "islocal", true,
          "easetype", "linear",
          "onComplete", "onMovedToLeft",
          "onCompleteTarget", this.gameObject
          ));
    }

    void onMovedToLeft()
    {
        iTween.MoveTo(nextButtonEffect, iTween.Hash(
          "y", nextButtonEffect.transform.localPosition.y + 1.8,
          "time", 0.3f,
          "islocal", true,
          "easetype", "linear",
          "onComplete", "moveToRight",
          "onCompleteTarget", this.gameObject
          ));
    }
}
