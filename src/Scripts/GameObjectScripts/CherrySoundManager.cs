/*
 * A scene singleton that plays the cherry pickup clip. Its pitch rises 0.1 per cherry in a row, so
 * 3 in a row plays at 1.3.
 */
using UnityEngine;

public class CherrySoundManager : MonoBehaviour {
	
	public static CherrySoundManager instance;
	public AudioClip cherrySound;
	
	private void Awake() {
		if(instance) {
			print ("Only one instance of the CherrySoundManager script in a scene is allowed");
			return;
		}else{
			instance = this;
		}
	}
	
	/// <summary>
	/// Needs Awake to have set instance first; the volume is the listener volume capped at 1.
	/// </summary>
	public static void playCherry(int cherriesInARow) {
		//increase pitch
		instance.audio.pitch = 1.0f + (0.1f * cherriesInARow);
		
		//play sound
		instance.audio.PlayOneShot (instance.cherrySound,Mathf.Min(AudioListener.volume,1f));
	}
}
