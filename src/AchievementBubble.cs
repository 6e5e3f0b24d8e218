/*
 * Shows an icon bubble for the player's completed achievement level and replaces it each time the
 * achievement manager reports a level. Enabling subscribes Refresh to the manager's ready event,
 * and disabling unsubscribes it. Enabling also refreshes at once, but only when the active player
 * is current and achievements are unlocked. Refresh hides any earlier bubble before showing the
 * sprite for the new level.
 */
using UnityEngine;

public class AchievementBubble : MonoBehaviour
{
    [SerializeField] private IconBubble bubblePrefab;
    [SerializeField] private Transform bubbleNode;
    private BubbleGroup existing;
    [SerializeField] private Sprite[] levelSprites = new Sprite[3];
    /// <summary>
    /// Starting at -1 lets the first Refresh with level 0 or higher go ahead.
    /// </summary>
    private int currentShownLevel = -1;

    private void OnEnable()
    {
        Mimenia.SDK.Quests.AchievementManager.Instance.OnAchievementReady += Refresh;

        if (Mimenia.SDK.Player.Active.IsCurrent() && Mimenia.SDK.Quests.AchievementManager.Instance.IsUnlocked)
            Refresh(Mimenia.SDK.Quests.AchievementManager.Instance.GetDoneAchievementLevel());
    }

    private void OnDisable()
    {
        Mimenia.SDK.Quests.AchievementManager.Instance.OnAchievementReady -= Refresh;
    }

    private void Refresh(int _level)
    {
        if (currentShownLevel == _level)
            return;

        currentShownLevel = _level;

        if (existing != null)
        {
            Bubbles.Hide(existing, 0);
            existing = null;
        }

        // currentShownLevel is already updated, so a level that fails this check leaves no bubble
        // shown.
        if (!levelSprites.IsInRange(_level))
            return;

        var bubble = Bubbles.BPrefab(bubblePrefab.gameObject).GetComponent<IconBubble>();
        bubble.Set(levelSprites[_level]);

        // With no node assigned, the bubble is shown on this object's own transform.
        existing = Bubbles.ShowCustom(bubbleNode != null ? bubbleNode : transform, bubble);
    }
}
