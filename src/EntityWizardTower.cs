/*
 * Replaces a repaired tower: when its view enables, a coroutine on the player's entities waits one
 * second, spawns the configured next entity at the same position and destroys this one.
 */
using System.Collections;
using Mimenia.SDK.Entities;
using UnityEngine;

public class EntityWizardTower : EntityRepairable
{
    protected override void OnViewEnable()
    {
        base.OnViewEnable();
        // Defaults to this entity's own data, which CreateBusiness skips.
        nextEntity = Filter<FilterValuesGlobalData, FilterValuesLocalData>.GetLocals(EntityData).GetValue<EntityData>("nextEntity", EntityData);

        if(IsRepaired)
            Player.Entities.StartCoroutine(CreateBusiness());
    }

    EntityData nextEntity;
    IEnumerator CreateBusiness()
    {
        if(nextEntity != null && nextEntity != EntityData)
        {
            yield return new WaitForSeconds(1);
            EntityBase _entity = EntityBase.Create(nextEntity, ViewObjectPosition);
            _entity.ViewObjectCreate();

            Destroy(false, true);
        }
    }
}
