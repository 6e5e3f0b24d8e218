/*
 * Keeps a row of desk icons in step with the active quests of a task manager taken from the
 * current player, redrawing them whenever the manager updates or the player's items change.
 * OnDisable uses the manager reference that only OnEnable sets, so enabling must come first.
 */
using Mimenia.SDK;
using Mimenia.SDK.Quests;
using UnityEngine;

public class DeskController : MonoBehaviour {
    [TypeSerialisedFilter(typeof(TaskManagerBasic))]
    public TypeSerialized ManagerType;
    public Sprite IconActive;
    public Sprite IconReady;
    public Sprite IconComplete;
    public SpriteRenderer[] Icons;

    private TaskManagerBasic QuestManager;
    private void Refresh() {
        for (int i = 0; i < Icons.Length; i++) {
            var quest = QuestManager.ActiveQuests.Get(i, null);
            // A slot gets a sprite only when the manager is available and the quest is active or
            // complete with at least one task; in every other case its sprite is cleared.
            if (QuestManager.IsAvailable && quest != null && (quest.state == QuestState.Active || quest.state == QuestState.Complete) && quest.tasks.Count > 0) {
                if (quest.state == QuestState.Complete) {
                    Icons[i].sprite = IconComplete;
                    continue;
                }

                Icons[i].sprite = (quest.ready == true) ? IconReady : IconActive;
            } else {
                Icons[i].sprite = null;
            }
        }
    }
    private void OnEnable() {
        QuestManager = (TaskManagerBasic)Player.Current.GetComponent(ManagerType);
        QuestManager.OnUpdate += Refresh;
        QuestManager.Player.Items.ItemsUpdatedEvent += OnItems;
        Refresh();
    }
    private void OnDisable() {
        QuestManager.OnUpdate -= Refresh;
        QuestManager.Player.Items.ItemsUpdatedEvent -= OnItems;
    }
    private void OnItems(int _pId, int _pCount, Mimenia.SDK.Plugins.StatisticTag pStatisticTag) {
        Refresh();
    }
}
