/*
 * Horizontal hero carousel: the strip moves until a chosen icon lands on the strip's starting
 * position, then raises changeBigHero with that icon's hero id. Taps on icons and left/right
 * swipes both feed startTransition, and Update eases the strip toward the target with SmoothDamp,
 * using slidingSpeed as the smoothing time.
 */
using UnityEngine;
using System.Collections;
using System;

public class SlidingIcons : MonoBehaviour 
{
	public Camera cam;
	
	public GameObject[] icons;
	public float slidingSpeed = 0.1f;
	
	public float iconSizeX = 1.0f;
	public float xOffset = 0.5f;
	
	/// <summary>
	/// World position of the strip at Start; whichever icon sits here is the selected one.
	/// </summary>
	private Vector3 anchorPoint = Vector3.zero;
	private int heroNumber = 0;
	private float pointToReach = 0.0f;
	private bool isAnimating = false;
	private float velocity = 0.0f;
	
	/// <summary>
	/// Maps each icon index to its IconBehaviour bugId; filled in Start.
	/// </summary>
	private Hashtable charIds = new Hashtable();
	
	private const float VALUE_FIX = 0.01f;
	
	public static event Action<string> changeBigHero;
	
	// Use this for initialization
	void Start () 
	{
		if(cam == null) {
			cam = Utils.getCamera("HudCam");
		}
		
		anchorPoint = transform.position;
		
		for(int i=0; i<icons.Length; i++) 
		{
			IconBehaviour ib = icons[i].GetComponent<IconBehaviour>();
			// Lays the icons out in a row spaced iconSizeX + xOffset apart. With the defaults that
			// spacing is 1.5, so icon 2 starts 3 units right of the strip.
			icons[i].transform.position = new Vector3(transform.position.x + i*(iconSizeX + xOffset), transform.position.y, transform.position.z);
			
			ib.criticalPoint = anchorPoint;
			ib.maxDistance = 1.3f*(iconSizeX + xOffset);
			
			InteractionUtils.addObject(icons[i], "startTransition", gameObject, cam, new Hashtable()
					{
						{"target", icons[i]},
						{"iconNumber", i}
					}, true);
			
			charIds.Add(i, ib.bugId);
			
			// heroNumber stays 0 when no icon matches the saved hero.
			if((string)charIds[i] == Configuration.currentCharacterId()) 
			{
				heroNumber = i;
			}
		}
		
		positionImmediate(heroNumber);
		
		SwipeDetect.swipeEvent += swipeDetected;
	}
	
	// Update is called once per frame
	void Update() 
	{
		slideTransition();
	}
	
	private void slideTransition() 
	{
		if(!isAnimating) return;
		
		float result = Mathf.SmoothDamp(transform.position.x, pointToReach, ref velocity, slidingSpeed);
		transform.position = new Vector3(result, transform.position.y, transform.position.z);
		
		// Snaps once within 0.01 units, raises the event and zeroes velocity so the next slide
		// starts from rest.
		if(Mathf.Abs(transform.position.x - pointToReach) <= VALUE_FIX) 
		{
			transform.position = new Vector3(pointToReach, transform.position.y, transform.position.z);
			
			fireChangeBigHeroEvent((string)charIds[heroNumber]);
			isAnimating = false;
			velocity = 0.0f;
		}
	}
	
	private void startTransition(Hashtable info) 
	{
		// Taps and swipes are ignored while a slide is running.
		if(isAnimating) return;
		
		GameObject target = info["target"] as GameObject;
		
		heroNumber = (int)info["iconNumber"];
		// Shift that brings the target icon onto the anchor. Example: anchor x 0, strip at 0 and
		// target at 3 gives pointToReach -3.
		pointToReach = transform.position.x + (anchorPoint.x - target.transform.position.x);
		
		isAnimating = true;
	}
	
	private void positionImmediate(int iconNumber)
	{
		float result = transform.position.x + (anchorPoint.x - icons[iconNumber].transform.position.x);
		transform.position = new Vector3(result, transform.position.y, transform.position.z);
		
		fireChangeBigHeroEvent((string)charIds[heroNumber]);
	}
	
	private void fireChangeBigHeroEvent(string id) {
		if(changeBigHero != null){
			changeBigHero(id);
		}
	}
	
	/// <summary>
	/// A left swipe targets the next index and a right swipe the previous one; neither moves past
	/// the ends of the array.
	/// </summary>
	private void swipeDetected(SwipeDetect.SwipeDirection dir) {
		Hashtable info = new Hashtable();
		switch(dir) {
		case SwipeDetect.SwipeDirection.Left:
			if(heroNumber >= icons.Length-1) return;
			info.Add("target", icons[heroNumber+1]);
			info.Add("iconNumber", heroNumber+1);
			startTransition(info);
			break;
		case SwipeDetect.SwipeDirection.Right:
			if(heroNumber < 1) return;
			info.Add("target", icons[heroNumber-1]);
			info.Add("iconNumber", heroNumber-1);
			startTransition(info);
			break;
		}
	}
	
	void OnDestroy()
	{
		for(int i=0; i<icons.Length; i++) 
		{
			InteractionUtils.removeObject(icons[i]);
		}
		
		SwipeDetect.swipeEvent -= swipeDetected;
	}
}
