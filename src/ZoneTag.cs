/*
 * Runs in edit mode too, storing an owner area set through Set and subscribing to the global
 * area-unlock event only while enabled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ZoneTag : MonoBehaviour
{
    [SerializeField] Area owner;
    public Vector2 Position = new Vector2(0.5f, 0.5f);

    private void Start()
    {
        
    }

    private void OnEnable()
    {
        Area.OnGlobalUnlocked += OnUnlocked;
    }

    private void OnDisable()
    {
        Area.OnGlobalUnlocked -= OnUnlocked;
    }

    void OnUnlocked(Area _area, bool _b)
    {
    }

    public void Set(Area _area) => owner = _area;
}
