/*
 * Connects a crafter's job queue to its map selection and animator: a first selection tries to
 * claim a drop, starting production switches the animation to "start", and finishing with nothing
 * queued switches it to "end". Each hook is registered only when its data exists.
 */
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    [RequireComponent(typeof(ComponentJobQueue), typeof(ComponentAnimator))]
    public class EntityCrafter : EntityBase
    {
        public EntityCrafter() : base()
        {
        }

        protected override void Init()
        {
            base.Init();
            ComponentJobQueueData jQData = GetData<ComponentJobQueueData>();
            if(jQData != null)
            {
                ComponentMapObjectData mapData = GetData<ComponentMapObjectData>();
                if(mapData != null)
                {
                    mapData.OnSelectFirst += (bool _selected) => OnClick(jQData, _selected);
                }

                ComponentAnimatorData animData = GetData<ComponentAnimatorData>();
                if(animData != null)
                {
                    jQData.OnProduceBegin += (ComponentJobQueueData _data, EntityJob _job) => {
                        animData.SwitchToState("start");
                    };
                    jQData.OnProduceFinish += (ComponentJobQueueData _data, EntityJob _job) => {
                        // Checked after each finish, so a queue of several jobs stays in "start"
                        // between them and only the last one switches to "end".
                        if(!_data.GotJob())
                            animData.SwitchToState("end");
                    };
                }
            }
        }

        bool OnClick(ComponentJobQueueData _data, bool _isSelf)
        {
            // ClaimDrop is called only when the selection is this entity's own.
            return _isSelf && _data.ClaimDrop(false);
        }
    }
}
