/*
 * Holds the items that one scratch slot can show and keeps exactly one of them as the current
 * item. An item is picked either by matching type and id, or at random from those not excluded.
 * The chosen item's GameObject is switched on.
 */
using System;
using System.Linq;
using UnityEngine;

public class ScratchObject : MonoBehaviour
{
	public ScratchItem[] scratchItems;
	
	private ScratchItem currentActiveItem;
	
	public ParticleSystem revealParticles;
	
	public SCRATCH_TYPE getActiveItemType()
	{
		return currentActiveItem.getType();
	}
	
	public ScratchItem activateItemOfType(ScratchItem itemToChoose)
	{		
		for (int i = 0; i < scratchItems.Length; i++)
		{
			// Matching uses ScratchItem.Equals, so any item with the same type and id counts. If
			// nothing matches, the previous current item is returned unchanged and is not hidden.
			if (scratchItems[i].Equals(itemToChoose))
			{
				currentActiveItem = scratchItems[i];
				currentActiveItem.gameObject.SetActive(true);
				break;
			}
		}
		
		return currentActiveItem;
	}
	
	public ScratchItem activateRandomItem(ScratchItem[] itemsUnavailable)
	{
		ScratchItem[] filteredItems = scratchItems;
		
		for (int i = 0; i < itemsUnavailable.Length; i++)
		{
			int k = i;
			// The != here compares object references, not type and id as Equals does.
			filteredItems = filteredItems.Where(val => val != itemsUnavailable[k]).ToArray();
		}
		
		if (currentActiveItem != null)
		{	
			currentActiveItem.gameObject.SetActive(false);
			currentActiveItem = null;
		}
		
		// The integer overload excludes its max value. With four items and one excluded, the index
		// falls in 0 to 2.
		int newCurrentIndex = UnityEngine.Random.Range(0, filteredItems.Length);
		currentActiveItem = filteredItems[newCurrentIndex];
		currentActiveItem.gameObject.SetActive(true);
		
		return currentActiveItem;
	}
	
	private void revealObject()
	{
		revealParticles.Play();
	}
}
