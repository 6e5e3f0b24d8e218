/*
 * Serializable stat change made of a target Identifier, a Modifier kind (Add or Add_Percent) and
 * an integer amount. GetCopy returns a new, separate Stat with the same three values.
 */
using UnityEngine;

[System.Serializable]
public class Stat
{
    public enum Modifier
    {
        Add,
        Add_Percent
    }

    public enum Identifier
    {
        None,
        Health,
        Damage,
        Range,
        DamageReduction,
        DamageMultiplier
    }

    public Identifier identifier;
    public Modifier modifier;
    public int amount;

    public Stat(Identifier identifier, Modifier modifier, int amount)
    {
        this.identifier = identifier;
        this.modifier = modifier;
        this.amount = amount;
    }

    public Stat GetCopy()
    {
        return new Stat(identifier, modifier, amount);
    }
}
