/*
 * Runs a quest that spawns the mobs listed in MobQueue one at a time at Position and advances each
 * time the current mob is sold. Progress indexes the next mob and is saved under "p" alongside the
 * base quest data, so a reloaded quest resumes from that mob. Listening to EntityNPC.OnGlobalSold
 * starts in OnQuestBegin and stops in OnEnd.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.Quests;
using SimpleJSON;
using UnityEngine;

public class QuestFeedMobsQueue : QuestLogic
{
    private TaskData taskGenerator
    {
        get { return TaskDatabase.instance[2]; }
    }

    public override QuestActions.Objective GetObjectivesInfo()
    {
        // The objective's total is the queue length, so the displayed count runs from 0 to
        // MobQueue.Length.
        return new QuestActions.Objective(
            this,
            Language.Get("QuestCompleteTasks", new[] { "TaskData2" }),
            taskGenerator.icon,
            Progress,
            MobQueue.Length
            );
    }

    public override void Show()
    {
        // Shows only the first queued mob that currently exists as an entity, then stops.
        foreach (var mob in MobQueue)
        {
            var entity = Mimenia.SDK.Player.Current.Entities.GetEntity(mob);

            if (entity == null)
            {
                continue;
            }
            else
            {
                ShowObject(entity);
                return;
            }
        }
    }

    public const string Name = "Quests/CompleteTasksQueue";

    private int Progress;

    [Tooltip("Список мобов")]
    public EntityData[] MobQueue;

    [VectorPositioner]
    public Vector3 Position;

    [SerializeField, Tooltip("Уничтожить моба после выполнения квеста")]
    private bool destroyAfterComplete;

    protected override void OnQuestBegin()
    {
        // With an empty queue, or with a saved Progress already at the end, the quest completes at
        // once without subscribing.
        if (Progress >= MobQueue.Length)
        {
            Complete();
            return;
        }

        EntityNPC.OnGlobalSold += Refresh;
    }

    protected override void OnEnd()
    {
        EntityNPC.OnGlobalSold -= Refresh;
    }

    private void Refresh(EntityNPC entityNPC, Mimenia.SDK.Quests.QuestInfo _questInfo)
    {
        var entity = Mimenia.SDK.Player.Current.Entities.GetEntity(MobQueue[Progress]);
        // Only a sale of the mob at the current Progress index counts; sales of any other NPC are
        // ignored.
        if (entity != entityNPC) return;

        if (destroyAfterComplete)
        {
            entity.Destroy(false, true);
        }

        // Example: with three mobs, the third sale raises Progress to 3. That reaches the queue
        // length, so the quest completes instead of spawning another mob.
        Progress++;

        onProgressUpdate.Execute();

        // Complete
        if (Progress >= MobQueue.Length)
        {
            Complete();
        }
        // Advance
        else
        {
            EntityCitizen nextMob = EntityBase.Create(MobQueue[Progress], Position) as EntityCitizen;

            if (nextMob == null)
            {
                return;
            }

            nextMob.ViewObjectCreate();
            nextMob.GiveQuest();
        }
    }

    protected override void OnStart()
    {
        if (Progress >= MobQueue.Length)
        {
            Complete();
            return;
        }

        EntityCitizen mob = EntityBase.Create(MobQueue[Progress], Position) as EntityCitizen;

        if (mob == null)
        {
            return;
        }

        mob.ViewObjectCreate();
        mob.GiveQuest();
    }

    public override JsonObject Serialize()
    {
        JsonObject _obj = base.Serialize();

        _obj["p"] = Progress;

        return _obj;
    }

    public override void Deserialize(JsonObject _data)
    {
        base.Deserialize(_data);

        Progress = JSONHelper.Get(_data, "p", 0);
    }
}
