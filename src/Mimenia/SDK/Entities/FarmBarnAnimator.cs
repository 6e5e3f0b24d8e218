using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     A plant or animal of a farm yard: it plays the yard's states on its Animator (the state, with the grow stage as the
    ///     "Stage" number), each once; one marked in process is left to the yard's own call rather than a wave or the finger.
    /// </summary>
    public class FarmBarnAnimator : MonoBehaviour
    {
        public Animator animator;
        public FarmBarmAnimState currentState;
        public int stage;
        public bool inProcess;

        public FarmBarnAnimatorsController Owner { get; set; }

        public Vector3 myPosition
        {
            get { return transform.position; }
        }

        public void StartAnimation(FarmBarmAnimState _state, int _stage)
        {
            currentState = _state;
            stage = _stage;
            inProcess = false;
            animator.SetInteger("Stage", _stage);
            animator.Play(_state.ToString());
        }

        /// <summary>Plays the state unless it plays already or the animator is in process</summary>
        public bool TryStartAnimation(FarmBarmAnimState _state, int _stage)
        {
            if (inProcess || currentState == _state)
            {
                return false;
            }
            StartAnimation(_state, _stage);
            return true;
        }

        /// <summary>Moves a growing plant or animal on to the grow stage</summary>
        public bool TryStartAnimation(int _stage)
        {
            if (inProcess || currentState != FarmBarmAnimState.grow || stage == _stage)
            {
                return false;
            }
            StartAnimation(FarmBarmAnimState.grow, _stage);
            return true;
        }

        /// <summary>Ends the state's animation where it ends</summary>
        public void StopAnimation()
        {
            inProcess = false;
            animator.Play(currentState.ToString(), 0, 1f);
        }

        /// <summary>The finger passes over it after a feed (grow) or a harvest</summary>
        public void MouseEnter(bool _isGrow)
        {
            TryStartAnimation(_isGrow ? FarmBarmAnimState.grow : FarmBarmAnimState.harvest, 1);
        }
    }
}
