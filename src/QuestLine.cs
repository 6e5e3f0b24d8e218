using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     A row of the quest window: an objective's icon, text and progress; its info button shows the objective's target.
/// </summary>
public class QuestLine : GUIItem
{
    [SerializeField]
    private Image icon;

    [SerializeField]
    private Text text;

    [SerializeField]
    private Text progressText;

    public Button infoButton;

    public QuestActions.Objective Objective { get; private set; }

    public void Init(QuestActions.Objective _objective)
    {
        Objective = _objective;
        icon.sprite = _objective.Icon;
        text.text = _objective.Text;
        progressText.text = _objective.Progress + "/" + _objective.Total;
        infoButton.onClick.RemoveAllListeners();
        infoButton.onClick.AddListener(() =>
        {
            GUIManager.Instance.GetWindow<QuestsInterface>().Close();
            _objective.Owner.Show();
        });
    }
}
