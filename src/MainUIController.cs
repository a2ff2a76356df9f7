/*
 * Runs the main menu. OpenMenu switches between screen objects and records visited screens in
 * LastVisitScreens. BackButtonPressed walks that list backwards and opens the quit panel when only
 * one screen remains. The controller also toggles music and sound, forwards ad and purchase
 * buttons, hides purchase buttons already bought, and loads the gameplay scene behind a progress
 * bar. Start opens the menu named in MissionManager.CurrentMenu, which the gameplay result panels
 * set before returning here.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class MainUIController : MonoBehaviour
{
   
    public GameObject secondMissionBtn;
    public GameObject PopUp, PopUp2, ExitPanel,SoundSettingPanel,bgImg;
    public Image Music, Sound;
    /// <summary>
    /// Sprites 0 and 1 are music on and off, and 2 and 3 are sound on and off, so four entries are
    /// needed.
    /// </summary>
    public Sprite[] onOffSprite;
    public Text TotalCoins;
   
    /// <summary>
    /// Screen indices used below: 0 is the main menu, 1 and 3 together form the weapon store, and 2
    /// serves both level selection and the cash store.
    /// </summary>
    public GameObject[] MenuScreens;
    /// <summary>
    /// Navigation history; the last entry is the screen currently shown.
    /// </summary>
    public List<string> LastVisitScreens = new List<string>();
    /// <summary>
    /// Name of the last opened menu; OpenMenu ignores a request for this same name.
    /// </summary>
    string LastMenu = string.Empty;
    public GameObject[] MenusBadge;
    public WeaponUIController ref_WeaponUIController;
    public GameObject LoadingPanle;
    public Image LoadingBar;
    public MissionSelectionUI ref_SelectionUI;
    public GameObject DisableRemoveAdsButton, DisableUnlockAllLvlBtn, DisableUnlockAllVehiclesBtn;



    // Use this for initialization
    void Awake()
    {
        // The time scale carries over between scenes and the result panels leave it at 0, so it is
        // restored here.
        Time.timeScale = 1;
        if (ref_SelectionUI == null)
        {
            ref_SelectionUI = FindObjectOfType<MissionSelectionUI>();
        }
        if (ref_WeaponUIController == null)
        {
            ref_WeaponUIController = this.GetComponentInChildren<WeaponUIController>();
        }

    }


    public void UpdateRefIfPurchased() {

        // GetString returns an empty string for a missing key, so a button is hidden only once its
        // flag has been saved as "true".
        if (PlayerPrefs.GetString("remove_ads").Equals("true") && DisableRemoveAdsButton)
        {
            DisableRemoveAdsButton.SetActive(false);
        }
        if (PlayerPrefs.GetString("unlocked_All_Lvl").Equals("true") && DisableUnlockAllLvlBtn)
        {
            DisableUnlockAllLvlBtn.SetActive(false);
        }
        if (PlayerPrefs.GetString("unlocked_All_Vehicles").Equals("true") && DisableUnlockAllVehiclesBtn)
        {
            DisableUnlockAllVehiclesBtn.SetActive(false);
        }
        updateTotalCoinsText();
    }

    public void ShowChartboostAd() {
        UltimatePluginManager.Instance.ShowChartboostAds();
    }
    public void ShowChartboostRewarded() {
        Chartboost_MobileAds.Instance.ShowChartboostRewarded("FreeCash200");
    }
    public void ShowUnityRewardedVideo()
    {
        Unity_MobileAds.Instance.ShowUnityRewardedVideo("FreeCash200");
    }
    

    public void ButtonClickMusic()
    {
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }
    }
   
    public void ShowRewardVideos() {
        ButtonClickMusic();
        GameObject popup = Instantiate(PopUp);
        popup.transform.SetParent(this.transform, false);
        // GenericPopUp.PopUpAction handles the "WatchVideo" action when the popup's button is
        // pressed.
        popup.GetComponent<GenericPopUp>().SetPopUp("Free Cash", "WATCH VIDEO AD TO GET 200 FREE CASH","WATCH AD","WatchVideo",true);
    }
    public void updateTotalCoinsText()
    {
        TotalCoins.text = StoreManager.Instance.GetTotalCoins().ToString();
    }
    public void UpdateXPText()
    {
    }

    


    void Start()
    {
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayMainMenuMusic();
        }
        // The sprite index follows the saved state: music uses 0 or 1 and sound uses 2 or 3.
        Music.sprite = onOffSprite[SoundManager.isMusicOn() ? 0 : 1];
        Sound.sprite = onOffSprite[SoundManager.isSoundOn() ? 2 : 3];
        // Opens the menu the previous scene asked for, e.g. level selection after a finished
        // mission.
        OpenMenu(MissionManager.Instance.CurrentMenu);
        DisableM2ForTutorialCompletion();
        updateTotalCoinsText();
        UpdateXPText();
        UpdateRefIfPurchased();
    }

   

    public void YesBtnPressed()
    {
        ButtonClickMusic();
        Application.Quit();
    }

    public void NoBtnPressed()
    {
        ButtonClickMusic();
        ExitPanel.SetActive(false);

        Resources.UnloadUnusedAssets();
      
    }

    public void PrivacyPolicyURL()
    {
        print("Replace privacy policy URL Here");
        Application.OpenURL("https://privacy.example/policy");
    }

    public void MusicClicked()
    {
        if (SoundManager.isMusicOn())
        {
            Music.sprite = onOffSprite[1];
            // Saves 1 when turning music off and 0 when turning it on; SoundClicked uses the same
            // convention for sound.
            PlayerPrefs.SetInt("Music", 1);
            SoundManager.setMusic(1);
            if (SoundController.Instance != null)
            {
                SoundController.Instance.StopMusic();
            }
           
        }
        else {
            Music.sprite = onOffSprite[0];
            PlayerPrefs.SetInt("Music", 0);
            SoundManager.setMusic(0);
            if (SoundController.Instance != null)
            {
                SoundController.Instance.PlayMainMenuMusic();
            }
        }
    }
    public void SoundClicked()
    {
        if (SoundManager.isSoundOn())
        {
            PlayerPrefs.SetInt("Sound", 1);
            Sound.sprite = onOffSprite[3];
            SoundManager.setSound(1);
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
            Sound.sprite = onOffSprite[2];
            SoundManager.setSound(0);
        }
    }

    //InApp Purchases
    public void UnlockAllVehiclesInApp() {
        ButtonClickMusic();
        UltimateInAppPurchases.Instance.PurchaseProduct("unlock_all_vehicle");
    }
    public void UnlockAllLevelsInApp()
    {
        ButtonClickMusic();
        UltimateInAppPurchases.Instance.PurchaseProduct("unlock_all_levels");
    }

    public void RemoveAds()
    {
        ButtonClickMusic();
        UltimateInAppPurchases.Instance.PurchaseProduct("remove_ads");
    }

    public void SelectAndLoadBasicMission()
    {
        MissionManager.Instance.SetSelectedMission(MissionManager.Instance.TotalMissions[0].MissionName);
        OpenMenu("LevelSelection");
    }

    public void SelectAndLoadAdvancedMission()
    {
        MissionManager.Instance.SetSelectedMission(MissionManager.Instance.TotalMissions[1].MissionName);
        OpenMenu("LevelSelection");
    }

    public void DisableM2ForTutorialCompletion() {

        // The second mission button can be pressed only once the first mission has at least one
        // unlocked level.
        if (MissionManager.Instance.GetunLockedLevels(MissionManager.Instance.TotalMissions[0].MissionName) > 0)
        {
            if (secondMissionBtn)
            {
                secondMissionBtn.GetComponent<Button>().interactable = true;
            }
        }
        else {
            if (secondMissionBtn)
            {
                secondMissionBtn.GetComponent<Button>().interactable = false;
            }
        }
    }
    private void DisableAllBadge()
    {
        foreach (GameObject item in MenusBadge)
        {
            item.SetActive(false);
        }
    }
    private void DisableAllScreens()
    {
        
        foreach (GameObject item in MenuScreens)
        {
            item.SetActive(false);
        }
    }
    public void BackButtonPressed()
    {
        // Needs at least two entries: the current screen and one to return to.
        if (LastVisitScreens != null && LastVisitScreens.Count > 1)
        {
            // Peeks at the screen before the current one, then pops the current one; e.g.
            // [MainMenu, WeaponStore] becomes [MainMenu] and the main menu is shown.
            string LastScreenVisited = LastVisitScreens[LastVisitScreens.Count - 2];//get Last visited screen
            LastVisitScreens.RemoveAt(LastVisitScreens.Count - 1);// remove current visited screen

            // Clearing LastMenu lets the screen reached by going back be opened again through
            // OpenMenu.
            LastMenu = string.Empty;
            DisableAllScreens();
            DisableAllBadge();
            ButtonClickMusic();//just a sound clip
            // The target screen is redrawn here directly rather than through OpenMenu, so it is
            // not pushed onto the history again.
            switch (LastScreenVisited)
            {
                case "MissionSelection":
                case "MainMenu":
                    bgImg.SetActive(true);
                    MenuScreens[0].SetActive(true);
                    MenusBadge[0].SetActive(true);
                    break;
                case "LevelSelection":
                    bgImg.SetActive(true);
                    ref_SelectionUI.UpdateCurrentMissionUI(MissionManager.Instance.GetSelectedMission());
                    MenuScreens[2].SetActive(true);
                    MenusBadge[2].SetActive(true);
                    break;
                // Reuses screen 2 without touching the badges or the background.
                case "CashStore":
                    MenuScreens[2].SetActive(true);
                    break;
                case "WeaponStore":
                    bgImg.SetActive(false);
                    MenuScreens[1].SetActive(true);
                    MenuScreens[3].SetActive(true);
                    MenusBadge[1].SetActive(true);
                    ref_WeaponUIController.WeaponsScreen();
                    break;

            }
        }
        else {
            // With one or no entries there is nowhere to go back to, so back asks to quit.
            OpenMenu("QuitGamePanel");
        }
    }
    public void OpenMenu(string Menu)
    {
        //if same screen is open then return from here
        if (Menu.Equals(LastMenu)) {
            return;
        }
        ButtonClickMusic();
        if (UltimateAnalytics.Instance) {
            UltimateAnalytics.Instance.LogEvent(Menu + " Screen");
        }

        switch (Menu)
        {
            case "MissionSelection":
            case "MainMenu":
                DisableAllScreens();
                DisableAllBadge();

                LastMenu = Menu;
                // Main menu and mission selection are root screens, so the history restarts with
                // this single entry.
                LastVisitScreens.Clear();
                LastVisitScreens.Add(Menu);
                
                bgImg.SetActive(true);
                MenuScreens[0].SetActive(true);
                MenusBadge[0].SetActive(true);
                break;

            case "LevelSelection":
                DisableAllScreens();
                DisableAllBadge();

                // Arriving from gameplay with an empty history seeds it, so back leads to mission
                // selection: the list becomes [MainMenu, MissionSelection, LevelSelection].
                if (LastVisitScreens != null && LastVisitScreens.Count <= 0)
                {
                    LastVisitScreens.Clear();
                    LastVisitScreens.Add("MainMenu");
                    LastVisitScreens.Add("MissionSelection");
                }

                LastVisitScreens.Add(Menu);
                LastMenu = Menu;

                bgImg.SetActive(true);
                ref_SelectionUI.UpdateCurrentMissionUI(MissionManager.Instance.GetSelectedMission());
                MenuScreens[2].SetActive(true);
                MenusBadge[2].SetActive(true);
                break;
            case "CashStore":
                // Unlike the other screens, this one leaves the badges as they were.
                DisableAllScreens();

                LastMenu = Menu;
                LastVisitScreens.Add(Menu);

                MenuScreens[2].SetActive(true);
                break;
            case "WeaponStore":
                bgImg.SetActive(false);
                DisableAllScreens();
                DisableAllBadge();

                LastMenu = Menu;
                LastVisitScreens.Add(Menu);

                MenuScreens[3].SetActive(true);
                MenuScreens[1].SetActive(true);

                MenusBadge[1].SetActive(true);
               
                ref_WeaponUIController.WeaponsScreen();
                break;
            // This case and the ones below open overlays, links or loads without changing LastMenu
            // or the history.
            case "Settings":
                SoundSettingPanel.SetActive(true);
                break;
            case "ExitSettings":

                // Leaving settings shows an ad before the panel is hidden.
                UltimatePluginManager.Instance.ShowSettingMenuAd();
                SoundSettingPanel.SetActive(false);
                break;
            case "RateUs":
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
                break;
            case "MoreGames":
                print ("Add More Games Link");
                GameObject popup2 = Instantiate(PopUp2);
                popup2.transform.SetParent(this.transform, false);
                popup2.GetComponent<GenericPopUp>().SetPopUp("COMMING SOON!", string.Empty, "OK", "OK");
                break;
            case "QuitGamePanel":
                ExitPanel.SetActive(true);
                
                break;

            case "StartGame":
                // Any earlier loading coroutine is stopped before a new one starts.
                StopAllCoroutines();
                LoadingPanle.SetActive(true);
                StartCoroutine(LoadingLevel());
                break;
        }
    }

    IEnumerator LoadingLevel() {
        AsyncOperation loadAsync = SceneManager.LoadSceneAsync("GamePlay");

        while (!loadAsync.isDone)
        {
            // Progress is polled every 0.1 seconds of real time, so the bar still moves if the
            // time scale is 0.
            LoadingBar.fillAmount = loadAsync.progress;
            yield return new WaitForSecondsRealtime(0.1f);
        }
        Resources.UnloadUnusedAssets();
        yield return null;
    }
}
