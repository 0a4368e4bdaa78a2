using System.Globalization;
using Bigfoot;
using UnityEngine;

public class InventoryController:Singleton<InventoryController> {
	public int _coins;
	public int _cash;

	#region properties
	public string Coins {
		get {
			return _coins.ToString("N0", CultureInfo.InvariantCulture);
		}
	}
	
	public string Cash {
		get {
			return _cash.ToString("N0", CultureInfo.InvariantCulture);
		}
	}
	#endregion

	#region MonoBehaviour
	public override void Awake() {
		base.Awake();
		_coins = PlayerPrefs.GetInt("Coins", 0);
		_cash = PlayerPrefs.GetInt("Cash", 0);
	}

	void OnEnable() {
		BFStoreEvents.OnItemPurchaseSucceed += ItemPurchased;
		GameEvents.OnCoinBalanceChanged += CoinBalanceChanged;
		GameEvents.OnCashBalanceChanged += CashBalanceChanged;
	}

	void OnDisable() {
		BFStoreEvents.OnItemPurchaseSucceed -= ItemPurchased;
		GameEvents.OnCoinBalanceChanged -= CoinBalanceChanged;
		GameEvents.OnCashBalanceChanged -= CashBalanceChanged;
	}
	#endregion

	#region in-app business
	private void ItemPurchased(Item t) {
		GameEvents.CoinBalanceChanged(t.Quantity);
	}
	#endregion
	
	#region handlers events
	private void CoinBalanceChanged(int amount) {
		_coins += amount;
		PlayerPrefs.SetInt("Coins", _coins);
	}

	private void CashBalanceChanged(int amount) {
		_cash += amount;
		PlayerPrefs.SetInt("Cash", _cash);
		if (amount > 0) {
			int cash = PlayerPrefs.GetInt("TotalCash", 0);
			cash += amount;
			PlayerPrefs.SetInt("TotalCash", cash);

			string leaderBoardId = string.Empty;
			#if UNITY_ANDROID
			leaderBoardId = "YOUR_LEADERBOARD_ID";
			#elif UNITY_IOS
			leaderBoardId = "Total_Cash_Won";
			#endif
			Social.ReportScore(cash, leaderBoardId, (result => { }));
		}
	}
	#endregion
}
