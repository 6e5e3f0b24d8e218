/*
 * Base for unit visuals. It drives an Animator from move, stop and pause events, picks random idle
 * animations, and gives waits that end with the current animation. A static idle loop runs on
 * either an Animator or a Spine skeleton. After deserialization, legacy lists of idle names are
 * turned into AnimationState entries. Subclasses supply facing through Reverted and TurnToward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class UnitAppearance : MonoBehaviour, ISerializationCallbackReceiver
{
	/// <summary>
	/// Seconds between fresh random values written to the animator while idle.
	/// </summary>
	const float RANDOM_ANIMATION_UPDATE_RATE = 1f;
	/// <summary>
	/// Fixed crossfade length, in seconds, for idle-loop transitions.
	/// </summary>
	const float FADE_TIME = 0.1f;

	#region Nested
	public enum FlipState: byte
	{
		Unchanged = 0,
		Right,
		Left
	}

	/// <summary>
	/// Pairs an animation name with a fixed facing and an extra delay; the implicit conversions let
	/// it stand in wherever a name string or hash is expected.
	/// </summary>
	[System.Serializable]
	public class AnimationState
	{
		[Tooltip("Имя анимации")]
		public StringHashed AnimationName = "Idle";
		[Tooltip("Фиксированый поворот для указанной анимации")]
		public FlipState FlipState;
		[Tooltip("Дополнительное время в секундах до смены на следующую анимацию/передвижение")]
		public float DurationOffset;

		public AnimationState()
		{}

		public AnimationState(StringHashed _name, FlipState _state = FlipState.Unchanged, float _durationOffset = 0f)
		{
			AnimationName = _name;
			FlipState = _state;
			DurationOffset = _durationOffset;
		}

		public string Value => AnimationName.Value;
		public int Hash => AnimationName.Hash;

		public static implicit operator string(AnimationState _value)
		{
			return _value.AnimationName.Value;
		}

		public static implicit operator int(AnimationState _value)
		{
			return _value.AnimationName.Hash;
		}

		/// <summary>
		/// Builds an entry with unchanged facing and zero extra delay.
		/// </summary>
		public static explicit operator AnimationState(string _value)
		{
			return new AnimationState(_value);
		}

		public override string ToString()
		{
			return AnimationName;
		}
	}
	#endregion

	public Animator Animator;
	public Transform ScalingNode;
	public bool CallWithTriggers;
	public StringHashed OnPauseAnimation;
	public abstract bool Reverted { get; set; }

	[SerializeField]
	private List<AnimationState> _idleAnimationStates = new List<AnimationState>();
	/// <summary>
	/// Legacy list of plain names, read only in OnAfterDeserialize.
	/// </summary>
	[SerializeField, HideInInspector]
	private List<StringHashed> idleAnimationStates = new List<StringHashed>();
	public List<AnimationState> IdleAnimationStates => _idleAnimationStates;
	public bool IsAnimatorReady => (Animator != null) && Animator.isInitialized;

	protected Transform trans;
	public bool IsMoving;
	Coroutine randomUpdater;

	/// <summary>
	/// Uses an Animator on this object, else the first one in its children, inactive ones included;
	/// ScalingNode falls back to this transform.
	/// </summary>
	protected virtual void Awake()
	{
		Animator = GetComponent<Animator>();
		if (!Animator) {
			Animator = GetComponentInChildren<Animator>(true);
		}
		trans = transform;
		if (!ScalingNode) {
			ScalingNode = trans;
		}
	}

	public virtual void TurnToPlayer()
	{
		TurnToward(trans.position + Vector3.one);
	}
	
	/// <summary>
	/// In trigger mode the trigger is set unconditionally; otherwise the state plays only if layer
	/// 0 has it, so unknown hashes are ignored.
	/// </summary>
	public virtual void TriggerState(int _animNameHash)
	{
		if (!IsAnimatorReady) {
			return;
		}
		if (CallWithTriggers) {
			Animator.SetTrigger(_animNameHash);
		} else if(Animator.HasState(0, _animNameHash)){
			Animator.Play(_animNameHash);
		}
	}

	public virtual void TriggerState(string _animName)
	{
		TriggerState(Animator.StringToHash(_animName));
	}

	public abstract void TurnToward(Vector3 _position);

	/// <summary>
	/// Parents the instance at the node's local origin, tweens its scale through 0.05, 1.1 and 1,
	/// and returns the UnitAppearance on the instance root.
	/// </summary>
	public static UnitAppearance Spawn(Transform _appearanceNode, Transform _appearancePrefab)
	{
		Transform app = Instantiate(_appearancePrefab);
		app.parent = _appearanceNode;
		app.localPosition = Vector3.zero;
		TweenScaleMulti.Begin(app.gameObject, 0.75f, app.transform.localScale, new[] { Vector3.one * 0.05f, Vector3.one * 1.1f, Vector3.one });
		return app.GetComponent<UnitAppearance>();
	}

	public static void Despawn(UnitAppearance _appearance)
	{
		if (!_appearance) {
			return;
		}
		Object.Destroy(_appearance.gameObject);
	}

	public virtual void OnMove(Vector3 position, float speed = 1)
	{
		IsMoving = true;
		TriggerState(Hash.idMove);
		if (IsAnimatorReady) {
			// Clamped to 0.1 to 2.5, so 4 becomes 2.5 and 0 becomes 0.1.
			Animator.SetFloat("speed", Mathf.Clamp(speed, 0.1f, 2.5f));
		}
	}

	public virtual void OnStop()
	{
		IsMoving = false;
		if (CallWithTriggers) {
			// Clears a pending move trigger so it cannot fire after stopping.
			Animator.ResetTrigger(Hash.idMove);
		}
		if (IsAnimatorReady && IdleAnimationStates.Count > 0) {
			// Feeds the random parameter before an idle state is triggered.
			StartRandomUpdater();
			TriggerState(IdleAnimationStates.GetRandom().Hash);
		}
	}

	public void StartRandomUpdater()
	{
		if (!IsAnimatorReady) {
			return;
		}
		if (randomUpdater != null) {
			StopCoroutine(randomUpdater);
		}
		randomUpdater = StartCoroutine(randomUpdateRoutine());
	}

	IEnumerator randomUpdateRoutine()
	{
		// Runs at least once, then checks IsMoving after each one-second wait, so it ends up to a
		// second after movement starts.
		do {
			Animator.SetFloat(Hash.random, Random.value);
			yield return new WaitForSeconds(RANDOM_ANIMATION_UPDATE_RATE);
		} while (!IsMoving);
		randomUpdater = null;
	}
	
	public virtual void OnPause()
	{
		if (string.IsNullOrEmpty(OnPauseAnimation.Value)) {
			return;
		}
		Animator.Play(OnPauseAnimation.Hash);
	}

	public float CurrentAnimationTime()
	{
		return Animator ? Animator.GetCurrentAnimatorStateInfo(0).length : 0f;
	}

	public float CurrentAnimationTimeLeft()
	{
		if (!Animator) {
			return 0f;
		}
		AnimatorStateInfo state = Animator.GetCurrentAnimatorStateInfo(0);
		// Uses the fractional part of the loop count: a length of 2 seconds at normalizedTime 2.25
		// leaves 2 × 0.75 = 1.5 seconds.
		return state.length * (1f - (state.normalizedTime % 1f));
	}

	public Coroutine WaitForAnim(bool _precise = false)
	{
		return StartCoroutine(_precise ? RWaitForAnimPrecise() : RWaitForAnim());
	}

	IEnumerator RWaitForAnim()
	{
		// Waits a frame so the state info reflects an animation that has only just been triggered.
		yield return null;
		AnimatorStateInfo info = Animator.GetCurrentAnimatorStateInfo(0);
		yield return new WaitForSeconds(info.length * (1f - (info.normalizedTime % 1f)));
	}

	IEnumerator RWaitForAnimPrecise()
	{
		AnimatorStateInfo info = Animator.GetCurrentAnimatorStateInfo(0);
		int animName = info.shortNameHash;
		// Ends only when layer 0 reports a different state, not when the current one loops.
		while (animName == Animator.GetCurrentAnimatorStateInfo(0).shortNameHash) {
			yield return null;
		}
	}

	private float _speed;

	public float speed
	{
		get
		{
			return _speed;
		}
		set
		{
			_speed = value;
			Animator.SetFloat(Hash.idSpeed, _speed);
		}
	}

	void OnValidate()
	{
		// Adds the AnimatorResetter component whenever validation finds it absent.
		var animatorResetter = GetComponent<AnimatorResetter>();
		if (animatorResetter == null)
			gameObject.AddComponent<AnimatorResetter>();
	}
	
	#region static
	public static void StartAnimationLoop(UnitAppearance _unit, MonoBehaviour _owner, ref Coroutine _routine, StringHashed _firstAnimation = null)
	{
		// _routine is passed to the owner's stop and start overloads by ref. No loop starts when
		// the unit is null or has no idle states, and the Spine skeleton is used only if there is
		// no Animator.
		_owner.StopCoroutine(ref _routine);
		if (_unit == null || _unit.IdleAnimationStates.Count == 0) {
			return;
		}
		Animator animator = _unit.Animator;
		if (animator != null) {
			_owner.StartCoroutine(UpdateAnimation(animator, _unit.IdleAnimationStates, _firstAnimation), ref _routine);
		} else {
			SkeletonAnimation spine = _unit.GetComponent<SkeletonAnimation>();
			if (spine != null) {
				_owner.StartCoroutine(UpdateAnimation(spine, _unit.IdleAnimationStates, _firstAnimation), ref _routine);
			}
		}
	}

	static IEnumerator UpdateAnimation(Animator _animator, List<AnimationState> _animations, StringHashed _firstAnimation = null)
	{
		float offset = 0;
		while (true) {
			yield return null;
			{
				// During a transition the next state has a positive length, so the wait measures
				// the animation being entered; otherwise the current state is used.
				AnimatorStateInfo state = _animator.GetNextAnimatorStateInfo(0);
				if (state.length <= 0f) {
					state = _animator.GetCurrentAnimatorStateInfo(0);
				}
				// Adds the delay of the previously chosen state; on the first pass that delay is
				// 0.
				yield return new WaitForSeconds(state.length * (1f - (state.normalizedTime % 1f)) + offset);
			}
			int hash;
			// The first animation plays once with no delay and is then cleared, so every later
			// pick is random.
			if (_firstAnimation != null && _firstAnimation.IsDefined) {
				offset = 0f;
				hash = _firstAnimation.Hash;
				_firstAnimation = null;
			} else {
				AnimationState currentState = _animations.GetRandom();
				offset = currentState.DurationOffset;
				hash = currentState.Hash;
			}
			_animator.CrossFadeInFixedTime(hash, FADE_TIME);
		}
	}

	static IEnumerator UpdateAnimation(SkeletonAnimation _spine, List<AnimationState> _animations, StringHashed _firstAnimation = null)
	{
		while (true) {
			// A first animation is wrapped with unchanged facing and zero delay.
			AnimationState currentState = _firstAnimation != null && _firstAnimation.IsDefined ? new AnimationState(_firstAnimation) : _animations.GetRandom();
			_firstAnimation = null;
			_spine.AnimationName = currentState;
			// Waits a frame so the skeleton applies the new animation before track 0 is read.
			yield return null;
			var state = _spine.state.GetCurrent(0);
			// For example, an end time of 1.2, a current time of 0.2 and a delay of 0.5 give a
			// 1.5-second wait.
			yield return new WaitForSeconds(state.EndTime - state.Time + currentState.DurationOffset);
		}
	}
	#endregion

	#region serialization

	public void OnBeforeSerialize()
	{}

	public void OnAfterDeserialize()
	{
		// Each legacy name is appended as an entry with default facing and delay, and then the
		// legacy list is dropped.
		if (idleAnimationStates.Count > 0) {
			foreach (StringHashed animName in idleAnimationStates) {
				_idleAnimationStates.Add(new AnimationState(animName));
			}
			idleAnimationStates = null;
		}
	}
	#endregion
}
