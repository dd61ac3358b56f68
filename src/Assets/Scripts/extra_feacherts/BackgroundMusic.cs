using UnityEngine;

/*
	The music, played by the AudioSource on this object (its clip), only while the sound is on.
*/

public class BackgroundMusic : MonoBehaviour
{
	public static BackgroundMusic instance;
	
	private bool paused;
	
	private void Awake()
	{
		if(instance)
		{
			print("Only one instance of the BackgroundMusic script in a scene is allowed");
			return;
		}
		instance = this;
	}
	
	private void Start()
	{
		startPlayMusic();
	}
	
	public void startPlayMusic()
	{
		paused = false;
		if (!Configuration.soundIsOn())
			return;
		audio.loop = true;
		audio.Play();
	}
	
	public void stopMusic()
	{
		paused = false;
		audio.Stop();
	}
	
	public void pauseMusic(bool pause)
	{
		if (pause)
		{
			if (audio.isPlaying)
			{
				paused = true;
				audio.Pause();
			}
		}
		else if (paused)
		{
			paused = false;
			audio.Play();
		}
	}
}
