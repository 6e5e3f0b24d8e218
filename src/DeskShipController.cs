/*
 * Shows a port entity's cargo boxes and drives its ship cycle. Init subscribes to the port's
 * events. Refresh rebuilds the boxes from the port's requests and hides them while a ship is away.
 * Load reveals them one by one. Update summons the ship once its arrival time passes. A completed
 * box finishes its quest and, after a delay, tries to send the ship again.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using Spine.Unity;
using System.Collections;
using UnityEngine;

public class DeskShipController : MonoBehaviour, IEntityView {
    private EntityPort port;
    private Coroutine loading;
    public BoatBoxes[] BoatBoxes = new BoatBoxes[3];

    private void Refresh() {
        InitBoxes();

        // A positive NextArriveTime is a pending arrival, and the boxes stay hidden until it is
        // reached.
        if (port.NextArriveTime > 0) {
            HideBoxes();
        }
    }
    private void Update() {
        if (Player.Current.Loaded && Player.Current.level >= port.Level && port.NextArriveTime > 0 && Clocks.time > port.NextArriveTime) {
            // Clearing the time before Summon makes the summon fire once per arrival rather than
            // every frame.
            port.NextArriveTime = -1;
            port.Ship.Summon(null, 0);
        }
    }
    public void Init(EntityBase _base, EntityData _data) {
        port = _base as EntityPort;
        // OnDestroy checks the same null, so a non-port entity is neither subscribed nor
        // unsubscribed.
        if (port == null)
            return;

        port.OnShipReturn += Refresh;
        port.OnShipReturn += Load;
        port.OnShipSend += Refresh;
        port.OnGotReward += Refresh;
        port.OnGotReward += Load;

        foreach (var box in BoatBoxes) {
            box.OnComplete += OnComplete;
        }

        Refresh();
    }
    private void OnDestroy() {
        if (port == null)
            return;

        port.OnShipSend -= Refresh;
        port.OnShipReturn -= Refresh;
        port.OnShipReturn -= Load;
        port.OnGotReward -= Refresh;
        port.OnGotReward -= Load;

        foreach (var box in BoatBoxes) {
            box.OnComplete -= OnComplete;
        }
    }

    private void OnComplete(EntityPort.Request _request) {
        Player.Current.Tasks.QuestComplete(_request.BaseQuest);

        // With the time at -1, Update cannot summon while the delayed send is waiting.
        port.NextArriveTime = -1;
        this.CallTimeout(() => {
            // The puff effect plays only when the send succeeds, and its instance returns to the
            // pool after 4.
            if (port.TrySendShip()) {
                SpawnPool pool = PoolManager.Pools["particles"];
                Transform fx = pool.Spawn("Puff");
                fx.transform.position = transform.position;
                foreach (var ps in fx.GetComponentsInChildren<ParticleSystem>(true)) {
                    ps.Play();
                }
                pool.Despawn(fx, 4);
            }
        }, 1);
    }
    public BoatBoxes GetBox(EntityPort.Request _request) {
        return this.BoatBoxes.ToList().Find(x => x.TargetRequest == _request);
    }

    private void Load() {
        if (port.Level > Player.Current.level)
            return;

        // Stops a reveal already running, so two events in a row do not run two sequences over the
        // same boxes.
        this.StopCoroutine(ref loading);
        loading = StartCoroutine(LoadBoxes());
    }
    private IEnumerator LoadBoxes() {
        // Only boxes that have a matching request are loaded; for example, 5 requests and 3 boxes
        // load 3, half a second apart.
        int max = port.Requests.Length > BoatBoxes.Length ? BoatBoxes.Length : port.Requests.Length;

        for (int i = 0; i < max; i++) {
            BoatBoxes[i].Load();
            yield return new WaitForSeconds(0.5f);
        }
    }

    private void InitBoxes() {
        // Boxes are hidden when the player's level is below the port's level or the player is not
        // the current one.
        if (port.Level > Player.Current.level || !Player.Current.IsCurrent()) {
            HideBoxes();
            return;
        }
        int boxId = 0;

        EntityPort.Request[] requests = port.Requests;
        foreach (var boatBox in BoatBoxes) {
            // Boxes past the request count get null; with 2 requests, the third box is initialised
            // with null.
            EntityPort.Request request = boxId < requests.Length ? requests[boxId] : null;

            boatBox.Init(request);
            boxId++;
        }
    }

    public void HideBoxes() {
        foreach (var boatBox in BoatBoxes) {
            boatBox.Hide();
        }
    }
}
