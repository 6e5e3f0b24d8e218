using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The animation state of an entity: kept while the entity has no view, played on the Animator of its view.
    /// </summary>
    public class ComponentAnimatorData : ComponentDataBase
    {
        private string state;
        private Animator animator;

        public void SwitchToState(string _state)
        {
            state = _state;
            if (animator != null)
            {
                animator.Play(_state);
            }
        }

        protected internal override void OnViewCreate(GameObject _view)
        {
            base.OnViewCreate(_view);
            animator = _view.GetComponentInChildren<Animator>(true);
            if (state != null)
            {
                animator.Play(state);
            }
        }

        protected internal override void OnViewDestroy()
        {
            animator = null;
        }
    }
}
