/*
 * Opens shop panels under this object. On first use, each NGUI prefab is instantiated as a child
 * and moved to the world origin; after that, the existing instance is only reactivated.
 */
using UnityEngine;

public class EquipmentController : MonoBehaviour
{
    public GameObject BuyEquipment;
    public GameObject BuyCurrency;
    private GameObject _currentCurrency;
    private GameObject _currentBuy;

    /// <summary>
    /// Called by NGUI's OnClick message. It reuses the panel created by the first click instead of
    /// adding a new one.
    /// </summary>
    void OnClick()
    {
        if (_currentBuy == null)
        {
            _currentBuy = NGUITools.AddChild(gameObject, BuyEquipment);
            _currentBuy.transform.position = Vector3.zero;
        }
        else
        {
            _currentBuy.SetActive(true);
        }
    }

    public void ShowCurrencyShop()
    {
        if (_currentCurrency == null)
        {
            _currentCurrency = NGUITools.AddChild(gameObject, BuyCurrency);
            _currentCurrency.transform.position = Vector3.zero;
        }
        else
        {
            _currentCurrency.SetActive(true);
        }
    }
}
