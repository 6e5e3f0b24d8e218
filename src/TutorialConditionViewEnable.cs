/*
 * Completes once the entity for the given data has a view object. This happens at once if
 * GetEntity returns one that already has it, or otherwise on the first visibility event that shows
 * a matching entity.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Entities;

public class TutorialConditionViewEnable : Mimenia.SDK.Tutorial.TutorialCondition
{

	public const string Name = "Conditions/ViewEnabled";
	public EntityData Entity;

	protected override void Begin()
	{
		EntityBase selectedEntity = Player.Current.Entities.GetEntity(Entity);
		if (selectedEntity != null && selectedEntity.ViewObject != null)
		{
			Complete();
			return;
		}

		EntityBase.OnEntityVisibility += EntityBase_OnEntityVisibility;
	}

	void EntityBase_OnEntityVisibility(EntityView entityView, bool visible)
	{
		if (visible && entityView != null && entityView.Entity.EntityData == Entity)
			Complete();
	}

	protected override void End()
	{
		EntityBase.OnEntityVisibility -= EntityBase_OnEntityVisibility;
	}

}
