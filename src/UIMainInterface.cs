using UnityEngine;

/// <summary>
///     The HUD.
/// </summary>
public class UIMainInterface : MonoBehaviour
{
    public static UIMainInterface MainInterface;

    /// <summary>False while a level-up has not been shown yet</summary>
    public bool LvlUpWindowCompleted { get; set; } = true;

    private void Awake()
    {
        MainInterface = this;
    }
}
