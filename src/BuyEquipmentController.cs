/*
 * Vehicle shop carousel. It shows one entry of Vehicles at a time, and stepping works the same way
 * as the coin carousel. Each shown vehicle is checked for a saved "Vehicle" plus MissionType-name
 * flag, and bought ones have the children of their first child hidden. The vehicle-bought event
 * redraws the current entry so a purchase shows at once.
 */
using System;
using UnityEngine;

public class BuyEquipmentController : MonoBehaviour
{
    public GameObject[] Vehicles; 

    private int _currentIndex;
	
	void Start () 
	{
        ShowVehicle();
    }
    
    void OnEnable()
    {
        GameEvents.OnVehicleBought += Bought;
    }

    void OnDisable()
    {
        GameEvents.OnVehicleBought -= Bought;
    }

    void ShowVehicle()
    {
        Vehicles[_currentIndex].SetActive(true);

        bool bought = false;
        // Index 0 maps to enum value 0, but any other index maps to index plus one. For example,
        // index 1 reads value 2, so value 1 is never looked up.
        if (_currentIndex != 0)
        {
            var type = Enum.GetName(typeof (MissionType), _currentIndex + 1);
            // If no MissionType member has that value, Enum.GetName returns null and the key
            // becomes just "Vehicle".
            bought = PlayerPrefs.GetInt("Vehicle" + type, 0) == 1;
        }
        else
        {
            var type = Enum.GetName(typeof(MissionType), 0);
            bought = PlayerPrefs.GetInt("Vehicle" + type, 0) == 1;
        }
        if (bought)
        {
            // This assumes each vehicle object has at least one child. The grandchildren are
            // hidden only when the vehicle is bought, and nothing here shows them again.
            var child = Vehicles[_currentIndex].transform.GetChild(0);
            for (int i = 0; i < child.childCount; i++)
            {
                var nextChild = child.GetChild(i);
                nextChild.gameObject.SetActive(false);
            }
        }
    }

    void Bought(MissionType type)
    {
        // The event's type is ignored. Any purchase redraws whichever vehicle is currently shown.
        ShowVehicle();
    }

    public void ShowPrev()
    {
        _currentIndex--;
        if (_currentIndex >= 0)
        {
            Vehicles[_currentIndex + 1].SetActive(false);
            ShowVehicle();
        }
        else
        {
            _currentIndex++;
        }
    }

    public void ShowNext()
    {
        _currentIndex++;
        if (_currentIndex < Vehicles.Length)
        {
            Vehicles[_currentIndex - 1].SetActive(false);
            ShowVehicle();
        }
        else
        {
            _currentIndex--;
        }
    }
}
