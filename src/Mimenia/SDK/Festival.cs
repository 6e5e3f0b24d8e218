using Mimenia.SDK.Entities;
using Mimenia.SDK.Tools;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    ///     The festival's place on the map: its sale runs as one job in game time (saved with it); the current player's
    ///     festival is the Instance.
    /// </summary>
    public class Festival : EntityBase
    {
        public static Festival Instance { get; private set; }

        private long jobEnd;

        public GameObject MapObject
        {
            get { return ViewGameObject; }
        }

        public override void Start()
        {
            if (Player.IsCurrent())
            {
                Instance = this;
            }
        }

        public bool GotJob()
        {
            return jobEnd > Clocks.time;
        }

        public void StartJob(int _seconds)
        {
            jobEnd = Clocks.time + _seconds;
        }

        public override JsonObject Serialize()
        {
            var _json = base.Serialize();
            _json.Add("fj", jobEnd);
            return _json;
        }

        public override void Deserialize(JsonObject _data)
        {
            base.Deserialize(_data);
            jobEnd = JSONHelper.Get(_data, "fj", 0L);
        }
    }
}
