/*
 * Turns game events into platform achievements while the component is enabled: level-ups, vehicle
 * purchases and coin balance changes each map to at most one achievement key. Awake loads a
 * running coin total from PlayerPrefs and starts local-user authentication. SeeIfGiveAchiev
 * reports a key only when the user is authenticated and no PlayerPrefs marker exists for it yet. A
 * key that arrives before authentication is not marked, so a later matching event can still report
 * it.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementController : MonoBehaviour
{
    /// <summary>
    /// Lifetime sum of every amount passed to CoinBalanceChanged, kept under "CoinsTotal" so it
    /// survives restarts.
    /// </summary>
    private int _coinsTotal;

    private void OnEnable()
    {
        GameEvents.OnVehicleBought += VehicleBought;
        GameEvents.OnCoinBalanceChanged += CoinBalanceChanged;
        UserLevelEvents.OnLevelUp += LevelUp;
    }

    private void OnDisable()
    {
        GameEvents.OnVehicleBought -= VehicleBought;
        GameEvents.OnCoinBalanceChanged -= CoinBalanceChanged;
        UserLevelEvents.OnLevelUp -= LevelUp;
    }

    void Awake () 
    {
	    _coinsTotal = PlayerPrefs.GetInt("CoinsTotal", 0);
        Social.localUser.Authenticate((bool success) => { });
    }

    void LevelUp(int level)
    {
        var achiev = string.Empty;
        // Levels outside 2–5 leave the key empty, so nothing is reported.
        if (level == 2)
        {
            achiev = "ACHIEVEMENT_ID_JUNIOR";
        }
        else if (level == 3)
        {
            achiev = "ACHIEVEMENT_ID_MID";
        }
        else if (level == 4)
        {
            achiev = "ACHIEVEMENT_ID_MIDDLE_PLUS";
        }
        else if (level == 5)
        {
            achiev = "ACHIEVEMENT_ID_LOW_LEVEL_TOP_MANAGER";
        }
        if (!string.IsNullOrEmpty(achiev))
        {
            SeeIfGiveAchiev(achiev);
        }
    }

    void CoinBalanceChanged(int amount)
    {
        var achiev = string.Empty;
        // The total is saved before any threshold check. For example, 9,000 plus 1,500 gives
        // 10,500, which selects the DIRECTOR key.
        _coinsTotal += amount;
        PlayerPrefs.SetInt("CoinsTotal", _coinsTotal);
        // Thresholds are tested highest first, so one call picks a single key. A jump from 0 to
        // 60,000 reports only COIN_KING, not the two lower ones.
        if (_coinsTotal >= 50000)
        {
            achiev = "ACHIEVEMENT_ID_COIN_KING";
        }
        else if (_coinsTotal >= 25000)
        {
            achiev = "ACHIEVEMENT_ID_MANAGER";
        }
        else if (_coinsTotal >= 10000)
        {
            achiev = "ACHIEVEMENT_ID_DIRECTOR";
        }
        if (!string.IsNullOrEmpty(achiev))
        {
            SeeIfGiveAchiev(achiev);
        }
    }

    void VehicleBought(MissionType type)
    {
        string achiev = string.Empty;
        if (type == MissionType.CRANE)
        {
            achiev = "ACHIEVEMENT_ID_DOCKER";
        }
        else if (type == MissionType.MIXER)
        {
            achiev = "ACHIEVEMENT_ID_SANITARY";
        }
        if (!string.IsNullOrEmpty(achiev))
        {
            SeeIfGiveAchiev(achiev);
        }
    }

    void SeeIfGiveAchiev(string key)
    {
        Debug.Log(key);
        if (Social.localUser.authenticated)
        {
            // Each key gets its own PlayerPrefs marker, "Achiev" plus the key.
            var local = "Achiev" + key;
            var exists = PlayerPrefs.GetInt(local, 0);
            if (exists == 0)
            {
                Social.ReportProgress(key, 100.0, (bool callback) => { });
                // The marker is set straight after the report call without waiting for the
                // callback, so this device never reports the key again.
                PlayerPrefs.SetInt(local, 1);
            }
        }
    }
}
