/*
 * Renders one day cell of the daily bonus strip. Show reads the cell's world position and turns
 * the cell on only when its x lies strictly between the dialog's left and right borders. Only an
 * active cell looks up that day's bonus and passes it to Init, which fills the count, icon and day
 * label and picks past, current or future styling.
 */
using Mimenia.SDK;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.UI;

public class DayItemPrefab : ItemPrefab {
	[SerializeField]
	private Image currentDayImage;

	[SerializeField]
	private Image currentBG;

	[SerializeField]
	private Image nextBG;

	[SerializeField]
	private Text dayText;

	[SerializeField]
	private GameObject activePanel;

	private Vector3 myPos;

	public int myDay;

	private Color prev = Color.white;

	private Color next = new Color(0.4196079f, 0.2784314f, 0.07058824f, 1f);

	private void Init(Item bonus, int day, int currentDay) {
		countText.text = bonus.Count.ToString();
		base.image.sprite = bonus.Data.icon;
		// day is zero-based, so the label shows day + 1.
		dayText.text = string.Format(Language.Get("daily_day"), day + 1);
		dayText.color = ((day <= currentDay) ? prev : next);
		currentDayImage.enabled = day == currentDay;
		currentBG.enabled = day <= currentDay;
		nextBG.enabled = day > currentDay;
	}

	public bool Active {
		get {
			return activePanel.activeSelf;
		}
		set {
			activePanel.SetActive(value);
		}
	}

	public void Show(int day = 0) {
		myPos = base.transform.position;
		Active = ((myPos.x > UIDailyBonus.LeftBorder) & (myPos.x < UIDailyBonus.RightBorder));
		myDay = day;
		if (Active) {
			UIDailyBonus.Bonus bonus = UIDailyBonus.Instance.DailyBonusFind(day);
			// A bonus with any gems shows gems; otherwise it shows coins, e.g. Gems 0 and Coins 50
			// gives a coin item of 50.
			Item reward = ((bonus.Gems <= 0) ? new Item(Player.Current.Items.Coins.id, bonus.Coins) : new Item(Player.Current.Items.Gems.id, bonus.Gems));
			Init(reward, day, UIDailyBonus.Instance.CurrentDailyBonus);
		}
	}
}
