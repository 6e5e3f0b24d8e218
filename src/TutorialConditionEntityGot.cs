/*
 * Completes once the player owns at least Count entities of the given data. Entities still under
 * construction are counted only if IncludeNotComplete is set.
 */
using UnityEngine;
using System.Collections.Generic;
using Mimenia.SDK.Entities;

public class TutorialConditionEntityGot : Mimenia.SDK.Tutorial.TutorialCondition
{
	public const string Name = "Conditions/EntityGot";
	public EntityData Entity;

	[Tooltip("Включать ли ещё не достроенные здания в расчёт?")]
	public bool IncludeNotComplete;

	[Tooltip("Необходимое минимальное количество сущностей данного вида для продолжения. Строящиеся не включены в расчёт")]
	public int Count = 1;

	protected override void Begin()
	{
		List<EntityBase> entities = Mimenia.SDK.Player.Current.Entities.GetEntities(Entity);
		int actualCount = 0;
		for (int i = entities.Count - 1; i >= 0; i--)
		{
			// Unfinished builders are counted only with IncludeNotComplete.
			if (IncludeNotComplete || !(entities[i] is EntityBuilder))
				actualCount++;
		}

		if (actualCount >= Count)
			Complete();
		else
			EntityBuilder.OnGlobalBuilt += OnBuilt;

	}
	protected override void End()
	{
		EntityBuilder.OnGlobalBuilt -= OnBuilt;

	}

	private void OnBuilt(EntityBase _entityBase, bool _isBuilt)
	{
		// Each finished build of the matching type restarts the check. End unsubscribes before
		// Begin recounts, so a count that is still short resubscribes only once.
		if (_isBuilt && _entityBase.EntityData == Entity)
			{End(); Begin();}
	}


}
