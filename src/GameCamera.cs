using System;
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Fences;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
///     The camera over the island: an orthographic camera looking down at the map. It maps screen points to the map and
///     back, turns a touch into a tap on the topmost map object there or into a drag of a map object, and keeps the
///     restrictions of whoever limits the taps to their targets.
/// </summary>
[RequireComponent(typeof(Camera))]
public class GameCamera : MonoBehaviour
{
    [Flags]
    public enum Restrictions
    {
        None = 0,
        LocalSpace = 1
    }

    public enum ZoomLevel
    {
        DEFAULT
    }

    private class Restriction
    {
        public Restrictions Flags;
        public List<EntityBase> Targets;
        public GameObject UITarget;
    }

    private const float DragThreshold = 10f;

    public static GameCamera instance;

    private static readonly Dictionary<object, Restriction> restrictions = new Dictionary<object, Restriction>();
    private static readonly List<GameObject> allowed = new List<GameObject>();
    private static readonly Dictionary<object, KeyValuePair<GameObject, Action>> dropTargets = new Dictionary<object, KeyValuePair<GameObject, Action>>();

    /// <summary>A tap on the map that hit no map object</summary>
    public static event Action OnEmptyClick;

    /// <summary>The UI objects a click hits, which a handler may filter (no UI raycast runs here: the host clicks UI objects by path)</summary>
    public static event Action<List<RaycastResult>, PointerEventData> OnClickUI;

    /// <summary>Before every tap on the map</summary>
    public event Action preClick;

    /// <summary>While a map object is dragged, each time it moves to another cell</summary>
    public event Func<bool> onDragCellProgress;

    public event Action onDragEnd;

    [SerializeField]
    private float defaultZoom = 12f;

    [SerializeField]
    private float height = 20f;

    private Camera cam;
    private Vector3 pressPoint;
    private Vector3 lastPoint;
    private GameObject pressed;
    private bool dragging;
    private MapObject dragged;
    private Vector3 dragFrom;
    private Transform followed;

    public static Camera CameraActive
    {
        get { return instance != null ? instance.cam : null; }
    }

    /// <summary>Where the dragged map object stood when its drag began</summary>
    public Vector3 DragFrom
    {
        get { return dragFrom; }
    }

    public float zoom
    {
        get { return cam.orthographicSize; }
        set { cam.orthographicSize = value; }
    }

    private void Awake()
    {
        instance = this;
        restrictions.Clear();
        allowed.Clear();
        dropTargets.Clear();
        cam = GetComponent<Camera>();
        gameObject.tag = "MainCamera";
        transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        Show(Vector3.zero);
        zoom = defaultZoom;
    }

    private void Update()
    {
        if (followed != null)
        {
            Show(followed.position);
        }
        var _point = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            pressPoint = lastPoint = _point;
            pressed = ObjectAt(_point);
            dragging = false;
        }
        if (Input.GetMouseButton(0) && !dragging && (_point - pressPoint).magnitude > DragThreshold)
        {
            BeginDrag();
        }
        if (dragging)
        {
            DragTo(_point);
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (dragging)
            {
                EndDrag();
            }
            else
            {
                Tap(_point);
            }
        }
        lastPoint = _point;
    }

    /// <summary>The point of the map's ground under the screen point</summary>
    public Vector3 ScreenPointToNavCoord(Vector3 _screenPosition, Camera _camera = null)
    {
        var _world = (_camera != null ? _camera : cam).ScreenToWorldPoint(_screenPosition);
        return new Vector3(_world.x, 0f, _world.z);
    }

    /// <summary>The point of the map's ground in the middle of the screen</summary>
    public Vector3 GetPivot()
    {
        return ScreenPointToNavCoord(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
    }

    public void ShowObject(Transform _target, UnityEngine.Object _extra = null, bool _immediately = false, bool TargetCameraPositioning = false)
    {
        if (_target != null)
        {
            Show(_target.position);
        }
    }

    /// <summary>Moves the camera so that the point is in the middle of the screen</summary>
    public void Show(Vector3 _position)
    {
        transform.position = new Vector3(_position.x, height, _position.z);
    }

    /// <summary>Keeps the target in the middle of the screen until the player drags the map</summary>
    public void Follow(Transform _target)
    {
        followed = _target;
        if (_target != null)
        {
            Show(_target.position);
        }
    }

    public void Zoom(ZoomLevel _level, bool _animate)
    {
        zoom = defaultZoom;
    }

    public void Zoom(float _value, bool _animate)
    {
        zoom = _value;
    }

    /// <summary>While an owner allows, taps on the map reach only the views of the owners' targets</summary>
    public static void Allow(object _owner, Restrictions _restrictions, List<EntityBase> _targets, GameObject _uiTarget)
    {
        restrictions[_owner] = new Restriction { Flags = _restrictions, Targets = _targets, UITarget = _uiTarget };
        UpdateRestrictions();
    }

    public static void Disallow(object _owner)
    {
        restrictions.Remove(_owner);
        UpdateRestrictions();
    }

    public static void Unblock(object _owner)
    {
        Disallow(_owner);
    }

    /// <summary>Takes the owners' targets again, after they changed</summary>
    public static void UpdateRestrictions()
    {
        allowed.Clear();
        foreach (var _restriction in restrictions.Values)
        {
            if (_restriction.Targets == null)
            {
                continue;
            }
            foreach (var _target in _restriction.Targets)
            {
                if (_target != null && _target.ViewGameObject != null)
                {
                    allowed.Add(_target.ViewGameObject);
                }
            }
        }
    }

    /// <summary>Until the UI drag ends, a drop on the target (the object under the finger) runs the action</summary>
    public static void StartDragOverObserving(object _owner, GameObject _target, Action _onDropped)
    {
        dropTargets[_owner] = new KeyValuePair<GameObject, Action>(_target, _onDropped);
    }

    /// <summary>The UI drag ended at the screen point: the action of the target there runs, and the observing ends</summary>
    internal static void EndDragOverObserving(Vector3 _screenPosition)
    {
        var _hit = instance.ObjectAt(_screenPosition);
        var _targets = new List<KeyValuePair<GameObject, Action>>(dropTargets.Values);
        dropTargets.Clear();
        foreach (var _target in _targets)
        {
            if (_hit != null && _target.Key == _hit)
            {
                _target.Value();
            }
        }
    }

    public static CameraRestrictions GetRestrictions()
    {
        int _flags = 0;
        foreach (var _restriction in restrictions.Values)
        {
            _flags |= (int)_restriction.Flags;
        }
        return (CameraRestrictions)_flags;
    }

    private static bool IsAllowed(GameObject _target)
    {
        if (restrictions.Count == 0)
        {
            return true;
        }
        for (var _t = _target.transform; _t != null; _t = _t.parent)
        {
            if (allowed.Contains(_t.gameObject))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>A UI click on the object: the OnClickUI handlers may take it away; while owners or running tutorials name UI
    ///     targets, only a click on one of them or inside one reaches the object</summary>
    public static bool ClickUI(GameObject _target)
    {
        var _results = new List<RaycastResult> { new RaycastResult { gameObject = _target } };
        OnClickUI.Execute(_results, new PointerEventData(EventSystem.current));
        var _uiTargets = restrictions.Values.Select(r => r.UITarget)
            .Concat(FindObjectsOfType<TutorialBase>().Where(t => t.currentStage != null).SelectMany(t => t.UITargets))
            .Where(t => t != null).ToList();
        bool _reached = _uiTargets.Count == 0;
        for (var _t = _target.transform; _t != null && !_reached; _t = _t.parent)
        {
            _reached = _uiTargets.Contains(_t.gameObject);
        }
        return _reached && _results.Count > 0;
    }

    /// <summary>The topmost object with a collider whose box holds the map point under the screen point, passing over map objects
    ///     that can't be tapped</summary>
    public GameObject ObjectAt(Vector3 _screenPosition)
    {
        var _point = ScreenPointToNavCoord(_screenPosition);
        Collider _best = null;
        foreach (var _collider in FindObjectsOfType<Collider>())
        {
            var _box = _collider.bounds;
            var _mapObject = _collider.GetComponent<MapObject>();
            if (!_collider.enabled || (_mapObject != null && _mapObject.data != null && !_mapObject.data.IsClickable)
                || _point.x < _box.min.x || _point.x > _box.max.x || _point.z < _box.min.z || _point.z > _box.max.z)
            {
                continue;
            }
            if (_best == null || _box.max.y > _best.bounds.max.y
                || (_box.max.y == _best.bounds.max.y && _box.size.x * _box.size.z < _best.bounds.size.x * _best.bounds.size.z))
            {
                _best = _collider;
            }
        }
        return _best != null ? _best.gameObject : null;
    }

    /// <summary>A tap: the hit object's tap path, or OnEmptyClick; while a window is open, the back's unless windows take the tap
    ///     first (preClick); nothing off the allowed targets</summary>
    private void Tap(Vector3 _screenPosition)
    {
        var _back = preClick == null;
        if (preClick != null)
        {
            preClick();
        }
        if (GUIManager.Instance != null && GUIManager.Instance.AnyWindowsOpened())
        {
            if (_back)
            {
                GUIManager.Instance.OnBackTap();
            }
            return;
        }
        var _hit = ObjectAt(_screenPosition);
        if (_hit == null)
        {
            if (restrictions.Count == 0 && OnEmptyClick != null)
            {
                OnEmptyClick();
            }
            return;
        }
        if (!IsAllowed(_hit))
        {
            return;
        }
        var _clickable = _hit.GetComponent<IClickable>();
        if (_clickable != null)
        {
            _clickable.OnTap();
        }
        else
        {
            _hit.SendMessage("OnTap");
        }
    }

    /// <summary>A drag that began on a draggable map object moves it; else it moves the camera over the map</summary>
    private void BeginDrag()
    {
        dragging = true;
        followed = null;
        dragged = pressed != null ? pressed.GetComponent<MapObject>() : null;
        if (dragged == null || dragged.data == null || !dragged.data.IsDraggable || !dragged.data.IsClickable || !IsAllowed(pressed)
            || (GUIManager.Instance != null && GUIManager.Instance.AnyWindowsOpened()))
        {
            dragged = null;
            return;
        }
        dragFrom = dragged.transform.position;
        dragged.Release();
        HouseFenceBuilder.Instance.DragFence(dragged.data.Entity.ID);
        Map.instance.CurrenltyDragged = dragged;
    }

    private void DragTo(Vector3 _screenPosition)
    {
        if (dragged == null)
        {
            var _delta = ScreenPointToNavCoord(lastPoint) - ScreenPointToNavCoord(_screenPosition);
            transform.position += _delta;
            return;
        }
        var _cell = dragged.Snap(ScreenPointToNavCoord(_screenPosition));
        if (_cell != dragged.transform.position)
        {
            dragged.transform.position = _cell;
            HouseFenceBuilder.Instance.DragFence(dragged.data.Entity.ID);
            if (onDragCellProgress != null)
            {
                foreach (Func<bool> _handler in onDragCellProgress.GetInvocationList())
                {
                    _handler();
                }
            }
        }
    }

    /// <summary>The dragged object stays where it was dropped when it fits there and crosses no fence, else it goes back; a house's
    ///     fence is built anew round it</summary>
    private void EndDrag()
    {
        dragging = false;
        if (dragged == null)
        {
            return;
        }
        var _target = dragged.transform.position;
        dragged.Place(dragged.CanPlace(_target) && !HouseFenceBuilder.Instance.CheckCrossFence(dragged) ? _target : dragFrom);
        HouseFenceBuilder.Instance.ReBuild(dragged.data.Entity.ID);
        if (onDragEnd != null)
        {
            onDragEnd();
        }
        Map.instance.CurrenltyDragged = null;
        dragged = null;
    }
}
