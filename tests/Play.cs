/*
 * Base for the test classes: the constructor starts a fresh game per test, and static helpers run
 * command lines and read scene objects, PlayerPrefs and the engine log. All of that is shared
 * static state, so parallel runs are turned off.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh game (fresh PlayerPrefs) through the host's scenes and plays it with the host's commands.</summary>
public abstract class Play
{
    protected Play() => Game.Start();

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines) Game.Run(line);
    }

    protected static void ToMenu() => Do("click Consent AcceptBtnClicked");

    /// <summary>
    /// Sets the unlocked count to the level index first so its button accepts the tap; buttons are
    /// numbered from 1, so level 2 is Level3Btn.
    /// </summary>
    protected static void ToLevel(int level = 0)
    {
        ToMenu();
        PlayerPrefs.SetInt("BasicMission_UnlockedLevels", level);
        Do("click MainUI SelectAndLoadBasicMission", $"click Level{level + 1}Btn SelectLevel {level}");
    }

    /// <summary>
    /// A null from Find counts as hidden, as does an active object under an inactive parent.
    /// </summary>
    protected static bool Shown(string name) => Game.Find(name) is GameObject g && g.activeInHierarchy;
    protected static string Text(string name) => Game.Find(name).GetComponent<Text>().text;
    protected static Image Picture(string name) => Game.Find(name).GetComponent<Image>();
    protected static bool Interactable(string name) => Game.Find(name).GetComponent<Button>().interactable;
    protected static Vector3 Position(string name) => Game.Find(name).transform.position;
    protected static int Coins => PlayerPrefs.GetInt("TotalCoins");
    /// <summary>
    /// Counts log lines that contain the text, so a prefix such as Ad shown matches every provider.
    /// </summary>
    protected static int Count(string logged) => Engine.log.Count(l => l.Contains(logged));
    protected static bool Logged(string text) => Count(text) > 0;
    protected static string Scene => Engine.sceneName;
}
