using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     A unit that walks on the map: its NavAgent follows the paths that the Seeker finds round the map objects, and the
///     unit steps along them at its speed, a node at a time; it walks to points, along a path, or wanders round an area,
///     and tells when it stops.
/// </summary>
public class Unit : MonoBehaviour
{
    /// <summary>Seconds a wandering unit stands between two walks</summary>
    private const float IdleTime = 2f;

    public UnitAppearance appearance;
    public Transform appearancePrefab;

    private NavAgent agent;
    private Coroutine wanderRoutine;
    private float pausedUntil;

    /// <summary>The unit has come to the end of its walk</summary>
    public event Action<Unit> OnStop;

    public EntityView View
    {
        get { return GetComponentInParent<EntityView>(); }
    }

    public bool IsPaused
    {
        get { return Time.time < pausedUntil; }
    }

    protected virtual void Awake()
    {
        agent = GetComponent<NavAgent>() ?? gameObject.AddComponent<NavAgent>();
        agent.onMove = Step;
        agent.onStop = Arrived;
    }

    public void SetupAppearance()
    {
        appearance = UnitAppearance.Spawn(transform, appearancePrefab);
    }

    /// <summary>Walks to the target; false when the unit stands there already</summary>
    public bool Move(Vector3 _target)
    {
        return Move(new[] { _target });
    }

    /// <summary>Walks to each point in turn</summary>
    public bool Move(Vector3[] _path)
    {
        this.StopCoroutine(ref wanderRoutine);
        return Walk(_path);
    }

    public bool Move(BezierPath _path)
    {
        return Move(_path.GetPath());
    }

    /// <summary>Wanders round the area: walks to a point in it, stands a while, walks on</summary>
    public void MoveAround(Vector3 _center, Vector2 _size)
    {
        Wander(() => _center + new Vector3(Half(_size.x) * UnityEngine.Random.Range(-1f, 1f), 0f, Half(_size.y) * UnityEngine.Random.Range(-1f, 1f)));
    }

    /// <summary>Wanders from one point of the path to another; the path's areas lie in the space of the transform (the world's when null)</summary>
    public void MoveAround(IList<UnitPathMono.PathPoint> _path, Transform _space)
    {
        Wander(() => _path.GetRandom().Point.GetRandomPoint(true, true, _space));
    }

    public void MoveAroundGlobal(Vector3 _center, Vector2 _size)
    {
        MoveAround(_center, _size);
    }

    /// <summary>Stands still for the seconds, then goes on with its walk</summary>
    public void Pause(float _seconds)
    {
        pausedUntil = Time.time + _seconds;
    }

    /// <summary>Ends the walk and the wandering</summary>
    public void Stop()
    {
        this.StopCoroutine(ref wanderRoutine);
        agent.Stop();
    }

    protected virtual float GetHalfSize()
    {
        return 0.25f;
    }

    protected virtual float GetSpeed()
    {
        return 1f;
    }

    /// <summary>The units whose places a wandering unit keeps away from</summary>
    protected virtual List<Unit> GetOthers()
    {
        return new List<Unit>(FindObjectsOfType<Unit>());
    }

    /// <summary>The agent leaves the walk it is on without telling, then takes the new one</summary>
    private bool Walk(Vector3[] _points)
    {
        agent.onStop = null;
        agent.Stop();
        agent.onStop = Arrived;
        return agent.MoveToPoint(_points);
    }

    private void Wander(Func<Vector3> _point)
    {
        this.StartCoroutine(WanderRoutine(_point), ref wanderRoutine);
    }

    private IEnumerator WanderRoutine(Func<Vector3> _point)
    {
        while (true)
        {
            Walk(new[] { Free(_point) });
            while (agent.IsMoving())
            {
                yield return null;
            }
            yield return new WaitForSeconds(IdleTime);
        }
    }

    /// <summary>A point of those asked that no other unit stands near, when one is found in a few tries</summary>
    private Vector3 Free(Func<Vector3> _point)
    {
        var _others = GetOthers();
        var _result = _point();
        for (int _i = 0; _i < 5 && _others.Exists(u => u != this && (u.transform.position - _result).magnitude < 2f * GetHalfSize()); _i++)
        {
            _result = _point();
        }
        return _result;
    }

    private float Half(float _size)
    {
        return Mathf.Max(0f, _size * 0.5f - GetHalfSize());
    }

    /// <summary>One frame's step towards the node, unless paused</summary>
    private void Step(Vector3 _node)
    {
        if (IsPaused)
        {
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, _node, GetSpeed() * Time.deltaTime);
        if (appearance != null)
        {
            appearance.OnMove(_node, GetSpeed());
        }
    }

    private void Arrived()
    {
        if (appearance != null)
        {
            appearance.OnStop();
        }
        OnStop.Execute(this);
    }
}
