/*
 * Handles a purchase click. Unless IsDebug skips the check, it compares the chosen balance with
 * Price; if the balance is enough, it deducts the price through a balance event and unlocks the
 * vehicle, otherwise it replays the NotEnough tween.
 */
using Bigfoot;
using UnityEngine;

public class BuyItem : MonoBehaviour {

	public TweenAlpha NotEnough;
	public Currency BuyWith;
	public float Price;
	public MissionType Vehicle;
	public bool IsDebug;

	private void OnClick(){
		if(IsDebug)
		{
			Buy ();
			return;
		}

		if (BuyWith == Currency.CASH) {
			if (InventoryController.Instance._cash >= Price) {
				// Price is truncated to int before negating, so a Price of 9.9 deducts 9.
				GameEvents.OnCashBalanceChanged (-1*(int)Price);
				Buy ();
			}else{
				if(NotEnough != null)
				{
					NotEnough.enabled = true;
					NotEnough.ResetToBeginning ();
					NotEnough.PlayForward ();
				}
			}
		} else if (BuyWith == Currency.COINS) {
			if (InventoryController.Instance._coins >= Price) {
				GameEvents.OnCoinBalanceChanged (-1*(int)Price);
				Buy ();
			}else{
				if(NotEnough != null)
				{
					NotEnough.enabled = true;
					NotEnough.ResetToBeginning ();
					NotEnough.PlayForward ();
				}
			}
		}
	}


	void OnDisable()
	{
		if (NotEnough != null)
			NotEnough.value = 0.0f;
	}

	void Buy()
	{
		// The key is "Vehicle" plus the enum name, the same key ObjectivePanel reads to enable a
		// mission.
		PlayerPrefs.SetInt ("Vehicle" + Vehicle, 1);

		GameEvents.VehicleBought (Vehicle);
	}

	public enum Currency{
		COINS,
		CASH
	}
}
