/*
 * Carousel that shows one entry of Coins at a time: Start shows entry 0, and ShowPrev and ShowNext
 * move the index one step, hiding the old entry and showing the new one.
 */
using UnityEngine;

public class BuyCoinsController : MonoBehaviour
{
    public GameObject[] Coins;

    private int _currentIndex;
	
	void Start ()
	{
	    ShowCurrent();
    }

    void ShowCurrent()
    {
        Coins[_currentIndex].SetActive(true);
    }

    public void ShowPrev()
    {
        // The index is changed first and rolled back if it falls outside the array, so at either
        // end the call does nothing.
        _currentIndex--;
        if (_currentIndex >= 0)
        {
            Coins[_currentIndex + 1].SetActive(false);
            ShowCurrent();
        }
        else
        {
            _currentIndex++;
        }
    }

    public void ShowNext()
    {
        _currentIndex++;
        if (_currentIndex < Coins.Length)
        {
            Coins[_currentIndex - 1].SetActive(false);
            ShowCurrent();
        }
        else
        {
            _currentIndex--;
        }
    }
}
