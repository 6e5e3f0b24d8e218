/*
 * Drives a barn's Animator and faces the barn along its movement by mirroring its x scale. Awake
 * registers state-name hashes, caches the camera axes and snapshots every child's local pose.
 * TriggerState restores that snapshot before each instant crossfade. OnMove sets the facing from
 * the move direction and plays Move; OnStop plays a random idle state.
 */
using Spine;
using UnityEngine;
using System.Collections.Generic;
using Vector3 = UnityEngine.Vector3;
using Animator = UnityEngine.Animator;
using System;

public class FarmBarnAppearance : MonoBehaviour {
    [SerializeField]
    Animator animator;
    Transform myTransform;
    Vector3 rightVector3,
            forwardVector3;

    [SerializeField]
    List<string> customAnimationStates = new List<string>();
    [SerializeField]
    List<string> idleAnimationStates = new List<string>();
    /// <summary>
    /// Static, so names added through SetHash by one barn resolve for every instance.
    /// </summary>
    protected static readonly Dictionary<string, int> customStateToHash = new Dictionary<string, int>()  { 
        { "Idle", Hash.idIdle },
        { "Idle1", Hash.idIdle1 },
        { "Idle2", Hash.idIdle2 },
        { "Idle3", Hash.idIdle3 },
        { "Move", Hash.idMove }
    };

    /// <summary>
    /// Awake seeds this from the sign of the starting x scale, so the setter's early return matches
    /// the real scale.
    /// </summary>
    bool reverted;
    bool Reverted
    {
        set
        {
            if (reverted == value) return;
            Vector3 scale = myTransform.localScale;
            // Sets only the sign, e.g. scale.x 2 with value true becomes -2.
            scale.x = Mathf.Abs(scale.x) * (value ? -1f : 1f);
            myTransform.localScale = scale;
            reverted = value;
        }
    }

    protected void CheckAnimDirection(Vector3 targetPosition, Vector3 startPosition)
    {
        Vector3 delta = (targetPosition - startPosition).normalized;
        float dotRight = Vector3.Dot(rightVector3, delta);
        float dotForward = Vector3.Dot(forwardVector3, delta);
        // Forward decides only when it is above 0.01 and larger than right, otherwise right
        // decides; if both are near zero, e.g. start equals target, the facing stays as it was.
        if (Mathf.Abs(dotForward) > 0.01f)
        {
            if (Mathf.Abs(dotForward) > Mathf.Abs(dotRight))
                Reverted = dotForward < 0f;
            else
                Reverted = dotRight < 0f;
        }
        else if (Mathf.Abs(dotRight) > 0.001f)
        {
            Reverted = dotRight < 0f;
        }
    }

    protected void Awake()
    {
        if (animator == null) animator = GetComponent<Animator>();
        if (animator == null) return;
        for (int i = 0; i < customAnimationStates.Count; i++)
            SetHash(customAnimationStates[i]);
        myTransform = transform;
        rightVector3 = Camera.main.transform.right;
        forwardVector3 = Camera.main.transform.forward.normalized;
        reverted = myTransform.localScale.x < 0f;
        // Runs after setup, so every later TriggerState returns the children to their Awake pose.
        SavePose();
    }

    protected void SetHash(string stateName)
    {
        if (!customStateToHash.ContainsKey(stateName))
            customStateToHash[stateName] = Animator.StringToHash(stateName);
    }

    public void TriggerState(int activeStateID)
    { LoadPose(); animator.CrossFade(activeStateID, 0f); }

    public void OnMove(Vector3 targetPosition, Vector3 startPosition, float speed = 1f)
    {
        CheckAnimDirection(targetPosition, startPosition);
        TriggerState(Hash.idMove);
    }

    public void OnStop()
    {
        // Each idle name must already be a key, built in or added through customAnimationStates,
        // or the lookup throws.
        if(idleAnimationStates.Count > 0)
            TriggerState(customStateToHash[idleAnimationStates[UnityEngine.Random.Range(0, idleAnimationStates.Count)]]);
    }

    readonly List<Transform> transforms = new List<Transform>();
    Vector3[] positions;
    Quaternion[] rotations;
    bool[] activeFlags;

    void SavePose()
    {
        GetComponentsInChildren(true, transforms);
        // Excludes the root, so LoadPose never resets the barn's own position or active state.
        transforms.Remove(transform);
        positions = new Vector3[transforms.Count];
        rotations = new Quaternion[transforms.Count];
        activeFlags = new bool[transforms.Count];

        for (int i = 0; i < transforms.Count; i++)
        {
            positions[i] = transforms[i].localPosition;
            rotations[i] = transforms[i].localRotation;
            activeFlags[i] = transforms[i].gameObject.activeSelf;
        }
    }

    void LoadPose()
    {
        if (transforms == null) return;

        for (int i = 0; i < transforms.Count; i++)
        {
            transforms[i].localPosition = positions[i];
            transforms[i].localRotation = rotations[i];
            transforms[i].gameObject.SetActive(activeFlags[i]);
        }
    }
}
