/*
 * Checks rules that span screens: which ad provider answers and when ads are held back, analytics
 * lines, persistence across restarts, MissionManager's unlock arithmetic and the timer's text.
 */
using System.IO;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RuleTests : Play
{
    [Fact]
    public void Ads_RemoveAdsSilencesEvery_ProviderOrder_PauseQuiet15s_SettingsAdAfterAWin()
    {
        ToMenu();
        var ads = UltimatePluginManager.Instance;
        // Chartboost first gives a Chartboost interstitial, Unity first gives a Unity video, and
        // with Unity out of fill the third ordering falls through to Chartboost; the log holds
        // exactly those four ad lines.
        Do("click MainUI ShowChartboostAd");
        ads.ShowAds_Chartboost_Unity_Admob();
        ads.ShowAds_Unity_Chartboost_Admob();
        Advertisement.noFill = true;
        ads.ShowAds_Unity_Admob_Chartboost();
        Assert.Equal(new[] { "Ad shown: Chartboost interstitial", "Ad shown: Chartboost interstitial", "Ad shown: Unity video", "Ad shown: Chartboost interstitial" }, Engine.log.Where(l => l.StartsWith("Ad")));
        Advertisement.noFill = false;

        // Exiting settings shows no ad before any win; with one level unlocked it does.
        Do("click MainUI OpenMenu ExitSettings");
        Assert.Equal(4, Count("Ad shown"));
        PlayerPrefs.SetInt("BasicMission_UnlockedLevels", 1);
        Do("click MainUI OpenMenu ExitSettings", "click MainUI OpenMenu StartGame", "click PauseMenu pauseBtnClick", "click PausePanel closePauseBtnClick");
        Assert.Equal(5, Count("Ad shown"));
        // The pause ad waits about 15 seconds after the previous ad: there is none at 14.8 seconds
        // and one at 15.1.
        Do("wait 14.8", "click PauseMenu pauseBtnClick", "click PausePanel closePauseBtnClick");
        Assert.Equal(5, Count("Ad shown"));
        Do("wait 0.3", "click PauseMenu pauseBtnClick");
        Assert.Equal(6, Count("Ad shown"));

        // With remove_ads set, no path shows an ad, the direct calls included, so the count stays
        // at 6.
        PlayerPrefs.SetString("remove_ads", "true");
        Do("wait 16", "click PausePanel closePauseBtnClick", "wait 16", "click PauseMenu pauseBtnClick", "enter Water", "wait 1");
        ads.ShowUnityAd();
        ads.ShowChartboostAds();
        ads.ShowAds_Unity_Admob_Chartboost();
        Assert.Equal(6, Count("Ad shown"));
    }

    [Fact]
    public void Analytics_LogsScreensMissionsAndVideos()
    {
        ToLevel();
        Do("enter Water", "wait 1", "click FailDialog restartButtonClicked", "enter Finish", "wait 1.1", "click CompleteDialog HomeButtonClicked", "click MainUI ShowRewardVideos", "click PopUp(Clone) PopUpAction");
        Assert.True(Logged("Analytics: MainMenu Screen") && Logged("Analytics: LevelSelection Screen") && Logged("Analytics: InGameScreen"));
        Assert.True(Logged("Analytics: MissionFailed Mission=BasicMission Level=0"));
        Assert.True(Logged("Analytics: MissionComplete Mission=BasicMission Level=0"));
        Assert.True(Logged("Analytics: RewardedVideoComplete Network="));
        Chartboost.noFill = Advertisement.noFill = true;
        Do("click MainUI ShowRewardVideos", "click PopUp(Clone) PopUpAction");
        Assert.True(Logged("Analytics: RewardedVideoFailed Reward=FreeCash200"));
    }

    [Fact]
    public void ChartboostVideo_IsShown_WhenUnityHasNone()
    {
        ToMenu();
        // With Unity out of fill, the free-cash video comes from Chartboost and still pays 200.
        Advertisement.noFill = true;
        Do("click MainUI ShowRewardVideos", "click PopUp(Clone) PopUpAction");
        Assert.True(Logged("Analytics: RewardedVideoComplete Network=Chartboost"));
        Assert.Equal(300, Coins);
    }

    [Fact]
    public void Persistence_ManagersLiveOn_CopiesGo_FirstLaunchDefaults_NextRunKeepsProgress()
    {
        // First launch starts with 100 coins and 2 grenades.
        Assert.Equal((100, 2), (Coins, PlayerPrefs.GetInt("totalGrenades")));
        var store = StoreManager.Instance;
        ToLevel();
        Do("enter Finish", "wait 1.1", "click CompleteDialog HomeButtonClicked");
        // The same StoreManager survives the trip into a level and back, and neither manager is
        // duplicated among the scene roots.
        Assert.Same(store, StoreManager.Instance);
        Assert.True(store);
        Assert.Single(Engine.roots, g => g.name == "StoreManager");
        Assert.Single(Engine.roots, g => g.name == "SoundController");

        var file = Path.GetTempFileName();
        PlayerPrefs.Save(file);
        Game.Start(file);
        // A restart from saved PlayerPrefs keeps the 200 coins and the one unlocked level.
        Assert.Equal((200, 1), (Coins, MissionManager.Instance.GetunLockedLevels("BasicMission")));
        Assert.Equal("200", Text("TotalCoins"));
    }

    [Fact]
    public void MissionManager_UnlocksOnlyFromTheHighest_StaysOnTheLast_PurchaseOpensAll()
    {
        ToMenu();
        var missions = MissionManager.Instance;
        PlayerPrefs.SetInt("BasicMission_UnlockedLevels", 3);
        // Advancing from level 1 when 3 are unlocked moves to 2 but unlocks nothing; only
        // advancing from the highest unlocked level raises the count.
        missions.SelectedLevel = 1;
        missions.SetNextLevel();
        Assert.Equal((3, 2), (missions.GetunLockedLevels("BasicMission"), missions.SelectedLevel));

        // From level 3 the first call unlocks 4 and moves there; two more calls stay on 4, the
        // last level, whose reward is 500.
        missions.SelectedLevel = 3;
        missions.SetNextLevel();
        missions.SetNextLevel();
        missions.SetNextLevel();
        Assert.Equal((4, 4), (missions.GetunLockedLevels("BasicMission"), missions.SelectedLevel));
        Assert.Equal(500, missions.GetReward());
        Assert.Equal(0, missions.GetunLockedLevels("AdvancedMission"));

        // The unlock-all flag opens the advanced mission's levels too, raising its count from 0 to
        // 4.
        PlayerPrefs.SetString("unlocked_All_Lvl", "true");
        Do("click MainUI SelectAndLoadAdvancedMission");
        Assert.True(Interactable("Level5Btn"));
        Assert.Equal(4, missions.GetunLockedLevels("AdvancedMission"));
    }

    [Fact]
    public void TimerText_ShowsMinutesAndTwoDigitSeconds()
    {
        ToLevel();
        Game.Find("GamePlay").GetComponent<GamePlayScript>().levelTime = 65.9f;
        // 65.9 seconds less 0.02 is 65.88, shown as 1 minute and 5 seconds with the fraction
        // dropped.
        Do("wait 0.02");
        Assert.Equal("1 : 05", Text("TimeText"));
    }
}
