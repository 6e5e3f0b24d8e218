/*
 * Shows or hides this object according to the Area objects in Dependencies, recomputing its active
 * state whenever any of them raises OnUnlocked. Awake subscribes Check to each area's event and
 * OnDestroy removes the same subscription. Check picks a rule from Mode and calls SetActive with
 * the result.
 */
using UnityEngine;

[SelectionBase]
public class AreaBorder : MonoBehaviour
{
    public enum ShowMode
    {
        ShowWhenClosed,
        ShowWhenOpenable 
    }

    public ShowMode Mode;

    public Area[] Dependencies = new Area[0];



    /// <summary>
    /// Only non-null entries are subscribed, and OnDestroy walks the same entries, so each
    /// subscription added here is removed again.
    /// </summary>
    void Awake ()
    {
        if (Dependencies != null)
        {
            for (int _index = Dependencies.Length - 1; _index >= 0; _index--)
            {
                if (Dependencies[_index] != null)
                {
                    Dependencies[_index].OnUnlocked += Check;
                }
            }
        }

    }

    void OnDestroy()
    {
        if (Dependencies != null)
        {
            for (int _index = Dependencies.Length - 1; _index >= 0; _index--)
            {
                if (Dependencies[_index] != null)
                {
                    Dependencies[_index].OnUnlocked -= Check;
                }
            }
        }
    }

    /// <summary>
    /// Matches the OnUnlocked signature but ignores the bool, because the state is recomputed from
    /// every dependency.
    /// </summary>
    void Check(bool _b)
    {
        Check();
    }

    void Check()
    {
        var _state = false;
        switch (Mode)
        {
            // Visible until any dependency is Unlocked, so an empty or all-null list leaves it
            // active; for example, with three areas of which one is unlocked, it is hidden.
            case ShowMode.ShowWhenClosed :
                _state = true;
                for (int _index = Dependencies.Length - 1; _index >= 0; _index--)
                {
                    if (Dependencies[_index] != null && Dependencies[_index].Unlocked)
                    {
                        _state = false;
                        break;
                    }
                }
                break;
            // Hidden until at least one dependency reports EnabledForOpen, so an empty list leaves
            // it inactive.
            case ShowMode.ShowWhenOpenable :
                _state = false;
                for (int _index = Dependencies.Length - 1; _index >= 0; _index--)
                {
                    if (Dependencies[_index] != null && Dependencies[_index].EnabledForOpen)
                    {
                        _state = true;
                        break;
                    }
                }
                break;
        }

        gameObject.SetActive(_state);
    }

}
