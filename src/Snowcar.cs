/*
 * Drives a snow vehicle's animation, mode switch and wheel effects on top of FlyingShip's path
 * movement. PathBegin plays the Load animation and resets motion state. StartPathPrepareRoutine
 * then waits for that animation to finish before seeding a direction and starting the wheel
 * particles. OnMove steers the body and front wheels on each step, and PathDone picks the resting
 * animation and mode. The port's reward event puts it back into the Stay pose with mode 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Snowcar : FlyingShip
{
    public EntityModeSwitcher Modes;
    public Animator Anims;
    public Transform[] FrontWheels;
    public ParticleSystem[] WheelParticles;
    Vector3 speedVector;
    Vector3 lookVector;
    #region New features

    /// <summary>
    /// Moving the OnRewardTaken handler from the old port to the new one means a reassigned port
    /// does not leave a handler subscribed on the previous port.
    /// </summary>
    protected override EntityPort Port
    {
        get { return base.Port; }
        set
        {
            if (Port != null)
                Port.OnRewardTaken -= OnTakeReward;
            base.Port = value;
            if (value != null)
                value.OnRewardTaken += OnTakeReward;
        }
    }
    void OnTakeReward()
    {
        Anims.CrossFadeInFixedTime("Stay", 0.2f);
        Modes.Mode = 0;
    }

    #endregion
    protected override void PathBegin()
    {
        Anims.CrossFadeInFixedTime("Load", 0.2f);
        // Mode 1 when going back, 2 when the port reports all completed, otherwise 0.
        Modes.Mode = IsGoingBack ? 1 : Port.IsAllCompleted() ? 2 : 0;
        speedVector = Vector3.zero;
        for (int i = FrontWheels.Length - 1; i >= 0; i--)
        {
            FrontWheels[i].localRotation = Quaternion.identity;
        }

        base.PathBegin();
    }


    protected override void PathDone()
    {
        Modes.Mode = Port.IsAllCompleted() ? 2 : 0;
        Anims.CrossFadeInFixedTime(IsGoingBack ? "Move" : Port.IsAllCompleted() ? "Ready" : "Stay", 0.1f);
        if (!IsGoingBack)
        {
            foreach (var ps in WheelParticles)
            {
                ps.Stop();
            }
        }
        base.PathDone();
    }


    protected override IEnumerator StartPathPrepareRoutine(Transform[] path)
    {
        yield return null;
        AnimatorStateInfo state = Anims.GetCurrentAnimatorStateInfo(0);
        // Waits out the rest of the current layer-0 state after one frame: with normalizedTime
        // 0.25 and length 2 s it waits 1.5 s.
        yield return new WaitForSeconds((1 - state.normalizedTime) * state.length);
        lookVector = transform.forward;
        // A small non-zero speed along the current facing gives OnMove's first LookRotation a
        // direction.
        speedVector = lookVector * 0.1f;
        foreach (var ps in WheelParticles)
        {
            ps.Play();
        }
    }


    protected override void OnMove(Transform _trans, Vector3 _positionPrevious, Vector3 _positionCurrent, Quaternion _nodeRotation)
    {
        //speed = vector, overall 3d movement
        //lookVector = move direction on the ground

        //increment location speed
        var currentStep = _positionCurrent - _positionPrevious;
        // speedVector trails the real step, moving 5% toward it per call, so its sideways part
        // measures slide.
        speedVector = Vector3.Lerp(speedVector, currentStep, 0.05f);

        //step direction on the ground
        Vector3 moveDir = currentStep.normalized;
        //this is moveDir rotated 90 degrees around y
        Vector3 slideDir = new Vector3(moveDir.z, 0, -moveDir.x);

        //slow down "slide" movement (to make movements smoother), scale it with dot product
        lookVector = Vector3.Lerp(lookVector, moveDir - slideDir * (Vector3.Dot(slideDir, speedVector) * 15f), 0.2f);

        //for rotations
        Quaternion rot = Quaternion.LookRotation(speedVector - slideDir * (Vector3.Dot(slideDir, speedVector) * 1f));
        // Wheels face along the speed minus its sideways part, then turn 90 degrees about their
        // own up axis.
        for (int i = FrontWheels.Length - 1; i >= 0; i--)
        {
            Transform t = FrontWheels[i];
            t.rotation = rot;
            t.Rotate(0, 90, 0);
        }

        //calculate visual particle effect
        float rate = 25 * Mathf.Min(1, 60 * currentStep.magnitude / speed);
        // Emission grows with step length relative to speed and is capped at 25: with speed 6, a
        // 0.05 step gives 60*0.05/6 = 0.5, so the rate is 12.5.
        for (int i = WheelParticles.Length - 1; i >= 0; i--)
        {
            ParticleSystem ps = WheelParticles[i];
            ps.emissionRate = rate;
        }
        _trans.localRotation = Quaternion.LookRotation(lookVector, Vector3.up);
    }
    protected override bool UseOrientPath()
    {
        return true;
    }
}
