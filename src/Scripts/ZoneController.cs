/*
 * Keeps the current zone and its look. changeZone records the zone, stores its sky colour as
 * pending, raises the far clip plane to 25 and tweens the fog colour over half a second.
 * changeSkyColor later applies the pending sky colour and sets the far clip to 10. refreshData
 * maps the CAVE suffix to "cave" once the cave is unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZoneController : MonoBehaviour {
	
	// Level where the zone unlocks
	public static int LVL_UNLOCK_CAVE = 3;
	private const string grassSuffix = "grass";
	private const string caveSuffix = "cave";
	
	/// <summary>
	/// CAVE starts mapped to the grass suffix and switches to the cave suffix only in refreshData.
	/// </summary>
	public static Dictionary<ZONE_TYPE, string> ZONE_SUFFIX = new Dictionary<ZONE_TYPE, string>(){ 
		{ZONE_TYPE.GRASS, grassSuffix}, {ZONE_TYPE.CAVE, grassSuffix}, {ZONE_TYPE.NONE, string.Empty}
	};
	
	
	// Singleton instance
	public static ZoneController instance;
	
	public ZONE_TYPE currentZone;
	
	public Color caveFogColor;
	public Color caveSkyColor;
	
	public Color grassFogColor = new Color32(49, 82, 147, 255);
	public Color grassSkyColor = new Color32(128, 128, 128, 128);
	
	public Renderer skyRenderer;
	
	private Color newSkyColor;
	
	// Use this for initialization
	void Awake () {
		if (instance) {
			print("Only one instance of the ZoneController script in a scene is allowed");
			return;
		}
		
		instance = this;
	}
	
	void Start() {
		refreshData();
	}
	
	public void refreshData() {
		
		if (!Configuration.zoneUnlocked(caveSuffix)) {
			int lvl = LevelUtils.getRealLevel();
			// With the default threshold of 3, a real level of 2 leaves the cave locked, while
			// level 3 unlocks and saves it.
			if (lvl >= LVL_UNLOCK_CAVE) {
				Configuration.zoneUnlocked(caveSuffix, true);
				ZONE_SUFFIX[ZONE_TYPE.CAVE] = caveSuffix;				
			}
		} else {
			ZONE_SUFFIX[ZONE_TYPE.CAVE] = caveSuffix;			
		}
		
	}
	
	public void unlockZone(ZONE_TYPE zone) {
		
		switch (zone) {
			case ZONE_TYPE.CAVE:
				Configuration.zoneUnlocked(caveSuffix, true);
				break;
			default:
				break;
		}
		
		refreshData();
	}
	
	public bool isZoneUnlocked(ZONE_TYPE zone) {
		switch (zone) {
			case ZONE_TYPE.CAVE:
				return Configuration.zoneUnlocked(caveSuffix);
			default:
				// Only CAVE can be unlocked, so GRASS and NONE report false.
				return false;
		}
	}
	
	public void changeZone(ZONE_TYPE zoneType) {
		currentZone = zoneType;
		switch (zoneType) {
			case ZONE_TYPE.GRASS:
				newSkyColor = grassSkyColor;
				changeFogColor(grassFogColor);
				break;
			case ZONE_TYPE.CAVE:
				newSkyColor = caveSkyColor;
				changeFogColor(caveFogColor);
				break;
			default:
				break;	
		}
	}
    	
	
	private void changeFogColor(Color newColor) {
		
		
		Camera.main.farClipPlane = 25;
		// Stopping first keeps an earlier fog tween from overwriting the fog colour after this one
		// starts.
		iTween.Stop(this.gameObject);
		iTween.ValueTo(gameObject, iTween.Hash("time", 0.5f, 
			"from", RenderSettings.fogColor, 
			"to", newColor,
			"easeType", "easeOutSine", 
			"onUpdate", "onFogColorUpdate"));
	}
	
	private void onFogColorUpdate(Color newCol) {
		RenderSettings.fogColor = newCol;
	}
	
	public void changeSkyColor(){
		skyRenderer.material.color = newSkyColor;
		Camera.main.farClipPlane = 10;
	}
	
	/// <summary>
	/// Snaps back to grass fog and sky without tweening, leaving the far clip plane and the pending
	/// sky colour as they were.
	/// </summary>
	public void resetAll() {
		currentZone = ZONE_TYPE.GRASS;
		RenderSettings.fogColor = grassFogColor;
		skyRenderer.material.color = grassSkyColor;
	}
}
