/*
 * Supplies area unlock requirements, prices and rewards from one ordered list. The entry is chosen
 * by how many areas the player has unlocked beyond the default ones, and the area passed in is
 * ignored, so every area offers the same step at a given time.
 */
using Mimenia.SDK;
using Mimenia.SDK.Items;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AreaInfoByOrder : AreaInfoController
{
    [HideInPlay]
    public int AreasUnlocked;
    public StringLocale PopulationNeedTag = "population_need";
    public UnlockInfo[] OrderedInfo = new UnlockInfo[1];

    public UnlockInfo CurrentInfo
    {
        get
        {
            // The index is unlocked areas minus default areas: with 5 unlocked and 2 default,
            // entry 3 is requested through GetClamped.
            return OrderedInfo.GetClamped(AreaManager.instance.AreasUnlocked.Count - AreaManager.instance.UnlockedByDefaultCount);
        }
    }

    public override string GetAreaUnlockable(Area _area)
    {
        if (CurrentInfo == null)
            return null;

        // Returns null once the player's population reaches the entry's requirement, otherwise a
        // localized message carrying the required population.
        if (Player.Current.Population.Value >= CurrentInfo.Population)
            return null;

        return Language.Get(PopulationNeedTag.Tag, CurrentInfo.Population.ToString());
    }

    public override List<Item> GetAreaPrice(Area _area, List<Item> _customPrice)
    {
        if (CurrentInfo == null)
            return new List<Item>();

        return CurrentInfo.Price;
    }

    public override List<Item> GetAreaReward(Area _area, List<Item> _customReward)
    {
        if (CurrentInfo == null)
            return new List<Item>();

        return CurrentInfo.Rewards;
    }

    [Serializable]
    public class UnlockInfo
    {
        public int Population;
        public List<Item> Price = new List<Item>();
        public List<Item> Rewards = new List<Item>();
    }
}
