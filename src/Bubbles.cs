using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     Shows and hides groups of bubbles over nodes: one group per tag on a node; of a node's groups only those of the
///     highest priority are shown.
/// </summary>
public static class Bubbles
{
    private const string DefaultTag = "bubble";
    private const string IconTag = "icon";
    private const string NodeName = "BubbleNode";
    private const float FanAngle = 30f;

    public static BubbleGroup ShowCustom(Transform _node, params Bubble[] _bubbles)
    {
        return ShowCustom(_node, DefaultTag, 0, _bubbles);
    }

    /// <summary>Shows the bubbles over the node in a group of that tag, in place of the node's group of the same tag</summary>
    public static BubbleGroup ShowCustom(Transform _node, string _tag, int _priority, params Bubble[] _bubbles)
    {
        Hide(_node, _tag);
        var _group = new GameObject(_tag).AddComponent<BubbleGroup>();
        _group.priority = _priority;
        _group.transform.SetParent(_node, false);
        for (int _i = 0; _i < _bubbles.Length; _i++)
        {
            var _bubble = _bubbles[_i];
            _bubble.transform.SetParent(_group.transform, false);
            _bubble.transform.localPosition = Vector3.zero;
            _bubble.gameObject.SetActive(true);
            var _button = _bubble as BubbleButton;
            if (_button != null)
            {
                _button.SetRotation((_i - (_bubbles.Length - 1) * 0.5f) * FanAngle);
            }
            _group.bubbles.Add(_bubble);
        }
        Refresh(_node);
        return _group;
    }

    /// <summary>Takes the group off its node and destroys it, after the delay when there is one</summary>
    public static void Hide(BubbleGroup _group, float _delay)
    {
        if (_group == null)
        {
            return;
        }
        if (_delay > 0f)
        {
            _group.hideAt = Time.time + _delay;
            return;
        }
        var _node = _group.transform.parent;
        _group.transform.SetParent(null, false);
        _group.gameObject.SetActive(false);
        Object.Destroy(_group.gameObject);
        Refresh(_node);
    }

    public static void Hide(Transform _node)
    {
        foreach (var _group in Groups(_node))
        {
            Hide(_group, 0f);
        }
    }

    public static void Hide(Transform _node, string _tag, float _delay = 0f)
    {
        foreach (var _group in Groups(_node))
        {
            if (_group.name == _tag)
            {
                Hide(_group, _delay);
            }
        }
    }

    /// <summary>A new bubble made from the prefab, not shown yet</summary>
    public static Bubble BPrefab(GameObject _prefab)
    {
        return Object.Instantiate(_prefab).GetComponent<Bubble>();
    }

    public static BubblePresent BPresent()
    {
        return Object.Instantiate(Resources.Load<BubblePresent>("BubblePresent"));
    }

    /// <summary>The prefab of the shine behind a bubble</summary>
    public static Transform GetShine()
    {
        return Resources.Load<Transform>("BubbleShine");
    }

    /// <summary>Shows the icon in a bubble over the node for the given seconds</summary>
    public static void ShowIcon(Transform _node, Sprite _icon, float _time)
    {
        var _bubble = Object.Instantiate(Resources.Load<IconBubble>("IconBubble"));
        _bubble.Set(_icon);
        Hide(ShowCustom(_node, IconTag, 0, _bubble), _time);
    }

    /// <summary>Where bubbles over the object go: its child BubbleNode, else the object itself</summary>
    public static Transform GetBubbleNode(Transform _target)
    {
        var _node = _target.Find(NodeName);
        return _node != null ? _node : _target;
    }

    private static List<BubbleGroup> Groups(Transform _node)
    {
        var _groups = new List<BubbleGroup>();
        if (_node == null)
        {
            return _groups;
        }
        foreach (Transform _child in _node)
        {
            var _group = _child.GetComponent<BubbleGroup>();
            if (_group != null)
            {
                _groups.Add(_group);
            }
        }
        return _groups;
    }

    private static void Refresh(Transform _node)
    {
        var _groups = Groups(_node);
        int _top = int.MinValue;
        foreach (var _group in _groups)
        {
            _top = Mathf.Max(_top, _group.priority);
        }
        foreach (var _group in _groups)
        {
            _group.gameObject.SetActive(_group.priority == _top);
        }
    }
}
