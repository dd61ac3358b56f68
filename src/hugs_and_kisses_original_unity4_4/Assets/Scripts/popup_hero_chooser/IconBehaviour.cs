/*
 * Scales a hero icon up as it nears criticalPoint and shows its check box only while the chosen
 * hero id equals bugId, listening to the static hero-change event from Start until OnDestroy.
 */
using UnityEngine;

public class IconBehaviour : MonoBehaviour {
	public GameObject checkBox;
	public string bugId;
	
	[HideInInspector]
	public Vector3 criticalPoint = Vector3.zero;
	[HideInInspector]
	public float maxDistance;
	private float currentDistance;
	
	private Vector3 startingScale = Vector3.zero;
	private Vector3 maxScale = Vector3.zero;
	
	// Use this for initialization
	void Start () {
		startingScale = transform.localScale;
		maxScale = startingScale + new Vector3(0.5f, 0.5f, 0.5f);
		
		HeroChooserPopup.changeHero += onChangeHero;
		onChangeHero(Configuration.currentCharacterId());
	}
	
	void Update () {
		currentDistance = Vector3.Distance(transform.position, criticalPoint);
		currentDistance = currentDistance / maxDistance;
		
		// Lerp clamps t to 0..1, so at the point the icon is 0.5 larger per axis, and at
		// maxDistance or beyond it keeps its start scale.
		transform.localScale = Vector3.Lerp(maxScale, startingScale, currentDistance);
	}
	
	void onChangeHero(string id) {
		if(bugId == id) {
			checkBox.SetActive(true);
		}
		else 
		{
			checkBox.SetActive(false);
		}
	}
	
	void OnDestroy()
	{
		HeroChooserPopup.changeHero -= onChangeHero;
	}
}
