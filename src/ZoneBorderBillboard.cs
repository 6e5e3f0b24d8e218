/*
 * Sets up one zone-border sprite from a weighted random variant and returns a random size for it.
 * The variant weights are static and shared by all instances. They start equal, and a variant's
 * weight drops to 70% each time it is picked, so consecutive picks within a frame spread across
 * variants. A coroutine on a temporary GameObject clears the weights one frame later and destroys
 * that object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZoneBorderBillboard : ZoneBorderElement
{
    [Serializable]
    class Variant
    {
        public Sprite Sprite;
        public float Scale = 1;
        public bool RandomizeSide = true;
        public float SizeMin = 0.8f;
        public float SizeMax = 2;
        public float PositionRandomOffset = 0.2f;
    }

    [SerializeField] Variant[] Variants;

    static double[] variantChances;
    static double variantChancesSum;
    static Coroutine chanceRoutine;

    static IEnumerator RChanceRoutine(GameObject _tempOwner, int _count)
    {
        variantChances = new double[_count];
        for (int i = variantChances.Length - 1; i >= 0; i--)
        {
            variantChances[i] = 1;
        }
        variantChancesSum = _count;
        yield return null;
        chanceRoutine = null;
        variantChances = null;
        variantChancesSum = 0;
        DestroyImmediate(_tempOwner);
    }
    public override float Init(Side _side)
    {
        // Rebuilds the weights when none exist this frame or the variant count differs.
        // StartCoroutine runs RChanceRoutine up to its first yield immediately, so the array is
        // filled before the roll below.
        if (chanceRoutine == null || variantChances.Length != Variants.Length)
        {
            GameObject tempOwner = new GameObject();
            chanceRoutine = tempOwner.AddComponent<MonoBase>().StartCoroutine(RChanceRoutine(tempOwner, Variants.Length));
        }
        

        int variantIndex = 0;
        double roll = UnityEngine.Random.value * variantChancesSum;
        double chancesBelow = variantChancesSum;
        // Walks down from the last variant: with weights 1,1,1 and a roll of 2.4, index 2 is
        // chosen because 2.4 >= 2.
        for (int i = variantChances.Length - 1; i >= 0; i--)
        {
            chancesBelow -= variantChances[i];
            if (roll >= chancesBelow)
            {
                variantIndex = i;
                break;
            }
        }
        double lowered = variantChances[variantIndex] * 0.7;
        variantChancesSum -= variantChances[variantIndex] - lowered;
        variantChances[variantIndex] = lowered;

        Variant v = Variants[variantIndex];
        bool useFlip = v.RandomizeSide ? Choose(true, false) : (byte)_side % 2 != 0;
        
        Trans.localScale = Vector3.one * v.Scale;
        Trans.Translate(Vector3.one.RandomXZ(-v.PositionRandomOffset, v.PositionRandomOffset));
        Renderer.sprite = v.Sprite;
        Billboard.ApplyBillboardRotation(transform, Camera.main, false, false, true);
        Renderer.flipX = useFlip;
        return UnityEngine.Random.Range(v.SizeMin, v.SizeMax);
    }
}
