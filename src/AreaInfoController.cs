/*
 * Abstract component whose subclasses supply, for an Area, its unlockable string, price items and
 * reward items.
 */
using System.Collections.Generic;
using Mimenia.SDK.Items;
using UnityEngine;

public abstract class AreaInfoController : MonoBehaviour {

	public abstract string GetAreaUnlockable(Area _area);

	public abstract List<Item> GetAreaPrice(Area _area, List<Item> _customPrice);

	public abstract List<Item> GetAreaReward(Area _area, List<Item> _customReward);
}
