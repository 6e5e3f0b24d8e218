using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.BannerRouter
{
    /// <summary>
    ///     A window with the cross-promotion banners of the router's content, a cell with the title of each; shown and hidden
    ///     with its window.
    /// </summary>
    public class BannerRouterWindow : WindowBase
    {
        [SerializeField]
        private GroupLayoutPool bannerList;

        /// <summary>The banner content shown (null when none has come)</summary>
        protected JsonObject myFile;

        /// <summary>The banners of the content (null when it has none)</summary>
        protected JsonArray banners;

        /// <summary>Shows the content that has come; with _refresh fresh content is asked for the next time</summary>
        protected void UpdateBanners(bool _refresh)
        {
            myFile = BannerRouter.Content;
            banners = JSONHelper.Get<JsonArray>(myFile, "banners", null);
            if (_refresh)
            {
                BannerRouter.ResetTimer();
            }
            bannerList.Clear();
            for (int _i = 0; banners != null && _i < banners.Count; _i++)
            {
                ((Text)bannerList.getElement(_i)).text = JSONHelper.Get(banners[_i] as JsonObject, "title", string.Empty);
            }
        }

        public override void OnOpen()
        {
            OnShow();
        }

        public override void OnClose()
        {
            OnHide();
        }

        public virtual void OnShow()
        {
        }

        public virtual void OnHide()
        {
            WindowBackground.Show(false, this);
        }
    }
}
