using System;
using System.Collections.Generic;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     An entity's production queue: jobs from its recipes run one after another in game time (offline too), each
    ///     finished job leaves its goods in the drop until the player claims them; more queue slots can be bought.
    /// </summary>
    public class ComponentJobQueueData : ComponentDataBase
    {
        private readonly List<EntityJob> jobs = new List<EntityJob>();
        private readonly List<EntityDrop> drops = new List<EntityDrop>();
        private int boughtSlots;

        public event Action<ComponentJobQueueData, EntityJob> OnProduceBegin;
        public event Action<ComponentJobQueueData, EntityJob> OnProduceFinish;
        public event Action<ComponentJobQueueData, EntityJob> OnProduceUpdate;
        public event Action<ComponentJobQueueData, EntityDrop> OnDropClaimed;
        public event Action<ComponentJobQueueData> OnDropUpdate;

        public ComponentJobQueueSettings Settings
        {
            get { return (ComponentJobQueueSettings)settings; }
        }

        protected internal override void Init()
        {
            // The subscription lasts until Tick finds the entity gone.
            Clocks.OnTick += Tick;
        }

        public bool GotJob()
        {
            return jobs.Count > 0;
        }

        public bool GotDrop()
        {
            return drops.Count > 0;
        }

        public EntityJob GetCurrentJob()
        {
            // jobs[0] is the running job; the others wait behind it.
            return jobs.Count > 0 ? jobs[0] : null;
        }

        public IEnumerable<EntityJob> GetJobs()
        {
            return jobs;
        }

        public List<EntityDrop> GetDrop()
        {
            // A copy is returned, so callers cannot change the drops.
            return new List<EntityDrop>(drops);
        }

        /// <summary>How many jobs the queue holds, the running one included</summary>
        public int GetQueueSlots()
        {
            // There is at least one slot even when basic plus bought comes to zero or less.
            return Math.Max(1, Settings.queueSlotsBasic + boughtSlots);
        }

        /// <summary>The gems that the slot of this number costs; 0 past the last slot that can be bought</summary>
        public int SlotPrice(int _slot)
        {
            if (_slot > Settings.queueSlotsMax || _slot <= Settings.queueSlotsBasic)
            {
                return 0;
            }
            // Argument i counts the bought slots from 1: with 2 basic slots and a maximum of 5,
            // slot 3 evaluates i = 1, and slot 6 costs 0.
            return (int)Settings.SlotPrice.Evaluate(new Expression.Arg("i", _slot - Settings.queueSlotsBasic));
        }

        /// <summary>Buys the next slot with gems (free when forced); false when there is none or the gems are short</summary>
        public bool SlotPurchase(bool _forced)
        {
            int _price = SlotPrice(GetQueueSlots() + 1);
            // A price of 0 means no slot is left to buy. When forced, nothing is removed.
            if (_price <= 0 || (!_forced && !Entity.Player.Items.RemoveItem(new Item(ItemDatabase.instance.bankCurrencyId, _price), Entity.ViewGameObject, StatisticTag.SLOTBUY)))
            {
                return false;
            }
            boughtSlots++;
            return true;
        }

        public EntityJob AddJob(ItemData _product)
        {
            return AddJob(Settings.GetRecipe(_product));
        }

        /// <summary>Queues a job of the recipe; null when there is no recipe or no free slot</summary>
        public EntityJob AddJob(ItemCraftData _recipe)
        {
            // The queue is full when the job count reaches the slot count, the running job
            // included.
            if (_recipe == null || jobs.Count >= GetQueueSlots())
            {
                return null;
            }
            var _job = new EntityJob(_recipe);
            jobs.Add(_job);
            // Only a job added to an empty queue starts now; the others start when the job before
            // them ends.
            if (jobs.Count == 1)
            {
                Begin(Clocks.time);
            }
            return _job;
        }

        private void Begin(long _start)
        {
            // Start 100 with recipe time 30 ends at 130.
            jobs[0].endingTime = _start + jobs[0].Recipe.Time;
            if (OnProduceBegin != null)
            {
                OnProduceBegin(this, jobs[0]);
            }
        }

        /// <summary>Ends the running job now</summary>
        public void DoCurrentJob()
        {
            if (jobs.Count > 0)
            {
                // Tick then finishes the job at once, and any following job whose time has also
                // run out.
                jobs[0].endingTime = Clocks.time;
                Tick();
            }
        }

        /// <summary>Pays the gems that the running job's time is worth and ends it</summary>
        public void SpeedUp()
        {
            var _job = GetCurrentJob();
            if (_job != null)
            {
                Payment.Pay(new Item(ItemDatabase.instance.bankCurrencyId, GamePricing.SpeedUpPrice(_job)), StatisticTag.SPEEDUP, DoCurrentJob, viewObject: Entity.ViewGameObject);
            }
        }

        /// <summary>Every finished job leaves its goods in the drop and the next one begins where it ended</summary>
        private void Tick()
        {
            // Once the entity is gone, the queue stops listening to the clock.
            if (!Entity)
            {
                Clocks.OnTick -= Tick;
                return;
            }
            while (jobs.Count > 0 && jobs[0].endingTime <= Clocks.time)
            {
                var _job = jobs[0];
                jobs.RemoveAt(0);
                drops.Add(new EntityDrop(_job.Recipe));
                if (OnProduceFinish != null)
                {
                    OnProduceFinish(this, _job);
                }
                if (OnDropUpdate != null)
                {
                    OnDropUpdate(this);
                }
                if (jobs.Count > 0)
                {
                    // The next job starts when the last one ended, not now, so time passed offline
                    // counts. With two jobs of 30 where the first ended at 100 and the time is now
                    // 170, the second runs 100–130 and both finish in this tick.
                    Begin(_job.endingTime);
                }
            }
            if (jobs.Count > 0 && OnProduceUpdate != null)
            {
                OnProduceUpdate(this, jobs[0]);
            }
        }

        /// <summary>The first drop's goods go to the player</summary>
        public bool ClaimDrop(bool _silent)
        {
            if (drops.Count == 0)
            {
                return false;
            }
            var _drop = drops[0];
            drops.RemoveAt(0);
            // A silent claim passes no view object.
            Entity.Player.Items.AddItem(_drop.ID, _drop.Count, _silent ? null : Entity.ViewGameObject, StatisticTag.RECIPE, ProcessMethod.Increase);
            if (OnDropClaimed != null)
            {
                OnDropClaimed(this, _drop);
            }
            if (OnDropUpdate != null)
            {
                OnDropUpdate(this);
            }
            return true;
        }

        public void ClaimDropAll(bool _silent = false, object _target = null, DisplayType _display = DisplayType.Normal)
        {
            while (ClaimDrop(_silent))
            {
            }
        }

        public override JsonObject Serialize()
        {
            if (jobs.Count == 0 && drops.Count == 0 && boughtSlots == 0)
            {
                // Null means nothing to save; EntityBase.Serialize leaves null component data out.
                return null;
            }
            var _jobs = new JsonArray();
            _jobs.AddRange(jobs.ConvertAll(j => j.Serialize()));
            var _drops = new JsonArray();
            _drops.AddRange(drops.ConvertAll(d => d.Serialize()));
            var _json = new JsonObject();
            _json.Add("j", _jobs);
            _json.Add("d", _drops);
            _json.Add("s", boughtSlots);
            return _json;
        }

        public override void Deserialize(JsonObject _data)
        {
            // Loading replaces the queue instead of adding to it.
            jobs.Clear();
            drops.Clear();
            foreach (JsonObject _job in JSONHelper.Get(_data, "j", new JsonArray()))
            {
                var _recipe = Settings.GetRecipe(JSONHelper.Get(_job, "i", -1));
                // Saved jobs whose recipe can no longer be found are dropped.
                if (_recipe != null)
                {
                    var _restored = new EntityJob(_recipe);
                    _restored.Deserialize(_job);
                    jobs.Add(_restored);
                }
            }
            foreach (JsonObject _drop in JSONHelper.Get(_data, "d", new JsonArray()))
            {
                drops.Add(new EntityDrop(_drop));
            }
            boughtSlots = JSONHelper.Get(_data, "s", 0);
        }
    }
}
