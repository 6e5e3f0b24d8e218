using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     The HUD: the player's coins, gems and level, and the storage button; hidden while a main window is open.
/// </summary>
public class UIMainInterface : MonoBehaviour
{
    public static UIMainInterface MainInterface;

    public Canvas myCanvas;

    [SerializeField] private Text coinsText;
    [SerializeField] private Text gemsText;
    [SerializeField] private Text levelText;
    [SerializeField] private Button storageButton;

    /// <summary>False while a level-up has not been shown yet</summary>
    public bool LvlUpWindowCompleted { get; set; } = true;

    private void Awake()
    {
        MainInterface = this;
        storageButton.onClick.AddListener(() => UINewStorage.Show());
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
    }

    public void Show(bool _show)
    {
        foreach (Transform _child in transform)
        {
            _child.gameObject.SetActive(_show);
        }
    }
}
