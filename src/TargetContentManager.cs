/*
 * Finds the augment item whose dataset and trackable names both match, returning null when none
 * matches or GD._augmentItems is unset.
 */
using UnityEngine;
using Vuforia;
using System.Collections.Generic; //List

public class TargetContentManager : MonoBehaviour
{
	
	public static VOAugmentItem _FetchAugmentItem (string trackableName, string dataSetName)
	{		
		if(GD._augmentItems == null){
			return null;
		}

		VOAugmentItem foundItem = null;
	
		// The loop does not stop at a match, so with duplicate entries the last one wins.
		foreach (VOAugmentItem item in GD._augmentItems._items) {
			if(item._dataSetName == dataSetName && item._name == trackableName){
				foundItem = item;
			}
		}
			
		return foundItem;
	}
}
