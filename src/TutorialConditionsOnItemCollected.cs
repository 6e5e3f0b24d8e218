/*
 * Completes when the current player holds at least Count of ItemData, tested as whether that many
 * could be removed. Begin subscribes before its immediate check. Later global item updates trigger
 * the same test, which runs only when the active player is the current one.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Items;

public class TutorialConditionsOnItemCollected : Mimenia.SDK.Tutorial.TutorialCondition
{
	public const string Name = "Conditions/ItemCollected";
	public ItemData ItemData;

	[Tooltip("Необходимое минимальное количество айтмов данного вида для продолжения")]
	public int Count = 1;

	protected override void Begin()
	{
		PlayerItems.ItemUpdatedEventEndGlobal += PlayerItems_ItemUpdatedEventEndGlobal;
		if (Player.Current.Items.CanRemoveItem(new Item(ItemData, Count)))
			Complete();
	}

	void PlayerItems_ItemUpdatedEventEndGlobal(Player _player, int pId, int pCount, GameObject _object, DisplayType _type, bool _isFirstTime)
	{
		if (Player.Active.IsCurrent() && Player.Current.Items.CanRemoveItem(new Item(ItemData, Count)))
			Complete();
	}

	protected override void End()
	{
		PlayerItems.ItemUpdatedEventEndGlobal -= PlayerItems_ItemUpdatedEventEndGlobal;
	}


}
