/*
 * Plays the chest's "open" animation, waits for it to finish, then spawns an inner item at the
 * chest's position and waits for that item's own gather toward the indicator. Afterwards the chest
 * shrinks over one second and is destroyed.
 */
using System.Collections;
using UnityEngine;

public class UIMineChest : UIMineItem
{
    public Animator Anim;
    public UIMineItem InsidesPrefab;

    protected override IEnumerator PlayGatherAnimator(ResourceIndicator _target)
    {
        Anim.Play("open");

        // Waits one frame so the Animator reports the "open" state before its length is read.
        yield return null;
        var state = Anim.GetCurrentAnimatorStateInfo(0);

        // Waits only the unplayed part, e.g. a 2s clip at normalizedTime 0.25 waits 1.5s.
        yield return new WaitForSeconds(state.length * (1f - state.normalizedTime));

        var item = Instantiate(InsidesPrefab.gameObject).GetComponent<UIMineItem>();
        item.transform.SetParent(transform.parent, true);

        item.transform.position = transform.position;
        item.Init(Target);
        yield return item.PlayGather(_target);

        float time = 0;
        while (time < 1f)
        {
            // Clamping makes the last frame evaluate the easing at exactly 1.
            time = Mathf.Min(1, time + Time.deltaTime);
            transform.localScale = Vector3.one * Easing.easeInOutCirc(1, 0, time);
            yield return null;
        }

        Destroy(gameObject);
    }
}
