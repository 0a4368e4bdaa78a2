/*
 * Offers to finish a waiting contract early for coins. A timer counts down the remaining time
 * while a coroutine reprices the offer each second. Paying destroys the panel and reports the
 * mission completed.
 */
using UnityEngine;
using System.Collections;
using Bigfoot;
using System;

public class SpeedUpPanel : MonoBehaviour {

	public Timer Timer;
	public UILabel CoinLabel;
	private MissionDTO _dto;
	private int coinPrice;
	[HideInInspector]
	public bool HasVideoAd;

	public void SetUp(MissionDTO dto, TimeSpan timeleft)
	{
		_dto = dto;
		Timer.StartTimer (timeleft, TimerEnded);
		StartCoroutine (UpdatePrice ());
	}

	private IEnumerator UpdatePrice()
	{
		while (Timer.TimeLeft.TotalSeconds > 0) {

			// About one coin per ten seconds, plus one: 2 min 30 s costs 12 + 5 + 1 = 18.
			coinPrice = (Timer.TimeLeft.Minutes * 6) + (Timer.TimeLeft.Seconds / 6) + 1;
			CoinLabel.text = coinPrice.ToString ();
			yield return new WaitForSeconds (1f);
		}
	}

	public void BuyWithCoins()
	{
		if (InventoryController.Instance._coins >= coinPrice) {
			GameEvents.CoinBalanceChanged (coinPrice*-1);
			EndContract ();
		}
	}

	void TimerEnded()
	{
		NGUITools.Destroy (gameObject);
	}

	void EndContract()
	{
		TimerEnded ();
		MapEvents.MissionCompleted (_dto);
	}
}
