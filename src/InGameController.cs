/*
 * Holds the gameplay scene's level state and ends a level once. LevelFailed and MissionComplete
 * each set their flag, stop running coroutines and start the matching result coroutine from
 * InGameUIController. The static Instance is found lazily, and Awake copies the selected level and
 * mission from MissionManager.
 */
using UnityEngine;

public class InGameController : MonoBehaviour
{
    public InGameUIController ref_InGameUIController;
   

    [Header("Only For Unity Editor")]
    public bool LoadThisLevel;
    public int levelNo;
    public string SelectedMission;

    [HideInInspector]
    public bool isMissionComplete;
    [HideInInspector]
    public bool isGameOver;
    [HideInInspector]
    public bool isAutoFire;


    public static InGameController _instance;
    public static InGameController Instance
    {
        get
        {
            if (_instance == null)
            {
                // The lazy lookup lets callers that run before this Awake still reach the scene's
                // controller.
                _instance = FindObjectOfType(typeof(InGameController)) as InGameController;
            }
            return _instance;
        }
    }
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        // InGameUIController.Start also assigns itself to this field.
        if (ref_InGameUIController == null)
        {
            ref_InGameUIController = FindObjectOfType<InGameUIController>();
        }

        if (UltimateAnalytics.Instance) {
            UltimateAnalytics.Instance.LogEvent("InGameScreen");
        }
        // Overwrites the inspector values of levelNo and SelectedMission with MissionManager's
        // selection.
        SetInitialReference();
    }
    private void Start()
    {
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayInGameMusic();
        }
    }

    

    private void SetInitialReference()
    {
        levelNo = MissionManager.Instance.SelectedLevel;
        SelectedMission = MissionManager.Instance.GetSelectedMission();
    }

    public void LevelFailed()
    {
        // Both flags are checked, so only the first of a failure or a completion shows a panel.
        if (!isMissionComplete && !isGameOver)
        {
            isGameOver = true;
            StopAllCoroutines();
            ref_InGameUIController.StopAllCoroutines();
            // The result coroutine runs on this object, so a later StopAllCoroutines call here
            // would cancel it.
            StartCoroutine(ref_InGameUIController.LevelFailed());
        }
    }

    public void MissionComplete()
    {
        if (!isGameOver && !isMissionComplete)
        {
            isMissionComplete = true;
            StopAllCoroutines();
            ref_InGameUIController.StopAllCoroutines();
            StartCoroutine(ref_InGameUIController.MissionCompleted());
        }
    }
}
