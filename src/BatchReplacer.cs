/*
 * Swaps one set of child objects for another in staged batches. OnValidate pairs each Source child
 * with a Target child at nearly the same position and stores an ordered step list. OnEnable shows
 * every Source child and hides every Target child. Show then plays the steps: it swaps paired
 * objects instantly, shrinks away unmatched sources and pops in unmatched targets, waiting Time
 * seconds after every PausePer animated steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BatchReplacer : BatchAnimatorBase
{
    public Transform Source;
    public Transform Target;
    public float Time = 0.2f;
    public int PausePer = 5;

    [SerializeField]
    List<Step> Steps = new List<Step>();

    void OnEnable()
    {
        Source.gameObject.SetActive(true);

        Target.gameObject.SetActive(true);

        foreach (Transform t in Source)
        {
            t.gameObject.SetActive(true);
            t.localScale = Vector3.one;
        }
        foreach (Transform t in Target)
        {
            t.gameObject.SetActive(false);
            t.localScale = Vector3.one;
        }
    }

    public override Coroutine Show()
    {
        return StartCoroutine(Shower());
    }
    IEnumerator Shower()
    {
        for (int i = 0, j = 0; i < Steps.Count; )
        {
            var step = Steps[i++];

            switch (step.Kind)
            {
                case StepKind.Enable:
                    step.TargetA.gameObject.SetActive(true);
                    // Grows from 0.2 through an overshoot back to full size; DoScaling maps these
                    // 2D values to 3D.
                    DoScaling(step.TargetA, 0.3f, Vector2.one * 0.2f, new Vector2(1.1f, 0.8f), new Vector2(0.95f, 1.1f), Vector2.one);
                    AudioController.Play("pop", step.TargetA.position);
                    break;

                case StepKind.Disable:
                    var scl = DoScaling(step.TargetA, 0.5f, Vector2.one, new Vector2(0.9f, 1.1f), new Vector2(0.7f, 1.2f), Vector2.zero);
                    // The object is deactivated only after its shrink to zero finishes.
                    scl.SetOnFinished(() => scl.cachedTransform.gameObject.SetActive(false));
                    break;

                case StepKind.Replace:
                    step.TargetA.gameObject.SetActive(false);
                    step.TargetB.gameObject.SetActive(true);
                    // Cancels the increment below, so instant swaps never count toward the pause.
                    j--;
                    break;
            }

            if (++j >= PausePer)
            {
                j = 0;
                yield return new WaitForSeconds(Time);
            }
        }
    }

    /// <summary>
    /// Scales a Billboard child when one exists, using its absolute local scale as the base and
    /// keeping z at 1. Otherwise it scales the object itself from one, with z copied from x, so
    /// (1.1, 0.8) becomes (1.1, 0.8, 1.1).
    /// </summary>
    TweenScaleMulti DoScaling(Transform _target, float _time, params Vector2[] _sizes)
    {
        GameObject target;
        bool is2D;
        Vector3 baseScale;

        var bb = _target.GetComponentInChildren<Billboard>();
        if (bb != null)
        {
            is2D = true;
            target = bb.gameObject;
            baseScale = target.transform.localScale.Abs();
        }
        else
        {
            target = _target.gameObject;
            baseScale = Vector3.one;
            is2D = false;
        }

        var sizes = new Vector3[_sizes.Length];
        for (int i = _sizes.Length - 1; i >= 0; i--)
        { var size = _sizes[i]; sizes[i] = new Vector3(size.x, size.y, is2D ? 1 : size.x); }

        return TweenScaleMulti.Begin(target, _time, baseScale, sizes);
    }

    void OnValidate()
    {
        Steps.Clear();

        if (Source == null || Target == null)
            return;

        var sources = new List<Transform>(Source.transform.childCount);
        foreach (Transform t in Source.transform)
            sources.Add(t);

        var targets = new List<Transform>(Target.transform.childCount);
        foreach (Transform t in Target.transform)
            targets.Add(t);

        foreach (var source in sources)
        {
            var step = new Step();
            Steps.Add(step);

            var pos = source.position;
            // A squared distance of 0.02 allows about 0.14 units of offset; removing the match
            // below keeps each target paired with at most one source.
            var match = targets.Find(_t => (_t.position - pos).sqrMagnitude <= 0.02f);
            if (match == null)
            {
                step.Kind = StepKind.Disable;
                step.TargetA = source;
            }
            else
            {
                step.Kind = StepKind.Replace;
                step.TargetA = source;
                step.TargetB = match;
                targets.Remove(match);
            }
        }

        // Targets left unpaired appear last, after all source steps.
        foreach (var target in targets)
            Steps.Add(new Step() { Kind = StepKind.Enable, TargetA = target });
    
    }

    /// <summary>
    /// Unity stores enum fields as integers, so the explicit values keep saved Steps valid.
    /// </summary>
    enum StepKind { Disable = 0, Enable = 1, Replace = 2 }

    [System.Serializable]
    class Step {
        public StepKind Kind;
        public Transform TargetA;
        public Transform TargetB;

    }
}
