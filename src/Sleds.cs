/*
 * A vehicle for a sled entity. It parks at the last path point, idles with or without waiting
 * rewards, and animates the sled, its reindeer and ground shadows while it follows a path. Start
 * finds the owning EntitySleds through the parent EntityView. Its before-collect event opens an
 * item-effect delay, and its collect event closes the delay and replays the effects from the sled
 * after a short give animation.
 */
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class Sleds : Vehicle, IClickable {
    public Animator Anim;
    public SpriteRenderer[] Shadows;
    public UnitAppearance2D[] Reindeers;
    public ParticleSystem RewardEffect;

    private Transform[] shadowTran;
    private float[] shadowGroundY;
    private EntitySleds owner;

    protected override bool UseOrientPath() {
        return false;
    }

    protected override void Awake() {
        base.Awake();

        available = true;

        foreach (Collider collider in Colliders) {
            collider.enabled = true;
        }

        // The sled starts at the final path node, which is its parked spot.
        transform.position = path[path.count - 1];

        shadowTran = new Transform[Shadows.Length];
        shadowGroundY = new float[Shadows.Length];
        for (int i = Shadows.Length - 1; i >= 0; i--)
        {
            shadowTran[i] = Shadows[i].transform;
            // Each shadow's starting height is stored as its ground level; OnMove pins it there
            // and fades it by how high the sled rises.
            shadowGroundY[i] = shadowTran[i].position.y;
        }
    }

    protected override void Start() {
        base.Start();

        var entityView = GetComponentInParent<EntityView>();
        if (entityView != null)
            owner = entityView.Entity as EntitySleds;

        if (owner != null) {
            owner.OnBeforeCollectReward += DoBeforeCollect;
            owner.OnCollectReward += OnCollected;
        }

        SetStayAnim();
    }

    private void DoBeforeCollect() {
        // Opens the delay that OnCollected closes with EffectDelayEnd; the returned stack is
        // executed in PlayCollectRoutine.
        owner.Player.Items.EffectDelayBegin();
    }
    private void OnDestroy()

    {
        if (owner != null) {
            owner.OnBeforeCollectReward -= DoBeforeCollect;
            owner.OnCollectReward -= OnCollected;
        }
    }
    private void OnCollected(bool _isCollected) {
        // The delay is ended whether or not the reward was collected, but the stack is replayed
        // only when it was.
        PlayerItems.EffectStack effect = owner.Player.Items.EffectDelayEnd();

        if (_isCollected) {
            RewardEffect.Stop();
            StartCoroutine(PlayCollectRoutine(effect));
        }
    }
    private IEnumerator PlayCollectRoutine(PlayerItems.EffectStack _effect) {
        Anim.CrossFadeInFixedTime("stay_give", 0.2f);

        foreach (var item in _effect.Stack) {
            // Each effect takes the sled as its object, and the effects run 0.3 seconds into the
            // give animation.
            item.Object = gameObject;
        }

        yield return new WaitForSeconds(0.3f);

        owner.Player.Items.EffectDelayExecute(_effect);
    }

    private void SetStayAnim()
    {
        RewardEffect.Stop();
        AudioController.Stop("sleds");
        if (owner == null)
        {
            Anim.CrossFadeInFixedTime("stay", 0.2f);
        }
        else
        {
            // Waiting rewards select "stay_produkt" and also start the reward particle.
            Anim.CrossFadeInFixedTime(owner.Rewards.Count > 0 ? "stay_produkt" : "stay", 0.2f);
            if (owner.Rewards.Count > 0) RewardEffect.Play();
        }

        foreach (var reindeer in Reindeers) {
            reindeer.IsMoving = false;

            reindeer.StartRandomUpdater();
            if (reindeer.IsAnimatorReady) {
                // A random speed of 0.97–1.03 and a random start time keep the reindeer from
                // idling in lockstep.
                reindeer.Animator.speed = Random.Range(0.97f, 1.03f);
                reindeer.Animator.CrossFade(reindeer.IdleAnimationStates.GetRandom().Hash, 0.2f, 0, Random.value);
            }
        }
    }
    public void OnTap() {
        if (owner != null) {
            owner.GetData<Mimenia.SDK.Entities.ComponentMapObjectData>().OnObjectSelect();
        }
    }

    private float speedSaved;
    protected override void PathBegin() {
        // The smoothed speed restarts at zero, so the first moves count as not moving until it
        // builds past 0.6.
        speedSaved = 0;

        ToggleWiggle(false);
        ToggleTilt(false);

        base.PathBegin();
    }
    protected override void PathDone() {
        AudioController.Stop("sleds");
        // IsGoingBack is read once before base.PathDone and that value is reused after it.
        bool isGoingBack = IsGoingBack;
        if (isGoingBack) {
            ClickerObjectBase.PlayPuff(transform.position, "Puff");
            Anim.Play("run_back");
        }
        else SetStayAnim();

        base.PathDone();

        if (isGoingBack) {
            ClickerObjectBase.PlayPuff(transform.position, "Puff");
        }
    }
    protected override void OnMove(Transform _trans, Vector3 _positionPrevious, Vector3 _positionCurrent, Quaternion _nodeRotation) {
        base.OnMove(_trans, _positionPrevious, _positionCurrent, _nodeRotation);

        for (int i = Shadows.Length - 1; i >= 0; i--) {
            // Fade grows by a quarter per unit of height: 2 units above ground gives alpha 0.5,
            // and 4 or more hides the shadow.
            float fade = Mathf.Clamp01((_positionCurrent.y - shadowGroundY[i]) * 0.25f);
            shadowTran[i].position = shadowTran[i].position.SetY(shadowGroundY[i]);
            Shadows[i].color = new Color(1, 1, 1, 1 - fade);
        }

        // animation
        bool wasMoving = speedSaved > 0.6f;
        // This is squared horizontal distance divided by frame time: 0.1 moved in 0.02 s gives
        // 0.5. Lerp at 0.05 smooths it. Animations switch only when the smoothed value crosses
        // 0.6. Going back picks run or go, otherwise run_back or go_back.
        float currentSpeed = (_positionCurrent - _positionPrevious).SetY(0).sqrMagnitude / Time.deltaTime;
        speedSaved = Mathf.Lerp(speedSaved, currentSpeed, 0.05f);
        bool isMoving = speedSaved > 0.6f;
        if (wasMoving != isMoving) {
            if (IsGoingBack) {
                Anim.CrossFadeInFixedTime(isMoving ? "run" : "go", 0.2f);
            } else {
                Anim.CrossFadeInFixedTime(isMoving ? "run_back" : "go_back", 0.2f);
            }
        }

        foreach (var reindeer in Reindeers) {
            if (reindeer.IsAnimatorReady && wasMoving != isMoving)
                reindeer.Animator.CrossFade(isMoving ? "go_2" : "go", 0.2f, 0, Random.value);
            
            // Reindeer play speed is 0.6 plus five times currentSpeed, capped at 1: 0.04 gives
            // 0.8, and 0.08 or more gives 1.
            reindeer.Animator.speed = Mathf.Clamp(0.6f + currentSpeed * 5, 0.6f, 1);
        }
    }
    protected override IEnumerator StartPathPrepareRoutine(Transform[] _path) {
        if (IsGoingBack) {
            Anim.Play("stay_takes");

            // One frame passes so the state info reflects "stay_takes". The wait is then the
            // clip's remaining time: a 2 s clip at 0.25 waits 1.5 s.
            yield return null;

            AnimatorStateInfo info = Anim.GetCurrentAnimatorStateInfo(0);
            yield return new WaitForSeconds(info.length * (1 - info.normalizedTime));

            AudioController.Play("sleds", transform);
            Anim.CrossFadeInFixedTime("go", 0.2f);

            foreach (var reindeer in Reindeers) {
                reindeer.Animator.CrossFade("go", 0.2f);
            }
        } else {
            Anim.Play("run_back");

            foreach (var reindeer in Reindeers) {
                reindeer.TriggerState("go_2");
            }

            yield return null;
        }
    }
}
