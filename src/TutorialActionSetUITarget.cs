/*
 * Points the tutorial at interface objects by storing each one as a slash-joined hierarchy path,
 * which Unity can serialize, and resolving those paths back to scene objects on the first read of
 * Data. The resolved list stays cached until the active scene changes or the component is
 * disabled, so the next read looks the paths up again in the current scene. When the action
 * begins, it replaces the owner's UI targets with that list and completes at once.
 */
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
public class TutorialActionSetUITarget : TutorialAction
{
    public const string Name = "Targets/UISelect";
    public const string Description = "Указывает элемент интерфейса в качетсве цели.";

    /// <summary>
    /// Guards the cached list; false means the next Data read rebuilds it from objectPath.
    /// </summary>
    private bool isInitialized;

    [SerializeField] private string[] objectPath = new string[1];

    private List<GameObject> data = new List<GameObject>();
    
    public List<GameObject> Data
    {
        get
        {
            // Если не инициализирован - ищем объекты
            if (!isInitialized)
            {
                data.Clear();
                foreach (var s in objectPath)
                {
                    // A path that matches nothing adds null, so data keeps one slot per path.
                    data.Add(FindObjectAtPath(s));
                }
                isInitialized = true;
            }

            return data;
        }
        set
        {
            data = value;
            objectPath = new string[data.Count];
            // Null entries keep their slot, so the indices of paths and objects stay matched.
            for (int i = data.Count - 1; i >= 0; i--)
            {
                objectPath[i] = data[i] != null ? GetPath(data[i].transform) : string.Empty;
            }
        }
    }

    public void UpdateSerialization()
    {
        // Assigns the list to itself to rerun the setter, which refreshes the paths after objects
        // in the list were changed in place.
        Data = data;
    }

    // Получить путь до объекта
    private static string GetPath(Transform _current)
    {
        // Recurses up to the root; for example, Button under Panel under the root Canvas gives
        // Canvas/Panel/Button.
        return _current.parent == null ? _current.name : GetPath(_current.parent) + "/" + _current.name;
    }

    private static GameObject FindObjectAtPath(string _path)
    {
        if (_path == null)
        {
            return null;
        }
        var path = _path.Split('/');
        return path.Length == 0 ? null : GetObjectAtPath(SceneManager.GetActiveScene().GetRootGameObjects(), path, 0);
    }

    // Получить объект по пути из заданного массива записей
    private static GameObject GetObjectAtPath(GameObject[] _objectList, string[] _pathParts, int _depth)
    {
        var name = _pathParts[_depth];
        var last = _depth >= _pathParts.Length - 1;
        // Searches depth-first: if several siblings share a name, each is tried in order until one
        // matches the rest of the path.
        for (var i = 0; i < _objectList.Length; i++)
        {
            var obj = _objectList[i];
            if (obj.name != name)
            {
                continue;
            }
            if (last)
            {
                return obj;
            }
            var t = obj.transform;
            var children = new GameObject[t.childCount];
            for (var c = t.childCount - 1; c >= 0; c--)
            {
                children[c] = t.GetChild(c).gameObject;
            }
            var found = GetObjectAtPath(children, _pathParts, _depth + 1);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    protected override void Begin()
    {
        Owner.UITargets.Clear();
        Owner.UITargets.AddRange(Data);
        GameCamera.UpdateRestrictions();
        Complete();
    }

    private void OnEnable()
    {
        SceneManager.activeSceneChanged += ClearData;
    }

    private void ClearData(Scene _previousScene, Scene _scene)
    {
        data.Clear();
        isInitialized = false;
    }

    private void OnDisable()
    {
        SceneManager.activeSceneChanged -= ClearData;
        data.Clear();
        isInitialized = false;
    }
}
