/*
 * Tracks one collection of the tree entity's reward: when the tree raises OnRewardCollected, the
 * objective is marked done and completed. It finds the tree among the player's entities or waits
 * for it on the global creation event, then unsubscribes from creation. The done flag is saved
 * under "c" and read back in OnStart. Show points the camera at the tree when its reward is ready,
 * otherwise at the player's board entity.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;

public class QuestLogicTreeCollect : QuestLogic
{
    public const string Name = "Quests/EntityChristmasTree_Collect";

    public EntityData TargetEntity;

    private EntityChristmasTree tree;

    private bool isComplete;

    protected override void OnQuestBegin()
    {
        tree = Player.Current.Entities.GetEntity(TargetEntity) as EntityChristmasTree;

        if (tree == null)
        {
            EntityBase.OnEntityCreate += OnEntityCreated;
        }
        else
        {
            Subscribe(tree);
        }
    }

    protected override void OnStart()
    {
        if (isComplete)
        {
            Complete();
        }
    }

    private void OnEntityCreated(EntityBase _entityBase)
    {
        if (_entityBase.EntityDataActual == TargetEntity)
        {
            tree = _entityBase as EntityChristmasTree;
            // A matching entity that is not an EntityChristmasTree keeps the creation listener
            // attached.
            if (tree == null) return;

            Subscribe(tree);
            EntityBase.OnEntityCreate -= OnEntityCreated;
        }
    }

    protected override void OnEnd()
    {
        EntityBase.OnEntityCreate -= OnEntityCreated;
        if (tree != null)
        {
            tree.OnRewardCollected -= OnRewardCollect;
            tree = null;
        }
    }

    private void OnRewardCollect(Item[] _items, int _rewardLevel)
    {
        // The flag is what OnStart, GetObjectivesInfo and Serialize read, so it is set before
        // completing.
        isComplete = true;
        Complete();
        onProgressUpdate.Execute();
    }

    private void Subscribe(EntityChristmasTree _tree)
    {
        _tree.OnRewardCollected += OnRewardCollect;
    }

    public override QuestActions.Objective GetObjectivesInfo()
    {
        // Progress is reported as 0 or 1 out of 1.
        return new QuestActions.Objective(this, Language.Get("QuestTreeCollect"), TargetEntity.icon, isComplete ? 1 : 0, 1);
    }

    public override void Show()
    {
        if (tree != null)
        {
            if (tree.RewardReady)
            {
                GameCamera.instance.ShowObject(tree.ViewObjectTransform);
            }
            else
            {
                // While the reward is not ready, the camera goes to the player's board instead;
                // nothing is shown if the player has no board.
                EntityBoard _board = tree.Player.Entities.GetEntity<EntityBoard>();

                if (_board != null)
                {
                    GameCamera.instance.ShowObject(_board.ViewObjectTransform);    
                }
            }
        }
    }

    public override JsonObject Serialize()
    {
        var _obj = base.Serialize();
        // The key is written only when complete; Deserialize falls back to false when it is
        // absent.
        if (isComplete)
            _obj["c"] = true;
        return _obj;
    }

    public override void Deserialize(JsonObject _data)
    {
        base.Deserialize(_data);
        isComplete = JSONHelper.Get(_data, "c", false);
    }
}
