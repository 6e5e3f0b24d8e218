/*
 * Base for components that play a batch reveal coroutine through Show.
 */
using UnityEngine;

public abstract class BatchAnimatorBase : MonoBehaviour
{
    public abstract Coroutine Show();
    public virtual GameObject[] GetTargets() {
        return null;    
    }
}
