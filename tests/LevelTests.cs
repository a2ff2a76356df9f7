/*
 * Plays single levels of the basic mission through the Play helpers. Each test enters a level with
 * ToLevel, runs command lines in order, then checks what is shown, texts, coins in PlayerPrefs,
 * log lines, Time.timeScale and script fields. Many checks pair a wait that ends just before a
 * delay with one that ends just after it, which pins the delay to a narrow window.
 */
using System.Linq;
using ChartboostSDK;
using EVP;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class LevelTests : Play
{
    /// <summary>
    /// Returns the named object's component of type T, for reading fields such as the camera mode
    /// or the Rigidbody constraints.
    /// </summary>
    static T Script<T>(string name) => Game.Find(name).GetComponent<T>();

    [Fact]
    public void LevelStart_ShowsTrackAndControls_TimerRunsOutToFail()
    {
        // Index 2 loads the third level, hence Level3(Clone); ToLevel unlocks up to that index
        // first.
        ToLevel(2);
        Assert.True(Shown("Level3(Clone)") && Shown("AimPanel") && !Shown("GameBtn10"));
        Do("click AimPanel okBtnClick");
        Assert.True(Shown("GameBtn3") && !Shown("GameBtn10") && Shown("GameBtn11") && !Shown("AimPanel"));
        Do("wait 1");
        // After one second the clock shows 58 seconds, because seconds are truncated, not rounded.
        Assert.Equal("0 : 58", Text("TimeText"));
        // At 60.1 seconds the clock reads 0 : 00 yet no fail dialog is open; by 61.1 it is, and
        // time is frozen.
        Do("wait 59.1");
        Assert.Equal("0 : 00", Text("TimeText"));
        Assert.False(Shown("FailDialog"));
        Do("wait 1");
        Assert.True(Shown("FailDialog"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TrackTriggers_CheckPoint_Camera_Train_Unfreeze_Finish()
    {
        ToLevel();
        // A checkpoint hides itself, stores its position on the car (z 20 here) and must log no
        // error.
        Do("enter CheckPoint");
        Assert.False(Shown("CheckPoint") || Logged("Error"));
        Assert.Equal(20, Script<CheckPointPosRot>("Car").lastCheckPointPosition.z);
        Do("enter JumpRamp");
        Assert.Equal(VehicleCameraController.Mode.jump, Script<VehicleCameraController>("Camera").mode);
        Do("enter Landing");
        Assert.Equal(VehicleCameraController.Mode.SmoothFollow, Script<VehicleCameraController>("Camera").mode);
        Do("enter TrainTrigger", "wait 1");
        Assert.InRange(Position("Train").x, 30, 50);
        Do("click Car unFreezeAll");
        Assert.Equal(RigidbodyConstraints.None, Script<Rigidbody>("Car").constraints);

        // Level 0 pays 100 on top of the starting 100, giving 200, and unlocks one level; level 1
        // then pays 200, giving 400.
        Do("enter Finish", "wait 1.1");
        Assert.Equal(1, MissionManager.Instance.GetunLockedLevels("BasicMission"));
        Assert.Equal((200, "100"), (Coins, Text("RewardText")));
        Assert.True(Shown("CompleteDialog"));
        Assert.True(Logged("Ad shown: Unity video"));
        Assert.Equal(0, Time.timeScale);
        Do("click CompleteDialog NextButtonClicked", "enter Finish", "wait 1.1");
        Assert.Equal((400, "200"), (Coins, Text("RewardText")));
    }

    [Fact]
    public void WaterAndMine_ShowTheFailDialog()
    {
        ToLevel();
        Do("enter Water", "wait 1");
        Assert.True(Shown("FailDialog"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(Logged("Analytics: MissionFailed Mission=BasicMission Level=0"));

        // The mine shows its explosion first and the fail dialog only at three seconds: not at
        // 2.9, but at 3.0.
        Do("click FailDialog restartButtonClicked", "enter Mine", "wait 2.9");
        Assert.True(Shown("CarExplosion") && !Shown("FailDialog"));
        Do("wait 0.1");
        Assert.True(Shown("FailDialog"));
    }

    [Fact]
    public void FailAd_ShowsOnEveryOtherFail()
    {
        ToLevel();
        // Three fails give two ads, which fits an ad on every other fail counted from the first:
        // fails 1 and 3.
        foreach (int fail in Enumerable.Range(1, 3))
            Do("enter Water", "wait 1", "click FailDialog restartButtonClicked");
        Assert.Equal(2, Count("Ad shown"));
    }

    [Fact]
    public void OnlyTheFirstOfCompleteAndFail_Shows()
    {
        ToLevel();
        // Finish and Water come back to back; whichever result comes first must block the other's
        // dialog.
        Do("enter Finish", "enter Water", "wait 1.1");
        Assert.True(Shown("CompleteDialog") && !Shown("FailDialog"));

        // The same rule holds for the result panels called through InGame, which are open by the
        // end of the 12-second wait.
        Do("click CompleteDialog restartButtonClicked", "click InGame LevelFailed", "click InGame MissionComplete", "wait 12");
        Assert.True(Shown("MissionFailed(Clone)") && !Shown("MissionCompleted(Clone)"));
    }

    [Fact]
    public void Nitro_FillsInASecond_BoostsWithParticlesAndSound_DrainsInTwo()
    {
        ToLevel();
        // Half a second after the pickup the bar is about half full and taps are refused; at one
        // second it is usable.
        Do("click AimPanel okBtnClick", "enter NitroPickup", "wait 0.5", "click GameBtn11 nitroBtnClick");
        Assert.True(Logged("Tap refused: GameBtn11 is not interactable"));
        Assert.InRange(Picture("GameBtn11").fillAmount, 0.5f, 0.6f);
        Do("wait 0.5");
        Assert.True(Interactable("GameBtn11"));
        // One second into the boost the bar is near half, with particles, nitroSound and forward
        // movement; at two seconds it is spent and every nitro sign is off.
        Do("click GameBtn11 nitroBtnClick", "wait 1");
        Assert.True(Shown("NitroParticles"));
        Assert.InRange(Picture("GameBtn11").fillAmount, 0.4f, 0.55f);
        Assert.Contains(Game.Find("SoundController").GetComponents<AudioSource>(), a => a.playing && a.clip.name == "nitroSound");
        Assert.True(Position("Car").z > 5);
        Do("wait 1");
        Assert.False(Shown("GameBtn11") || Shown("NitroParticles") || Script<VehicleNitro>("Car").isNitro);
    }

    [Fact]
    public void DialogButtons_Next_Restart_Home_WithLoadingBar()
    {
        ToLevel();
        Do("enter Finish", "wait 1.1");
        // Click and Frame are called directly so the loading panel can be seen between the click
        // and the frame that shows Level2(Clone).
        Game.Click("CompleteDialog", "NextButtonClicked");
        Assert.True(Shown("LoadingPanel"));
        Game.Frame();
        Assert.True(Shown("Level2(Clone)"));
        Do("enter Water", "wait 1", "click FailDialog restartButtonClicked");
        Assert.True(Shown("Level2(Clone)") && !Shown("FailDialog"));
        Do("click GamePlay HomeButtonClicked");
        Assert.Equal("MainMenuUI", Scene);
    }

    [Fact]
    public void SwitchControls_SwapsArrowsAndWheel_ChoiceKept()
    {
        ToLevel();
        // Controls next swaps GameBtn3 and GameBtn4 for GameBtn10 and SteeringControls; the choice
        // survives a restart and the move to the next level.
        Do("click AimPanel okBtnClick", "click Controls next");
        Assert.True(!Shown("GameBtn3") && !Shown("GameBtn4") && Shown("GameBtn10") && Shown("SteeringControls"));
        Do("click GamePlay restartButtonClicked", "click AimPanel okBtnClick");
        Assert.True(!Shown("GameBtn3") && !Shown("GameBtn4") && Shown("GameBtn10") && !Shown("ButtonControls"));
        Do("enter Finish", "wait 1.1", "click CompleteDialog NextButtonClicked", "click AimPanel okBtnClick");
        Assert.True(Shown("Level2(Clone)") && !Shown("GameBtn3") && Shown("GameBtn10"));
        Do("click Controls next");
        Assert.True(Shown("GameBtn3") && !Shown("GameBtn10"));
    }

    [Fact]
    public void Pause_StopsTime_Resumes_PanelPrefabSavesSensitivity()
    {
        ToLevel();
        Do("click PauseMenu pauseBtnClick");
        Assert.True(Shown("PausePanel") && Logged("Ad shown"));
        Assert.Equal(0, Time.timeScale);
        Do("click PausePanel closePauseBtnClick");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PausePanel"));

        // The PausePanel clone is a second pause path; its slider saves 0.7 to PlayerPrefs and
        // shows it again when the panel reopens.
        Do("click InGameUI PauseMenu", "slide Sensitivity 0.7", "click Sensitivity CHANGESensitivity");
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("Sensitivity"));
        Assert.Equal(0, Time.timeScale);
        Do("click PausePanel(Clone) Resume");
        Assert.False(Shown("PausePanel(Clone)"));
        Assert.Equal(1, Time.timeScale);
        Do("click InGameUI PauseMenu");
        Assert.Equal(0.7f, Script<UnityEngine.UI.Slider>("Sensitivity").value);
        // Restart from either panel must put the time scale back to 1, since pausing left it at 0.
        Do("click PausePanel(Clone) Replay");
        Assert.Equal("GamePlay", Scene);
        Do("click PauseMenu pauseBtnClick", "click PausePanel restartButtonClicked");
        Assert.Equal((1, "GamePlay"), (Time.timeScale, Scene));
        Do("click InGameUI PauseMenu", "click PausePanel(Clone) Home");
        Assert.Equal("MainMenuUI", Scene);
        Do("click MainUI OpenMenu StartGame", "click PauseMenu pauseBtnClick", "click PausePanel HomeButtonClicked");
        Assert.Equal("MainMenuUI", Scene);
    }

    [Fact]
    public void ResultPanels_PayReward_FifthOnFailure_VideoDoubles_ThenFreeze()
    {
        ToLevel();
        Do("click InGame MissionComplete", "wait 12");
        Assert.Equal((200, "100"), (Coins, Text("TotalRewardText")));
        Assert.True(Shown("HomeBtn") && Shown("Title"));
        Assert.Equal(0, Time.timeScale);
        // The video pays the 100 again (300 coins, total 200) and disables its button.
        Do("click DoubleRewardBtn WatchVideoButtonClicked WatchVideoForDoubleReward", "wait 2");
        Assert.Equal((300, "200"), (Coins, Text("TotalRewardText")));
        Assert.False(Interactable("DoubleRewardBtn"));
        Do("click NextBtn LoadNextLevel");
        Assert.True(Shown("MainMenuScreen"));

        // A failure pays a fifth of level 0's 100, that is 20, taking coins from 300 to 320.
        Do("click MainUI SelectAndLoadBasicMission", "click Level1Btn SelectLevel 0", "click InGame LevelFailed", "wait 12");
        Assert.Equal((320, "20"), (Coins, Text("TotalRewardText")));
        Do("click ReplayBtn Replay");
        Assert.Equal("GamePlay", Scene);
    }

    [Fact]
    public void ResultPanel_UnlockLevelWithVideo_OrNotAvailablePopUp()
    {
        ToLevel();
        // With no fill on both providers the unlock video cannot play, so nothing unlocks; with
        // fill it unlocks level 1 and the panel shows as completed.
        Advertisement.noFill = Chartboost.noFill = true;
        Do("click InGame LevelFailed", "wait 12", "click UnlockLevelBtn WatchVideoButtonClicked UnlockLevelWithVideo");
        Assert.Equal("VIDEO NOT AVAILABLE", Text("Title"));
        Assert.Equal(0, MissionManager.Instance.GetunLockedLevels("BasicMission"));

        Advertisement.noFill = Chartboost.noFill = false;
        Do("click PopUp(Clone) PopUpAction", "click UnlockLevelBtn WatchVideoButtonClicked UnlockLevelWithVideo");
        Assert.Equal(1, MissionManager.Instance.GetunLockedLevels("BasicMission"));
        Assert.True(Shown("NextLevelBtn") && !Shown("UnlockLevelBtn"));
        Assert.Equal("MISSION COMPLETED", Text("Title"));
        Do("click HomeBtn Home");
        Assert.True(Shown("MainMenuScreen"));
    }

    [Fact]
    public void GrenadeVideo_GivesThree_OrSaysNotAvailable()
    {
        ToLevel();
        // The panel freezes time; a finished video raises grenades from the starting 2 to 5, and
        // without fill the count stays at 5.
        Do("click InGameUI OpenGrenadeVideoPanel");
        Assert.Equal(0, Time.timeScale);
        Do("click VideoPanelRoot WatchVideoToGetGrenade");
        Assert.Equal(5, WeaponsStoreController.Instance.GetGrenadeCount());
        Assert.True(Shown("VideoSuccessfulPanel") && !Shown("VideoPanelRoot"));
        Do("click VideoSuccessfulPanel ResumeGameAfterVideo");
        Assert.False(Shown("GrenadeVideoPanel"));
        Assert.Equal(1, Time.timeScale);

        Advertisement.noFill = Chartboost.noFill = true;
        Do("click InGameUI OpenGrenadeVideoPanel", "click VideoPanelRoot WatchVideoToGetGrenade");
        Assert.True(Shown("VideoNotAvailablePanel"));
        Assert.Equal(5, WeaponsStoreController.Instance.GetGrenadeCount());
    }

    [Fact]
    public void GroundDetection_SeesTheTrack_NotAwayOrAboveFailCol()
    {
        ToLevel();
        // Each wait lets the ground check run again: the car is on the track at the start and off
        // it at x 50 and at x 100.
        Do("wait 0.3");
        Assert.True(GamePlayScript.isResetButtonActive);
        Game.Find("Car").transform.position = new Vector3(50, 0.5f, 0);
        Do("wait 0.3");
        Assert.False(GamePlayScript.isResetButtonActive);
        Game.Find("Car").transform.position = new Vector3(100, 0.5f, 0);
        Do("wait 0.3");
        Assert.False(GamePlayScript.isResetButtonActive);
    }

    [Fact]
    public void Obstacles_HammerSwings_WindmillAndTyreSpin_BarrelExplodes_CoMSpinsAfterFinish()
    {
        ToLevel();
        // The hammer is near x 0 at three seconds and near x 5 at 6.1; CoM stays still until the
        // finish and turns within half a second after it.
        var com = Game.Find("CoM").transform;
        Do("wait 3");
        Assert.InRange(Position("HammerHead").x, -1, 1);
        Assert.NotEqual(0, Game.Find("Windmill").transform.rotation.x);
        Assert.NotEqual(0, Game.Find("Tyre").transform.rotation.x);
        Do("wait 3.1");
        Assert.InRange(Position("HammerHead").x, 4.8f, 5);
        Do("enter Barrel");
        Assert.True(Shown("BarrelExplosion"));
        Assert.Equal(0, com.rotation.y);
        Do("enter Finish", "wait 0.5");
        Assert.NotEqual(0, com.rotation.y);
    }

    [Fact]
    public void OldFinishAndFail_ShowTheirDialogs_PayCash_LoadTheirScenes()
    {
        ToLevel();
        // The old finish dialog opens between 0.9 and 1.1 seconds and saves Cash 200 and
        // TotalLevels 2.
        Do("enter OldFinish", "wait 0.9");
        Assert.False(Shown("OldCompleteDialog"));
        Do("wait 0.2");
        Assert.True(Shown("OldCompleteDialog"));
        Assert.Equal((200, 2), (PlayerPrefs.GetInt("Cash"), PlayerPrefs.GetInt("TotalLevels")));
        Assert.Equal(0, Time.timeScale);
        Do("click OldCompleteDialog NextButtonClicked");
        Assert.Equal(("Level 2", 1f), (Scene, Time.timeScale));

        // A new game is started because Next left the GamePlay scene for Level 2.
        Game.Start();
        ToLevel();
        Do("click AimPanel okBtnClick", "enter OldFail", "wait 1.1");
        Assert.True(Shown("OldFailDialog") && !Shown("GameBtn0"));
        Do("click OldFailDialog restartButtonClicked");
        Assert.Equal("Level 1", Scene);
    }
}
