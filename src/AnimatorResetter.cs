using System.Collections.Generic;
using UnityEngine;

public class AnimatorResetter : MonoBehaviour
{
    /// <summary>
    /// Recursive record of one transform and its whole subtree, built depth-first in the
    /// constructor and written back by Apply.
    /// </summary>
    private class TransformState
    {
        /// <summary>
        /// When true, Apply leaves this node's own position, scale, rotation, active flag and
        /// sprite alone and only descends into its children.
        /// </summary>
        public bool SkipThis;
        private int NameHash;
        private Vector3 Position;
        private Vector3 Scale;
        private Quaternion Rotation;
        private bool Enabled;
        /// <summary>
        /// The sprite is restored only when a SpriteRenderer existed at capture time and one still
        /// exists when Apply runs.
        /// </summary>
        private bool gotRnd;
        private Sprite UsedSprite;

        private TransformState[] Substates;

        public TransformState(Transform _trans)
        {
            this.NameHash = Animator.StringToHash(_trans.name);
            this.Position = _trans.localPosition;
            this.Scale = _trans.localScale;
            this.Rotation = _trans.localRotation;
            this.Enabled = _trans.gameObject.activeSelf;

            var spr = _trans.GetComponent<SpriteRenderer>();
            if (spr != null)
            {
                gotRnd = true;
                UsedSprite = spr.sprite;
            }
            this.Substates = new TransformState[_trans.childCount];
            for (int i = this.Substates.Length - 1; i >= 0; i--)
            {
                this.Substates[i] = new TransformState(_trans.GetChild(i));
            }
        }

        /// <summary>
        /// Returns true when any level reached through index matching has a child count that
        /// differs from the record, meaning the hierarchy changed since capture.
        /// </summary>
        public bool Apply(Transform _tran)
        {
            bool result = false;
            if (!this.SkipThis)
            {
                _tran.localPosition = this.Position;
                _tran.localScale = this.Scale;
                _tran.localRotation = this.Rotation;
                _tran.gameObject.SetActive(this.Enabled);

                if (gotRnd )
                {
                    var spr = _tran.GetComponent<SpriteRenderer>();
                    if (spr != null)
                    {
                        spr.sprite = UsedSprite;   
                    }
                }
            }
            // Same child count: children are matched purely by index, so renamed or reordered
            // children get each other's values.
            if (_tran.childCount == this.Substates.Length)
            {
                for (int i = this.Substates.Length - 1; i >= 0; i--)
                {
                    result |= this.Substates[i].Apply(_tran.GetChild(i));
                }
            }
            else
            {
                // Different child count, e.g. 3 recorded and 4 now because one was spawned: each
                // current child is matched by name hash, and the unmatched extra child is left
                // untouched.
                result = true;
                for (int i = _tran.childCount - 1; i >= 0; i--)
                {
                    var trChild = _tran.GetChild(i);
                    var nameHash = Animator.StringToHash(trChild.name);
                    TransformState trState = null;
                    // The scan runs from the end, so when several recorded children share a name,
                    // the one with the highest index wins.
                    for (int j = this.Substates.Length - 1; j >= 0; j--)
                    {
                        if (this.Substates[j].NameHash == nameHash)
                        {
                            trState = this.Substates[j];
                            break;
                        }
                    }
                    if (trState != null)
                    {
                        trState.Apply(trChild);
                    }
                }
            }
            return result;
        }
    }

    public Animator Animator;

    private AnimatorResetter.TransformState cache;
    private Dictionary<int, AnimatorResetter.AnimatorParameterValue> m_Parameters;
    private AnimatorResetter.AnimatorLayerState[] m_LayerStates;

    /// <summary>
    /// Unity calls this when the component is added or reset in the editor, to pick the first
    /// Animator on this object or its children.
    /// </summary>
    private void Reset()
    {
        Animator = GetComponentInChildren<Animator>();
    }

    private void Init()
    {
        if (Animator == null)
        {
            Debug.LogError("Object " + this + " does not have an Animator inside");
            return;
        }
        // Returns without creating m_Parameters, so OnDisable calls Init again on its next run.
        if (!Animator.isInitialized)
        {
            return;
        }
        m_Parameters = new Dictionary<int, AnimatorResetter.AnimatorParameterValue>();
        AnimatorControllerParameter[] parameters = Animator.parameters;
        for (int i = 0; i < parameters.Length; i++)
        {
            AnimatorControllerParameter param = parameters[i];
            // Triggers are not stored, so pending triggers are not carried across a disable/enable
            // cycle.
            if (param.type != AnimatorControllerParameterType.Trigger)
            {
                AnimatorResetter.AnimatorParameterValue animatorParameterValue = new AnimatorResetter.AnimatorParameterValue();
                animatorParameterValue.m_Type = param.type;
                // Dictionary.Add throws if two parameters share a name hash.
                this.m_Parameters.Add(param.nameHash, animatorParameterValue);
            }
        }
        this.m_LayerStates = new AnimatorResetter.AnimatorLayerState[Animator.layerCount];
        for (int i = 0; i < this.m_LayerStates.Length; i++)
        {
            this.m_LayerStates[i] = new AnimatorResetter.AnimatorLayerState();
        }
    }
    private void OnEnable()
    {
        // The snapshot is taken only once, so later enables restore the pose seen on the very
        // first enable.
        if (cache == null)
        {
            cache = new AnimatorResetter.TransformState(transform);
            // The resetter's own transform keeps whatever position and active state it has; only
            // descendants are reset.
            cache.SkipThis = true;
        }

        // On the first enable m_Parameters is still null, so nothing is replayed.
        if ((this.Animator != null) && (this.m_Parameters != null))
        {
            foreach (KeyValuePair<int, AnimatorResetter.AnimatorParameterValue> parameter in this.m_Parameters)
            {
                int key = parameter.Key;
                switch (parameter.Value.m_Type)
                {
                    case AnimatorControllerParameterType.Bool:
                        this.Animator.SetBool(key, parameter.Value.m_Bool);
                        break;

                    case AnimatorControllerParameterType.Float:
                        this.Animator.SetFloat(key, parameter.Value.m_Float);
                        break;

                    case AnimatorControllerParameterType.Int:
                        this.Animator.SetInteger(key, parameter.Value.m_Int);
                        break;
                }
            }
            for (int i = 0; i < this.m_LayerStates.Length; i++)
            {
                this.Animator.Play(this.m_LayerStates[i].m_ShortNameHash, i, this.m_LayerStates[i].m_NormalizedTime);
            }
            // A zero-delta update applies the replayed states and parameters immediately, instead
            // of on the next frame.
            this.Animator.Update(0f);
        }
    }

    private void OnDisable()
    {
        // Retries Init on each disable until the Animator is initialized.
        if (Animator == null || m_Parameters == null)
        {
            Init();
        }
        if (cache != null)
        {
            // The transforms are reset and the Animator rebound before the values are read below,
            // so what OnEnable replays is what the Animator reports after that rebind.
            cache.Apply(transform);
            if (Animator != null)
                Animator.Rebind();
        }
        if ((this.Animator != null) && (this.m_Parameters != null))
        {
            foreach (KeyValuePair<int, AnimatorResetter.AnimatorParameterValue> parameter in this.m_Parameters)
            {
                switch (parameter.Value.m_Type)
                {
                    case AnimatorControllerParameterType.Bool:
                        parameter.Value.m_Bool = this.Animator.GetBool(parameter.Key);
                        break;

                    case AnimatorControllerParameterType.Float:
                        parameter.Value.m_Float = this.Animator.GetFloat(parameter.Key);
                        break;

                    case AnimatorControllerParameterType.Int:
                        parameter.Value.m_Int = this.Animator.GetInteger(parameter.Key);
                        break;
                }
            }
            for (int i = 0; i < this.m_LayerStates.Length; i++)
            {
                AnimatorStateInfo currentAnimatorStateInfo = this.Animator.GetCurrentAnimatorStateInfo(i);
                this.m_LayerStates[i].m_ShortNameHash = currentAnimatorStateInfo.shortNameHash;
                // The normalized time is stored as reported; it can exceed 1 for a looping state
                // and is passed back to Play unchanged.
                this.m_LayerStates[i].m_NormalizedTime = currentAnimatorStateInfo.normalizedTime;
            }
        }
    }

    private class AnimatorParameterValue
    {	
        public AnimatorControllerParameterType m_Type;
        public float m_Float;
        public bool m_Bool;
        public int m_Int;
    }
    private class AnimatorLayerState
    {
        public int m_ShortNameHash;
        public float m_NormalizedTime;
    }
}
