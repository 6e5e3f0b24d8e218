/*
 * Fills a tourist's window with its name, a localized message looked up by its entity data name,
 * its model, and rows for its requests. Open keeps the tourist only when the base window actually
 * opens, so OnOpen can rely on it. The model is released only after the closing animation
 * finishes.
 */
using Mimenia.SDK.GUI;
using Mimenia.SDK.Entities;
using Mimenia.SDK;

/// <summary>
/// Список заданий, выдаваемых туристом.
/// </summary>
public class UITourist : WindowBase
{
    [UnityEngine.SerializeField]
    private GUIList requestList;

    [UnityEngine.SerializeField]
    private MobPrefabPool mobModel;

    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text mobName, mobMessage;

    EntityTourist target;

    public override bool Open(EntityBase _entity)
    {
        target = _entity as EntityTourist;

        // A tourist in the ATTACK state is treated like a missing one, so the window refuses to
        // open for it.
        if ((target != null) && (target.CurrentEntityState == EntityState.ATTACK))
            target = null;

        if (target == null)
            return false;

        var opened = base.Open(_entity);
        if (opened)
        {
            return true;
        }
        else
        {
            // Clearing the target when the base window declines leaves no stale tourist behind.
            target = null;
            return false;
        }
    }

    public override void OnOpen()
    {
        mobName.text = target.Name;
        mobMessage.text = Language.Get("message_" + target.EntityData.name);

        mobModel.Init(target);

        requestList.Clear(0);

        foreach (var request in target.Requests)
        {
            // Completed requests get no row.
            if (!request.IsComplete)
                requestList.GetItem<UITouristRequest>().Init(target, request);
        }

        // After the request rows, one more row is always added, initialized with the tourist but
        // no request.
        requestList.GetItem<UITouristRequest>().Init(target);
    }

    protected override void OnAnimatorFinish()
    {
        base.OnAnimatorFinish();

        mobModel.Deinit();
    }
}
