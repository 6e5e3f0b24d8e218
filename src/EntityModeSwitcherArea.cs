/*
 * Keeps a switcher's mode in step with an area: 1 when unlocked, otherwise 0, listening only while
 * enabled.
 */
using UnityEngine;

public class EntityModeSwitcherArea : MonoBehaviour
{

    public EntityModeSwitcher Switcher;
    public Area Area;

    void OnEnable()
    {
        if (Area != null)
        {
            Area.OnUnlocked += OnUnlock;
        }
    }

    void OnDisable()
    {
        if (Area != null)
        {
            Area.OnUnlocked -= OnUnlock;
        }
    }

    private void OnUnlock(bool _unlocked)
    {
        Switcher.Mode = _unlocked ? 1 : 0;
    }

}
