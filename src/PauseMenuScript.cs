/*
 * Controls the pause panel. Pausing requests an ad, shows the panel and sets timeScale to 0;
 * closing hides the panel and restores 1. Home and restart restore time, show a loading panel and
 * load a scene asynchronously while a coroutine copies the load progress to a bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenuScript : MonoBehaviour
{
    private int index;
    public GameObject pausePanel;
    public GameObject LoadingPanle;
    public Image LoadingBar;
    // Start is called before the first frame update
    void Start()
    {
        index = PlayerPrefs.GetInt("SelectCar");
        int controlsType = PlayerPrefs.GetInt("Controls", 1);
        print("controlsType in SettingPanel = " + controlsType);
    }


    public void pauseBtnClick()
    {
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }
        UltimatePluginManager.Instance.ShowPauseMenuAd();
        pausePanel.SetActive(true);
        // Freezes physics and the gameplay timer until closePauseBtnClick restores normal time.
        Time.timeScale = 0;

    }
    public void HomeButtonClicked()
    {
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }

        Time.timeScale = 1;
        StopAllCoroutines();
        LoadingPanle.SetActive(true);
        StartCoroutine(LoadingLevel("MainMenuUI"));
    }
    public void restartButtonClicked()
    {
        // Time is restored first, so the next scene starts unpaused.
        Time.timeScale = 1;
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }

        StopAllCoroutines();
        LoadingPanle.SetActive(true);
        StartCoroutine(LoadingLevel("GamePlay"));
    }
    public void closePauseBtnClick()
    {
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }
        pausePanel.SetActive(false);
        Time.timeScale = 1;

    }

    /// <summary>
    /// Realtime waits keep the bar updating even at timeScale 0. Unlike GamePlayScript's version,
    /// this one leaves timeScale alone after loading.
    /// </summary>
    IEnumerator LoadingLevel(string name)
    {
        AsyncOperation loadAsync = SceneManager.LoadSceneAsync(name);
        while (!loadAsync.isDone)
        {
            LoadingBar.fillAmount = loadAsync.progress;
            yield return new WaitForSecondsRealtime(0.1f);
        }
        Resources.UnloadUnusedAssets();
        yield return null;
    }
}
