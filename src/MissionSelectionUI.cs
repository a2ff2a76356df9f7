using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level buttons of the selected mission; a level is open up to the mission's unlocked level.
/// </summary>
public class MissionSelectionUI : MonoBehaviour
{
    public Button[] LevelButtons;

    public void UpdateCurrentMissionUI(string missionName)
    {
        int unlockedLevel = MissionManager.Instance.GetunLockedLevels(missionName);
        for (int i = 0; i < LevelButtons.Length; i++)
        {
            LevelButtons[i].interactable = i <= unlockedLevel;
        }
    }

    public void SelectLevel(int level)
    {
        MissionManager.Instance.SelectedLevel = level;
        FindObjectOfType<MainUIController>().OpenMenu("StartGame");
    }
}
