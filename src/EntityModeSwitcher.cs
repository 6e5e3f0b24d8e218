/*
 * Shows one group of GameObjects at a time, chosen by an integer mode. OnValidate gathers each
 * distinct non-null object from all groups into a serialized array, and Refresh switches all of
 * those off before switching the current mode's group on.
 */
using System.Collections.Generic;
using Candlelight;
using UnityEngine;

public class EntityModeSwitcher : MonoBehaviour
{
    /// <summary>
    /// Wraps a GameObject array so that an array of groups can be serialized, since Unity does not
    /// serialize nested arrays directly.
    /// </summary>
    [System.Serializable]
    public class ObjectArray
    {
        public GameObject[] Objects = new GameObject[0];
        public GameObject this[int _i] { get { return Objects[_i]; } set { Objects[_i] = value; } }
    }

    [SerializeField, PropertyBackingField("Mode")]
    private int mode;

    [HideInInspector, SerializeField]
    private GameObject[] allTracked;
    
    [SerializeField]
    public ObjectArray[] ModeObjects = new ObjectArray[0];

    public int Mode
    {
        get
        {
            return mode;
        }
        set
        {
            // Refresh runs only on a change, so setting the same mode again leaves active states
            // alone.
            int _oldMode = mode;
            mode = value;
            if (_oldMode != value)
            {
                Refresh();
            }
        }
    }

    private void OnValidate()
    {
        List<GameObject> _objects = new List<GameObject>();
        for (int _i = ModeObjects.Length - 1; _i >= 0; _i--)
        {
            for (int _j = ModeObjects[_i].Objects.Length - 1; _j >= 0; _j--)
            {
                GameObject _go = ModeObjects[_i][_j];
                // An object listed under several modes is stored once.
                if (_go != null && !_objects.Contains(_go))
                {
                    _objects.Add(_go);
                }
            }
        }
        allTracked = _objects.ToArray();
    }

    public void Refresh()
    {
        // An out-of-range mode, such as 3 with three groups, logs a warning and changes no object.
        if (Mode >= ModeObjects.Length || Mode < 0)
        {
            Debug.LogWarning("Mode " + Mode + " is not specified.");
            return;
        }

        for (int _i = allTracked.Length - 1; _i >= 0 ; _i--)
        {
            allTracked[_i].SetActive(false);
        }

        for (int _i = ModeObjects[Mode].Objects.Length - 1; _i >= 0; _i--)
        {
            GameObject _go = ModeObjects[Mode][_i];
            if (_go != null)
            {
                _go.SetActive(true);
            }
        }
    }

}
