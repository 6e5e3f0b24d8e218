/*
 * Draws a progress bar part for the dialog as two flexible layout segments, one filled and one
 * empty. Plain and storage bars are drawn once from Init. For a timer bar, Init subscribes
 * ClockTicked to the clock tick; each tick redraws the remaining time and the speed-up price until
 * the target is reached, then unsubscribes and runs the timer callback.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

public class UIDialogProgressbar : UIDialogPart
{
	public Image Icon;

	public LayoutElement CurrentPart;

	public LayoutElement EmptyPart;

	public Text FillText;

	[Header("Storage Parts")]
	public LayoutElement AdditionPart;

	public Text AdditionText;

	[Header("Timer Parts")]
	public Button SpeedUpButton;

	public Text SpeedUpPrice;

	private UIDialog.TimerProgressbar currentTimer;

	public override void Init(UIDialog _owmer, UIDialog.Data _data, ref Action _onClosed)
	{
		UIDialog.Progressbar progressbar = (UIDialog.Progressbar)_data;
		if (Icon != null)
		{
			Icon.gameObject.SetActive(progressbar.Icon != null);
			Icon.sprite = progressbar.Icon;
		}
		// Unsubscribed first so a reused part never holds two subscriptions, and a part switched
		// from a timer to a plain bar stops ticking.
		Clocks.OnTick -= ClockTicked;
		currentTimer = (progressbar as UIDialog.TimerProgressbar);
		if (SpeedUpButton != null)
		{
			SpeedUpButton.onClick.RemoveAllListeners();
			SpeedUpButton.gameObject.SetActive(value: false);
		}
		if (currentTimer != null)
		{
			Clocks.OnTick += ClockTicked;
			if (SpeedUpButton != null)
			{
				SpeedUpButton.gameObject.SetActive(currentTimer.OnSpeedup != null);
				SpeedUpButton.onClick.AddListener(delegate
				{
					((UIDialog.TimerProgressbar)progressbar).OnSpeedup();
					// The dialog is closed after the speed-up action runs.
					_owmer.Close();
				});
			}
			ClockTicked();
			return;
		}
		// Widths are proportional: 3 of 10 gives widths 3 and 7 and the text "3/10".
		CurrentPart.flexibleWidth = progressbar.Current;
		EmptyPart.flexibleWidth = progressbar.Max - progressbar.Current;
		FillText.text = progressbar.Current + "/" + progressbar.Max;
		if (AdditionPart != null)
		{
			if (progressbar is UIDialog.StorageProgressbar)
			{
				UIDialog.StorageProgressbar storageProgressbar = (UIDialog.StorageProgressbar)progressbar;
				AdditionPart.gameObject.SetActive(value: true);
				// The addition segment is shown with a width equal to the added amount, next to
				// the filled and empty segments.
				AdditionPart.flexibleWidth = storageProgressbar.Addition;
				if (AdditionText != null)
				{
					AdditionText.text = "+" + storageProgressbar.Addition;
				}
			}
			else
			{
				AdditionPart.gameObject.SetActive(value: false);
			}
		}
	}

	public override void OnDisable()
	{
		base.OnDisable();
		Clocks.OnTick -= ClockTicked;
	}

	private void ClockTicked()
	{
		if (currentTimer == null)
		{
			Clocks.OnTick -= ClockTicked;
			return;
		}
		// Clamped at zero; with Max 60 and 20 left, the widths are 40 and 20.
		int secondsLeft = Math.Max(0, (int)(currentTimer.TargetTime - Clocks.time));
		CurrentPart.flexibleWidth = currentTimer.Max - secondsLeft;
		EmptyPart.flexibleWidth = secondsLeft;
		FillText.text = Clocks.SecToTime(secondsLeft);
		if (SpeedUpButton != null && SpeedUpButton.gameObject.activeSelf)
		{
			SpeedUpPrice.text = GamePricing.SpeedUpPrice(secondsLeft).ToString();
		}
		// The timer is cleared and unsubscribed before the callback runs, so a callback that
		// reinitialises this part is not undone afterwards.
		if (Clocks.time >= currentTimer.TargetTime)
		{
			Action onTimerReached = currentTimer.OnTimerReached;
			currentTimer = null;
			Clocks.OnTick -= ClockTicked;
			onTimerReached.Execute();
		}
	}
}
