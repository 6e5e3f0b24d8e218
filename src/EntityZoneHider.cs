/*
 * Disables clicking on itself, then destroys itself once the area at its position reports being
 * unlocked.
 */
using Mimenia.SDK.Entities;
using UnityEngine;

[HideEntities]
public class EntityZoneHider : EntityBase
{
    Area Owner;

    protected override void Init()
    {
        GetData<ComponentMapObjectData>().IsClickableSet(this, false, 5);
        // With no bounds it never subscribes, so it stays for good.
        if(ComponentMapObject.GetBounds(this, false) == null)
            return;
        (Owner = AreaManager.FindArea(ViewObjectPosition)).OnUnlocked += Suicide;
    }

    void Suicide(bool _unlocked)
    {
        if(!_unlocked) return;
        // Unsubscribe before destroying so a later unlock event does not reach a destroyed entity.
        Owner.OnUnlocked -= Suicide;
        Destroy(false, true);
    }
}
