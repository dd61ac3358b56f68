/*
 * Shows the Android share icon and hides the iOS one on start.
 */
using UnityEngine;

public class EndGameShareButton : MonoBehaviour
{
	public GameObject     androidIcon;
	public GameObject     iosIcon;

	void Start()
	{		
		androidIcon.SetActive( true );
		iosIcon.SetActive( false );		
	}
}
