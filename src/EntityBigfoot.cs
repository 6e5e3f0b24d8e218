/*
 * Drives an NPC that walks between the player's buildings and opens the roulette window when
 * tapped. StartMoving picks a random building that passes TargetMatch and sends the unit towards
 * it. The unit's OnStop then ends the trip and may play a greeting. Hello and Joy pause walking
 * through pauseRoutine, and onStopApplied keeps OnStop subscribed at most once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Quests;
using UnityEngine;

public class EntityBigfoot : EntityNPC {

	protected EntityBase target;
	protected EntityBase targetPrevious;
	private Coroutine pauseRoutine;

	/// <summary>
	/// The old target is recorded only on a real change, and TargetMatch excludes it, so
	/// consecutive trips go to different buildings.
	/// </summary>
	public EntityBase Target {
		get { return target; }
		set {
			if (value == target)
				return;
			targetPrevious = target;
			target = value;
		}
	}

	private static readonly EntityCategory[] possibleCategories = {
		EntityCategory.Factory,
		EntityCategory.House,
		EntityCategory.Attraction,
		EntityCategory.Administration,
	};

	protected override void Init() {
		base.Init ();
		IsTemporary = false;
		map.IsClickableSet (this, true, 5);
		GameCamera.instance.onDragCellProgress += CancelMoving;

		GetData<ComponentMapObjectData>().OnSelectFirst += OnTap;
	}

	public bool OnTap(bool _b) {
		GUIManager.Instance.OpenWindow<UIRoulette>();
		return true;
	}

	/// <summary>
	/// Runs while the camera drags a cell. If an object is being dragged, a new trip is started.
	/// Returns true in both cases.
	/// </summary>
	private bool CancelMoving() {
		if (Map.instance.CurrenltyDragged == null)
			return true;

		StartMoving();
		return true;
	}

	void WindowBase_Closed (WindowBase _window) {
		if (_window is UIRoulette)
			RefreshBubble ();
	}

	/// <summary>
	/// A roulette discount is sent as a one-task quest reminder that carries the discount price;
	/// otherwise the bubble is rejected with no quest.
	/// </summary>
	private void RefreshBubble () {
		UIRoulette roulette = GUIManager.Instance.GetWindow<UIRoulette> ();
		if (roulette.IsDiscount) {
			QuestInfo quest = new QuestInfo() {
				tasks = new List<QuestTask> {new QuestTask(roulette.DiscountPrice)}
			};
			onQuestRemind.Invoke(this, quest, false);
		} else
			onGlobalRejected.Execute(this, null);
	}

	/// <summary>
	/// The base Start is not called; walking begins in OnViewEnable.
	/// </summary>
	public override void Start() {
	}

	protected override void OnViewEnable() {
		base.OnViewEnable ();
		GUIElement<WindowBase>.OnClosed += WindowBase_Closed;
		RefreshBubble ();
		StartMoving();

		map.mapObject.gameObject.layer = LayersManager.clickerLayer;
	}

	protected override void OnViewDisable() {
		base.OnViewDisable ();
		GUIElement<WindowBase>.OnClosed -= WindowBase_Closed;
		DisapplyOnStop ();
	}

	/// <summary>
	/// Stops that happen after isMoving was cleared do not count as arrivals.
	/// </summary>
	protected override void OnStop(Unit _unit) {
		if (isMoving == false)
			return;

		if (isMoving) {
			isMoving = false;
			map.IsClickableReset(this);
			onGlobalArrived.Execute(this);
			onArrived.Execute(this);
		}

		// The greeting plays only after the grot's last premade quest is complete.
		if (IsActive ())
			PlayHello (this.unit.appearance.IdleAnimationStates.GetRandom ());
	}

	StringHashed[] joyAnims = {"Joy1","Joy2"};

	public virtual void PlayHello(string _animName = "Hello") {
		if (ViewObject != null && ViewObject.gameObject.activeInHierarchy) {
			if (pauseRoutine != null)
				ViewObject.StopCoroutine (pauseRoutine);
			pauseRoutine = ViewObject.StartCoroutine (Hello (_animName));
		}
	}

	/// <summary>
	/// StartCoroutine runs this body up to its first yield before PlayHello stores the new handle,
	/// so MoveStop here stops only the previous routine. Walking resumes when the animation ends,
	/// unless the unit is paused.
	/// </summary>
	protected virtual IEnumerator Hello (string _animName) {
		if (unit == null)
			yield break;

		MoveStop ();
		unit.appearance.TriggerState (_animName);

		yield return unit.appearance.WaitForAnim (false);
		pauseRoutine = null;
		if (unit.IsPaused == false)
			MoveStart ();
	}

	bool IsActive() {
		EntityGrot grot = Player.Entities.GetEntity<EntityGrot> ();
		return grot != null && Player.Tasks.QuestIsComplete (grot.Generator.PremadeQuests.Last (null));
	}

	/// <summary>
	/// Stopping every view coroutine keeps a pending greeting from restarting movement during Joy's
	/// 5 seconds.
	/// </summary>
	protected override void TakeReward() {
		base.TakeReward ();
		if (ViewObject != null)
			ViewObject.StopAllCoroutines ();
		PlayJoy ();
	}

	public void PlayJoy() {
		if (ViewObject != null) {
			if (pauseRoutine != null)
				ViewObject.StopCoroutine (pauseRoutine);
			pauseRoutine = ViewObject.StartCoroutine (Joy ());
		}
	}

	IEnumerator Joy () {
		MoveStop ();
		if (unit != null)
			unit.appearance.TriggerState (joyAnims.GetRandom ().Hash);

		yield return new WaitForSeconds(5f);
		MoveStart ();
	}

	public void MoveStop() {
		if (pauseRoutine != null && ViewObject != null) {
			ViewObject.StopCoroutine (pauseRoutine);
			pauseRoutine = null;
		}

		isMoving = false;
		if (unit == null)
			return;

		// OnStop is detached before unit.Stop, so this halt is not reported as an arrival.
		DisapplyOnStop ();
		unit.Stop ();
		this.onGlobalRejected.Execute (this, null);
	}

	protected void DisapplyOnStop() {
		if (onStopApplied == false || unit == null)
			return;
		unit.OnStop -= OnStop;
		onStopApplied = false;
	}

	protected void ApplyOnStop() {
		if (onStopApplied || unit == null)
			return;

		unit.OnStop += OnStop;
		onStopApplied = true;
	}

	protected override void OnAfterStateChanged (EntityState _newState) {
		if (ViewObject == null || IsInitializing)
			return;

		// The idle state keeps the NPC still; any other state starts a new trip.
		switch (_newState) {
		case EntityState.IDLE:
			DisapplyOnStop ();
			MoveStop ();
			break;
		default:
			StartMoving ();
			break;
		}
	}

	bool onStopApplied = false;

	/// <summary>
	/// Accepts only the listed categories. Unlockable buildings must be repaired, buildings with
	/// map data must have an entrance, and the previous target is refused.
	/// </summary>
	protected bool TargetMatch(EntityBase _entityBase) {
		if (possibleCategories.Contains(_entityBase.EntityDataActual.Category) == false)
			return false;

		EntityDatabase.IUnlockable entityLock = _entityBase as EntityDatabase.IUnlockable;
		if (entityLock != null && entityLock.IsRepaired == false)
			return false;

		ComponentMapObjectData map = _entityBase.GetData<ComponentMapObjectData> ();
		if (map != null && map.Settings.SpecifyEntrance == false)
			return false;

		if (_entityBase == targetPrevious)
			return false;
			
		return true;
	}

	protected override void StartMoving() {
		StartMoving(null);
	}

	protected virtual void StartMoving(EntityBase _target) {
		if (unit == null || CurrentEntityState == EntityState.IDLE)
			return;

		RefreshBubble ();

		if (_target == null)
			Target = Player.Entities.GetEntities (TargetMatch).GetRandom ();
		else
			Target = _target;
		
		ApplyOnStop ();
		if (Target != null) {
			isMoving = false;

			if (ViewObject != null)
				ViewObject.StopCoroutine(ref pauseRoutine);

			ComponentMapObjectData map = Target.GetData<ComponentMapObjectData>();
			var mapSettings = map.Settings;
			// Without a quest, the unit walks via the pre-entrance point to the entrance. With a
			// quest, it stops at the pre-entrance point, or at a random point on the building's
			// footprint border, enlarged by one cell.
			if (Quest == null) {
				if (mapSettings != null && mapSettings.SpecifyEntrance) {
					isMoving = unit.Move (new [] {
						Target.ViewObjectPosition + mapSettings.PreEntrancePosition,
						Target.ViewObjectPosition + mapSettings.EntrancePosition,
					});
				} else {
					isMoving = unit.Move (Target.ViewObjectPosition);
				}
			} else {
				if (mapSettings != null && mapSettings.SpecifyEntrance)
					isMoving = unit.Move (Target.ViewObjectPosition + mapSettings.PreEntrancePosition);
				else if (mapSettings != null) {
					// For example, with MapSize x 2 and z 3, either x lies between -1.5 and 1.5
					// with z at -2 or 2, or x is -1.5 or 1.5 with z between -2 and 2.
					var destination = Random.value >= 0.5f ?
						              new Vector3 (Random.Range (-0.5f, 0.5f) * (map.MapSize.x + 1), 0, (Random.value >= 0.5f ? -0.5f : 0.5f) * (map.MapSize.z + 1)) :
						              new Vector3 ((Random.value >= 0.5f ? -0.5f : 0.5f) * (map.MapSize.x + 1), 0, Random.Range (-0.5f, 0.5f) * (map.MapSize.z + 1));
					isMoving = unit.Move (Target.ViewObjectPosition + destination);
				} else {
					isMoving = unit.Move (Target.ViewObjectPosition);
				}

			}

			if (!isMoving)	// already arrived (NPC on top of the door sometimes)
				PlayHello (this.unit.appearance.IdleAnimationStates.GetRandom ());

		} else
			unit.MoveAround (ViewObjectPosition, Vector2.one * 2f);
	}

	/// <summary>
	/// OnStop is attached once the view exists.
	/// </summary>
	protected override GameObject ViewObjectInstantiate (EntityData _entity) {
		GameObject view = base.ViewObjectInstantiate (_entity);
		ApplyOnStop ();
		return view;
	}

	public override void Destroy(bool _isClearing = false, bool _removeViewObject = true) {
		GameCamera.instance.onDragCellProgress -= CancelMoving;
		base.Destroy (_isClearing, _removeViewObject);
	}
}
