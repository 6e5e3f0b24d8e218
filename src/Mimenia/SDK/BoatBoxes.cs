using System;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    ///     A box on the port's quay for one request of the port: shows the items it asks for; a tap loads them into it (pays
    ///     them) and marks the request complete.
    /// </summary>
    public class BoatBoxes : MonoBehaviour, IClickable
    {
        [SerializeField]
        private SpriteRenderer icon;

        [SerializeField]
        private GameObject check;

        public event Action<EntityPort.Request> OnComplete;

        public EntityPort.Request TargetRequest { get; private set; }

        /// <summary>Shows the request (hidden when none), ticked once loaded</summary>
        public void Init(EntityPort.Request _request)
        {
            TargetRequest = _request;
            gameObject.SetActive(_request != null);
            if (_request != null)
            {
                icon.sprite = _request.Item.Data.icon;
                check.SetActive(_request.IsComplete);
            }
        }

        /// <summary>Puts the box on the quay again</summary>
        public void Load()
        {
            Init(TargetRequest);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void OnTap()
        {
            var _request = TargetRequest;
            if (_request == null || _request.IsComplete)
            {
                return;
            }
            Payment.Pay(_request.Item, StatisticTag.QUEST, () =>
            {
                _request.IsComplete = true;
                Init(_request);
                OnComplete.Execute(_request);
            }, null, gameObject);
        }
    }
}
