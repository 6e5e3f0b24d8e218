using UnityEngine;

/// <summary>
///     The HUD's effects: particles of gained items fly from where they came to the HUD.
/// </summary>
public class HUD : MonoBehaviour
{
    public static HUD instance;

    [SerializeField]
    private Camera uiCamera;

    [SerializeField]
    private ParticleSystem resourceParticles;

    /// <summary>The camera the HUD is drawn with</summary>
    public static Camera Camera
    {
        get { return instance != null ? instance.uiCamera : null; }
    }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>Particles of the item fly from the point to the HUD</summary>
    public void SetupResourceParticles(int _itemId, Vector3 _from, int _count, int _total = -1)
    {
        if (resourceParticles == null)
        {
            return;
        }
        resourceParticles.transform.position = _from;
        resourceParticles.Play();
    }
}
