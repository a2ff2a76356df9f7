using UnityEngine;

/// <summary>
/// Missions, their levels' rewards and XP, the selected mission and level, and the progress of each
/// mission, kept in PlayerPrefs; persists across scenes as a single instance.
/// </summary>
public class MissionManager : MonoBehaviour
{
    [System.Serializable]
    public class Mission
    {
        public string MissionName;
        public string SceneName;
        // One entry per level, in level order.
        public int[] Reward;
        public int[] XP;
    }

    public Mission[] TotalMissions;

    [HideInInspector]
    public string CurrentMenu = "MainMenu";
    [HideInInspector]
    public int SelectedLevel;
    // The level SetNextLevel moved on from: the one just won, whose reward GetReward gives.
    int wonLevel;

    private static bool isCreated = false;
    public static MissionManager _instance = null;
    public static MissionManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(MissionManager)) as MissionManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (!isCreated)
        {
            if (_instance == null)
            {
                _instance = this;
            }

            isCreated = true;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    Mission GetMission(string missionName)
    {
        foreach (Mission TempObj in TotalMissions)
        {
            if (TempObj.MissionName.Equals(missionName))
            {
                return TempObj;
            }
        }
        return TotalMissions[0];
    }

    public string GetSelectedMission()
    {
        return PlayerPrefs.GetString("SelectedMission", TotalMissions[0].MissionName);
    }

    public void SetSelectedMission(string missionName)
    {
        PlayerPrefs.SetString("SelectedMission", missionName);
    }

    /// <summary>
    /// The highest level index open to play: 0 while only the first level is, every level once all
    /// levels are purchased.
    /// </summary>
    public int GetunLockedLevels(string missionName)
    {
        if (PlayerPrefs.GetString("unlocked_All_Lvl").Equals("true"))
        {
            return GetMission(missionName).Reward.Length - 1;
        }
        return PlayerPrefs.GetInt(missionName + "_UnlockedLevels", 0);
    }

    /// <summary>
    /// Winning the highest unlocked level unlocks the next one; replaying an older level unlocks
    /// nothing. Then the next level is selected, staying on the last.
    /// </summary>
    public void SetNextLevel()
    {
        string missionName = GetSelectedMission();
        int lastLevel = GetMission(missionName).Reward.Length - 1;
        wonLevel = SelectedLevel;

        if (SelectedLevel == GetunLockedLevels(missionName) && SelectedLevel < lastLevel)
        {
            PlayerPrefs.SetInt(missionName + "_UnlockedLevels", SelectedLevel + 1);
        }
        if (SelectedLevel < lastLevel)
        {
            SelectedLevel++;
        }
    }

    public int GetReward(string missionName, int level)
    {
        return GetMission(missionName).Reward[level];
    }

    public int GetXP(string missionName, int level)
    {
        return GetMission(missionName).XP[level];
    }

    public int GetReward()
    {
        return GetReward(GetSelectedMission(), wonLevel);
    }

    public string GetSceneName()
    {
        return GetMission(GetSelectedMission()).SceneName;
    }
}
