using System.Collections;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Fences;
using Mimenia.SDK.Items;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     The HUD: the player's coins, gems and level, the storage, population, friends and quit buttons; hidden while a main
///     window is open; a level-up opens its window once no other window is open. A map object dragged to a new place is
///     edited: the HUD offers to move it to the storage or to sell it until the editing ends. While a special offer runs,
///     its button shows the time left.
/// </summary>
public class UIMainInterface : MonoBehaviour
{
    public static UIMainInterface MainInterface;

    public Canvas myCanvas;
    public Button SpecialOfferButton;

    [SerializeField] private Text coinsText;
    [SerializeField] private Text gemsText;
    [SerializeField] private Text levelText;
    [SerializeField] private Button storageButton;
    [SerializeField] private Button populationButton;
    [SerializeField] private Button inStorageButton;
    [SerializeField] private Button saleButton;
    [SerializeField] private Button friendsButton;
    [SerializeField] private Button quitButton;
    [SerializeField] private Text offerTimeText;

    private MapObject edited;
    private Vector3 editedFrom;
    private bool levelUpQueued;
    private bool shown = true;
    private bool offerShown;

    /// <summary>False while a level-up has not been shown yet</summary>
    public bool LvlUpWindowCompleted { get; set; } = true;

    private void Awake()
    {
        // Only one HUD is expected; the last one awakened is the one reached through
        // MainInterface.
        MainInterface = this;
        storageButton.onClick.AddListener(() => UINewStorage.Show());
        populationButton.onClick.AddListener(() =>
        {
            var _hint = GUIManager.Instance.GetWindow<UIHintInterface>();
            if (_hint.IsOpened)
            {
                _hint.Close();
            }
            else
            {
                _hint.Open();
            }
        });
        // These two buttons show only while an object is edited, so edited is set when they are
        // clicked.
        inStorageButton.onClick.AddListener(() => UIMoveBuildingsInStorage.Show(edited.data.Entity));
        saleButton.onClick.AddListener(() => UISaleBuilding.Show(edited.data.Entity));
        friendsButton.onClick.AddListener(UIFriendsInterface.Show);
        quitButton.onClick.AddListener(() => QuitWindow.Show(true));
        // Closing the level-up window clears both flags, so a later level-up opens it again.
        GUIManager.Instance.GetWindow<UILevelUpInterface>().OnThisClosed += () =>
        {
            LvlUpWindowCompleted = true;
            levelUpQueued = false;
        };
        inStorageButton.gameObject.SetActive(false);
        saleButton.gameObject.SetActive(false);
        SpecialOfferButton.gameObject.SetActive(false);
    }

    private void Start()
    {
        GameCamera.instance.onDragEnd += OnDragEnd;
    }

    private void Update()
    {
        var _player = Player.Current;
        if (_player == null || !_player.Loaded)
        {
            return;
        }
        coinsText.text = _player.Items.Coins.Count.ToString();
        gemsText.text = _player.Items.Gems.Count.ToString();
        levelText.text = _player.level.ToString();
        // levelUpQueued keeps the window from being queued again on every frame until it closes.
        if (!LvlUpWindowCompleted && !levelUpQueued)
        {
            levelUpQueued = true;
            GUIManager.Instance.OpenWindowQueued<UILevelUpInterface>();
        }
    }

    public void Show(bool _show)
    {
        // Every child is switched first; the edit and offer buttons are then set again from their
        // own state, since the loop would show them regardless.
        foreach (Transform _child in transform)
        {
            _child.gameObject.SetActive(_show);
        }
        // The state is kept so that OnDragEnd and RefreshOfferButton show nothing while the HUD is
        // hidden.
        shown = _show;
        inStorageButton.gameObject.SetActive(_show && edited != null);
        saleButton.gameObject.SetActive(_show && edited != null);
        SpecialOfferButton.gameObject.SetActive(_show && offerShown);
    }

    public void RefreshOfferButton(bool _show)
    {
        offerShown = _show;
        SpecialOfferButton.gameObject.SetActive(shown && _show);
    }

    public void UpdateOfferTime(long _secondsLeft)
    {
        offerTimeText.text = Clocks.SecToTime(_secondsLeft);
    }

    private void OnDragEnd()
    {
        // Every drag end replaces the edited object; a drag with nothing dragged hides the edit
        // buttons.
        edited = Map.instance.CurrenltyDragged;
        // This is the position ResetObject returns the object to.
        editedFrom = GameCamera.instance.DragFrom;
        inStorageButton.gameObject.SetActive(shown && edited != null);
        saleButton.gameObject.SetActive(shown && edited != null);
    }

    /// <summary>Ends the editing of the dragged object; with _reset it goes back where it stood before the drag, with its fence</summary>
    public IEnumerator ResetObject(bool _reset)
    {
        if (_reset && edited != null)
        {
            edited.Place(editedFrom);
            // The fence is rebuilt after the object moves back, so it stands around the new place.
            HouseFenceBuilder.Instance.ReBuild(edited.data.Entity.ID);
        }
        edited = null;
        inStorageButton.gameObject.SetActive(false);
        saleButton.gameObject.SetActive(false);
        // The body runs only when the iterator is first advanced (for example by StartCoroutine),
        // not when ResetObject is called.
        yield break;
    }
}
