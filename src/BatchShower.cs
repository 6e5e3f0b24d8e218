/*
 * Reveals a list of objects one after another. OnEnable hides every target; Show activates each in
 * array order with a pop scale tween and sound, waits Time seconds after every PausePer targets,
 * and calls OnFinish with itself once all are shown. Reset fills Targets with the direct children.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public class BatchShower : BatchAnimatorBase
{
    public Action<BatchShower> OnFinish;
    public GameObject[] Targets;
    public float Time = 0.2f;
    public int PausePer = 5;

    public override GameObject[] GetTargets()
    {
        return Targets;
    }

    public override Coroutine Show()
    {
        return StartCoroutine(Shower());
    }

    void OnEnable()
    {
        foreach (var target in Targets)
            target.SetActive(false);
    }
    IEnumerator Shower()
    {
        // One wait instruction is reused for every pause.
        var waiter = new WaitForSeconds(Time);
        for (int i = 0, j = 0; i < Targets.Length; )
        {
            GameObject target = Targets[i];

            bool Is2DRoot;
            GameObject ScalingRoot;
            Vector3 baseScale;
            var bb = target.GetComponentInChildren<Billboard>();

            if (bb != null)
            {
                Is2DRoot = true;
                ScalingRoot = bb.gameObject;
                baseScale = ScalingRoot.transform.localScale.Abs();
            }
            else
            {
                Is2DRoot = false;
                ScalingRoot = target.transform.gameObject;
                baseScale = Vector3.one;
            }

            target.SetActive(true);

            // 3D objects scale uniformly from one; billboards keep z at 1 and scale relative to
            // their absolute local scale.
            if (!Is2DRoot)
                TweenScaleMulti.Begin(ScalingRoot, 0.3f, Vector3.one, new Vector3(0.2f, 0.2f, 0.2f), new Vector3(1.1f, 0.8f, 1.1f), new Vector3(0.95f, 1.1f, 0.95f), Vector3.one);
            else
                TweenScaleMulti.Begin(ScalingRoot, 0.3f, baseScale, new Vector3(0.2f, 0.2f, 1f), new Vector3(1.1f, 0.8f, 1), new Vector3(0.95f, 1.1f, 1), Vector3.one);

            AudioController.Play("pop",target.transform.position);


            i++;
            // With PausePer 5 and twelve targets, pauses follow the fifth and tenth; the last two
            // finish without a wait.
            if (++j >= PausePer)
            {
                j = 0;
                yield return waiter;
            }
        }
        OnFinish.Execute(this);
    }

    void Reset()
    {
        Targets = new GameObject[this.transform.childCount];
        for (int i = transform.childCount - 1; i >= 0; i--)
            Targets[i] = transform.GetChild(i).gameObject;
    }
}
