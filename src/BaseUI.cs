/*
 * Drives the end-of-mission, failure and pause panels that InGameUIController instantiates.
 * GameStatusUI hides the panel parts and credits the coins. It then reveals the title, kill count,
 * reward and buttons one by one with tweens and sounds, and freezes time at the end. The kill and
 * reward count-ups both step the shared tempNum field, and TotalRewardToPlayer is restarted after
 * a rewarded video to count toward the doubled total. WatchVideoButtonClicked stores the video
 * type that OnRewardVideoSuccess later reads, and each way out of the panel sets the time scale
 * back to 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class BaseUI : MonoBehaviour
{
    InGameUIController ref_InGameUIController;
    public Slider SensitivityBar;
    public GameObject Go_MainPrefab;
    public GameObject GO_Title;
    public GameObject GO_TotalKill, Go_TotalReward;
    public GameObject[] uiButtons;
    public Text TotalKillText, TotalRewardText;
    public GameObject PanelRoot, LoadingPanle;
    public Button rewardVideoButton;
    public GameObject[] watchVideoOnLevelFailed;
    public GameObject PopUp;
    private float totalKill = 0;
    private float totalReward = 0, totalXp = 0;
    private float  tempNum = 0;
    /// <summary>
    /// tempReward is the per-frame step of the reward count-up, set to 2% of the total so the count
    /// finishes in about 50 frames.
    /// </summary>
    private float tempReward = 0, tempRewardCounter = 0;
    /// <summary>
    /// Video type from the last WatchVideoButtonClicked call; OnRewardVideoSuccess branches on it,
    /// so it must be set before a success callback arrives.
    /// </summary>
    private string curVideotype;
    public Image LoadingBar;
    private void Awake()
    {
        ref_InGameUIController = FindObjectOfType<InGameUIController>();
    }
    void Start()
    {
        if (SensitivityBar != null)
        {
            // PlayerPrefs.GetFloat returns 0 when the key has never been saved, so a first run
            // starts the slider at 0, clamped to the slider's range.
            SensitivityBar.value = PlayerPrefs.GetFloat("Sensitivity");
        }
    }
    public void CHANGESensitivity()
    {
        // Saves every new slider value at once, so the setting survives leaving the scene.
        PlayerPrefs.SetFloat("Sensitivity", SensitivityBar.value);
    }
    private void PlayHitSound() {
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayHitSound();
        }
    }
    void PlaytypeSound()
    {
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlaytypeSound();
        }
    }
    /// <summary>
    /// Selects one of three type sounds by number; any other number plays nothing.
    /// </summary>
    void PlaytypeSound(int num)
    {
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            switch (num) {
                case 1:
                    SoundController.Instance.PlaytypeSound();
                    break;
                case 2:
                    SoundController.Instance.PlaytypeSound2();
                    break;
                case 3:
                    SoundController.Instance.PlaytypeSound3();
                    break;
            }
          
        }
    }

    /// <summary>
    /// The caller passes "Failed" for a lost mission; any other string is treated as a completed
    /// mission.
    /// </summary>
    public IEnumerator GameStatusUI( string MissionStatus= "Complete")
    {
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.StopMusic();
        }

        TotalKillText.text = string.Empty;
        TotalRewardText.text = string.Empty;

        int levelNO = InGameController.Instance.levelNo;
        string curMission = MissionManager.Instance.GetSelectedMission();
        totalReward = MissionManager.Instance.GetReward(curMission,levelNO);
        totalXp = MissionManager.Instance.GetXP(curMission, levelNO);
        // A failed mission pays 20% of the normal reward and XP, e.g. 500 coins becomes 100.
        if (MissionStatus.Equals("Failed"))
        {
            totalReward = 0.20f * totalReward;
            totalXp = 0.20f * totalXp;
        }
        Go_MainPrefab.SetActive(false);
        GO_Title.SetActive(false);
        GO_TotalKill.SetActive(false);
        Go_TotalReward.SetActive(false);
        foreach (GameObject item in uiButtons)
        {
            item.SetActive(false);
        }
        
        // Coins are credited before any animation, so leaving the panel early does not lose them.
        if (StoreManager.Instance) {
            StoreManager.Instance.addCoins((int)totalReward);
        }
       
        // These waits use scaled time, so the sequence needs a non-zero time scale until it sets
        // the scale to 0 at the end.
        yield return new WaitForSeconds(0.5f);
        Go_MainPrefab.SetActive(true);
        LeanTween.move(Go_MainPrefab.GetComponent<RectTransform>(), Vector3.zero, 0.5f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.5f);
        PlayHitSound();
        GO_Title.transform.localScale = Vector3.one * 2;
        GO_Title.SetActive(true);
        LeanTween.scale(GO_Title, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.5f);
        PlayHitSound();
        yield return new WaitForSeconds(0.5f);
        PlayHitSound();
        GO_TotalKill.transform.localScale = Vector3.one * 2;
        GO_TotalKill.SetActive(true);
        LeanTween.scale(GO_TotalKill, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        PlayHitSound();
        yield return new WaitForSeconds(0.5f);
        tempNum = 0;
        // The step equals the whole total, so the count-up finishes in one frame; with a total of
        // 0 the loop is skipped.
        while (tempNum < totalKill)
        {
            tempNum += totalKill;
            TotalKillText.text = Mathf.Round(tempNum).ToString();
            PlaytypeSound();
            yield return null;
        }
        TotalKillText.text = totalKill.ToString();
        Go_TotalReward.transform.localScale = Vector3.one * 2;
        Go_TotalReward.SetActive(true);
        LeanTween.scale(Go_TotalReward, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        PlayHitSound();
        yield return new WaitForSeconds(0.5f);
        // A reward of 100 gives a step of 2 per frame, about 50 frames to reach the total.
        tempReward = 0.02f * totalReward;
        // Runs alongside the button reveal below instead of blocking it.
        StartCoroutine(TotalRewardToPlayer());

        foreach (GameObject item in uiButtons)
        {
            yield return new WaitForSeconds(0.5f);
            item.transform.localScale = Vector3.one * 2f;
            item.SetActive(true);
            LeanTween.scale(item, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
            PlayHitSound();
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(0.5f);
        // Freezes gameplay behind the panel; the reward count-up keeps going because it waits in
        // real time and per frame.
        Time.timeScale = 0;
    }

    IEnumerator TotalRewardToPlayer()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        // tempNum is the same field the kill count-up stepped, so this count continues from where
        // that loop stopped.
        while (tempNum < totalReward)
        {
            tempNum += tempReward;
            TotalRewardText.text = Mathf.Round(tempNum).ToString();
            PlaytypeSound(3);
            yield return null;
        }
        // The stepped value can overshoot, so the exact integer total is written last.
        TotalRewardText.text = ((int)totalReward).ToString();
    }


    public void Replay()
    {

        Time.timeScale = 1;
        StartCoroutine(LoadScene(MissionManager.Instance.GetSceneName()));
    }
    public void WatchVideoButtonClicked(string watchVideoType)
    {
        // Kept for OnRewardVideoSuccess; when a video is available nothing else happens here.
        curVideotype = watchVideoType;
        if (!UltimatePluginManager.Instance.isAnyRewardedVideoAvailable(curVideotype))
        {
            GameObject popup = Instantiate(PopUp);
            popup.transform.SetParent(this.transform, false);
            // The popup's action is "OK", which GenericPopUp handles by closing itself.
            popup.GetComponent<GenericPopUp>().SetPopUp("VIDEO NOT AVAILABLE", "VIDEO ADS ARE NOT AVAILABLE PLEASE CHECK YOUR INTERNET CONNECTION OR TRY LATER", "CLOSE", "OK", true);
        }
    }
    public void OnRewardVideoSuccess()
    {
        print("On Reward Succes is Called");
        if (rewardVideoButton) {
            rewardVideoButton.interactable = false;
        }

        // "UnlockLevelWithVideo" turns the failed result into a completed one; any other type is
        // handled as a coin reward.
        if (curVideotype.Equals("UnlockLevelWithVideo"))
        {
            if (GO_Title)
            {
                GO_Title.GetComponent<Text>().text = "MISSION COMPLETED";
            }
            MissionManager.Instance.CurrentMenu = "LevelSelection";
            // Swaps the first entry for the second, so a non-empty array needs at least two
            // entries.
            if (watchVideoOnLevelFailed != null && watchVideoOnLevelFailed.Length > 0)
            {
                watchVideoOnLevelFailed[0].SetActive(false);
                watchVideoOnLevelFailed[1].SetActive(true);
            }
        }
        else
        {
            // Credits the base reward a second time, then doubles the shown total and restarts the
            // count-up: with 100 coins the player gains another 100 and the text counts from about
            // 100 to 200.
            StoreManager.Instance.addCoins((int)totalReward);
            totalReward = totalReward + totalReward;
            StartCoroutine(TotalRewardToPlayer());
        }
    }

    public void Home()
    {
        
        Time.timeScale = 1;
        MissionManager.Instance.CurrentMenu = "MainMenu";
        StartCoroutine(LoadScene("MainMenuUI"));
    }

    public void Resume()
    {
        Time.timeScale = 1;
        // Used by the pause panel: the time scale is restored first, then the panel object is
        // removed.
        Destroy(this.gameObject);
    }
    public void LoadNextLevel()
    {
        Time.timeScale = 1;

            StartCoroutine(LoadScene("MainMenuUI"));
    }

    IEnumerator LoadScene(string SceneName) {

        // The loading UI is optional; without a bar the scene is loaded synchronously.
        if (LoadingPanle != null)
        {
            LoadingPanle.SetActive(true);
        }
        if (LoadingBar)
        {
            AsyncOperation loadAsync = SceneManager.LoadSceneAsync(SceneName);
            while (!loadAsync.isDone)
            {
                LoadingBar.fillAmount = loadAsync.progress;
                // Real-time waits keep polling even while the time scale is 0.
                yield return new WaitForSecondsRealtime(0.1f);
            }
        }
        else {
            SceneManager.LoadScene(SceneName);
            yield return new WaitForSecondsRealtime(0.1f);
        }
        Resources.UnloadUnusedAssets();

    }
}
