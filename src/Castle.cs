/*
 * Builds the castle scene from quest progress on load: it spawns a waiting princess until the last
 * quest is done, adds a prince in cutscene state once the player reaches Level before finishing
 * the first quest, and sets the broken look.
 */
using UnityEngine;
using Mimenia.SDK.Entities;
using Mimenia.SDK;

public class Castle : MonoBehaviour {
    Animator animator;
    [SerializeField]
    EntityData sleepingPrincess;
    [SerializeField]
    EntityData princeData;
    [SerializeField]
    public int AreaIndex = 1;
    [SerializeField]
    public int Level = 7;
    void Awake() {

        QuestData[] quests = Player.Current.Quests.QuestsCharacter.Quests;
        animator = GetComponent<Animator>();
        if(!Player.Current.Quests.IsComplete(quests[quests.Length - 1]))
        {
            Vector3 position = new Vector3(1.8f, 0f, 4.1f);
            EntityBase princess = EntityBase.Create(sleepingPrincess, position);
            princess.ViewObjectCreate();
            princess.StateChange(EntityState.Wait);
            if (Player.Current.level >= Level && !Player.Current.Quests.IsComplete(quests[0]))  {
                position = new Vector3(0.7f, 0f, 8.5f);
                EntityBase prince = EntityBase.Create(princeData, position);
                prince.ViewObjectCreate();
                prince.StateChange(EntityState.Cutscene);
            }
        }
        // Scans down from the second-to-last quest so the highest completed index wins; with
        // quests 0 and 1 done, i = 1 plays "broken_2". With none complete the animator is left as
        // is.
        for (int i = quests.Length - 2; i >= 0; i--) {
            if (Player.Current.Quests.IsComplete(quests[i])) {
                animator.CrossFade("broken_" + (i + 1), 0);
                break;
            }
        }
    }
}
