/*
 * Runs one gameplay session. Start resets the shared static flags, loads the selected level prefab
 * from Resources and greys out unlock buttons that were already bought. Update counts down the
 * level timer, fails the run when it drops below zero, and moves the nitro button in gameBtns slot
 * 11 through filling, ready and draining. Trigger scripts call showComplete and showFail, which
 * silence the active car, hide the buttons and schedule a dialog. The two dialogs share
 * isMissionComplete and isGameOver, so only the first outcome shows; it then pauses time. Scene
 * changes go through an async loading coroutine that drives a progress bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EVP;

public class GamePlayScript : MonoBehaviour
{
    public GameObject unlockAllLevelsBtn;
    public GameObject unlockAllVehiclesBtn;
    /// <summary>
    /// Slot 11 is the nitro button and is indexed directly here and in CheckPointPosRot, so the
    /// array needs at least 12 entries.
    /// </summary>
    public GameObject[] gameBtns;
    public GameObject[] cars;

    /// <summary>
    /// Index of the active vehicle in cars, taken from the vehicle manager's default in Start.
    /// </summary>
    public int index;
    /// <summary>
    /// GroundDetectionRayCast overwrites this every 0.2 seconds with whether the vehicle is
    /// touching the track.
    /// </summary>
    public static bool isResetButtonActive;
    public static bool isGameStarted;
    public static bool timeUp;
    public Text timeText;
    /// <summary>
    /// Seconds remaining; it counts down only while isGameStarted is true and the value is still
    /// positive.
    /// </summary>
    public float levelTime;
    public GameObject pausePanel;
    public GameObject completeDialog;
    public Text rewardtxt;
    public GameObject failDialog;
    public bool LoadThisLevel;
    public int levelNo;
    public bool nitro;
    public VehicleManager vehicleManagerObj;
    public GameObject LoadingPanle;
    public Image LoadingBar;
    /// <summary>
    /// Whichever flag is set first blocks the other dialog, so a finish after a fail, or a fail
    /// after a finish, shows nothing more.
    /// </summary>
    bool isMissionComplete, isGameOver;
    // Start is called before the first frame update
    void Start()
    {

        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayInGameMusic();
        }

        // Static fields outlive scene loads, so they are reset here at the start of each session.
        Time.timeScale = 1;
        isGameStarted = true;
        timeUp = false;
        isResetButtonActive = true;
        timeText.text = string.Empty;
        nitro = false;
        gameBtns[11].GetComponent<Image>().fillAmount = 0;
        gameBtns[11].GetComponent<Button>().interactable = false;
        index = vehicleManagerObj.defaultVehicle;

        levelNo = MissionManager.Instance.SelectedLevel;
        // The clamp keeps the prefab name between "Level1" and "Level16"; for example, a selected
        // level of 20 loads "Level16".
        levelNo = Mathf.Clamp(levelNo, 0, 15);
        Instantiate(Resources.Load("Level" + (levelNo + 1), typeof(GameObject)));
        UpdateRefIfPurchased();


        if (UltimateAnalytics.Instance)
        {
            UltimateAnalytics.Instance.LogEvent("InGameScreen");
        }


    }
    // Update is called once per frame
    void Update()
    {
        if (isGameStarted && levelTime > 0f)
        {
            levelTime -= Time.deltaTime;
            timeText.text = toMinuteSeconds(levelTime);
        }
        // timeUp makes the time-out fire only once. A levelTime of exactly 0 never goes negative,
        // so that level has no time limit.
        if (levelTime < 0f && !timeUp)
        {

            showFail(1f);
            timeUp = true;
        }
        if (nitro)
        {
            // Fills at one unit per second, so an empty button is ready after about one second.
            // Image clamps fillAmount to 1, which lets the equality check below succeed.
            if (gameBtns[11].GetComponent<Image>().fillAmount <= 1)
            {
                gameBtns[11].GetComponent<Image>().fillAmount = gameBtns[11].GetComponent<Image>().fillAmount + Time.deltaTime;
            }

            if (gameBtns[11].GetComponent<Image>().fillAmount == 1)
            {
                nitro = false;
                gameBtns[11].GetComponent<Button>().interactable = true;

            }
        }
        // While fillNitro is set on the vehicle manager, the button drains at half a unit per
        // second, so a full button lasts about two seconds.
        if (vehicleManagerObj.fillNitro)
        {
            if (gameBtns[11].GetComponent<Image>().fillAmount >= 0.001f)
            {
                gameBtns[11].GetComponent<Image>().fillAmount = gameBtns[11].GetComponent<Image>().fillAmount - Time.deltaTime * 0.5f;

            }


            // Near empty, the boost ends: particles and sound stop, the button is disabled and
            // hidden until the next pickup, and both nitro flags are cleared.
            if (gameBtns[11].GetComponent<Image>().fillAmount <= 0.01f)
            {
                cars[index].GetComponent<VehicleNitro>().nitroParticles.SetActive(false);
                if (SoundController.Instance != null)
                {
                    SoundController.Instance.stopNitroSound();
                }
                gameBtns[11].GetComponent<Button>().interactable = false;
                gameBtns[11].SetActive(false);
                vehicleManagerObj.fillNitro = false;
                cars[index].GetComponent<VehicleNitro>().isNitro = false;
            }
        }
    }

    /// <summary>
    /// Truncates to whole seconds and pads seconds to two digits: 125.7 gives "2 : 05" and 59.9
    /// gives "0 : 59".
    /// </summary>
    string toMinuteSeconds(float time)
    {
        int minutes = (int)time / 60;
        int seconds = (int)time % 60;

        if (seconds < 10)
        {
            return "" + minutes + " : 0" + seconds;
        }
        else
        {
            return "" + minutes + " : " + seconds;
        }

    }


    void hideAllCars()
    {
        for (int i = 0; i < cars.Length; i++)
        {
            cars[i].SetActive(false);
        }
    }
    public void hideGameBtns()
    {
        for (int i = 0; i < gameBtns.Length; i++)
        {
            gameBtns[i].SetActive(false);
        }
    }
    public void showGameBtns()
    {
        for (int i = 0; i < gameBtns.Length; i++)
        {
            gameBtns[i].SetActive(true);
        }

        // The branches for control types 1, 2 and 3 do nothing; any other saved value only logs a
        // message.
        int controlsType = PlayerPrefs.GetInt("Controls", 1);
        if (controlsType == 1)
        {

        }
        else if (controlsType == 2)
        {

        }
        else if (controlsType == 3)
        {

        }
        else
        {
            print("No Controls Selected!");
        }
    }

    public void showComplete()
    {
        cars[index].GetComponent<VehicleAudio>().enabled = false;
        cars[index].GetComponent<VehicleTireEffects>().enabled = false;
        // A kinematic rigidbody holds the car still during the one-second wait before the dialog.
        cars[index].GetComponent<Rigidbody>().isKinematic = true;
        hideGameBtns();
        Invoke("showCompleteDialog", 1f);

    }


    /// <summary>
    /// delay lets the caller leave time for effects, such as 3 seconds after an explosion; the car
    /// stays dynamic until showfailDialog runs.
    /// </summary>
    public void showFail(float delay)
    {
        cars[index].GetComponent<VehicleAudio>().enabled = false;
        cars[index].GetComponent<VehicleTireEffects>().enabled = false;
        hideGameBtns();
        Invoke("showfailDialog", delay);

    }

    void showCompleteDialog()
    {       
        if (!isMissionComplete && !isGameOver)
        {
            isMissionComplete = true;
            print("Mission Completed Called");
            completeDialog.SetActive(true);
            rewardtxt.text = MissionManager.Instance.GetReward().ToString();
            UltimatePluginManager.Instance.ShowAds_Unity_Chartboost_Admob();
            if (UltimateAnalytics.Instance)
            {
                UltimateAnalytics.Instance.LogEventMissionComplete(levelNo);
                
            }
            // A zero timeScale stops the timer and physics, and every navigation handler sets it
            // back to 1.
            Time.timeScale = 0;
        }

    }
    public void showfailDialog()
    {
        if (!isMissionComplete && !isGameOver)
        {
            isGameOver = true;
            failDialog.SetActive(true);
            cars[index].GetComponent<Rigidbody>().isKinematic = true;
            print("Mission Failed Called");
            // levelFailedAdAfter2 acts as a countdown. At 0 an ad shows, its call order picked
            // 50/50 by Random.Range(0, 2), and the counter resets to 1; otherwise it drops by 1.
            // Starting from 0, fails go: ad, no ad, ad.
            if (UltimatePluginManager.Instance.levelFailedAdAfter2 <= 0)
            {
                int val = Random.Range(0, 2);
                if (val == 1)
                {
                    UltimatePluginManager.Instance.ShowAds_Chartboost_Unity_Admob();
                }
                else
                {
                    UltimatePluginManager.Instance.ShowAds_Unity_Chartboost_Admob();
                }
                UltimatePluginManager.Instance.levelFailedAdAfter2 = 1;
            }
            else
            {
                UltimatePluginManager.Instance.levelFailedAdAfter2 -= 1;
            }
            if (UltimateAnalytics.Instance)
            {
                UltimateAnalytics.Instance.LogEventMissionFailed(levelNo);
            }
            Time.timeScale = 0;
        }
    }
    public void NextButtonClicked()
    {
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }

        Time.timeScale = 1;
        // Stops any loading coroutine already running on this object before starting a new one.
        StopAllCoroutines();
        LoadingPanle.SetActive(true);
        // Next and restart both load "GamePlay"; which level appears depends on the MissionManager
        // level read in Start.
        StartCoroutine(LoadingLevel("GamePlay"));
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
        Time.timeScale = 1;
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }

        StopAllCoroutines();
        LoadingPanle.SetActive(true);
        StartCoroutine(LoadingLevel("GamePlay"));
    }


    /// <summary>
    /// Realtime waits keep polling while timeScale is 0. The load's progress goes onto the bar
    /// until the load is done, then unused assets are released and time is restored.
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
        Time.timeScale = 1;
        yield return null;
    }
    public void UnlockAllVehiclesInApp()
    {
        UltimateInAppPurchases.Instance.PurchaseProduct("unlock_all_vehicle");
    }


    public void UnlockAllLevelsInApp()
    {
        UltimateInAppPurchases.Instance.PurchaseProduct("unlock_all_levels");
    }

    public void UpdateRefIfPurchased()
    {
        // A purchase is recorded as the string "true" under its key; if the button reference is
        // missing, that check is skipped.
        if (PlayerPrefs.GetString("unlocked_All_Lvl").Equals("true") && unlockAllLevelsBtn)
        {
            unlockAllLevelsBtn.GetComponent<Button>().interactable = false;
            unlockAllLevelsBtn.GetComponent<Animator>().enabled = false;
        }
        if (PlayerPrefs.GetString("unlocked_All_Vehicles").Equals("true") && unlockAllVehiclesBtn)
        {
            unlockAllVehiclesBtn.GetComponent<Button>().interactable = false;
            unlockAllVehiclesBtn.GetComponent<Animator>().enabled = false;
        }
    }
}
