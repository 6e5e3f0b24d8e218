using System;
using System.Collections;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using UnityEngine;

/// <summary>
///     The port's ship: stands at the end of its path by the port, sails back along it when the port sends it and comes
///     again when summoned.
/// </summary>
public class FlyingShip : Vehicle
{
    private EntityPort port;

    protected virtual EntityPort Port
    {
        get { return port; }
        set
        {
            if (port != null)
            {
                port.OnShipSend -= Leave;
            }
            port = value;
            if (port != null)
            {
                port.OnShipSend += Leave;
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        var _view = GetComponentInParent<EntityView>();
        Port = _view != null ? _view.Entity as EntityPort : null;
        Place(Port == null || Port.NextArriveTime <= 0);
    }

    private void OnDestroy()
    {
        Port = null;
    }

    private void Leave()
    {
        Go(true);
    }

    /// <summary>Comes back to the port after the delay, then runs onArrived</summary>
    public void Summon(Action _onArrived, float _delay)
    {
        StopAllCoroutines();
        StartCoroutine(Come(_onArrived, _delay));
    }

    private IEnumerator Come(Action _onArrived, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        yield return Go(false);
        _onArrived.Execute();
    }
}
