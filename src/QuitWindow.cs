/*
 * Shows a quit confirmation window with banners. Show saves the active player when quitting is
 * offered, sets the quit button's visibility, refreshes banners, and then either opens the window
 * or quits at once when banners or myFile are null. OnShow repeats that refresh and check. The
 * static opened flag is true between OnShow and OnHide.
 */
using Mimenia.SDK;
using Mimenia.SDK.BannerRouter;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class QuitWindow : BannerRouterWindow
{
    public static bool opened = false;

    [SerializeField] Button closeButton;
    [SerializeField] Button MoreAppsButton;
    public Button QuitButton;

    public static void Show(bool pShowQuitButton)
    {
        if (pShowQuitButton && Player.Active.IsCurrent())
        {
            // Saving happens only when the window can quit the app.
            Player.Current.Save(true, false); 
        }

        QuitWindow window = GUIManager.Instance.GetWindow<QuitWindow>();

        // OnShow later reads this visibility to choose between quitting and closing.
        window.QuitButton.gameObject.SetActive(pShowQuitButton);

        window.UpdateBanners(true);

        // With no banner data, quitting proceeds directly if requested; otherwise nothing opens.
        if (window.banners == null || window.myFile == null)
        {
            if (pShowQuitButton)
            {
                NativeTools.QuitApplication();
            }
        }
        else
        {
            window.Open();
        }
    }

    protected override void Awake()
    {
        base.Awake();

        closeButton.onClick.AddListener(Close);

        QuitButton.onClick.AddListener(QuitButtonClick);
        MoreAppsButton.onClick.AddListener(MoreAppsButtonClick);
    }

    public override void OnShow()
    {
        UpdateBanners(true);

        base.OnShow();

        WindowBackground.Show(true, this);

        // The more-apps button appears only when offers are cached.
        MoreAppsButton.gameObject.SetActive(TapjoyMimenia.OffersCached);

        opened = true;

        if (banners == null || myFile == null)
        {
            if (QuitButton.gameObject.activeSelf)
            {
                NativeTools.QuitApplication();
            }
            else
            {
                Close();
            }
        }
    }

    public override void OnHide()
    {
        base.OnHide();

        opened = false;
    }

    void QuitButtonClick()
    {
        NativeTools.QuitApplication();
    }

    void MoreAppsButtonClick()
    {
        TapjoyMimenia.ShowOffers();

        Close();
    }
}
