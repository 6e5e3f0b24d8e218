/*
 * Stops the first selection of a castle when its area is unlocked but the player's level is below
 * the castle's level, and shows the required level instead. The select hook is attached after the
 * player finishes loading, and Destroy detaches the load hook.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;

public class EntityCastle : EntityStatic
{
    void Awake()
    {
		Player.OnAfterLoaded += Player_OnAfterLoaded;
	}

	public override void Destroy(bool _isClearing = false, bool _removeViewObject = true)
	{
		base.Destroy(_isClearing, _removeViewObject);
		Player.OnAfterLoaded -= Player_OnAfterLoaded;
	}

	void Player_OnAfterLoaded(Player arg1, bool arg2) {
	    
		var mapObject = GetData<ComponentMapObjectData>();
		mapObject.OnSelectFirst += EntityCastle_OnSelectFirst;
	}
    
	/// <summary>
	/// Returns false after showing the required level. Returns true when there is no Castle child,
	/// when the area is locked, or when the player's level is high enough.
	/// </summary>
	bool EntityCastle_OnSelectFirst (bool arg1)
	{
		var castle = ViewGameObject.GetComponentInChildren<Castle>();
		
		if (castle != null && AreaManager.GetArea(castle.AreaIndex).Unlocked &&
		    Player.Current.level< castle.Level)
		{
			SoaringText.instance.Init(castle.Level);
			return false;
		}

		return true;
	}
}
