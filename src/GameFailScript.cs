/*
 * Fail-zone trigger. When a Player collider enters, it hides the gameplay buttons, stops the
 * camera following velocity, and shows the fail dialog one second later. Its buttons reset
 * timeScale, then load the menu or reload the saved current level.
 */
using UnityEngine;
 using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EVP;

public class GameFailScript : MonoBehaviour
{
    public GameObject gameFailDialog;
    public GamePlayScript playScriptObj;


    private void OnTriggerEnter(Collider other)
    {
        
        if (other.GetComponentInChildren<Collider>().tag.Equals("Player"))
        {
            playScriptObj.hideGameBtns();
            FindObjectOfType<VehicleCameraController>().smoothFollowSettings.followVelocity = false;
            Invoke("showfailDialog", 1f);
            
        }
    }
    public void showfailDialog()
    {
        gameFailDialog.SetActive(true);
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
    public void playClick()
    {
        // A missing Sound key counts as 1 here, so the click plays unless sound was saved as off.
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
           
            print("Sound is wroking.");
            GameObject.Find("Click").GetComponent<AudioSource>().Play();
        }

    }
}
