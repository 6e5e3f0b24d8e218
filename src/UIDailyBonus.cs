using System;
using UnityEngine;

/// <summary>
///     The daily bonus window: the bonus of each day in a row; day cells show while they lie between its borders.
/// </summary>
public class UIDailyBonus : WindowBase
{
    [Serializable]
    public class Bonus
    {
        public int Gems;
        public int Coins;
    }

    public static UIDailyBonus Instance;
    public static float LeftBorder;
    public static float RightBorder;

    public int CurrentDailyBonus;

    [SerializeField]
    private Bonus[] bonuses = new Bonus[0];

    [SerializeField]
    private RectTransform viewport;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public override void OnOpen()
    {
        LeftBorder = viewport.position.x + viewport.rect.min.x;
        RightBorder = viewport.position.x + viewport.rect.xMax;
    }

    /// <summary>The bonus of the day; days past the list get the last one</summary>
    public Bonus DailyBonusFind(int _day)
    {
        return bonuses.Length > 0 ? bonuses.GetClamped(_day) : new Bonus();
    }
}
