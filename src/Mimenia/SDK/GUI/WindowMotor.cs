using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     Plays the animation states of a window.
    /// </summary>
    public class WindowMotor : MonoBehaviour
    {
        [SerializeField]
        private Animator animator;

        public void Show(string _state)
        {
            animator.Play(_state);
        }
    }
}
