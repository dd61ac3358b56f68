/*
 * Shows a bonus amount next to a cherry, slides both in and back out with iTween, then hides them.
 * startAnimation starts the sequence. The completion callback on the bonus text's tween hands
 * control to onMovedFromOutside, and then to onMovedToOutside. The cherry's tweens have no
 * callback and simply run with the same timing.
 */
using UnityEngine;

public class DailyChallengeCompletedBonus : MonoBehaviour
{
	public GameObject cherry;
	public CCText     bonus;
	
	public DailyChallengeCompletedBonus ()
	{		
	}

	/// <summary>
	/// Both objects are activated before the tweens start so they are visible while moving. The
	/// bonus text reads as "+" and the formatted amount, e.g. 25 gives "+25".
	/// </summary>
	public void startAnimation( int amount )
	{		
		cherry.SetActive( true );
		bonus.gameObject.SetActive( true );
		
		bonus.Text = "+"+Utils.intToString( amount );
		
		// MoveFrom starts the object at the given x, 8 to the left of this object's local x, and
		// eases it back to where it sits. It waits 4 seconds and then moves for 0.7 seconds. Only
		// this tween reports completion, so the next stage begins about 4.7 seconds after the
		// call.
		iTween.MoveFrom( bonus.gameObject, iTween.Hash( "x", gameObject.transform.localPosition.x-8, "time", 0.7f, "delay", 4, "easetype", "easeOutBack", "onComplete", "onMovedFromOutside", "onCompleteTarget", gameObject ) );
		// The cherry enters from 8 to the right with the same delay and duration, so it lands
		// together with the text.
		iTween.MoveFrom( cherry, iTween.Hash( "x", gameObject.transform.localPosition.x+8, "time", 0.7f, "delay", 4, "easetype", "easeOutBack" ) );
	}


	private void onMovedFromOutside()
	{
		// After a 2 second pause, both objects ease back out to the same offsets they entered
		// from. This tween's completion then triggers the hide step.
		iTween.MoveTo( bonus.gameObject, iTween.Hash( "x", gameObject.transform.localPosition.x-8, "time", 0.7f, "delay", 2, "easetype", "easeInBack", "onComplete", "onMovedToOutside", "onCompleteTarget", gameObject ) );
		iTween.MoveTo( cherry, iTween.Hash( "x", gameObject.transform.localPosition.x+8, "time", 0.7f, "delay", 2, "easetype", "easeInBack" ) );
	}


	/// <summary>
	/// Deactivates both objects so the next startAnimation call begins from a hidden state.
	/// </summary>
	private void onMovedToOutside()
	{
		cherry.SetActive( false );
		bonus.gameObject.SetActive( false );
	}
}
