using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     The vignette over the screen: shown while anyone asks for it, each by its own id.
/// </summary>
public class GUIVignette : MonoBehaviour
{
    private static readonly HashSet<int> requests = new HashSet<int>();
    private static GUIVignette instance;

    private void Awake()
    {
        instance = this;
        Refresh();
    }

    public static void Show(int _id)
    {
        requests.Add(_id);
        Refresh();
    }

    public static void Hide(int _id)
    {
        requests.Remove(_id);
        Refresh();
    }

    private static void Refresh()
    {
        if (instance != null)
        {
            instance.gameObject.SetActive(requests.Count > 0);
        }
    }
}
