/*
 * Counts quest completions reported by one board entity and completes this objective once the
 * count reaches Count. On quest begin it looks up the board among the player's entities. If the
 * board is not there yet, it listens to the global entity-creation event until a matching board
 * appears, then stops listening. The running count is saved under key "c", so restored progress
 * can complete the objective in OnStart. OnEnd detaches both handlers.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Quests;
using UnityEngine;

public class QuestLogicBoardComplete : QuestLogic
{
    public const string Name = "Quests/EntityBehaviour_CompleteQuest";

    public EntityData TargetEntity;

    private EntityBoard board;

    private int completeCount;
    public int Count = 1;

    protected override void OnQuestBegin()
    {
        base.OnQuestBegin();

        board = Player.Current.Entities.GetEntity(TargetEntity) as EntityBoard;

        if (board == null)
        {
            EntityBase.OnEntityCreate += OnEntityCreated;
        }
        else
        {
            SubscribeBoard(board);
        }
    }

    protected override void OnStart()
    {
        // Progress restored by Deserialize may already meet Count, so the objective completes
        // without waiting for another board event.
        if (completeCount >= Count)
        {
            Complete();
        }
    }

    private void OnEntityCreated(EntityBase _entityBase)
    {
        if (_entityBase.EntityDataActual == TargetEntity)
        {
            board = _entityBase as EntityBoard;
            // An entity matching TargetEntity that is not an EntityBoard leaves the creation
            // listener attached, so it keeps waiting for another match.
            if (board == null) return;

            SubscribeBoard(board);
            EntityBase.OnEntityCreate -= OnEntityCreated;
        }
    }

    protected override void OnEnd()
    {
        EntityBase.OnEntityCreate -= OnEntityCreated;
        if (board != null)
        {
            board.OnQuestComplete -= OnComplete;
            board = null;
        }
    }

    private void SubscribeBoard(EntityBoard _board)
    {
        _board.OnQuestComplete += OnComplete;
    }

    private void OnComplete(EntityBoard _entityBoard, QuestInfo _questInfo)
    {
        // Progress is published before the threshold check; with Count = 3, the third event makes
        // completeCount 3 and triggers Complete.
        completeCount++;
        onProgressUpdate.Execute();

        if (completeCount >= Count)
        {
            Complete();
        }
    }

    public override QuestActions.Objective GetObjectivesInfo()
    {
        return new QuestActions.Objective(this, Language.Get("QuestBoardComplete"), TargetEntity.icon, completeCount, Count);
    }

    public override void Show()
    {
        if (board != null)
        {
            GameCamera.instance.ShowObject( board.ViewObjectTransform );
        }
    }

    public override JsonObject Serialize()
    {
        var _obj = base.Serialize();
        _obj["c"] = completeCount;
        return _obj;
    }

    public override void Deserialize(JsonObject _data)
    {
        base.Deserialize(_data);
        // A save without "c" restores as zero completions.
        completeCount = JSONHelper.Get(_data, "c", 0);
    }
}
