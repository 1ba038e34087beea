/*
 * Main-menu controller for a Unity scene, built on UIManager. On Awake it starts the shared
 * managers, unlocks starting content, rewires and hides parts of the menu hierarchy, and sets up a
 * daily-limited crystal reward button. Start then waits two frames before opening the main menu
 * and any pending version-mismatch dialog. Crystal, experience, leaderboard and cloud-save
 * requests go through static managers, and login-gated actions set a flag on GooglePGSHelper
 * before switching to the login screen. Event handlers are subscribed in OnEnable and removed in
 * OnDisable, and Update maps the Escape key to closing dialogs or going back.
 */
using System.Collections;
using System.Collections.Generic;
using BeardedManStudios.Network;
using UnityEngine;
using Stores;

using System;
using UnityEngine.UI;

public class MenuManager : UIManager
{
    public UISingleScreenBase myClientDepricatedPanel;
    public UISingleScreenBase serverDepricatedPanel;
    public UISingleScreenBase exitDialogPanel;
    public UISingleScreenBase getCrystalsPanel;
    public UISingleScreenBase getExpPanel;
    public UISingleScreenBase updateDialogPanel;
   
    

    protected GameObject EventSystem;
    protected int _levelsUnlocked;
    protected int targetUnlocked;
    protected int currentModelPrice;

    protected AdManager adManager;

    /// <summary>
    /// Set by the constructor, so it points at the most recently constructed MenuManager;
    /// getInstance only creates a new object when none exists yet.
    /// </summary>
    private static MenuManager instance;

    /// <summary>
    /// Use to change the state of the <see cref="GameManager"/>. See <see cref="GameStateType"/>
    /// </summary>
    public string startState = "menu";

    public MenuManager()
    {
        instance = this;
    }

    /// <summary>
    /// Walks the hierarchy depth-first by recursion and logs each child's name together with its
    /// parent's name, down to every descendant.
    /// </summary>
    public void OnShowChild(Transform parent)
    {

        for (int i = 0; i < parent.childCount; i++)
        {
           
            UnityEngine.Debug.Log("父对象的名字是" + parent.name + "子对象的名字是" + parent.GetChild(i).name);
            OnShowChild(parent.GetChild(i));
       
        }
       

    }

    public static MenuManager getInstance()
    {
        if (instance == null)
        {
             // The new GameObject's AddComponent runs the constructor, which also assigns
             // instance.
             instance = new GameObject("MenuManager").AddComponent<MenuManager>();
        }
        return instance;
    }



    public static string MidState
    {
        get { return "z}2G"; }
    }

    public static string EndState
    {
        get { return "}T6m"; }
    }

    public void getFreeDiamond()
    {
        UnityEngine.Debug.Log("获取免费水晶");
        toastText("恭喜获得20水晶！");
        CrystalsManager.ChangeCrystalsCount(20);
    }
    /// <summary>
    /// Costs 1000 crystals, the price that ShowGetExpScreen writes into the exp shop. On purchase
    /// it sets experience to the maximum, refreshes the armory selection if an armory exists and
    /// rebuilds the exp shop panel. Otherwise it opens the get-crystals dialog.
    /// </summary>
    public void getMaxLevel()
    {
        UnityEngine.Debug.Log("获取最大等级");
        // The price shown is 1000, so a balance of exactly 1000 buys the max level.
        if (CrystalsManager.GetCrystalsCount() >= 1000)
        {
            CrystalsManager.ChangeCrystalsCount(-1000);
            CrystalsManager.SetExperienceCount(ExperienceVisualizer.GetMaxExpCount(), true);
            ArmoryManager _armoryManager = ObjectFinder.GetArmorymanager();
            if (_armoryManager != null)
            {
                _armoryManager.ReselectItem();
            }

            UISingleScreenExpShop.ReinitializePanel();

        }
        else
        {
            ShowGetCrystalsScreen();
        }
       
    }

    void toastText(object str)
    {
        YAdsController.ShowToast1(str.ToString());
    }

    void OnShowText(Transform parent)
    {
        // GetComponentsInChildren also returns a Text on parent itself, but by default skips
        // inactive children.
        Text[] texts = parent.GetComponentsInChildren<Text>();
        for (int i = 0; i < texts.Length; i++)
        {
            UnityEngine.Debug.Log("字体父对象的名字是：" + texts[i].transform.parent.name + "字体的名字是：" + texts[i].transform.name + "字体是" + texts[i].text);
        }
    }

    /// <summary>
    /// Same bookkeeping as the ShopElemAd button: spends one daily claim and grants 2 crystals, but
    /// without checking that a claim remains.
    /// </summary>
    void OnWatchVideoCallBack(string id)
    {
        PlayerPrefs.SetInt("CashCount", PlayerPrefs.GetInt("CashCount") - 1);
        CrystalsManager.ChangeCrystalsCount(2);
    }

    void Awake()
    {
      

        // The object is found by name, so the name set below must stay "AndroidCallUnity" or a
        // second controller object is created on every menu load.
        if (!GameObject.Find("AndroidCallUnity"))
        {

            GameObject go = new GameObject();
            go.name = "AndroidCallUnity";
            go.AddComponent<YAdsController>();
        }

        Time.timeScale = 1f;
        Application.targetFrameRate = 60;

        // The managers are initialised before FindComponents and UnlockStartContent, so later
        // steps see ready managers and default unlock keys.
        CrystalsManager.Initialise();

        GooglePGSHelper.Initialise();

        LocalisationManager.Initialise();
        ObjectFinder.Initialise();
        FindComponents();

        UnlockStartContent();

        // EventSystem is only assigned in FindComponents, so this toggle has to come after it.
        EventSystem.SetActive(false);
        EventSystem.SetActive(true);

        Networking.Disconnect();



        // These Find paths depend on the exact scene hierarchy; if an object is renamed or moved,
        // Find returns null and the chained .gameObject throws, stopping the rest of Awake.
        transform.Find("MenuUI/AdaptivePanel/ButtonMoreGames").gameObject.SetActive(false);
        transform.Find("MenuUI/AdaptivePanel/UpperButtonsPanel/btnSupport").gameObject.SetActive(false);
        transform.Find("MenuUI/AdaptivePanel/UpperButtonsPanel/btnLeaderboard").gameObject.SetActive(false);

        transform.Find("MenuUI/AdaptivePanel/LowerButtonsPanel/btnMultiplayer").gameObject.SetActive(false);

        //去掉增加水晶
        transform.Find("AlwaysOnUI/AdaptivePanel/IndicatorsPanel/CrystalsCountPanel/CrystalCout/CrystalPlusButton").gameObject.SetActive(false);
        transform.Find("AlwaysOnUI/AdaptivePanel/IndicatorsPanel/RankPanel/RankCount/RankPlusButton").gameObject.SetActive(false);

        //修改购买砖石弹出界面和内容
        transform.Find("ShopsUI/GetCrystalsUI/AdaptivePanel/Content/Animation/ShopElemAd/ShopItemPanel/plusOneText").GetComponent<Text>().text = "2";

        transform.Find("LevelSelectUI/AdaptivePanel/LevelSelectPanel/LevelScrollGrid/Content/LevelRow_4/btnComingSoon").gameObject.SetActive(false);

        transform.Find("SettingsUI/AdaptivePanel/SettingsPanel/Content/SettingsPanel/Lower").gameObject.SetActive(false);
        transform.Find("SettingsUI/AdaptivePanel/SettingsPanel/Content/SettingsPanel/Upper").localScale = new Vector3(1, 0.7f, 1);

        //替换文字
        transform.Find("MenuUI/AdaptivePanel/LowerButtonsPanel/btnArmory/ArmoryText").GetComponent<Text>().text = "军械库";
        transform.Find("MenuUI/AdaptivePanel/LowerButtonsPanel/btnSingleplayer/SingleplayerText").GetComponent<Text>().text = "开始游戏";




        //领取砖石次数重置
        string date  = System.DateTime.Now.ToString("yyyyMMdd");
        // The key is today's date as yyyyMMdd. The first launch on a new day finds no such key,
        // resets the claim budget to 5 and marks the day, so later launches that day keep the
        // remaining count.
        if (!PlayerPrefs.HasKey(date)){
            UnityEngine.Debug.Log("sasa保存的日期是："+date);
            PlayerPrefs.SetInt("CashCount", 5);
            PlayerPrefs.SetInt(date, 1);
        }

        //控件隐藏显示
        GameObject tfCashObj = transform.Find("ShopsUI/GetCrystalsUI/AdaptivePanel/Content/Animation").gameObject;
        if (tfCashObj != null)
        {
            // Children 0 and 1 of the Animation object stay visible and every later child is
            // hidden.
            for (int i = 0; i < tfCashObj.transform.childCount; i++)
            {
                if (i > 1)
                {
                    tfCashObj.transform.GetChild(i).gameObject.SetActive(false);
                }

            }
        }


        // Each click while claims remain grants 2 crystals and spends one claim. After 5 clicks,
        // CashCount is 0 and later clicks only show the daily-limit toast until the next day's
        // reset.
        transform.Find("ShopsUI/GetCrystalsUI/AdaptivePanel/Content/Animation/ShopElemAd").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (PlayerPrefs.GetInt("CashCount") > 0)
            {
                CrystalsManager.ChangeCrystalsCount(2);

                YAdsController.ShowToast1("成功获得"+2+"个砖石");

                PlayerPrefs.SetInt("CashCount", PlayerPrefs.GetInt("CashCount") - 1);

            }
            else
            {
                YAdsController.ShowToast1("每日领取次数已达上限，请明日再来领取！");
            }

        });

    }

    void Start()
    {
        Time.timeScale = 1f;
        StartCoroutine(StartUI());
    }

    public void Rate()
    {
        
    }

    public void ShowMoreGames()
    {
    }

    public void ShowAd(string type)
    {
    }

    /// <summary>
    /// Fades the image's CanvasGroup from opaque toward transparent over one second, one step per
    /// frame. For example, after 0.5 s alpha is 0.5. The image must carry a CanvasGroup.
    /// </summary>
    protected IEnumerator ShowFlashEffect(Image image)
    {
        CanvasGroup cg = image.GetComponent<CanvasGroup>();

        float count = 0;
        float time = 1f;

        while (count < time)
        {
            cg.alpha = 1.0f - count / time;

            count += Time.deltaTime;
            yield return null;
        }
    }

    public override void ShowSignInButton(bool show)
    {
        // Only the first screen of type MenuSettingsUI is updated; the loop stops there.
        for (int i = 0; i < uiScreens.Length; i++)
        {
            if (uiScreens[i].screenType == UIScreen.UIScreenType.MenuSettingsUI)
            {
                uiScreens[i].GetComponent<UIScreenSettings>().ShowSignInButton(show);
                break;
            }
        }
    }

    /// <summary>
    /// Handler for CrystalsManager.OnChangeCrystalsCount: any gain closes the get-crystals dialog,
    /// while losses and zero changes do nothing. A failure while hiding is logged and swallowed so
    /// the crystal change itself is not interrupted.
    /// </summary>
    public void ShowNotification(int changeCount)
    {
        if (changeCount > 0)
        {
            try
            {
                HideGetCrystalsScreen();
            }
            catch
            {
                Debug.Log("Mode change after purchasing failed");
            }
        }
    }

    void ShowUpdateScreen()
    {
    }

    public void ShowGetCrystalsScreen()
    {
        if (!getCrystalsPanel.ScreenActivated)
        {
            getCrystalsPanel.Localize();
            getCrystalsPanel.ActivateScreen();
        }
        // A sibling index of 0 makes Unity UI draw the exp panel first, so it sits behind the
        // crystals dialog when both are open.
        getExpPanel.transform.SetSiblingIndex(0);

       
    }

    public void HideGetCrystalsScreen()
    {
        if (getCrystalsPanel.ScreenActivated)
        {
            getCrystalsPanel.DeactivateScreen();
        }
    }

    public void ShowGetExpScreen()
    {
        if (!getExpPanel.ScreenActivated)
        {
            getExpPanel.Localize();
            getExpPanel.ActivateScreen();
        }
        //调整dialog的背景弹窗
        getCrystalsPanel.transform.SetSiblingIndex(0);
        //显示兑换1000钻石的文字
        transform.Find("ShopsUI/GetExpUi/AdaptivePanel/Content/Animation/ExpBonusButton2/PricePanel/PriceText").GetComponent<Text>().text = "1000";
       
    }

    IEnumerator StartUI()
    {
       
        // The two yields delay the menu switch by two frames after Start, giving other components
        // their own Start before ChangeMode runs.
        yield return null;
      
        yield return null;

        Networking.Disconnect();

        ChangeMode(UIScreen.UIScreenType.MenuMainUI);

        ShowVersionProblemsInfo();
    }

    void ShowVersionProblemsInfo()
    {
        // 0 means nothing to show, 1 opens the client-deprecated panel and 2 the server-deprecated
        // panel. Any other nonzero value shows no panel but is still cleared below, so the notice
        // appears at most once.
        int mismatchType = PlayerPrefs.GetInt("ClientsVersionsMismatch",0);
        if (mismatchType == 0)
        {
            return;
        }

        if (mismatchType == 1)
        {
            // The panel is localised before it is activated, so it opens with translated text.
            LocalisationManager.Initialise(myClientDepricatedPanel.gameObject);
            myClientDepricatedPanel.ActivateScreen();
        }

        if(mismatchType == 2)
        {
            LocalisationManager.Initialise(serverDepricatedPanel.gameObject);
            serverDepricatedPanel.ActivateScreen();
        }

        PlayerPrefs.SetInt("ClientsVersionsMismatch", 0);
        PlayerPrefs.Save();
    }

    public void Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Subscribed to AdManager.onVideoAdShowFinished; each finished video grants 1 crystal.
    /// </summary>
    public void videoAdSuccess()
    {
        CrystalsManager.ChangeCrystalsCount(1);
        
    }

    public void videoAdFail()
    {
        
    }

    public void videoAdSkipped()
    {
    }

    public void Share()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            string shareMessage = SmartLocalization.LanguageManager.Instance.GetTextValue("ShareMessageText");
            
        }
    }

    public override void ShowLeaderboard()
    {
        // If the user is not signed in, the flag tells GooglePGSHelper to open the leaderboard
        // once login succeeds, and the login screen is shown in the meantime.
        if (Social.Active.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            GooglePGSHelper.ShowLeaderboardAfterLogin = true;
            ChangeMode(UIScreen.UIScreenType.MenuLoginUI);
        }

    }

    /// <summary>
    /// When signed in, it starts a cloud sync and returns to the main menu; otherwise it defers the
    /// save until login through SaveAfterLogin.
    /// </summary>
    public void SaveGameInCloud()
    {
        if (Social.localUser.authenticated)
        {
            UnityEngine.Debug.Log("PGS Sync Call MenuManager");
            GooglePGSHelper.CloudSynchronise(false);
            ChangeMode(UIScreen.UIScreenType.MenuMainUI);
        }
        else
        {
            GooglePGSHelper.SaveAfterLogin = true;
            ChangeMode(UIScreen.UIScreenType.MenuLoginUI);
        }
    }

    public void ShowGPLoginDialog()
    {
        ChangeMode(UIScreen.UIScreenType.MenuLoginUI);
    }

    void UnlockStartContent()
    {
        // "game_level" + 1 yields the key "game_level1". A key is only written when it is missing
        // or 0, so progress already stored as a nonzero value is never overwritten.
        if (PlayerPrefs.GetInt("game_level" + 1, 0) == 0) PlayerPrefs.SetInt("game_level" + 1, 1);
        if (PlayerPrefs.GetInt("game_level" + 0, 0) == 0) PlayerPrefs.SetInt("game_level" + 0, 1);

        if (PlayerPrefs.GetInt(ArmoryManager.plUnl + 0, 0) == 0) PlayerPrefs.SetInt(ArmoryManager.plUnl + 0, 1);
        if (PlayerPrefs.GetInt(ArmoryManager.drUnl + 0, 0) == 0) PlayerPrefs.SetInt(ArmoryManager.drUnl + 0, 1);
        if (PlayerPrefs.GetInt(ArmoryManager.wpUnl + 0, 0) == 0) PlayerPrefs.SetInt(ArmoryManager.wpUnl + 0, 1);
        // Besides weapon 0, the weapons at indices 20 and 30 are unlocked from the start.
        if (PlayerPrefs.GetInt(ArmoryManager.wpUnl + 20, 0) == 0) PlayerPrefs.SetInt(ArmoryManager.wpUnl + 20, 1);
        if (PlayerPrefs.GetInt(ArmoryManager.wpUnl + 30, 0) == 0) PlayerPrefs.SetInt(ArmoryManager.wpUnl + 30, 1);
        if (PlayerPrefs.GetInt(ArmoryManager.mwUnl + 0, 0) == 0) PlayerPrefs.SetInt(ArmoryManager.mwUnl + 0, 1);
        if (PlayerPrefs.GetInt(ArmoryManager.mtUnl + 0, 0) == 0) PlayerPrefs.SetInt(ArmoryManager.mtUnl + 0, 1);
        if (PlayerPrefs.GetInt(ArmoryManager.peUnl + 0, 0) == 0) PlayerPrefs.SetInt(ArmoryManager.peUnl + 0, 1);

        PlayerPrefs.Save();
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the static events from calling a
        // disabled manager or adding a duplicate handler when the object is re-enabled.
        eventsSubscribe();

        Networking.Disconnect();
    }

    private void OnDisable()
    {
        eventsUnSubscribe();
        // Also stops a pending StartUI and any running escape cooldown.
        StopAllCoroutines();
    }

    private void eventsSubscribe()
    {
        AdManager.onVideoAdShowFinished += videoAdSuccess;
        CrystalsManager.OnChangeCrystalsCount += ShowNotification;
    }

    private void eventsUnSubscribe()
    {
        AdManager.onVideoAdShowFinished -= videoAdSuccess;
        CrystalsManager.OnChangeCrystalsCount -= ShowNotification;
    }

    void Update()
    {
        // GetKey is true on every frame the key is held, so escapeCooldown together with
        // EscapeCooldownCor keeps one press from closing several screens. Open dialogs are closed
        // one at a time before the active screen returns to the default.
        if (Input.GetKey(KeyCode.Escape) && !escapeCooldown)
        {
            if (singleScreens.Count > 0)
            {
                CloseLastSingleScreen();
            }
            else
            {
                if (activeUiScreen.screenType != defaultScreen) GoToDefaultScreen();           
            }
            StartCoroutine(EscapeCooldownCor());
        }
    }

    private void OnApplicationQuit()
    {

    }

    public void OnApplicationPause(bool paused)
    {
    }

    #region Utility

    protected override void FindComponents()
    {
        base.FindComponents();

        // Found by name; the scene's event system object must be called "EventSystem".
        EventSystem = GameObject.Find("EventSystem");
        adManager = FindObjectOfType<AdManager>();
        clickSource = transform.GetComponent<AudioSource>();
    }

    #endregion
}
