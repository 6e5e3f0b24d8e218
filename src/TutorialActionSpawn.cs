/*
 * Spawns tutorial content at a fixed position: either entities of a given data type, topped up to
 * Count, or copies of a prefab. Prefab copies go into a static pool keyed by the root stage
 * controller and are destroyed when that controller raises its stop event. With SetTarget on, the
 * owner's targets are cleared first, then filled with the spawned or existing objects, and camera
 * restrictions are refreshed.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using Object = UnityEngine.Object;

public class TutorialActionSpawn : TutorialAction
{
    public const string Name = "Entities/Spawn";

    // Статический запасник на случай перезагрузки туториала
    private static Dictionary<ITutorialStageController, List<GameObject>> SpawnPool = new Dictionary<ITutorialStageController, List<GameObject>>();

    // Тип работы
    public enum Option
    {
        Entity,
        GameObject,
    }

    public Option SpawnType;

    [Tooltip("Количество сущностей, которые должны быть на карте.")]
    public byte Count = 1;

    // Записать ли цели
    public bool SetTarget;

    // Данные сушности
    [DatabaseEntryFilter]
    public EntityData Entity;
    // Объект
    public GameObject Object;

    // Позиция спавна.
    [VectorPositioner]
    public Vector3 Position;

    protected override void Begin()
    {
        if (SetTarget)
        {
            Owner.Targets.Clear();
            Owner.UITargets.Clear();
        }

        switch (SpawnType)
        {
            // Новая сущность
            case Option.Entity:
                var entityBases = Mimenia.SDK.Player.Current.Entities.GetEntities(Entity);
                // Creates only the missing entities: with Count 3 and one existing, i runs through
                // 2 and 1, so two are made.
                for (int i = Count - 1; i >= entityBases.Count; i--)
                {
                    EntityBase ent = EntityBase.Create(Entity, Position);
                    if (SetTarget)
                    {
                        Owner.Targets.Add(ent);
                    }
                    ent.ViewObjectCreate();
                }

                // Entities found before the creation step also get a view at Position and become
                // targets.
                foreach (var entityBase in entityBases)
                {
                    entityBase.ViewObjectCreate(Position);
                    if (SetTarget)
                    {
                        Owner.Targets.Add(entityBase);
                    }
                }

                break;
            // Объект
            case Option.GameObject:
                // Removing the handler first keeps one handler per root when several spawn actions
                // share it.
                Root.OnStopEvent -= RootOnStop;
                Root.OnStopEvent += RootOnStop;

                List<GameObject> pool = SpawnPool.GetOrNew(Root);
                // Count is a byte, so at most 255 copies are made; a Count of zero spawns none.
                for (int i = Count - 1; i >= 0; i--)
                {
                    GameObject gameObject = Instantiate(Object);
                    gameObject.transform.position = Position;
                    pool.Add(gameObject);

                    if (SetTarget)
                    {
                        Owner.UITargets.Add(gameObject);
                    }
                }
                break;
        }

        if (SetTarget)
        {
            GameCamera.UpdateRestrictions();
        }
		
        Complete();
    }

    private static void RootOnStop(ITutorialStageController _tutorialStageController)
    {
        // Unsubscribes itself, because the pool entry is removed below and a later spawn
        // subscribes again.
        _tutorialStageController.OnStopEvent -= RootOnStop;

        // Именно Default тут нужна, чтобы не лишний раз не создавать экземпляры.
        List<GameObject> list = SpawnPool.GetOrDefault(_tutorialStageController);
        if (list == null)
        {
            return;
        }

        foreach (var gameObject in list)
        {
            // Skips objects that were already destroyed elsewhere.
            if (gameObject != null)
            {
                UnityEngine.Object.Destroy(gameObject);
            }
        }

        SpawnPool.Remove(_tutorialStageController);
    }
}
