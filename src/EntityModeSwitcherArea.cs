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

    private void OnUnlock(bool _b)
    {
        Switcher.Mode = _b ? 1 : 0;
    }

}
