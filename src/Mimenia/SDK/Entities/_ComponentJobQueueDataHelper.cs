/*
 * Extension methods that pick another entity of the same player for job-queue work. Each search
 * builds a candidate list (same category, same kind, or for builders every builder) and removes
 * the calling entity. It then returns the first entity whose ComponentJobQueueData has GotJob
 * equal to _mustHaveJob, or null. The productId overload first prefers an entity whose current job
 * is that product. Otherwise it takes the next higher job id, then wraps round to the lowest.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Mimenia.SDK.Entities
{
    internal static class _ComponentJobQueueDataHelper
    {
        [CanBeNull]
        public static EntityBase GetNextByCategory(this EntityBase _entity, bool _mustHaveJob)
        {
            List<EntityBase> entities = _entity.Player.Entities.GetEntities(_entity.EntityData.Category);

            // Removing the caller keeps it from ever picking itself.
            entities.Remove(_entity);

            return entities.GetNext(_mustHaveJob);
        }

        [CanBeNull]
        public static EntityBase GetNextByCategory(this EntityBase _entity, bool _mustHaveJob, int productId)
        {
            // Builders are searched across all builders regardless of category, and productId is
            // ignored for them.
            if (_entity is EntityBuilder)
            {
                List<EntityBuilder> builders = _entity.Player.Entities.GetEntities<EntityBuilder>();

                builders.Remove((EntityBuilder) _entity);

                return builders.GetNext(_mustHaveJob);
            }
            else
            {
                List<EntityBase> entities = _entity.Player.Entities.GetEntities(_entity.EntityData.Category);
                entities.Remove(_entity);
                return entities.GetNext(_mustHaveJob, productId);
            }
        }

        [CanBeNull]
        public static EntityBase GetNextByKind(this EntityBase _entity, bool _mustHaveJob)
        {
            List<EntityBase> entities = _entity.Player.Entities.GetEntities(_entity.EntityData);

            entities.Remove(_entity);

            return entities.GetNext(_mustHaveJob);
        }

        [CanBeNull]
        private static EntityBase GetNext(this List<EntityBase> _list, bool _mustHaveJob)
        {
            foreach (EntityBase entityBase in _list)
            {
                ComponentJobQueueData component = entityBase.GetData<ComponentJobQueueData>();

                // Entities without a job-queue component are skipped. With _mustHaveJob false,
                // this finds the first idle entity.
                if (component != null && component.GotJob() == _mustHaveJob)
                {
                    return entityBase;
                }
            }

            return null;
        }

        [CanBeNull]
        private static EntityBase GetNext(this List<EntityBuilder> _list, bool _mustHaveJob)
        {
            foreach (EntityBuilder entityBuilder in _list)
            {
                ComponentJobQueueData component = entityBuilder.GetData<ComponentJobQueueData>();

                if (component != null && component.GotJob() == _mustHaveJob)
                {
                    return entityBuilder;
                }
            }

            return null;
        }

        [CanBeNull]
        private static EntityBase GetNext(this List<EntityBase> _list, bool _mustHaveJob, int productId)
        {
            // The dictionary orders candidates by current job id. Only the first entity seen for
            // each id is kept.
            var sorted = new SortedDictionary<int, EntityBase>();
            EntityBase result = null;
            foreach (EntityBase entityBase in _list)
            {
                var component = entityBase.GetData<ComponentJobQueueData>();

                if (component != null && component.GotJob() == _mustHaveJob)
                {
                    if (component.GetCurrentJob().ID == productId)
                    {
                        return entityBase;
                    }

                    if (!sorted.ContainsKey(component.GetCurrentJob().ID))
                        sorted.Add(component.GetCurrentJob().ID, entityBase);
                }
            }

            // Example with productId 5. Candidate ids {2,3,7} return the entity on 7, the smallest
            // higher id. Ids {2,3} set smallestId to 2 and return that entity. With no candidates,
            // smallestId stays 5 and the result is null.
            var smallestId = productId;
            foreach (KeyValuePair<int, EntityBase> pair in sorted)
            {
                if (pair.Key > productId)
                {
                    return pair.Value;
                }
                else if (pair.Key < smallestId)
                {
                    smallestId = pair.Key;
                }
            }

            if (smallestId != productId)
                result = sorted[smallestId];

            return result;
        }
    }
}
