/*
 * Shows this model and runs its idle animation only while the static changeBigHero event reports a
 * matching bugId, and hides both otherwise.
 */
using UnityEngine;

public class BigModelBehaviour : MonoBehaviour
{	
	public string bugId;
	public GameObject bugObject;
	public CharRandomIdleAnim animation;

	private void Start()
	{
		SlidingIcons.changeBigHero += onChangeModel;
	}
	
	public void onChangeModel(string id)
	{
		if(id == bugId)
		{
			bugObject.SetActive(true);
			animation.enable(true);
		}
		else
		{
			animation.enable(false);
			bugObject.SetActive(false);
		}			
	}
	
	private void OnDestroy()
	{
		// The static event would otherwise keep calling this handler after the object is
		// destroyed.
		SlidingIcons.changeBigHero -= onChangeModel;
	}
}
