/*
 * Sends the units found under the targets' views and under the UI targets toward a point, either
 * straight there or wandering in an area around it. Each moved unit joins a wait list and gets
 * StopChecker on its OnStop event. StopChecker removes the unit, tells a reactor entity, and
 * completes the action once the list is empty. With WaitForComplete off, the action completes as
 * soon as the moves are issued.
 */
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

public class TutorialActionMove : TutorialAction 
{
	public const string Name = "Visual/MoveUnit";
	
	[VectorPositioner]
	public Vector3 Target;

	[Tooltip ("Размер зоны в точке назначения, в пределах которой Юнит будет перемещаться. Если оставить ноль - будет стоять на месте.")]
	public Vector2 AreaSize = Vector3.zero;

	[Tooltip ("Перемещать лишь первую найденную цель")]
	public bool FirstTargetOnly = true;

	[Tooltip ("Ждать ли пока Юнит дойдет до точки.")]
	public bool WaitForComplete = true;

	/// <summary>
	/// Holds the units still walking. It is cleared on each Begin.
	/// </summary>
	private List<Unit> waitList = new List<Unit>();

	protected override void Begin() 
	{
		waitList.Clear();

		foreach (var entity in Owner.Targets) {
			// Reactor entities hear TutorialMoveBegin before their unit moves and TutorialMoveEnd
			// when it stops.
			var reactor = entity as TutorialActionMoveReactor;
			if (reactor != null)
				reactor.TutorialMoveBegin();
			if (Move(entity.ViewGameObject)) {
				// The first target that holds a unit ends the search. Entity targets are tried
				// before UI targets.
				if (FirstTargetOnly) {
					TryComplete();
					return;
				}
			}
		}
		foreach (var uiTarget in Owner.UITargets) {
			if (Move(uiTarget)) {
				if (FirstTargetOnly) {
					TryComplete();
					return;
				}
			}
		}
		TryComplete();
	}

	private void TryComplete() 
	{
		if (!WaitForComplete || waitList.Count == 0) {
			Complete();
		}
	}

	private bool Move(GameObject _object) 
	{
		if (_object == null)
			return false;
		var unit = _object.GetComponentInChildren<Unit>();
		if (unit == null)
			return false;
	
		unit.OnStop += StopChecker;
		waitList.Add(unit);

		bool res = true;
		if (AreaSize != Vector2.zero) {
			unit.MoveAroundGlobal(Target, AreaSize);
		} else
			res = unit.Move(Target);
		// A refused Move counts as an instant stop without completion. The unit leaves the wait
		// list, still returns true, and TryComplete decides.
		if (!res)
			StopChecker(unit, false);
		return true;
	}

	private void StopChecker(Unit _caller, bool _callComplete) 
	{
		_caller.OnStop -= StopChecker;
		waitList.Remove(_caller);

		var view = _caller.GetComponent<EntityView>();
		if (view != null) {
			var reactor = view.Entity as TutorialActionMoveReactor;
			if (reactor != null)
				reactor.TutorialMoveEnd();
		}

		// Completes only when the last unit has stopped and the call came from OnStop, not from a
		// failed start.
		if (waitList.Count == 0 && _callComplete) {
			Complete();
		}
	}

	private void StopChecker(Unit _caller) 
	{
		StopChecker(_caller, true);
	}
}
