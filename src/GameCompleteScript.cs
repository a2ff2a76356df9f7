/*
 * Finish-line trigger that acts only on the first contact from a collider tagged Player. It
 * advances the mission, then one second later shows the complete dialog, adds 200 to the saved
 * "Cash" total, unlocks the next level when the current one is the highest unlocked, and pauses
 * time. Its buttons set timeScale back to 1 before loading a scene, because the dialog left the
 * game paused.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameCompleteScript : MonoBehaviour
{
    private bool gameComplete;
    public GameObject completeDialog;
    int index;

    // Start is called before the first frame update
    void Start()
    {
        gameComplete = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponentInChildren<Collider>().tag.Equals("Player"))
        {
            if (!gameComplete)
            {
                print("Its working");
                // Guards against a second contact scheduling another dialog and another cash
                // award.
                gameComplete = true;

                MissionManager.Instance.SetNextLevel();
                Invoke("showCompleteDialog", 1f);

            }

        }

    }

    void showCompleteDialog()
    {
        completeDialog.SetActive(true);

        // Example: CurrentLevel 3 with TotalLevels 3 saves TotalLevels 4, while CurrentLevel 2
        // leaves TotalLevels unchanged.
        int currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        print("currentLevel in Complete = " + currentLevel);
        int totalLevels = PlayerPrefs.GetInt("TotalLevels", 1);
        print("totallevels in Complete = " + totalLevels);

        int totalScore = PlayerPrefs.GetInt("Cash");
        totalScore += 200;
        PlayerPrefs.SetInt("Cash", totalScore);
        if (currentLevel == totalLevels)
        {
            totalLevels++;
            PlayerPrefs.SetInt("TotalLevels", totalLevels);

        }

        Time.timeScale = 0;


    }
    public void NextButtonClicked()
    {
        Time.timeScale = 1;
        playClick();
        int currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        // The next level number is saved before loading; once it passes 10, a fixed selection
        // scene loads instead of "Level 11".
        currentLevel++;
        print("currentLevel NextBtnClick = " + currentLevel);
        PlayerPrefs.SetInt("CurrentLevel", currentLevel);
        if (currentLevel <= 10)
        {
            SceneManager.LoadScene("Level " + currentLevel);
        }
        else
        {
            SceneManager.LoadScene("BusSelection_VELTADOR");
        }
    }
    public void HomeButtonClicked()
    {
        Time.timeScale = 1;
        playClick();
        SceneManager.LoadScene("MainMenu_VELTADOR");
    }
    public void restartButtonClicked()
    {
        Time.timeScale = 1;
        playClick();
        int currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        SceneManager.LoadScene("Level " + currentLevel);
    }
    void playClick()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            // Needs a scene object named "Click" that has an AudioSource. A missing Sound key
            // reads as 0 here, so no click plays until that key is saved as 1.
            GameObject.Find("Click").GetComponent<AudioSource>().Play();
        }
    }
}
