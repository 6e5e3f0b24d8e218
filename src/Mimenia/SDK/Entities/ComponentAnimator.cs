using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The animator database component: the entity's view has an Animator that plays the states the entity switches to.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class ComponentAnimator : ComponentBase<ComponentSettingsBase, ComponentAnimatorData>
    {
    }
}
