/*
 * Generic base for actions that hold an ordered list of child stages of type T. Each child is
 * created as a hidden component on the same GameObject, with this branch as its Owner. stageIndex
 * picks the current child and ResetComplete rewinds it to -1. Subclasses supply the stepping logic
 * through StateChange, TryContinue and the start/stop events. Cost is summed from the children,
 * while weakness, targets, UI targets and conditions are forwarded to the owner.
 */
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using System;

public abstract class TutorialBranch<T> : Mimenia.SDK.Tutorial.TutorialAction, ITutorialStageController where T : TutorialStage
{
	[HideInInspector]
	public List<T> Stages = new List<T>();

	protected int stageIndex;
	public virtual TutorialStage currentStage
	{
		// Out-of-range indices, including -1 after a reset, yield null rather than throwing.
		get { return stageIndex < Stages.Count && stageIndex >= 0 ? Stages[stageIndex] : null; }
		// A value not found by IndexOf gives -1, so currentStage then reads null.
		protected set { stageIndex = Stages.IndexOf(value as T); }
	}

	public bool IsWeak
	{
		get { return Owner.IsWeak; }
		set { Owner.IsWeak = value; }
	}

	public override int GetCost()
	{
		int cost = 0;
		foreach (var stage in Stages)
		{
			if (stage != null)
				cost += stage.GetCost();
		}
		return cost;
	}

	public virtual TutorialStage AddStage(System.Type _type, int _position = -1)
	{
		TutorialStage newChapter = (TutorialStage)(gameObject.AddComponent(_type));
		newChapter.hideFlags = HideFlags.HideInInspector;
		newChapter.Owner = this;

		if (_position < 0)
			Stages.Add(newChapter as T);
		else
			Stages.Insert(_position, newChapter as T);

		return newChapter;
	}

	public TP AddStage<TP>(int _position = -1) where TP : TutorialStage
	{
		return (TP)AddStage(typeof(TP), _position);
	}

	protected TutorialStage LastStage()
	{
		if (Stages.Count == 0)
			return null;
		return Stages[Stages.Count - 1];
	}

	public void RemoveStage(TutorialStage _stage)
	{
		// Stages not in this branch are left alone and not destroyed.
		if (!Stages.Remove(_stage as T))
			return;
		_stage.Destroy();
	}

	public void RemoveStage(int _position)
	{
		RemoveStage(Stages[_position]);
	}

	public void UpdateFromObjects()
	{ }

	public List<EntityBase> Targets
	{
		get { return Owner.Targets; }
	}

	public List<GameObject> UITargets
	{
		get { return Owner.UITargets; }
	}

	public List<Func<bool>> Conditions
	{
		get { return Owner.Conditions; }
	}

	public Transform GetNode()
	{
		return View.Transform;
	}

	protected virtual void OnEnable()
	{
		RefreshLinks();
	}

	public void RefreshLinks()
	{
		foreach (T stage in Stages)
		{
			if (stage != null)
			{
				// Reassigns Owner on every child and recurses into nested controllers, as OnEnable
				// does.
				stage.Owner = this;
				ITutorialStageController tutChapter = stage as ITutorialStageController;
				if (tutChapter != null)
					tutChapter.RefreshLinks();
			}
		}
	}

	public override void ResetComplete()
	{
		base.ResetComplete();
		stageIndex = -1;
		for (int i = Stages.Count - 1; i >= 0; i--)
			if (Stages[i] != null)
				Stages[i].ResetComplete();
	}

	public System.Collections.Generic.List<ITutorialStage> GetStages()
	{
		var list = new List<ITutorialStage>(Stages.Count);
		foreach (var stage in Stages)
		{
			list.Add(stage);
		}
		return list;
	}

	public abstract event System.Action<ITutorialStageController> OnStartEvent;
	public abstract event System.Action<ITutorialStageController> OnStopEvent;

	public abstract void StateChange(TutorialStage _stage);
	public abstract void TryContinue();
}
