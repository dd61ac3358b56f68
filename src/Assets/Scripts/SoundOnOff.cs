/*
 * Toggles game sound. It sets the global listener volume from the saved setting, shows the
 * matching on or off child, and flips the setting when clicked through the HUD-camera input
 * helper.
 */
using UnityEngine;

public class SoundOnOff : MonoBehaviour 
{
    public GameObject soundOn;
    public GameObject soundOff;

    void Awake()
    {
        AudioListener.volume = Configuration.soundIsOn() ? 1 : 0;
        updateIcons();

        InteractionUtils.addObject(gameObject, "onIconClick", gameObject, Utils.getCamera("HudCam"));
    }

    private void onIconClick()
    {
        Configuration.soundIsOn(!Configuration.soundIsOn());

        AudioListener.volume = Configuration.soundIsOn() ? 1 : 0;
        updateIcons();

        // The click plays after the volume update, so it is heard only when sound has just been
        // turned on.
        SoundManager.playButton();
    }

    private void updateIcons()
    {
        if(Configuration.soundIsOn())
        {
            soundOn.SetActive(true);
            soundOff.SetActive(false);
        }
        else
        {
            soundOn.SetActive(false);
            soundOff.SetActive(true);
        }
    }

    void OnDestroy()
    {
        InteractionUtils.removeObject(gameObject);
    }
}
