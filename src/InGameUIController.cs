/*
 * Manages the gameplay canvas: it opens the pause panel and toggles the grenade video panels. For
 * a failed or completed level it waits briefly, builds the result panel from Resources and starts
 * that panel's BaseUI animation. InGameController starts LevelFailed and MissionCompleted as
 * coroutines. PauseMenu and OpenGrenadeVideoPanel set the time scale to 0, and
 * ResumeGameAfterVideo or the BaseUI panel sets it back.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InGameUIController : MonoBehaviour
{
    private GameObject currentPanel;
    public GameObject Canvas_Ref;
    public GameObject GrenadeVideoPanel;
    

    //VideoPanel References

    public GameObject VideoPanelRoot, VideoNotAvaiblePanel, VideoSuccessfulPanle;

    void Awake()
    {
       

    }
    private void Start()
    {
        // Registers this instance with the level controller, replacing any reference that
        // controller found in its Awake.
        InGameController.Instance.ref_InGameUIController = this;
    }
    void Update()
    {
    }

    public void PauseMenu()
    {

        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }
       
        // The prefab must sit under a Resources folder at this path, or the cast yields null.
        currentPanel = Instantiate(Resources.Load("PrefabUI/PausePanel")) as GameObject;
        // Passing false keeps the prefab's local layout inside the canvas.
        currentPanel.transform.SetParent(Canvas_Ref.transform, false);
        currentPanel.GetComponent<BaseUI>().PanelRoot.SetActive(true);

        if (UltimatePluginManager.Instance != null) {
            UltimatePluginManager.Instance.ShowPauseMenuAd();
        }
        // Pauses gameplay; BaseUI.Resume restores the time scale and destroys this panel.
        Time.timeScale = 0;
    }


    public IEnumerator LevelFailed()
    {
        // This wait uses scaled time, so it does not advance while the time scale is 0.
        yield return new WaitForSeconds(1.5f);
        currentPanel = Instantiate(Resources.Load("PrefabUI/MissionFailed")) as GameObject;
        currentPanel.transform.SetParent(Canvas_Ref.transform, false);
        StartCoroutine(currentPanel.GetComponent<BaseUI>().GameStatusUI("Failed"));
    }

    public IEnumerator MissionCompleted()
    {
        yield return new WaitForSeconds(2);

        // If the first mission has no unlocked levels, the menu returns to mission selection;
        // otherwise it returns to level selection.
        if (MissionManager.Instance.GetunLockedLevels(MissionManager.Instance.TotalMissions[0].MissionName) == 0)
        {
            MissionManager.Instance.CurrentMenu = "MissionSelection";
        }
        else {
            MissionManager.Instance.CurrentMenu = "LevelSelection";
        }


        // Progress is advanced before the result panel is built.
        MissionManager.Instance.SetNextLevel();
        currentPanel = Instantiate(Resources.Load("PrefabUI/MissionCompleted")) as GameObject;
        currentPanel.transform.SetParent(Canvas_Ref.transform, false);

        StartCoroutine(currentPanel.GetComponent<BaseUI>().GameStatusUI());
    }

    
    public void Home()
    {
        Time.timeScale = 1f;
        // Loads synchronously, without the loading panel that BaseUI uses.
        SceneManager.LoadScene("MainMenuUI");

    }

    public void ResumeGameAfterVideo()
    {
     
        //Sounds
        if (SoundManager.isSoundOn() && SoundController.Instance != null)
        {
            SoundController.Instance.PlayButtonClick();
        }

        VideoNotAvaiblePanel.SetActive(false);
        GrenadeVideoPanel.SetActive(false);
        VideoSuccessfulPanle.SetActive(false);

       
        Time.timeScale = 1;
    }

    public void OpenGrenadeVideoPanel(){
      
        VideoNotAvaiblePanel.SetActive(false);
        VideoSuccessfulPanle.SetActive(false);
        GrenadeVideoPanel.SetActive(true);
        VideoPanelRoot.SetActive(true);
        // The game stays paused while the grenade offer is open; ResumeGameAfterVideo sets the
        // scale back to 1.
        Time.timeScale = 0;




    }

    public void OpenVideoSuccessful()
    {
        VideoNotAvaiblePanel.SetActive(false);
       
        VideoPanelRoot.SetActive(false);
        VideoSuccessfulPanle.SetActive(true);
    }
    

    public void WatchVideoToGetGrenade(){

        // Handles only the unavailable case, swapping the offer for the not-available panel while
        // time stays paused.
        if (!UltimatePluginManager.Instance.isAnyRewardedVideoAvailable("Grenade"))
        {
            VideoPanelRoot.SetActive(false);
            VideoSuccessfulPanle.SetActive(false);
            VideoNotAvaiblePanel.SetActive(true);
        }

    }
}
