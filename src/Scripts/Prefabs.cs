using UnityEngine;

/*
	Used as a refernce so the GameObjects can be instantiated as needed on moduels
	Generic and can be used on anything :)


*/

public class Prefabs : MonoBehaviour {

	// Holds a reference to the prefab after preloading it 
	[HideInInspector] public GameObject yellowCherryPrefab;
	[HideInInspector] public GameObject redCherryPrefab;
	[HideInInspector] public GameObject greenCherryPrefab;
	[HideInInspector] public GameObject magnetPrefab;
	[HideInInspector] public GameObject melonPrefab;
	[HideInInspector] public GameObject flashPrefab;
	[HideInInspector] public GameObject mistPrefab;
	[HideInInspector] public GameObject drunkenPrefab;
	[HideInInspector] public GameObject shieldPrefab;
	[HideInInspector] public GameObject mysteryBoxPrefab;
	[HideInInspector] public GameObject letterTilePrefab;
	
	// Reference to instance
	public static Prefabs instance;
	
	// Awake is called once when the object is loaded in
	void Awake()
	{
	    // If the instance variable is not null then another Prefabs script already exists in the scene
        if(instance) {
			print("Only one instance of the prefabs script in a scene is allowed");
			return;
		}
		
		instance = this;
	}
	
	// Called once when object added to scene
	void Start () {
		// Load in the cherry prefabs
		yellowCherryPrefab = Resources.Load("yellow_cherry") as GameObject;
		redCherryPrefab = Resources.Load("red_cherry") as GameObject;
		greenCherryPrefab = Resources.Load("GreenCherry") as GameObject;
		
		// Load in the different power ups
		magnetPrefab = Resources.Load("Magnet") as GameObject;
		melonPrefab = Resources.Load("Melon") as GameObject;
		flashPrefab = Resources.Load("Flash") as GameObject;
		mistPrefab = Resources.Load("Mist") as GameObject;
		drunkenPrefab = Resources.Load("Drunken") as GameObject;
		shieldPrefab = Resources.Load("Shield") as GameObject;
		mysteryBoxPrefab = Resources.Load("MysteryBox") as GameObject;
		
		letterTilePrefab = Resources.Load("LetterTile") as GameObject;
		
		Resources.UnloadUnusedAssets();
	}
}
