using System;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     The HUD's bar of the experience toward the next level: when the player's experience changes the bar runs to it in
    ///     a short while, and then says that its animation ended.
    /// </summary>
    public class UIItemCountSlider : MonoBehaviour
    {
        private const float RunTime = 0.5f;

        public static event Action<Item> OnAnimationEnd;

        [SerializeField]
        private ExpSlider bar;

        private PlayerItems items;
        private bool running;

        private void Awake()
        {
            items = Player.Current.Items;
            items.ItemsUpdatedEvent += OnItemsUpdated;
        }

        private void OnDestroy()
        {
            if (items != null)
            {
                items.ItemsUpdatedEvent -= OnItemsUpdated;
            }
        }

        private void OnItemsUpdated(int _id, int _count, StatisticTag _tag)
        {
            running |= _id == ItemDatabase.instance.expId;
        }

        private void Update()
        {
            if (!running)
            {
                return;
            }
            int _max = PlayerExperience.maxExp;
            float _target = _max > 0 ? (float)items.Experience.Count / _max : 1f;
            bar.value = Mathf.MoveTowards(bar.value, _target, Time.deltaTime / RunTime);
            if (bar.value == Mathf.Clamp01(_target))
            {
                running = false;
                OnAnimationEnd.Execute(new Item(items.Experience));
            }
        }
    }
}
