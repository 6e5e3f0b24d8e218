using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    ///     A view that drives along its path: from the path's start to its end when it comes, back to the start when it goes
    ///     back; the points are set in its parent's space, so the path moves with the entity's view.
    /// </summary>
    public class Vehicle : MonoBehaviour
    {
        /// <summary>The points of the path in the parent's space, read as world points</summary>
        public class Points
        {
            private readonly Transform owner;
            private readonly Vector3[] points;

            public Points(Transform _owner, Vector3[] _points)
            {
                owner = _owner;
                points = _points;
            }

            public int count
            {
                get { return points.Length; }
            }

            public Vector3 this[int _index]
            {
                // Only the parent's position is added, not its rotation or scale. For example, a
                // parent at (10,0,0) and a point (0,0,5) give (10,0,5).
                get { return owner.parent != null ? owner.parent.position + points[_index] : points[_index]; }
            }
        }

        public float speed = 3f;

        [SerializeField]
        private Vector3[] points = new Vector3[0];

        protected Points path;
        private bool wiggle;
        private bool tilt;
        private Coroutine drive;

        public bool IsGoingBack { get; private set; }

        public bool available
        {
            set
            {
                foreach (var _collider in Colliders)
                {
                    _collider.enabled = value;
                }
            }
        }

        public IEnumerable<Collider> Colliders
        {
            get { return GetComponentsInChildren<Collider>(true); }
        }

        protected virtual bool UseOrientPath()
        {
            return false;
        }

        protected virtual void Awake()
        {
            path = new Points(transform, points);
        }

        protected virtual void Start()
        {
        }

        public void ToggleWiggle(bool _on)
        {
            wiggle = _on;
        }

        public void ToggleTilt(bool _on)
        {
            tilt = _on;
        }

        /// <summary>Drives the whole path: to its end, or back to its start</summary>
        public Coroutine Go(bool _back)
        {
            // Stopping first keeps two Drive coroutines from moving the view at once.
            Stop();
            IsGoingBack = _back;
            drive = StartCoroutine(Drive());
            return drive;
        }

        private void Stop()
        {
            if (drive != null)
            {
                StopCoroutine(drive);
                drive = null;
            }
        }

        /// <summary>Stands at the path's end, or at its start</summary>
        public void Place(bool _atEnd)
        {
            Stop();
            // The path needs at least one point, or the indexer throws.
            transform.position = path[_atEnd ? path.count - 1 : 0];
        }

        private IEnumerator Drive()
        {
            yield return StartPathPrepareRoutine(null);
            PathBegin();
            int _last = path.count - 1;
            // The drive starts from where the view stands, not from a path point. With 3 points,
            // it heads to 1 then 2 forward, and to 1 then 0 back.
            var _position = transform.position;
            for (int _i = 1; _i <= _last; _i++)
            {
                var _target = path[IsGoingBack ? _last - _i : _i];
                // Exact equality ends the loop because MoveTowards returns the target itself once
                // it is within one step. The wiggle offset never enters _position, so it cannot
                // keep the loop going.
                while (_position != _target)
                {
                    var _previous = _position;
                    // Speed is in units per second. For example, 3 at 60 frames per second moves
                    // 0.05 per frame.
                    transform.position = _position = Vector3.MoveTowards(_previous, _target, speed * Time.deltaTime);
                    OnMove(transform, _previous, _position, Quaternion.identity);
                    yield return null;
                }
            }
            // The field is cleared before PathDone, so a Go started from PathDone keeps its own
            // coroutine.
            drive = null;
            PathDone();
        }

        protected virtual void PathBegin()
        {
        }

        protected virtual void PathDone()
        {
        }

        /// <summary>A step: turns along the way when the path orients it, leans when tilting, sways when wiggling</summary>
        protected virtual void OnMove(Transform _trans, Vector3 _positionPrevious, Vector3 _positionCurrent, Quaternion _nodeRotation)
        {
            var _step = _positionCurrent - _positionPrevious;
            // A zero step is skipped because LookRotation of a zero vector is not a valid
            // direction.
            if (UseOrientPath() && _step.sqrMagnitude > 0f)
            {
                _trans.rotation = Quaternion.LookRotation(_step) * (tilt ? Quaternion.Euler(10f, 0f, 0f) : Quaternion.identity);
            }
            if (wiggle)
            {
                // The sway is added after the move, with an amplitude of 0.02 and about 1.6 swings
                // a second (10 rad/s).
                _trans.position += Vector3.up * (Mathf.Sin(Time.time * 10f) * 0.02f);
            }
        }

        protected virtual IEnumerator StartPathPrepareRoutine(Transform[] _nodes)
        {
            yield break;
        }
    }
}
