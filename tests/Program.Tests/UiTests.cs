// The window plumbing and the menu's windows: the hub, mode and name, the Ready screen, pause, the leaderboard, the
// shop, gift packs and free diamonds by sharing.
using GameCommon;
using UnityEngine;
using Xunit;

public class UiTests
{
    /// <summary>
    /// A shorthand for the single UIManager that every helper and test goes through.
    /// </summary>
    static UIManager UI { get { return UIManager.Instance; } }

    /// <summary>
    /// Returns the text of the first UILabel of that name under the window, inactive ones included,
    /// or null when there is none.
    /// </summary>
    static string Label(string window, string label)
    {
        foreach (UILabel l in UI.GetUI(window).GetComponentsInChildren<UILabel>(true))
        {
            if (l.name == label) return l.text;
        }
        return null;
    }

    /// <summary>
    /// Past the tutorial, today's login reward taken, to UI_Menu. Its inspector array mask is art the blank prefab
    /// lacks (the lobby load stops at mask[0]), so the test gives it the two objects and shows the menu again, as
    /// every "Return" does: the lobby loads, UI_Coin and UI_Set show, the state is Wait. The loaded lobby scene is
    /// empty (OnLoadUILevel stops at the MainCamera), so the test builds what it holds and shows the menu once more:
    /// the role show and the red dots follow.
    /// </summary>
    static GameFlow Menu(string extraSave = "")
    {
        UI_Menu.IsloadEveryLogin = false;   // a static: may be left set by an earlier test
        // Story progress 3 and guide progress 99 put the save past the tutorial. Today's date with
        // Key_IsRecReward 1 marks the login reward as taken. extraSave goes in before the closing
        // brace, so it must begin with a comma.
        GameFlow flow = Game.Start("{\"Key_IsFirstGame\":\"1\",\"Key_StoryProgress\":\"3\",\"Key_GuideProgress\":\"99\","
            + "\"Key_LastLoginDate\":\"" + System.DateTime.Now.Date.ToString() + "\",\"Key_IsRecReward\":\"1\"" + extraSave + "}", 6f);
        UI_Menu menu = (UI_Menu)UI.GetUI("UI_Menu");
        // This must be set before the menu is shown again, or the lobby load stops at mask[0].
        menu.mask = new GameObject[] { Child(menu.gameObject, "mask0"), Child(menu.gameObject, "mask1") };
        UI.ShowUI("UI_Menu");
        Game.Run(3f);
        // the lobby scene UI_xuanren is empty: build what it holds (the turntable, the camera, the role show)
        GameObject zhuantai = new GameObject("Zhuantai");
        zhuantai.tag = "Zhuantai";
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        new GameObject("PreShow").AddComponent<UI_Menu_PreShow>();
        // The second show finds the turntable, camera and role show that now exist.
        UI.ShowUI("UI_Menu");
        Game.Run(1f);
        return flow;
    }

    /// <summary>A tap on the widget name of window (the blank prefab lacks the button art, so it is made there first).</summary>
    static void Tap(string window, string name)
    {
        UIBase ui = UI.GetUI(window);
        // Find with a bare name searches direct children only.
        Transform t = ui.transform.Find(name);
        if (t == null) Child(ui.gameObject, name);
        Game.Click(name);
    }

    /// <summary>
    /// Art the Ready screen's path needs: the item grid (found by its tag "UI_ReadyGrid"), the item prefab
    /// UI/UI_Ready_Pro with its UI_ReadyItems script and widgets (its paytype sprite shows coins), and the scroll view
    /// that holds the rank list of UI_Rank_Loading (UI_Ready shows it).
    /// </summary>
    static void ReadyArt()
    {
        GameObject grid = Child(UI.UIRoot.gameObject, "ProGrid");
        // UI_Ready finds the grid by this tag, not by its name.
        grid.tag = "UI_ReadyGrid";
        GameObject pro = AssetLoader.Instance.LoadUI("UI_Ready_Pro");
        // These components go on the loaded prefab, so they must exist before UI_Ready builds its
        // items from it.
        UI_ReadyItems items = pro.AddComponent<UI_ReadyItems>();
        items.ProName = Child(pro, "ProName").AddComponent<UILabel>();
        items.ProPrice = Child(pro, "ProPrice").AddComponent<UILabel>();
        items.ProCount = Child(pro, "ProCount").AddComponent<UILabel>();
        items.Spritename = Child(pro, "Spritename").AddComponent<UISprite>();
        items.Paytype = Child(pro, "Paytype").AddComponent<UISprite>();
        items.Paytype.spriteName = "UI_Ready_CoinIcon";
        items.UsingPhoto = Child(pro, "UsingPhoto");
        items.Liuguang = Child(pro, "Liuguang");
        AssetLoader.Instance.LoadUI("UI_Rank_Loading").AddComponent<UIScrollView>();
    }

    /// <summary>The Ready screen's item of type protype; a tap on it reaches OnClickit as its button does.</summary>
    static UI_ReadyItems BuyReadyItem(string protype)
    {
        foreach (UI_ReadyItems item in UI.UIRoot.GetComponentsInChildren<UI_ReadyItems>())
        {
            if (item.thisProtype != protype) continue;
            UI_ReadyItems it = item;
            // The handler has to be set before the notify, or the click reaches nothing. Only the
            // first item of that type is bought. Without a match this returns null, and callers
            // that read the result then fail.
            UIEventListener.Get(it.gameObject).onClick = delegate { it.OnClickit(); };
            UICamera.Notify(it.gameObject, "OnClick", null);
            // One frame lets the purchase and its labels update.
            Game.Frame();
            return it;
        }
        return null;
    }

    /// <summary>
    /// Art of the reward popups that purchases show: UI_BuySuccess's firework (ParicalLihua[0]) and
    /// UI_BuysuccessToget's three reward slots in their grid.
    /// </summary>
    static void RewardPopupArt()
    {
        UI_BuySuccess success = AssetLoader.Instance.LoadUI("UI_BuySuccess").GetComponent<UI_BuySuccess>();
        success.ParicalLihua = new GameObject[] { Child(success.gameObject, "Lihua") };
        UI_BuysuccessToget toget = AssetLoader.Instance.LoadUI("UI_BuysuccessToget").GetComponent<UI_BuysuccessToget>();
        GameObject grid = Child(toget.gameObject, "Grid");
        grid.AddComponent<UIWidget>();
        grid.AddComponent<UIGrid>();
        // These are three slots, one per reward the popup can list.
        toget.Rewards = new UISprite[3];
        toget.Rewardcount = new UILabel[3];
        toget.Rewardname = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            toget.Rewards[i] = Child(grid, "Reward" + i).AddComponent<UISprite>();
            toget.Rewardcount[i] = Child(grid, "Count" + i).AddComponent<UILabel>();
            toget.Rewardname[i] = Child(grid, "Name" + i).AddComponent<UILabel>();
        }
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    [Fact]
    public void WindowShownByNameInitsOnceShowsHidesAndHearsEventsUntilDisposed()
    {
        Menu();
        // UI_Menu shows UI_Coin; UI_Coin's Init fills its labels and registers for UpdataCoinData.
        Assert.True(UI.IsShowing("UI_Coin"));
        UIBase coin = UI.GetUI("UI_Coin");
        // 1500 is the coin count of this save when UI_Coin first inits.
        Assert.Equal("1500", Label("UI_Coin", "CoinCount"));

        UI.CloseUI("UI_Coin", false);
        Assert.False(UI.IsShowing("UI_Coin"));
        Assert.False(coin.gameObject.activeSelf);
        Assert.Same(coin, UI.GetUI("UI_Coin"));

        // This changes the count while the window is hidden, so a second Init would show 1234.
        SaveDataManager.CoinCount = 1234;
        Assert.Same(coin, UI.ShowUI("UI_Coin"));
        Assert.True(UI.IsShowing("UI_Coin"));
        Assert.Equal("1500", Label("UI_Coin", "CoinCount"));   // Init ran once only

        UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);   // as GameFlow.Pay raises it
        Assert.Equal("1234", Label("UI_Coin", "CoinCount"));

        UILabel coinLabel = ((UI_Coin)coin).CoinCount;
        UI.CloseUI("UI_Coin", true);
        // Unity destroys objects at the end of the frame, so the checks wait one frame.
        Game.Frame();
        Assert.Null(UI.GetUI("UI_Coin"));
        // This uses Unity's == for a destroyed object. The C# reference itself is not null.
        Assert.True(coin == null);
        // If Dispose had not unregistered, this would turn the held label into "99".
        SaveDataManager.CoinCount = 99;
        UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
        Assert.Equal("1234", coinLabel.text);   // Dispose unregistered: the event no longer reaches it
    }

    [Fact]
    public void MenuHubButtonsOpenTheirWindows()
    {
        GameFlow flow = Menu();
        Assert.Equal((long)GameFlowState.E_Wait, flow.CurrentState);
        Assert.Equal(SaveDataManager.CoinCount.ToString(), Label("UI_Coin", "CoinCount"));
        Assert.Equal(SaveDataManager.DiamondCount.ToString(), Label("UI_Coin", "DiamondCount"));
        UI_Menu menu = (UI_Menu)UI.GetUI("UI_Menu");
        Assert.Equal(TaskAssetManager.Instance.HasRewardAllItem, menu.Taskhasreward.gameObject.activeSelf);
        Assert.Equal(AchieveAssetManager.Instance.HasRewardAllItem, menu.Achieventhasreward.gameObject.activeSelf);

        string[,] hub = {
            { "UI_Menu_StartButton", "UI_SelectMode" }, { "UI_Menu_Rank", "UI_Rank" },
            { "UI_Menu_ChengJiu", "UI_Achievement" }, { "UI_Menu_TaskButton", "UI_TaskAndAchieve" },
            { "UI_Menu_xunbao", "UI_GiftSend" }, { "UI_Menu_BtnFreeDiamond", "UI_FreeDiamond" },
            { "UI_Menu_BtnShop", "UI_Shop" },
        };
        // Each window closes before the next tap because the menu must be showing for it. The shop
        // is last and left open, since it closes the menu itself.
        for (int i = 0; i < hub.GetLength(0); i++)
        {
            Assert.True(UI.IsShowing("UI_Menu"), "menu before " + hub[i, 0]);
            Tap("UI_Menu", hub[i, 0]);
            Assert.True(UI.IsShowing(hub[i, 1]), hub[i, 0] + " opens " + hub[i, 1]);
            if (i < hub.GetLength(0) - 1) UI.CloseUI(hub[i, 1]);
        }
        Assert.False(UI.IsShowing("UI_Menu"));   // the shop closes the rest
    }

    [Fact]
    public void EndlessModeAsksForANameRejectsSensitiveWordsAndSavesItEscaped()
    {
        Menu(",\"Key_LevelProgress\":\"16\"");
        ReadyArt();
        Tap("UI_Menu", "UI_Menu_StartButton");
        // Key_LevelProgress 16 appears as chapter 2, level 17.
        Assert.Contains("第2章", Label("UI_SelectMode", "levelInfo"));
        Assert.Contains("17关", Label("UI_SelectMode", "levelInfo"));

        Tap("UI_SelectMode", "EndlessMode");
        Game.Run(1f);
        Assert.True(UI.IsShowing("UI_Name4Sex"));
        Assert.False(UI.IsShowing("UI_SelectMode"));
        UIInput input = UI.GetUI("UI_Name4Sex").transform.Find("mInput").GetComponent<UIInput>();
        Assert.False(string.IsNullOrEmpty(input.value));   // a random default name

        input.value = "大笨蛋";
        Tap("UI_Name4Sex", "ButtonOk");
        Assert.Equal("不能包含敏感词汇", Label("UI_TipFrame", "Content"));
        Assert.True(UI.IsShowing("UI_Name4Sex"));
        Assert.True(string.IsNullOrEmpty(SaveDataManager.EndLessModePlayerName));

        input.value = "小明&Co";
        Tap("UI_Name4Sex", "ButtonOk");
        Assert.Equal("小明&Co", SaveDataManager.EndLessModePlayerName);
        // The name is stored URL-encoded from its UTF-8 bytes: each Chinese character gives three
        // %xx groups, & becomes %26, and ASCII letters stay as they are.
        Assert.Equal("%e5%b0%8f%e6%98%8e%26Co", SaveDataManager.GetData("Key_EndlessMode_PlayerName"));
        Assert.False(UI.IsShowing("UI_Name4Sex"));
        Assert.True(UI.IsShowing("UI_Ready"));
    }

    [Fact]
    public void ReadyScreenBuysItemsWithCoinsOrDiamondsUpToTheCapAndNothingWhenShort()
    {
        Menu(",\"Key_EndlessMode_PlayerName\":\"Tester\"");
        ReadyArt();
        Tap("UI_Menu", "UI_Menu_StartButton");
        Tap("UI_SelectMode", "EndlessMode");
        Game.Run(1f);
        Assert.True(UI.IsShowing("UI_Ready"));

        int coins = SaveDataManager.CoinCount;
        // The shield costs 500 coins, so 1500 becomes 1000.
        UI_ReadyItems shield = BuyReadyItem("ProtectionPro");
        Assert.Equal(1, SaveDataManager.ProtectionProCount);
        Assert.Equal(coins - 500, SaveDataManager.CoinCount);
        Assert.Equal("1", shield.ProCount.text);
        Assert.Equal((coins - 500).ToString(), Label("UI_Coin", "CoinCount"));

        int diamonds = SaveDataManager.DiamondCount;
        BuyReadyItem("GhostDrugPro");
        Assert.Equal(1, SaveDataManager.GhostDrugProCount);
        // The ghost drug is paid in diamonds: 3 per item.
        Assert.Equal(diamonds - 3, SaveDataManager.DiamondCount);

        SaveDataManager.ProtectionProCount = 99;   // the most the save keeps of an item
        coins = SaveDataManager.CoinCount;
        BuyReadyItem("ProtectionPro");
        Assert.Equal(99, SaveDataManager.ProtectionProCount);
        // At the cap nothing is charged, and the tip shows instead.
        Assert.Equal(coins, SaveDataManager.CoinCount);
        Assert.Equal("道具数量已达上限", Label("UI_TipFrame", "Content"));

        // 100 coins is below the magnet's price. The buy is refused, and neither count nor coins
        // change.
        SaveDataManager.CoinCount = 100;
        BuyReadyItem("MagentPro");
        Assert.Equal(0, SaveDataManager.MagentProoCount);
        Assert.Equal(100, SaveDataManager.CoinCount);
    }

    [Fact]
    public void LeaderboardIsSimulatedOncePerDayWithYourHighScoreAndSavesYourRank()
    {
        // the very first visit: no list is cached and no date saved
        Menu(",\"Key_EndlessMode_PlayerName\":\"Tester\",\"Key_HighScoreInEndless\":\"59000\"");
        Assert.True(((UI_Menu)UI.GetUI("UI_Menu")).mButtonRank.activeSelf);
        Tap("UI_Menu", "UI_Menu_Rank");
        Assert.True(UI.IsShowing("UI_Rank"));
        int count = SaveDataManager.GetSavaData("Rank_List_Count");
        // This is only the first visit if no earlier Rank_List cache or date is in the save.
        Assert.Equal(121, count);   // the 120 rows of the Rank table and you
        string[] first = RankCache(count);
        int me = System.Array.FindIndex(first, e => e.StartsWith("-1_"));
        Assert.Equal("-1_" + (me + 1) + "_Tester_59000", first[me]);
        Assert.Equal(4, me + 1);   // base 59040+ always draws above 59000, base 58560 (+0..199) never does

        UI.CloseUI("UI_Rank");
        Tap("UI_Menu", "UI_Menu_Rank");
        Assert.Equal(first, RankCache(count));   // same day: the cached list

        // Any day other than today counts as a new day. On the 1st, 1 would equal today, so 2 is
        // used.
        SaveDataManager.DateDay = System.DateTime.Now.Day == 1 ? 2 : 1;
        UI.CloseUI("UI_Rank");
        Tap("UI_Menu", "UI_Menu_Rank");
        Assert.NotEqual(first, RankCache(count));   // a new day: scores drawn again
        // DateDay is a float, which is why the day is cast.
        Assert.Equal((float)System.DateTime.Now.Day, SaveDataManager.DateDay);

        // after a run that raised your rank, UI_Balance shows the rank-up screen; leaving it saves the rank
        string[] now = RankCache(count);
        int myRank = System.Array.FindIndex(now, e => e.StartsWith("-1_")) + 1;
        // The score label is added to the loaded prefab before ShowUI, so the window shows it.
        GameObject score = AssetLoader.Instance.LoadUI("UI_Rank_Result").transform.Find("mSpriteScore").gameObject;
        Child(score, "Label").AddComponent<UILabel>();   // art: the score label inside its sprite
        UI.ShowUI("UI_Rank_Result");
        Game.Frame();
        Tap("UI_Rank_Result", "1_Button_Go");
        Assert.Equal(myRank, SaveDataManager.HistoryHighestRank);
    }

    static string[] RankCache(int count)
    {
        string[] res = new string[count];
        // The cache keys run from Rank_List0 to Rank_List(count-1).
        for (int i = 0; i < count; i++) res[i] = SaveDataManager.GetData("Rank_List" + i);
        return res;
    }

    /// <summary>
    /// A shop item as UI_Shop_Dispatcher builds it in its grid from the prefab's item data (the data is art: the blank
    /// dispatcher has none), with its background "0_Sprite_Bg" whose tap reaches OnClickEvent.
    /// </summary>
    static GameObject ShopItem(UI_Shop.UI_Shop2_Type type, int sdkId, int pay, int buy, UI_Shop_Item.UI_Shop2_ItemData.MoneyType money)
    {
        UIBase shop = UI.GetUI("UI_Shop");
        UI_Shop_Dispatcher dispatcher = shop.GetComponentInChildren<UI_Shop_Dispatcher>();
        if (dispatcher == null)
            dispatcher = NGUITools.AddChild(shop.gameObject, AssetLoader.Instance.LoadUI("UI_Shop_Dispatcher")).GetComponent<UI_Shop_Dispatcher>();
        GameObject go = NGUITools.AddChild(dispatcher.GetComponentInChildren<UIGrid>().gameObject, AssetLoader.Instance.LoadUI("UI_Shop_Item"));
        UI_Shop_Item item = go.GetComponent<UI_Shop_Item>();
        item.SetShopType(type);
        item.SetFoodType(PetFoodData.FoodType.Apple);
        item.SetSDKBuyID(sdkId);
        item.SetIcon("UI_Shop2_Icon");
        item.SetMoney("UI_Shop2_Money", pay, buy, money);
        GameObject bg = Child(go, "0_Sprite_Bg");
        UIEventListener.Get(bg).onClick = item.OnClickEvent;
        return bg;
    }

    static void TapAndWait(GameObject widget)
    {
        UICamera.Notify(widget, "OnClick", null);
        // 0.2 s gives the billing answer and the reward popup time to arrive.
        Game.Run(0.2f);
    }

    [Fact]
    public void ShopTopUpsGoThroughBillingAndInGameBuysSpendCurrency()
    {
        Menu();
        RewardPopupArt();
        Tap("UI_Menu", "UI_Menu_BtnShop");
        int coins = SaveDataManager.CoinCount, diamonds = SaveDataManager.DiamondCount;

        GameObject diamondItem = ShopItem(UI_Shop.UI_Shop2_Type.Diamond, 1, 6, 60, UI_Shop_Item.UI_Shop2_ItemData.MoneyType.RMB);
        GameObject coinItem = ShopItem(UI_Shop.UI_Shop2_Type.Coin, 2, 2, 2000, UI_Shop_Item.UI_Shop2_ItemData.MoneyType.RMB);
        TapAndWait(diamondItem);
        // PurchaseAnswersPaid is false by default, so billing reports a failure and nothing is
        // given.
        Assert.Equal("支付失败", Label("UI_TipFrame", "Content"));
        Assert.Equal(diamonds, SaveDataManager.DiamondCount);

        // This is a static. The finally resets it so later tests get failed payments again.
        AndroidSide.PurchaseAnswersPaid = true;
        try
        {
            TapAndWait(diamondItem);
            TapAndWait(coinItem);
        }
        finally
        {
            AndroidSide.PurchaseAnswersPaid = false;
        }
        Assert.Equal(diamonds + 60, SaveDataManager.DiamondCount);
        Assert.Equal(coins + 2000, SaveDataManager.CoinCount);

        int blood = SaveDataManager.BloodCount;
        TapAndWait(ShopItem(UI_Shop.UI_Shop2_Type.Blood, -1, 10, 5, UI_Shop_Item.UI_Shop2_ItemData.MoneyType.Diamond));
        Assert.Equal(blood + 5, SaveDataManager.BloodCount);
        // 60 diamonds from the top-up minus 10 for the five hearts gives +50.
        Assert.Equal(diamonds + 50, SaveDataManager.DiamondCount);
        TapAndWait(ShopItem(UI_Shop.UI_Shop2_Type.Food, -1, 300, 3, UI_Shop_Item.UI_Shop2_ItemData.MoneyType.Coin));
        Assert.Equal(3, SaveDataManager.GetFoodCount((int)PetFoodData.FoodType.Apple));
        // 2000 coins from the top-up minus 300 for the three apples gives +1700.
        Assert.Equal(coins + 1700, SaveDataManager.CoinCount);

        UI.CloseUI("UI_Shop");   // leaving the shop saves
        // The save is a JSON file named SaveData, with every value stored as a string.
        string saved = System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "SaveData"));
        Assert.Contains("\"Key_DiamondCount\":\"" + (diamonds + 50) + "\"", saved);
    }

    [Fact]
    public void GiftPacksGiveNothingUnpaidAndTheirContentsWhenPaid()
    {
        Menu();
        RewardPopupArt();
        int blood = SaveDataManager.BloodCount;
        Tap("UI_Set", "UI_Menu_LiBao1");
        Assert.True(UI.IsShowing("UI_GiftSend"));
        Tap("UI_GiftSend", "UI_ExperienceGift_BuyBtn");
        Game.Run(0.2f);
        Assert.Equal("支付失败", Label("UI_TipFrame", "Content"));
        // A failed payment still closes the gift window.
        Assert.False(UI.IsShowing("UI_GiftSend"));
        Assert.Equal(blood, SaveDataManager.BloodCount);
        Assert.Equal(0, SaveDataManager.IsBuyExperienceGift);

        AndroidSide.PurchaseAnswersPaid = true;
        try
        {
            Tap("UI_Set", "UI_Menu_LiBao1");
            Tap("UI_GiftSend", "UI_ExperienceGift_BuyBtn");
            Game.Run(0.2f);
            // The paid experience pack adds 25 hearts.
            Assert.Equal(blood + 25, SaveDataManager.BloodCount);
            Assert.Equal(1, SaveDataManager.IsBuyExperienceGift);
            Tap("UI_BuysuccessToget", "BtnOK");   // shows UI_Set again: the experience pack's button goes (once only)
            Assert.False(((UI_Set)UI.GetUI("UI_Set")).Menu_LiBao1.activeSelf);
        }
        finally
        {
            AndroidSide.PurchaseAnswersPaid = false;
        }
    }

    [Fact]
    public void FreeDiamondsNeedASuccessfulShare()
    {
        Menu();
        int coins = SaveDataManager.CoinCount, diamonds = SaveDataManager.DiamondCount, blood = SaveDataManager.BloodCount;
        Tap("UI_Menu", "UI_Menu_BtnFreeDiamond");
        GameObject share = UI.GetUI("UI_FreeDiamond").transform.Find("mBtnShare").gameObject;
        Assert.True(share.activeSelf);
        // Game.Click goes by name, so the share button is renamed to the name the click is sent
        // to.
        share.name = "3_Sprite_BtnShare";
        Game.Click("3_Sprite_BtnShare");
        Game.Run(0.5f);
        Assert.Equal(coins, SaveDataManager.CoinCount);
        Assert.Equal(diamonds, SaveDataManager.DiamondCount);
        Assert.Equal(blood, SaveDataManager.BloodCount);
        // The key is written only on a successful share, and this one has none.
        Assert.False(SaveDataManager.IsExistKey("UI_FreeDiamond"));
        Assert.True(share.activeSelf);

        // once shared, the button stays hidden
        SaveDataManager.SaveData("UI_FreeDiamond", "OK");
        UI.CloseUI("UI_FreeDiamond");
        Tap("UI_Menu", "UI_Menu_BtnFreeDiamond");
        Assert.False(UI.GetUI("UI_FreeDiamond").transform.Find("mBtnShare").gameObject.activeSelf);
    }

    static void ResumeApp()
    {
        // The app going to the background and coming back. The frame after each change lets the
        // game see it, and on return the pause menu shows.
        EngineHost.Pause(true);
        Game.Frame();
        EngineHost.Pause(false);
        Game.Frame();
    }

    [Fact]
    public void PauseStopsTimeContinueRestoresItAndALevelRestartCostsAHeart()
    {
        // a clean save plays the tutorial level: a Level run (its level has no SceneRoot, so its load screen stays up;
        // the test closes it as the finished load does)
        GameFlow flow = Game.Start(null, 5f);
        // A clean save plays the tutorial level.
        Game.Click("ReturnButton");
        Game.Run(3f);
        Assert.Equal((long)GameFlowState.E_Level, flow.CurrentState);
        ResumeApp();
        Assert.False(UI.IsShowing("UI_PauseMenu"));   // not over a loading screen
        UI.CloseUI("UI_LoadingStart");

        ResumeApp();
        Assert.True(UI.IsShowing("UI_PauseMenu"));
        // The pause menu stops time, and Continue puts it back to 1.
        Assert.Equal(0f, Time.timeScale);
        Tap("UI_PauseMenu", "UI_PauseMenu_ContinueGamebg");
        Assert.False(UI.IsShowing("UI_PauseMenu"));
        Assert.Equal(1f, Time.timeScale);

        int blood = SaveDataManager.BloodCount;
        ResumeApp();
        Tap("UI_PauseMenu", "UI_PauseMenu_AgainGame_Level");   // G_LevelMode.ReStart then stops at the missing level
        // A restart costs one heart and leaves time running.
        Assert.Equal(blood - 1, SaveDataManager.BloodCount);
        Assert.Equal(1f, Time.timeScale);

        SaveDataManager.BloodCount = 0;
        ResumeApp();
        Tap("UI_PauseMenu", "UI_PauseMenu_AgainGame_Level");
        // With no hearts the restart is refused: the count stays 0 and the tip points to the shop.
        Assert.Equal(0, SaveDataManager.BloodCount);
        Assert.Equal("没有体力了,快去商店购买吧", Label("UI_TipFrame", "Content"));
    }
}
