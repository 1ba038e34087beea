// The start: does the engine's part. Builds the menu scene, starts MenuManager, runs frames, passes typed input.
using System;
using Stores;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hosts the menu on the console: it builds the scene, runs frames and turns each typed line into a
/// click, a message to an object or an Escape press.
/// </summary>
public static class Program
{
    /// <summary>
    /// The MenuManager object's transform, from which Node resolves every path; BuildScene sets it
    /// before any Node or Add call.
    /// </summary>
    static Transform root;
    static MenuManager menu;
    static bool quit;

    static void Main()
    {
        // Subscribed before the scene starts, so a quit raised during building or by any command
        // stops the loop.
        Application.quitting += () => quit = true;
        BuildScene();
        Console.WriteLine(Status());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
            Console.WriteLine(Status());
        }
        // At end of input the host quits, which saves PlayerPrefs; after an in-game quit this is
        // skipped, so quitting is not raised twice.
        if (!quit) Application.Quit();
    }

    // Unloads the earlier scene, builds this one as the inspector sets it, starts it and runs a second of frames.
    public static MenuManager BuildScene()
    {
        // Destroy sends OnDisable to each object still active and removes it from the scene list,
        // so a repeated build, as in the tests, starts from an empty scene.
        foreach (GameObject old in GameObject.FindObjectsOfType<GameObject>()) GameObject.Destroy(old);
        new GameObject("EventSystem");
        new GameObject("AdManager").AddComponent<AdManager>();
        GameObject go = new GameObject("MenuManager");
        // Inactive until the tree below is built, so the MenuManager's Awake and OnEnable run only
        // at the activation near the end, with its fields filled in.
        go.SetActive(false);
        root = go.transform;
        menu = go.AddComponent<MenuManager>();
        go.AddComponent<AudioSource>();

        string shop = "ShopsUI/GetCrystalsUI/AdaptivePanel/Content/Animation/", menuButtons = "MenuUI/AdaptivePanel/";
        string indicators = "AlwaysOnUI/AdaptivePanel/IndicatorsPanel/", settingsPanel = "SettingsUI/AdaptivePanel/SettingsPanel/Content/SettingsPanel/";
        Add<Button>(shop + "ShopElemAd");
        foreach (string path in new[] { shop + "ShopElemVideo", shop + "ShopElemPack1", shop + "ShopElemPack2",
            menuButtons + "ButtonMoreGames", menuButtons + "UpperButtonsPanel/btnSupport", menuButtons + "UpperButtonsPanel/btnLeaderboard",
            menuButtons + "LowerButtonsPanel/btnMultiplayer", indicators + "CrystalsCountPanel/CrystalCout/CrystalPlusButton",
            indicators + "RankPanel/RankCount/RankPlusButton", settingsPanel + "Lower",
            "LevelSelectUI/AdaptivePanel/LevelSelectPanel/LevelScrollGrid/Content/LevelRow_4/btnComingSoon" }) Node(path);
        foreach (string path in new[] { shop + "ShopElemAd/ShopItemPanel/plusOneText", menuButtons + "LowerButtonsPanel/btnArmory/ArmoryText",
            menuButtons + "LowerButtonsPanel/btnSingleplayer/SingleplayerText",
            "ShopsUI/GetExpUi/AdaptivePanel/Content/Animation/ExpBonusButton2/PricePanel/PriceText",
            "DialogsUI/ClientDepricatedUI/ClientOutdatedText", "DialogsUI/ServerDepricatedUI/ServerOutdatedText" }) Add<Text>(path);

        UIScreenSettings settings = Add<UIScreenSettings>("SettingsUI");
        settings.screenType = UIScreen.UIScreenType.MenuSettingsUI;
        settings.signInButton = Node(settingsPanel + "Upper/btnSignIn");
        UIScreen login = Add<UIScreen>("LoginUI");
        login.screenType = UIScreen.UIScreenType.MenuLoginUI;
        menu.uiScreens = new[] { Add<UIScreen>("MenuUI"), settings, login };
        settings.gameObject.SetActive(false);
        login.gameObject.SetActive(false);

        UISingleScreenExpShop expShop = Add<UISingleScreenExpShop>("ShopsUI/GetExpUi");
        expShop.levelText = Add<Text>("ShopsUI/GetExpUi/AdaptivePanel/Content/LevelText");
        menu.getExpPanel = expShop;
        menu.getCrystalsPanel = Add<UISingleScreenBase>("ShopsUI/GetCrystalsUI");
        menu.myClientDepricatedPanel = Add<UISingleScreenBase>("DialogsUI/ClientDepricatedUI");
        menu.serverDepricatedPanel = Add<UISingleScreenBase>("DialogsUI/ServerDepricatedUI");
        menu.exitDialogPanel = Add<UISingleScreenBase>("DialogsUI/ExitDialogUI");
        menu.updateDialogPanel = Add<UISingleScreenBase>("DialogsUI/UpdateDialogUI");
        // Hides each single-screen panel under the menu; with settings and login hidden above,
        // MenuUI is the only screen left active.
        foreach (UISingleScreenBase panel in root.GetComponentsInChildren<UISingleScreenBase>()) panel.gameObject.SetActive(false);
        Add<ArmoryManager>("ArmoryUI").levelText = Add<Text>("ArmoryUI/LevelText");

        go.SetActive(true);
        // Sixty frames of 1/60 s are one second for Start, Update and coroutines to run.
        Frames(60);
        return menu;
    }

    /// <summary>
    /// Walks the slash-separated path from root, reusing any existing child, active or not, and
    /// creating missing ones, so "ArmoryUI/LevelText" after "ArmoryUI" adds only LevelText and a
    /// repeated path returns the same object.
    /// </summary>
    static GameObject Node(string path)
    {
        Transform parent = root;
        foreach (string name in path.Split('/'))
        {
            Transform child = parent.Find(name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                child.parent = parent;
            }
            parent = child;
        }
        return parent.gameObject;
    }

    static T Add<T>(string path) where T : Component, new() => Node(path).AddComponent<T>();

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) MonoBehaviour.RunFrame();
    }

    // One input line, then a second of frames.
    public static void Run(string line)
    {
        // At most three words, so the argument may hold spaces: "MenuManager OnWatchVideoCallBack
        // video" sends OnWatchVideoCallBack with "video" to the active object named MenuManager.
        string[] words = line.Split(' ', 3);
        // The target is the second word for click and the first otherwise; for escape the lookup
        // is made but not used.
        GameObject target = GameObject.Find(words[words[0] == "click" ? 1 : 0]);
        if (words[0] == "escape")
        {
            // Held for exactly one frame so it counts as a single press.
            Input.held = KeyCode.Escape;
            Frames(1);
            Input.held = null;
        }
        else if (target == null) Console.WriteLine(line + ": object not found");
        else if (words[0] == "click") target.GetComponent<Button>().onClick.Invoke();
        else target.SendMessage(words[1], words.Length > 2 ? words[2] : null);
        // A second of frames after every line lets what it started run on.
        Frames(60);
    }

    public static string Status()
    {
        string panels = "";
        // Panels appear in opening order, as UISingleScreenBase appends them to this list.
        foreach (UISingleScreenBase panel in menu.singleScreens) panels += " " + panel.name;
        return "crystals " + CrystalsManager.GetCrystalsCount() + ", experience " + CrystalsManager.GetExperienceCount()
            + ", CashCount " + PlayerPrefs.GetInt("CashCount") + ", screen " + menu.activeUiScreen.screenType + ", panels:" + panels;
    }
}
