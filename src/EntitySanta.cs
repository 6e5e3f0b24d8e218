/*
 * A persistent citizen that keeps offering quests: completing one at once tries to take the next,
 * and state changes retry once the player is loaded. A quest is taken only when none is held and
 * the player has a premade task for MainGenerator. Starting to move, stopping and enabling the
 * view repeat the quest reminder.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Helpers.Background;
using Mimenia.SDK.Quests;

public class EntitySanta : EntityCitizen
{
	protected override void Init()
	{
		base.Init();
		IsTemporary = false;
	}

	protected override bool CanTakeQuest()
	{
		return Quest == null && Player.Tasks.GotPremade(MainGenerator);
	}

	protected override void CompleteQuest()
	{
		base.CompleteQuest();
		TakeQuest();
	}

	protected override void TakeQuest()
	{
		if (!CanTakeQuest())
			return;
		Quest = MakeQuest();
		// MakeQuest can return null; then the entity is not added to CurrentCustomers and no
		// reminder is sent.
		if (Quest == null)
			return;
		CurrentCustomers.Add(this);
		onQuestRemind.Execute(this, Quest, CurrentEntityState != EntityState.IDLE);
	}

	protected override void StartMoving(EntityBase target)
	{
		base.StartMoving(target);
		if (unit != null && CurrentEntityState == EntityState.IDLE)
		{
			PlayHello(unit.appearance.IdleAnimationStates.GetRandom());
			if (Quest != null)
				onQuestRemind.Execute(this, Quest, false);
		}
	}

	protected override void OnStop(Unit _unit)
	{
		// Arrival events fire only when leaving the moving state, so a repeated stop does not
		// raise them twice.
		if (isMoving)
		{
			isMoving = false;
			map.IsClickableReset(this);
			onGlobalArrived.Execute(this);
			onArrived.Execute(this);
		}
		Target = null;
		PlayHello(unit.appearance.IdleAnimationStates.GetRandom());

		if (Quest != null && onQuestRemind != null && _unit != null)
			onQuestRemind(this, Quest, true);
	}

	protected override void OnViewEnable()
	{
		base.OnViewEnable();

		StartMoving();

		map.mapObject.gameObject.layer = LayersManager.clickerLayer;

		if (Quest != null && ViewObject != null)
			onQuestRemind.Execute(this, Quest, CurrentEntityState != EntityState.IDLE);
	}

	protected override void OnAfterStateChanged(EntityState _newState)
	{
		// State changes are ignored until the view exists and initialization has finished.
		if (ViewObject == null || IsInitializing)
			return;

		switch (_newState)
		{
			case EntityState.IDLE:
				{
					DisapplyOnStop();
					MoveStop();
					if (Player.Loaded)
						TakeQuest();
				}
				break;

			default:
				{
					StartMoving();
					if (Player.Loaded)
						TakeQuest();
				}
				break;
		}
	}
}
