/*
 * Moves the units found under the targets' views or UI targets along a Bezier path and keeps them
 * in a wait list. The action completes once every unit in the list has raised OnStop, or at once
 * when WaitForComplete is off.
 */
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK.Tutorial;

public class TutorialActionMovePath : TutorialAction 
{
	public const string Name = "Visual/MoveUnitPath";
	
	public BezierPath Path;

	[Tooltip ("Перемещать лишь первую найденную цель")]
	public bool FirstTargetOnly = true;

	[Tooltip ("Ждать ли пока Юнит дойдет до точки.")]
	public bool WaitForComplete = true;

	private List<Unit> waitList = new List<Unit>();
	
	protected override void Begin() 
	{
		// Without a path nothing moves, and the action logs the error and completes right away.
		if (Path == null) {
			Debug.LogError("Path not specified!");
			Complete();
			return;
		}

		waitList.Clear();
		
		foreach (var entity in Owner.Targets) {
			if (Move(entity.ViewGameObject)) {
				if (FirstTargetOnly) {
					// With waiting on, completion is left to StopChecker for when the single moved
					// unit stops.
					if (!WaitForComplete) {
						Complete();
					}
					return;
				}
			}
		}
		foreach (var uiTarget in Owner.UITargets) {
			if (Move(uiTarget)) {
				if (FirstTargetOnly) {
					if (!WaitForComplete) {
						Complete();
					}
					return;
				}
			}
		}
		// This also covers targets that held no unit at all, which leaves nothing to wait for.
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

		unit.Move(Path);
		return true;
	}

	private void StopChecker(Unit _caller) 
	{
		_caller.OnStop -= StopChecker;
		waitList.Remove(_caller);

		if (waitList.Count == 0) {
			Complete();
		}
	}
}
