using UnityEngine;
using Bigfoot;

public class ContractCompletedPanel : MonoBehaviour {

	public UILabel CashLabel;
	public UILabel CoinsLabel;
	public UILabel XpLabel;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Copies the dto's rewards into the labels; all three labels must be assigned.
	/// </summary>
	public void SetUpPanel(MissionDTO dto)
	{
		CashLabel.text = dto.CashReward.ToString();
		CoinsLabel.text = dto.CoinReward.ToString();
		XpLabel.text = dto.Xp.ToString();
	}
}
