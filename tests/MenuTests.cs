/*
 * Drives the menu end to end under xUnit: each test builds the scene through the host, feeds it
 * command lines with Program.Run and checks the printed status line, object texts or stored
 * values. The constructor clears PlayerPrefs and unsets SOCIAL_USER before building, since the
 * stored counts and sign-in are read as the scene starts. Log redirects Console output into a
 * buffer, so a helper returns what the action printed followed by the status line.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using GooglePlayGames;
using Stores;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test starts signed out, with cleared PlayerPrefs, in the host's menu scene.
public class MenuTests
{
    /// <summary>
    /// Command lines sending these methods to the object named MenuManager.
    /// </summary>
    const string OpenShop = "MenuManager ShowGetCrystalsScreen", OpenExpShop = "MenuManager ShowGetExpScreen";
    MenuManager menu;

    public MenuTests()
    {
        PlayerPrefs.DeleteAll();
        Environment.SetEnvironmentVariable("SOCIAL_USER", null);
        menu = Program.BuildScene();
    }

    // What the action logs, then the host's status line.
    static string Log(Action action)
    {
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        action();
        return log + Program.Status();
    }

    static string Run(params string[] lines) => Log(() => Array.ForEach(lines, Program.Run));

    /// <summary>
    /// Rebuilds without clearing PlayerPrefs, to show what survives a restart; the menu field keeps
    /// the earlier MenuManager.
    /// </summary>
    static string Build() => Log(() => Program.BuildScene());

    /// <summary>
    /// Find sees only active objects, so the name must lie in an active part of the scene.
    /// </summary>
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    [Fact]
    public void StartSetsUpTheMenu()
    {
        Run(OpenShop, OpenExpShop);
        Assert.Null(GameObject.Find("ButtonMoreGames"));
        Assert.Null(GameObject.Find("ShopElemPack1"));
        Assert.NotNull(GameObject.Find("ShopElemVideo"));
        Assert.Equal("开始游戏2", Text("SingleplayerText") + Text("plusOneText"));
        // The key is the prefix plus the item number: "wpUnl30".
        Assert.Equal(1, PlayerPrefs.GetInt(ArmoryManager.wpUnl + 30));
        Assert.EndsWith("CashCount 5, screen MenuMainUI, panels: GetCrystalsUI GetExpUi", Run());
    }

    [Theory]
    [InlineData(1, "ClientDepricatedUI", "ClientOutdatedText")]
    [InlineData(2, "ServerDepricatedUI", "ServerOutdatedText")]
    [InlineData(3, "", null)]
    public void AVersionMismatchShowsItsNoticeOnce(int mismatch, string notice, string text)
    {
        PlayerPrefs.SetInt("ClientsVersionsMismatch", mismatch);
        // Trim makes the expected ending "panels:" when no notice is named; the second build shows
        // no panel, so each stored mismatch is shown once.
        Assert.EndsWith(("panels: " + notice).Trim(), Build());
        if (text != null) Assert.Contains("out of date", Text(text));
        Assert.EndsWith("panels:", Build());
    }

    [Fact]
    public void TheDailyClaimGivesTwoFiveTimesADay()
    {
        // A claim gives 2 crystals, uses one of 5 and closes the shop; four more reach 10 crystals
        // and CashCount 0, and the sixth only logs the limit message, leaving the shop open.
        Assert.EndsWith("crystals 2, experience 0, CashCount 4, screen MenuMainUI, panels:", Run(OpenShop, "click ShopElemAd"));
        string log = "";
        for (int i = 0; i < 5; i++) log = Run(OpenShop, "click ShopElemAd");
        Assert.Contains("每日领取次数已达上限", log);
        Assert.EndsWith("crystals 10, experience 0, CashCount 0, screen MenuMainUI, panels: GetCrystalsUI", log);
        // The used-up count survives a rebuild, and clearing PlayerPrefs restores 5.
        Assert.Contains("CashCount 0", Build());
        PlayerPrefs.DeleteAll();
        Assert.Contains("CashCount 5", Build());
    }

    [Fact]
    public void GetFreeDiamondGivesTwentyWithAToast()
    {
        Assert.Matches("恭喜获得20水晶！\\s+crystals 20,", Run("MenuManager getFreeDiamond"));
    }

    [Theory]
    [InlineData(999, "crystals 999, experience 0, CashCount 5, screen MenuMainUI, panels: GetCrystalsUI", null)]
    [InlineData(1000, "crystals 0, experience 4500, CashCount 5, screen MenuMainUI, panels:", "10")]
    public void TheMaxLevelCostsAThousand(int crystals, string status, string level)
    {
        // Adds to the count the fresh scene holds. Text finds the armory's LevelText since the
        // shop's copy is in an inactive panel: 999 crystals buy nothing, open the crystal shop and
        // set neither text, while 1000 buy the 4500 maximum, level 10 in both.
        CrystalsManager.ChangeCrystalsCount(crystals);
        Assert.EndsWith(status, Run("MenuManager getMaxLevel"));
        Assert.Equal(level, Text("LevelText"));
        Assert.Equal(level, ((UISingleScreenExpShop)menu.getExpPanel).levelText.text);
    }

    [Fact]
    public void EachShopPanelSendsTheOtherBehind()
    {
        Transform shops = menu.transform.Find("ShopsUI");
        // Opening a panel twice lists it once, and each opened shop moves the other to sibling
        // index 0.
        Run(OpenShop, OpenShop);
        Assert.Equal(menu.getExpPanel.transform, shops.GetChild(0));
        Assert.EndsWith("panels: GetCrystalsUI GetExpUi", Run(OpenExpShop));
        Assert.Equal(menu.getCrystalsPanel.transform, shops.GetChild(0));
        Assert.Equal("1000", Text("PriceText"));
        Assert.EndsWith("panels: GetExpUi", Run("MenuManager HideGetCrystalsScreen"));
    }

    [Fact]
    public void VideoRewardsStopWhenTheMenuIsDisabled()
    {
        // After an off-and-on cycle, one finished video gives crystals 3 and uses a claim; once
        // the menu is off, a finish changes nothing.
        Run("MenuManager OnWatchVideoCallBack video");
        menu.gameObject.SetActive(false);
        menu.gameObject.SetActive(true);
        Assert.StartsWith("crystals 3, experience 0, CashCount 4", Run("AdManager OnRewardedVideoFinished"));
        menu.gameObject.SetActive(false);
        Assert.StartsWith("crystals 3,", Run("AdManager OnRewardedVideoFinished"));
    }

    [Fact]
    public void EscapeStepsBackOnceAPress()
    {
        Run(OpenShop, OpenExpShop);
        menu.ChangeMode(UIScreen.UIScreenType.MenuSettingsUI);
        // Ten frames with Escape held close only the newest panel, GetExpUi, so holding counts as
        // one press; after sixty more frames, two separate presses close the crystal shop and then
        // return to the main screen.
        Input.held = KeyCode.Escape;
        Program.Frames(10);
        Input.held = null;
        Assert.EndsWith("screen MenuSettingsUI, panels: GetCrystalsUI", Run());
        Program.Frames(60);
        Assert.EndsWith("screen MenuMainUI, panels:", Run("escape", "escape"));
    }

    [Fact]
    public void SignedOutTheNextSignInDoesWhatWasAsked()
    {
        menu.ChangeMode(UIScreen.UIScreenType.MenuSettingsUI);
        Assert.NotNull(GameObject.Find("btnSignIn"));
        // Signed out, each of these leads to the login screen; signing in at the next build then
        // shows the leaderboard, writes the save "20,0" and clears both pending flags.
        foreach (string method in new[] { "ShowGPLoginDialog", "ShowLeaderboard", "SaveGameInCloud" })
        {
            menu.GoToDefaultScreen();
            Assert.EndsWith("screen MenuLoginUI, panels:", Run("MenuManager " + method));
        }
        Run("MenuManager getFreeDiamond");
        Environment.SetEnvironmentVariable("SOCIAL_USER", "player");
        Assert.Contains("Leaderboard shown", Build());
        Assert.Equal("20,0", SavedGame.Read());
        Assert.False(GooglePGSHelper.ShowLeaderboardAfterLogin | GooglePGSHelper.SaveAfterLogin);
    }

    [Fact]
    public void SignedInTheLeaderboardAndCloudSaveWork()
    {
        Environment.SetEnvironmentVariable("SOCIAL_USER", "player");
        menu = Program.BuildScene();
        CrystalsManager.SetExperienceCount(300, true);
        menu.ChangeMode(UIScreen.UIScreenType.MenuSettingsUI);
        Assert.Null(GameObject.Find("btnSignIn"));
        Assert.Matches("Leaderboard shown[^$]+screen MenuMainUI", Run("MenuManager getFreeDiamond", "MenuManager ShowLeaderboard", "MenuManager SaveGameInCloud"));
        Assert.Equal("20,300", SavedGame.Read());
        Run("MenuManager getFreeDiamond");
        // Crystals are 40 locally and 20 in the save, so loading changes the count by -20.
        GooglePGSHelper.CloudSynchronise(true);
        Assert.StartsWith("crystals 20,", Run());
    }

    [Fact]
    public void ExitQuitsTheGame()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Run("MenuManager Exit");
        Assert.True(quit);
    }

    [Fact]
    public void GetInstanceReturnsTheSceneMenu()
    {
        Assert.Same(menu, MenuManager.getInstance());
    }

    [Fact]
    public void OnShowChildLogsEveryDescendant()
    {
        Assert.Contains("父对象的名字是ClientDepricatedUI子对象的名字是ClientOutdatedText", Log(() => menu.OnShowChild(menu.transform)));
    }

    [Fact]
    public void TheFlashFadesOverASecond()
    {
        Image image = menu.gameObject.AddComponent<Image>();
        CanvasGroup group = menu.gameObject.AddComponent<CanvasGroup>();
        // Runs the private coroutine by hand, one step per MoveNext with no frame loop; 60 or 61
        // steps at 1/60 s make one second, and alpha ends just above zero.
        IEnumerator flash = (IEnumerator)typeof(MenuManager).GetMethod("ShowFlashEffect", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new[] { image });
        int frames = 0;
        while (flash.MoveNext()) frames++;
        Assert.InRange(frames, 60, 61);
        Assert.InRange(group.alpha, float.Epsilon, 0.02f);
    }

    [Fact]
    public void CrystalsAndExperienceAreLoadedAgain()
    {
        Run("MenuManager getFreeDiamond");
        CrystalsManager.SetExperienceCount(300, true);
        // Rebuilding reloads both counts from PlayerPrefs; clearing them gives zeros.
        Assert.Contains("crystals 20, experience 300,", Build());
        PlayerPrefs.DeleteAll();
        Assert.Contains("crystals 0, experience 0,", Build());
    }
}
