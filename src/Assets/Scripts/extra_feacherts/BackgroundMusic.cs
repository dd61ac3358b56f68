using UnityEngine;

/*
	The music, played by the AudioSource on this object (its clip); with the sound off,
	AudioListener.volume mutes it as it mutes every other sound.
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
