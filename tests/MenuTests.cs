/*
 * Drives the main menu, the stores and the settings from a fresh game, mostly after ToMenu has
 * accepted consent, and checks screens, coins and flags in PlayerPrefs, logged URLs, ads,
 * analytics and purchases, and button states. Some tests save PlayerPrefs to a temporary file and
 * restart from it to show that a choice outlives a restart. AppStore.paid and the two noFill flags
 * decide whether purchases and ad videos succeed.
 */
using System.IO;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void Consent_AskedOnFirstLaunch_AcceptedOnce()
    {
        // A fresh game opens on the consent panel, and the read button logs an OpenURL line.
        Assert.True(Shown("ConsentPanel"));
        Do("click Consent ReadBtnClicked");
        Assert.True(Logged("OpenURL https://privacy.example/policy"));
        Do("click Consent AcceptBtnClicked");
        Assert.Equal("MainMenuUI", Scene);
        Assert.Equal("Consented", PlayerPrefs.GetString("PrivacyPolicy"));

        // Restarting from saved PlayerPrefs goes straight to the menu scene, so consent is asked
        // once.
        var file = Path.GetTempFileName();
        PlayerPrefs.Save(file);
        Game.Start(file);
        Assert.Equal("MainMenuUI", Scene);
    }

    [Fact]
    public void MenuNavigation_OpensScreensAndWalksBack()
    {
        ToMenu();
        Do("click MainUI OpenMenu WeaponStore");
        // The weapon store replaces the main menu and its background; the later screens and the
        // settings panel stack so that all three are shown.
        Assert.True(Shown("WeaponStoreScreen") && Shown("WeaponBadge") && !Shown("Background") && !Shown("MainMenuScreen"));
        Do("click MainUI OpenMenu LevelSelection", "click MainUI OpenMenu CashStore", "click MainUI OpenMenu Settings");
        Assert.True(Shown("LevelScreen") && Shown("Background") && Shown("SoundSettingPanel"));
        // These actions log the store and privacy URLs and leave a popup with the title checked
        // below.
        Do("click MainUI OpenMenu ExitSettings", "click MainUI OpenMenu RateUs", "click MainUI OpenMenu MoreGames", "click MainUI PrivacyPolicyURL");
        Assert.False(Shown("SoundSettingPanel"));
        Assert.True(Logged("OpenURL https://play.google.com/store/apps/details?id=com.example.stuntcar"));
        Assert.True(Logged("OpenURL https://privacy.example/policy"));
        Assert.Equal("COMMING SOON!", Text("Title"));

        // Back walks the screen history: two steps reach the weapon store, a third reaches the
        // main menu, and a back on the main menu asks about exiting instead of leaving.
        Do("click MainUI BackButtonPressed", "click MainUI BackButtonPressed");
        Assert.True(Shown("WeaponStoreScreen") && !Shown("LevelScreen"));
        Do("click MainUI BackButtonPressed");
        Assert.True(Shown("MainMenuScreen") && Shown("Background") && !Shown("ExitPanel"));
        Do("click MainUI BackButtonPressed");
        Assert.True(Shown("ExitPanel"));
        Do("click MainUI NoBtnPressed");
        Assert.False(Shown("ExitPanel"));
        Do("click MainUI OpenMenu QuitGamePanel", "click MainUI YesBtnPressed");
        Assert.True(Engine.quit);
        Do("click MainUI OpenMenu WeaponStore", "click MainUI OpenMenu MainMenu");
        Assert.True(Shown("MainMenuScreen") && Shown("Background"));
        Do("click MainUI OpenMenu LevelSelection", "click MainUI OpenMenu WeaponStore", "click MainUI BackButtonPressed");
        Assert.True(Shown("LevelSelection") && Shown("Background"));
        Do("click MainUI OpenMenu StartGame");
        Assert.Equal("GamePlay", Scene);
    }

    [Fact]
    public void MissionSelection_IsTheMainMenu_ForOpenAndBack()
    {
        ToMenu();
        // CurrentMenu decides where Home from a level lands: LevelSelection reopens it, and back
        // from there reaches the main menu.
        MissionManager.Instance.CurrentMenu = "LevelSelection";
        Do("click MainUI OpenMenu StartGame", "click InGameUI Home");
        Assert.True(Shown("LevelSelection"));
        Do("click MainUI BackButtonPressed");
        Assert.True(Shown("MainMenuScreen") && Shown("Background"));

        // MissionSelection counts as the main menu, so back from the weapon store reaches it
        // without the exit panel.
        MissionManager.Instance.CurrentMenu = "MissionSelection";
        Do("click MainUI OpenMenu StartGame", "click InGameUI Home", "click MainUI OpenMenu WeaponStore", "click MainUI BackButtonPressed");
        Assert.True(Shown("MainMenuScreen") && !Shown("ExitPanel"));
    }

    [Fact]
    public void MusicAndSound_SwapSprites_SaveFlags_StopMusic_MuteClicks()
    {
        ToMenu();
        var source = Game.Find("SoundController").GetComponent<AudioSource>();
        // Turning music and sound off sets both sprites to Off and both flags to 1, and stops the
        // music source.
        Do("click MainUI OpenMenu Settings", "click Music MusicClicked", "click Sound SoundClicked", "wait 1.1", "click MainUI ButtonClickMusic");
        Assert.Equal("MusicOff", Picture("Music").sprite.name);
        Assert.Equal("SoundOff", Picture("Sound").sprite.name);
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("music"), PlayerPrefs.GetInt("sound")));
        Assert.False(source.isPlaying);

        var file = Path.GetTempFileName();
        PlayerPrefs.Save(file);
        Game.Start(file);
        source = Game.Find("SoundController").GetComponent<AudioSource>();
        Do("click MainUI OpenMenu Settings");
        Assert.Equal("MusicOff", Picture("Music").sprite.name);
        Assert.Equal("SoundOff", Picture("Sound").sprite.name);
        // With music back on, returning from a level plays mainMenuBg; with sound on, a button
        // click plays buttonClickClip as a one-shot on the same source.
        Do("click Music MusicClicked", "click MainUI OpenMenu StartGame", "click GamePlay HomeButtonClicked");
        Assert.Equal("mainMenuBg", source.clip.name);
        Do("click MainUI OpenMenu Settings", "click Sound SoundClicked", "click MainUI ButtonClickMusic");
        Assert.Equal("MusicOn", Picture("Music").sprite.name);
        Assert.Equal("SoundOn", Picture("Sound").sprite.name);
        Assert.True(source.playing);
        Assert.Equal("mainMenuBg", source.clip.name);
        Assert.Equal("buttonClickClip", source.oneShot.name);
    }

    [Fact]
    public void Missions_SecondGatedUntilAWin_LockedLevelsRefuse_LevelStartsWithLoadingBar()
    {
        ToMenu();
        // Level buttons are hidden until a mission is chosen, and the second mission is disabled
        // before any win.
        Do("click Level1Btn SelectLevel 0");
        Assert.True(Logged("Tap refused: Level1Btn is not shown"));
        Assert.False(Interactable("SecondMissionBtn"));
        // Choosing the basic mission hides the second mission button and, with no level unlocked,
        // leaves only Level1Btn usable; a tap on Level2Btn keeps the menu scene.
        Do("click SecondMissionBtn SelectAndLoadAdvancedMission", "click MainUI SelectAndLoadBasicMission");
        Assert.True(Logged("Tap refused: SecondMissionBtn is not interactable"));
        Assert.False(Shown("SecondMissionBtn"));
        Assert.Equal("BasicMission", MissionManager.Instance.GetSelectedMission());
        Assert.True(Interactable("Level1Btn"));
        Assert.False(Interactable("Level2Btn"));
        Do("click Level2Btn SelectLevel 1");
        Assert.Equal("MainMenuUI", Scene);

        // Called directly so the loading bar can be read at 0.9 before the next frame loads
        // GamePlay.
        Game.Click("Level1Btn", "SelectLevel", "0");
        Assert.True(Shown("LoadingPanel"));
        Assert.Equal(0.9f, Picture("LoadingBar").fillAmount);
        Game.Frame();
        Assert.Equal("GamePlay", Scene);
        Assert.True(Shown("Level1(Clone)"));

        // One win enables the second mission, whose unlocked count is kept apart: only its first
        // level is usable.
        Do("enter Finish", "wait 1.1", "click CompleteDialog HomeButtonClicked");
        Assert.True(Interactable("SecondMissionBtn"));
        Do("click SecondMissionBtn SelectAndLoadAdvancedMission");
        Assert.True(Interactable("Level1Btn") && !Interactable("Level2Btn"));
        Assert.Equal("AdvancedMission", MissionManager.Instance.GetSelectedMission());
    }

    [Fact]
    public void FreeCashVideo_Pays200_OrSaysNotAvailable()
    {
        ToMenu();
        // A finished free-cash video pays 200, taking coins from 100 to 300; with no fill on
        // either provider a message shows and coins stay at 300.
        Do("click MainUI ShowRewardVideos", "click PopUp(Clone) PopUpAction");
        Assert.Equal(300, Coins);
        Assert.Equal("300", Text("TotalCoins"));
        Assert.Equal("REWARDED VIDEO COMPLETE", Text("Title"));

        Do("click PopUp(Clone) PopUpAction");
        Advertisement.noFill = Chartboost.noFill = true;
        Do("click MainUI ShowRewardVideos", "click PopUp(Clone) PopUpAction");
        Assert.Equal("VIDEO ADS ARE NOT CURRENTLY AVAILABLE TRY LATER", Text("Msg"));
        Assert.Equal(300, Coins);
    }

    [Fact]
    public void EveryFreeCashPath_Pays200OncePerFinishedVideo()
    {
        ToMenu();
        // Three reward paths each pay 200, so 100 + 3 × 200 = 700, with one RewardedVideoComplete
        // line each.
        Do("click MainUI ShowChartboostRewarded", "click MainUI ShowUnityRewardedVideo", "click CashStore SetActive true", "click CashStore watchVideoClicked");
        Assert.Equal((700, "700"), (Coins, Text("StoreCoins")));
        Assert.Equal(3, Count("Analytics: RewardedVideoComplete"));
    }

    [Fact]
    public void Purchases_WhenPaid_SetFlags_HideButtons_Grant()
    {
        ToMenu();
        // With AppStore.paid set, remove-ads and unlock-all-levels hide their buttons, set
        // remove_ads and unlock all four levels.
        AppStore.paid = true;
        Do("click RemoveAdsBtn RemoveAds", "click UnlockAllLevelsBtn UnlockAllLevelsInApp");
        Assert.False(Shown("RemoveAdsBtn") || Shown("UnlockAllLevelsBtn"));
        Assert.Equal("true", PlayerPrefs.GetString("remove_ads"));
        Assert.Equal(4, MissionManager.Instance.GetunLockedLevels("BasicMission"));

        // The rifle bought in-app is equipped without spending coins, which stay at 100.
        Do("click MainUI OpenMenu WeaponStore", "click Weapon3InApp PurchaseItemWithInApp Rifle");
        Assert.True(Shown("Weapon3Equipped"));
        Assert.Equal(100, Coins);

        // In a level the unlock-all-levels button is disabled; buying all vehicles disables that
        // button and stops its Animator, and back in the menu the button is hidden.
        Do("click MainUI OpenMenu StartGame");
        Assert.False(Interactable("UnlockAllLevelsBtn"));
        Do("click UnlockAllVehiclesBtn UnlockAllVehiclesInApp");
        Assert.False(Interactable("UnlockAllVehiclesBtn"));
        Assert.False(Game.Find("UnlockAllVehiclesBtn").GetComponent<Animator>().enabled);
        Do("click GamePlay HomeButtonClicked");
        Assert.False(Shown("UnlockAllVehiclesBtn"));
    }

    [Fact]
    public void UnpaidStore_GrantsNothing_InMenuGameAndWeaponStore()
    {
        ToMenu();
        // Unpaid, all four purchases log a failure, no flag is stored, the rifle stays NON and the
        // vehicles button stays usable.
        Do("click RemoveAdsBtn RemoveAds", "click MainUI OpenMenu WeaponStore", "click Weapon3InApp PurchaseItemWithInApp Rifle",
           "click UnlockAllWeaponsBtn PurchaseItemWithInApp unlock_all", "click MainUI OpenMenu StartGame", "click UnlockAllVehiclesBtn UnlockAllVehiclesInApp");
        Assert.Equal(4, Count("failed, unpaid"));
        Assert.Equal("", PlayerPrefs.GetString("remove_ads") + PlayerPrefs.GetString("unlockedAll") + PlayerPrefs.GetString("unlocked_All_Vehicles"));
        Assert.Equal("NON", WeaponsStoreController.Instance.GetWeaponStatus("Rifle"));
        Assert.True(Interactable("UnlockAllVehiclesBtn"));
    }

    [Fact]
    public void WeaponStore_ShowsPrices_BuysEquips_ChecksCoins_SellsGrenades_UnlocksAll()
    {
        ToMenu();
        Do("click MainUI OpenMenu WeaponStore");
        Assert.Equal(new[] { "50", "500", "1500" }, new[] { 1, 2, 3 }.Select(n => Text("Weapon" + n + "Price")));
        // The pistol costs 50, leaving 50 coins; the shotgun's 500 is more than that, so a popup
        // warns and nothing changes.
        Do("click Weapon1Buy PurchaseWeapon Pistol");
        Assert.Equal((50, "50"), (Coins, Text("TotalCoins")));
        Assert.True(Shown("Weapon1Equipped") && !Shown("Weapon1Buy"));

        Do("click Weapon2Buy PurchaseWeapon Shotgun");
        Assert.Equal("NOT ENOUGH CASH", Text("Title"));
        Assert.Equal(50, Coins);
        Assert.True(Shown("Weapon2Buy"));

        // With 650 coins the shotgun leaves 150; buying grenades brings that to 50, so grenades
        // cost 100 here and add 3 to the starting 2.
        PlayerPrefs.SetInt("TotalCoins", 650);
        Do("click PopUp(Clone) ClosePopUp", "click Weapon2Buy PurchaseWeapon Shotgun", "click Weapon1Equip EquipWeapon Pistol");
        Assert.True(Shown("Weapon1Equipped") && Shown("Weapon2Equip"));
        Do("click WeaponStore PurchaseGrenade");
        Assert.Equal((50, 5), (Coins, WeaponsStoreController.Instance.GetGrenadeCount()));
        Assert.Equal("GRENADES HAVE BEEN SUCCESSFULLY ADDED INTO YOUR INVENTORY.", Text("Msg"));

        AppStore.paid = true;
        Do("click PopUp(Clone) ClosePopUp", "click UnlockAllWeaponsBtn PurchaseItemWithInApp unlock_all");
        Assert.True(Shown("Weapon3Equip") && !Shown("UnlockAllWeaponsBtn"));
        Assert.Equal("UNLOCK ALL IS SUCCESSFULLY PURCHASED.", Text("Msg"));
    }

    [Fact]
    public void CashStore_ShowsCoins_PanelsAndExits_Back()
    {
        ToMenu();
        // The cash store shows the starting 100 coins; its not-enough-coins and rewarded-video
        // panels close with their own exits, and BackPressed hides the store.
        Do("click MainUI OpenMenu CashStore", "click CashStore SetActive true");
        Assert.Equal("100", Text("StoreCoins"));
        Assert.False(Shown("Level1Btn"));
        Do("click CashStore notEnoughCoins");
        Assert.True(Shown("NotEnoughCoins"));
        Do("click CashStore notEnoughCoinsExit");
        Assert.False(Shown("NotEnoughCoins"));
        Do("click CashStore notEnoughCoins", "click RewardedVideoPanel SetActive true", "click RewardedVideoPanel RewardVideoPanelExit");
        Assert.False(Shown("NotEnoughCoins") || Shown("RewardedVideoPanel"));
        Do("click CashStore BackPressed");
        Assert.False(Shown("CashStore"));
    }

    [Fact]
    public void Tutorial_ShownWhileNothingEquipped_StepsOn_UnlockAllGrants()
    {
        // The tutorial opens 0.3 seconds into the menu while nothing is equipped and steps from
        // its first page to its second.
        ToMenu();
        Do("wait 0.3");
        Assert.True(Shown("TutorialPanel") && Shown("TutorialStep1"));
        Do("click Tutorial ShowNextStep", "wait 0.3");
        Assert.True(Shown("TutorialStep2") && !Shown("TutorialStep1"));
        // Its video unlock-all closes it, removes the remove-ads button, adds 10000 coins and
        // gives the rifle the Purchase status.
        Do("click Tutorial ForVideoUnlockAll");
        Assert.False(Shown("TutorialPanel") || Shown("TutorialStep2") || Shown("RemoveAdsBtn"));
        Assert.Equal((10100, "10100"), (Coins, Text("TotalCoins")));
        Assert.Equal("Purchase", WeaponsStoreController.Instance.GetWeaponStatus("Rifle"));

        // Once the pistol is equipped, the tutorial no longer opens after returning from a level.
        Do("click MainUI OpenMenu WeaponStore", "click Weapon1Equip EquipWeapon Pistol", "click MainUI OpenMenu StartGame", "click GamePlay HomeButtonClicked", "wait 0.3");
        Assert.False(Shown("TutorialPanel"));
    }
}
