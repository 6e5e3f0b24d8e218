using Mimenia.SDK.Entities;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     The progress of an entity's running job: the entity, the product, the time left with its bar, and gems that finish
    ///     it at once; it closes when the job has ended or by its button.
    /// </summary>
    public class UIProgressInterface : WindowBase
    {
        [SerializeField]
        private Text titleText;

        [SerializeField]
        private Image icon;

        [SerializeField]
        private Text timeText;

        [SerializeField]
        private Image bar;

        [SerializeField]
        private Button speedUpButton;

        [SerializeField]
        private Text priceText;

        [SerializeField]
        private Button closeButton;

        private ComponentJobQueueData job;

        protected override void Awake()
        {
            closeButton.onClick.AddListener(Close);
        }

        /// <summary>Opens for an entity that has a job running</summary>
        public override bool Open(EntityBase _entity)
        {
            job = _entity.GetData<ComponentJobQueueData>();
            if (job == null || !job.GotJob() || !Open())
            {
                return false;
            }
            titleText.text = _entity.EntityData.name.CapitalLocalize();
            speedUpButton.onClick.RemoveAllListeners();
            speedUpButton.onClick.AddListener(job.SpeedUp);
            Update();
            return true;
        }

        private void Update()
        {
            var _job = job.GetCurrentJob();
            if (_job == null)
            {
                Close();
                return;
            }
            icon.sprite = _job.Recipe.Item.Data.icon;
            timeText.text = Clocks.SecToTime(_job.Timer);
            bar.fillAmount = 1f - _job.Timer / Mathf.Max(1, _job.Recipe.Time);
            priceText.text = GamePricing.SpeedUpPrice(_job).ToString();
        }
    }
}
