// Progress and rewards: daily login, stamina, tasks, achievements, lucky wheel, endless results and a cleared story
// level.
// The windows' inspector arrays and the lobby scene's objects are art that is not here: the pieces the scene would
// hold are built on the window prefabs (as the UI loader holds them) before the windows are first shown.
using System;
using System.Collections.Generic;
using System.Reflection;
using GameCommon;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests progress and rewards by starting a fresh game from a crafted save and clicking through the
/// lobby windows. They assert against SaveDataManager, TmpSaveData and the shown UI. Every test
/// begins with StartInLobby, which resets the statics that earlier tests in the same process may
/// have changed.
/// </summary>
public class ProgressTests
{
    static string Today { get { return DateTime.Now.Date.ToString(); } }
    static string Yesterday { get { return DateTime.Now.Date.AddDays(-1).ToString(); } }

    /// <summary>A save past the tutorial with extra "key":"value" pairs.</summary>
    static string Save(string extra)
    {
        // TrimEnd removes every trailing '}', so the save is assumed to end with a single closing
        // brace. For example, {"a":"1"} with extra "b":"2" becomes {"a":"1","b":"2"}.
        return Game.PastTutorial.TrimEnd('}') + "," + extra + "}";
    }

    /// <summary>A save past the tutorial, already logged in and paid today, with extra pairs.</summary>
    static string SaveToday(string extra)
    {
        return Save("\"Key_LastLoginDate\":\"" + Today + "\",\"Key_IsRecReward\":\"1\"" + (extra.Length > 0 ? "," + extra : ""));
    }

    /// <summary>Starts from the save as the host does (a fresh process: the scripts' statics as at launch) and runs
    /// until the lobby is loaded and the Wait state entered.</summary>
    static GameFlow StartInLobby(string save)
    {
        // These statics survive between tests in one process, so they are put back to their launch
        // values before each start. firsttiming is private, hence the reflection.
        UI_Menu.IsloadEveryLogin = false;
        typeof(GameFlow).GetField("firsttiming", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        GameFlow flow = Game.Start(save, 0f);
        // BuildArt runs after Start and before Run, so the pieces are already on the prefabs when
        // Run first shows the windows.
        BuildArt();
        Game.Run(8f);
        // Created only after the lobby has loaded, where the lobby scene would hold this stage.
        new GameObject("UI_Menu_PreShow").AddComponent<UI_Menu_PreShow>();   // the lobby scene's role stage
        return flow;
    }

    static void BuildArt()
    {
        UI_Menu menu = Prefab<UI_Menu>();
        // The menu mask takes two objects, named mask0 and mask1 by Pieces.
        menu.mask = Objects(menu, "mask", 2);
        Piece<Transform>(menu, "UI_Menu_TaskButton");
        Piece<Transform>(menu, "UI_Menu_ChengJiu");
        UI_EveryDayLogin login = Prefab<UI_EveryDayLogin>();
        login.Days = Pieces<UISprite>(login, "Day", 7).ToArray();
        login.Curdays = Pieces<UISprite>(login, "Curday", 7).ToArray();
        login.Recdays = Pieces<UISprite>(login, "Recday", 7).ToArray();
        UI_Blood blood = Prefab<UI_Blood>();
        blood.SmallTili = Objects(blood, "SmallTili", 5);
        UI_BuySuccess bought = Prefab<UI_BuySuccess>();
        bought.ParicalLihua = Objects(bought, "Lihua", 1);
        UI_BuysuccessToget got = Prefab<UI_BuysuccessToget>();
        // The three reward sprites hang under a UIPanel added to the Grid piece, while the counts
        // and names hang directly off the window.
        Component grid = Piece<UIGrid>(got, "Grid").gameObject.AddComponent<UIPanel>();
        got.Rewards = Pieces<UISprite>(grid, "Reward", 3).ToArray();
        got.Rewardcount = Pieces<UILabel>(got, "Rewardcount", 3).ToArray();
        got.Rewardname = Pieces<UILabel>(got, "Rewardname", 3).ToArray();

        UI_TaskAndAchieve tasks = Prefab<UI_TaskAndAchieve>();
        // The daily tab gets a collider, and the main and time tabs get toggles.
        tasks.dailyTaskButton.gameObject.AddComponent<BoxCollider>();
        tasks.mainTaskButton.gameObject.AddComponent<UIToggle>();
        tasks.timeTaskButton.gameObject.AddComponent<UIToggle>();
        // The story row has three reward slots, and each daily row has one.
        TaskItem(tasks.storyItem, 3);
        tasks.dailyItems = new List<UI_Task_Items>();
        // Four daily rows, Daily0 to Daily3, one for each of the four task ids that FourDailies
        // stores.
        for (int i = 0; i < 4; i++)
        {
            tasks.dailyItems.Add(TaskItem(Piece<UI_Task_Items>(tasks, "Daily" + i), 1));
        }

        // achieveGrid is a GameObject, so the UIGrid is added to it directly.
        Prefab<UI_Achievement>().achieveGrid.AddComponent<UIGrid>();
        // The achievement row prefab is loaded with LoadPreAsset rather than LoadUI. Its
        // AchieveState order Get, Going, Done is what the tests index: 0 for claim, 2 for
        // finished.
        UI_Achieve_Item ach = AssetLoader.Instance.LoadPreAsset("AchieveItems").AddComponent<UI_Achieve_Item>();
        ach.AchieveName = Piece<UILabel>(ach, "AchieveName");
        ach.AchieveDetial = Piece<UILabel>(ach, "AchieveDetial");
        ach.AchieveLevel = Pieces<UISprite>(ach, "Level", 3).ToArray();
        ach.Reward = Piece<UISprite>(ach, "Reward");
        ach.RewardCount = Piece<UILabel>(ach, "RewardCount");
        ach.CurProgress = Piece<UILabel>(ach, "CurProgress");
        ach.Spritevalue = Piece<UISprite>(ach, "Spritevalue");
        ach.AchieveState = new UIButton[] { Piece<UIButton>(ach, "Get"), Piece<UIButton>(ach, "Going"), Piece<UIButton>(ach, "Done") };

        // the wheel: twelve prize slots round the dial (named by their index, as Check reads them), the pointer on top
        UI_Lottery wheel = Prefab<UI_Lottery>();
        // The pointer sits 100 units straight above the dial centre, on the same circle as the
        // slots.
        wheel.DrawPoint.transform.localPosition = new Vector3(0, 100, 0);
        wheel.DrawItems = new List<UI_RewardItem>();
        for (int i = 0; i < 12; i++)
        {
            UI_RewardItem slot = Piece<UI_RewardItem>(wheel.DialObj.GetComponent<Transform>(), i.ToString());
            // Slot i sits at 90 + 30·i degrees on a radius of 100. Slot 0 is at (0, 100), right
            // under the pointer before a spin, and slot 3 is at 180°, that is (-100, 0). Twelve
            // slots fill 360°.
            float a = (90 + 30 * i) * Mathf.Deg2Rad;
            slot.transform.localPosition = new Vector3(100 * Mathf.Cos(a), 100 * Mathf.Sin(a), 0);
            slot.rewardCount = Piece<UILabel>(slot, "Count");
            slot.rewardIcon = Piece<UISprite>(slot, "Icon");
            wheel.DrawItems.Add(slot);
        }

        UI_LevelBalance balance = Prefab<UI_LevelBalance>();
        Component targets = Piece<Transform>(balance, "Targets");
        // Three target sprites and three target labels hang under a shared Targets node.
        balance.TargetSprite = Pieces<UISprite>(targets, "TargetSprite", 3);
        balance.TargetDetails = Pieces<UILabel>(targets, "TargetDetails", 3);
    }

    /// <summary>
    /// Fills one task row with its labels, slider and rewards reward slots. States are in the order
    /// GO, GetReward, Complete, which the tests read as indices 0, 1 and 2.
    /// </summary>
    static UI_Task_Items TaskItem(UI_Task_Items item, int rewards)
    {
        item.Name = Piece<UILabel>(item, "Name");
        item.Description = Piece<UILabel>(item, "Description");
        item.Progress_Current = Piece<UILabel>(item, "Progress_Current");
        item.Progress_Max = Piece<UILabel>(item, "Progress_Max");
        item.Progress_Slider = Piece<UISlider>(item, "Progress_Slider");
        item.Rewards = Pieces<UISprite>(item, "Reward", rewards).ToArray();
        item.RewardsCount = Pieces<UILabel>(item, "RewardCount", rewards).ToArray();
        item.Details = Pieces<UILabel>(item, "Detail", 1);
        item.States = new UIButton[] { Piece<UIButton>(item, "GO"), Piece<UIButton>(item, "GetReward"), Piece<UIButton>(item, "Complete") };
        return item;
    }

    /// <summary>The prefab of a window as the UI loader holds it (Resources/UI/name).</summary>
    static T Prefab<T>() where T : Component
    {
        // The window's prefab is found by its class name, so each window class must match its
        // prefab's name.
        return AssetLoader.Instance.LoadUI(typeof(T).Name).GetComponent<T>();
    }

    static T Piece<T>(Component owner, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = owner.transform;
        go.transform.localPosition = Vector3.zero;
        // Every GameObject already has a Transform and cannot take a second one, so for Transform
        // the existing one is returned. The detour through Component makes the generic cast
        // compile.
        return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
    }

    static List<T> Pieces<T>(Component owner, string name, int count) where T : Component
    {
        List<T> list = new List<T>();
        // Pieces are named name0 to name{count-1}; for example "Day", 7 gives Day0 to Day6. A
        // count of 0 gives an empty list.
        for (int i = 0; i < count; i++) list.Add(Piece<T>(owner, name + i));
        return list;
    }

    static GameObject[] Objects(Component owner, string name, int count)
    {
        return Pieces<Transform>(owner, name, count).ConvertAll(t => t.gameObject).ToArray();
    }

    static T Showing<T>() where T : UIBase
    {
        // The assertion comes before GetUI, so a window that did not open fails with its name
        // rather than as a null or failed cast later.
        Assert.True(UIManager.Instance.IsShowing(typeof(T).Name), typeof(T).Name + " is not showing");
        return (T)UIManager.Instance.GetUI(typeof(T).Name);
    }

    static string TipText()
    {
        // Goes through Showing, so it fails if no tip frame is open.
        return Showing<UI_TipFrame>().Content.text;
    }

    // ---- daily login ----

    [Fact]
    public void FirstLoginOfADayShowsTheLoginWindowWhoseButtonPaysTheDayOnce()
    {
        // An old date with IsRecReward 1 and day 3 should, once the lobby loads, reopen the claim
        // (IsRecReward 0) and store today. Paying then moves day 3 to 4.
        GameFlow flow = StartInLobby(Save("\"Key_LastLoginDate\":\"2000-01-01\",\"Key_IsRecReward\":\"1\",\"Key_RewarDays\":\"3\""));
        Assert.Equal((long)GameFlowState.E_Wait, flow.CurrentState);
        Showing<UI_EveryDayLogin>();
        Assert.Equal(0, SaveDataManager.IsRecReward);
        Assert.Equal(Today, SaveDataManager.LastLoginDate);

        int coins = SaveDataManager.CoinCount;
        Game.Click("UI_EveryDayLogin_RewardBtn");
        Assert.Equal(coins + 8000, SaveDataManager.CoinCount);
        Assert.Equal(4, SaveDataManager.RewarDays);
        Assert.Equal(1, SaveDataManager.IsRecReward);
        // Paying closes the window, so the same day cannot be paid twice from it.
        Assert.False(UIManager.Instance.IsShowing("UI_EveryDayLogin"));
    }

    [Fact]
    public void LoginWindowShowsAgainOnlyWhileTodayIsUnpaid_AndDaySevenWrapsToDayOne()
    {
        // Already logged in and paid today: the window stays closed.
        StartInLobby(SaveToday(""));
        Assert.False(UIManager.Instance.IsShowing("UI_EveryDayLogin"));

        // Same date but unpaid, so the window opens again. Day 7's pay is diamonds, and the
        // counter wraps to 1.
        StartInLobby(Save("\"Key_LastLoginDate\":\"" + Today + "\",\"Key_IsRecReward\":\"0\",\"Key_RewarDays\":\"7\""));
        Showing<UI_EveryDayLogin>();
        int diamonds = SaveDataManager.DiamondCount;
        Game.Click("UI_EveryDayLogin_RewardBtn");
        Assert.Equal(diamonds + 80, SaveDataManager.DiamondCount);
        Assert.Equal(1, SaveDataManager.RewarDays);
        Assert.Equal(1, SaveDataManager.IsRecReward);
    }

    // ---- stamina ----

    [Fact]
    public void StaminaRegeneratesOneHeartEveryTenMinutesInTheLobbyUpToFive()
    {
        StartInLobby(SaveToday("\"Key_BloodCount\":\"3\""));
        Game.Run(2f);
        UI_Blood blood = Showing<UI_Blood>();
        Assert.Equal("3", blood.BloodCount.text);
        // With 3 hearts the timer counts down from ten minutes, so after 2 s it reads 9:5x.
        Assert.StartsWith("9:5", blood.Recoverbloodtime.text);

        // 600 s adds one heart. The next 1200 s would add two, but the count stops at 5 and the
        // timer is hidden at full.
        Game.Run(600f);
        Assert.Equal(4, SaveDataManager.BloodCount);
        Assert.Equal("4", blood.BloodCount.text);
        Game.Run(1200f);
        Assert.Equal(5, SaveDataManager.BloodCount);
        Assert.False(blood.Recoverbloodtime.gameObject.activeSelf);
    }

    [Fact]
    public void HeartsFilledWhileTheClockRunsLetTheNextSpentOneWaitItsFullTenMinutes()
    {
        StartInLobby(SaveToday("\"Key_BloodCount\":\"4\""));
        Showing<UI_Blood>();
        // Reset because the static may be left true by an earlier test, and a Go only spends a
        // heart when this flag starts false.
        UI_Blood.IsGameGo = false;
        Game.Run(2f);
        // The hearts reach 5 while the 4-heart timer is still running. After 600 s and a Go (5 →
        // 4), a heart from that old timer would make the count 5 within 2 s, but the test expects
        // 4.
        SaveDataManager.BloodCount = 5;   // as a bought pack adds them (UI_Shop_Item)
        Game.Run(600f);

        UIManager.UIEventNotify(UIEventType.PlayTilieffect, new GameObject("UI_Ready_Go_Target"));
        Game.Run(2f);
        Assert.Equal(4, SaveDataManager.BloodCount);
    }

    [Fact]
    public void HeartsComeBackForTheTimeAwayAtLogin_CappedAtFive_AndANewDayRefills()
    {
        // 25 minutes away gives two whole ten-minute steps, so 1 + 2 = 3, and the leftover 5
        // minutes add nothing.
        StartInLobby(SaveToday("\"Key_BloodCount\":\"1\",\"Key_Lasttime\":\"" + DateTime.Now.AddMinutes(-25).ToString() + "\""));
        Assert.Equal(3, SaveDataManager.BloodCount);

        // Three hours would give 18 hearts, so the count stops at 5.
        StartInLobby(SaveToday("\"Key_BloodCount\":\"1\",\"Key_Lasttime\":\"" + DateTime.Now.AddHours(-3).ToString() + "\""));
        Assert.Equal(5, SaveDataManager.BloodCount);

        // 45 minutes gives 4 hearts, and 2 + 4 = 6 is capped to 5.
        StartInLobby(SaveToday("\"Key_BloodCount\":\"2\",\"Key_Lasttime\":\"" + DateTime.Now.AddMinutes(-45).ToString() + "\""));
        Assert.Equal(5, SaveDataManager.BloodCount);

        // A new day refills to 5, but a count already above 5 (8) is left as it is.
        StartInLobby(Save("\"Key_LastLoginDate\":\"" + Yesterday + "\",\"Key_BloodCount\":\"2\""));
        Assert.Equal(5, SaveDataManager.BloodCount);

        StartInLobby(Save("\"Key_LastLoginDate\":\"" + Yesterday + "\",\"Key_BloodCount\":\"8\""));
        Assert.Equal(8, SaveDataManager.BloodCount);
    }

    [Fact]
    public void EachGoCostsOneHeart_AndWithNoneLeftATipShows()
    {
        StartInLobby(SaveToday("\"Key_BloodCount\":\"1\""));
        UI_Blood blood = Showing<UI_Blood>();
        // The name matters: a Go only spends a heart for an object with this name.
        GameObject goButton = new GameObject("UI_Ready_Go_Target");
        UI_Blood.IsGameGo = false;

        UIManager.UIEventNotify(UIEventType.PlayTilieffect, goButton);   // as UI_Ready's "UI_Ready_Go" does
        // The heart is spent at once on the event. IsGameGo only turns true after time has passed.
        Assert.Equal(0, SaveDataManager.BloodCount);
        Assert.Equal("0", blood.BloodCount.text);
        Game.Run(2f);
        Assert.True(UI_Blood.IsGameGo);

        // With no hearts left and IsGameGo already true, a second Go spends nothing and a tip
        // opens instead.
        UIManager.UIEventNotify(UIEventType.PlayTilieffect, goButton);
        Assert.Equal(0, SaveDataManager.BloodCount);
        Assert.Equal("没有体力了,快去商店购买吧", TipText());
    }

    // ---- tasks ----

    const string FourDailies = "\"Key_Daily\":\"2\",\"key_daily0\":\"0\",\"key_daily1\":\"1\",\"key_daily2\":\"2\",\"key_daily3\":\"3\"";

    [Fact]
    public void DailyTaskFollowsARunsDistanceAndTheTaskWindowPaysItsReward()
    {
        StartInLobby(SaveToday(FourDailies));
        // The argument to getDailyProgress is a task id: 500 m completes id 0 (progress 1) and
        // leaves id 1 at 0.
        GlobalEvent.NotifyTaskChanged(TaskData.eTaskConditionType.RunOverMeter, 500);   // as an endless run at 500 m
        Assert.Equal(1f, TmpSaveData.getDailyProgress(0));
        Assert.Equal(0f, TmpSaveData.getDailyProgress(1));

        Game.Click("UI_Menu_TaskButton");
        UI_TaskAndAchieve window = Showing<UI_TaskAndAchieve>();
        UI_Task_Items daily = window.dailyItems[0];
        Assert.Equal("单局跑过500米", daily.Name.text);
        Assert.True(daily.States[1].gameObject.activeSelf);

        int coins = SaveDataManager.CoinCount;
        // The claim sets the task's progress to -1, which marks it as drawn. The row then switches
        // from GetReward to Complete.
        Game.Click("GetReward");
        Assert.Equal(coins + 200, SaveDataManager.CoinCount);     // reward 1101
        Assert.Equal(-1f, TmpSaveData.getDailyProgress(0));
        Assert.True(daily.States[2].gameObject.activeSelf);
        Assert.False(daily.States[1].gameObject.activeSelf);
        Showing<UI_BuysuccessToget>();
    }

    [Fact]
    public void ANewDayRerollsTheDailyTasks_AndTheMainTaskPaysOnlyOnceItsLevelIsCleared()
    {
        // Yesterday's save holds a drawn task (-1), a finished task (1) and a GetCoin counter of
        // 150. A new day should pick four different ids, all at 0, and zero the counter.
        StartInLobby(Save("\"Key_LastLoginDate\":\"" + Yesterday + "\"," + FourDailies + ",\"key_dailyProgress0\":\"-1\",\"key_dailyProgress2\":\"1\",\"GetCoin\":\"150\""));
        HashSet<int> ids = new HashSet<int>();
        for (int i = 0; i < 4; i++)
        {
            ids.Add(TmpSaveData.getDailyID(i));
            Assert.Equal(0f, TmpSaveData.getDailyProgress(TmpSaveData.getDailyID(i)));
        }
        Assert.Equal(4, ids.Count);
        Assert.Equal(0, TmpSaveData.getSavaData("GetCoin"));

        Game.Click("UI_Menu_TaskButton");
        UI_TaskAndAchieve window = Showing<UI_TaskAndAchieve>();
        // While level 1 is not cleared, the story row offers GO and not GetReward.
        Assert.True(window.storyItem.States[0].gameObject.activeSelf);    // GO: level 1 not cleared
        Assert.False(window.storyItem.States[1].gameObject.activeSelf);

        // MainTaskState0 = 1 marks level 1 cleared. Claiming pays 100 coins and 1 diamond, moves
        // CurrentMainID from 0 to 1, and the row shows level 2 back at GO.
        StartInLobby(SaveToday("\"Key_MainTaskState0\":\"1\""));
        Game.Click("UI_Menu_TaskButton");
        window = Showing<UI_TaskAndAchieve>();
        int coins = SaveDataManager.CoinCount, diamonds = SaveDataManager.DiamondCount;
        Game.Click("GetReward");
        Assert.Equal(coins + 100, SaveDataManager.CoinCount);      // reward 1001
        Assert.Equal(diamonds + 1, SaveDataManager.DiamondCount);
        Assert.Equal(1, SaveDataManager.CurrentMainID);
        Assert.Equal("第2关", window.storyItem.Name.text);
        Assert.True(window.storyItem.States[0].gameObject.activeSelf);
    }

    // ---- achievements ----

    static void ClaimShownAchievement()
    {
        // the claim button's click reaches UI_Achieve_Item.Clickit through the inspector's onClick (art)
        foreach (UI_Achieve_Item item in Showing<UI_Achievement>().achieveGrid.GetComponentsInChildren<UI_Achieve_Item>())
        {
            // Only items whose Get button is active get the delegate, so an item that cannot be
            // claimed is not wired up.
            if (item.AchieveState[0].gameObject.activeSelf) EventDelegate.Add(item.AchieveState[0].onClick, new EventDelegate(item.Clickit));
        }
        Game.Click("Get");
    }

    static UI_Achieve_Item ShownAchievement(int index)
    {
        foreach (UI_Achieve_Item item in Showing<UI_Achievement>().achieveGrid.GetComponentsInChildren<UI_Achieve_Item>())
        {
            // Matches by ID among active items and returns null when none matches.
            if (item.ID == index && item.gameObject.activeInHierarchy) return item;
        }
        return null;
    }

    [Fact]
    public void AchievementFollowsTheDistanceARunNotifiesAndItsRewardIsDrawnOnce()
    {
        StartInLobby(SaveToday(""));
        // Each notify carries the distance covered so far, not an increment. 900 of a 1000 m level
        // gives 0.9 rather than 1.8.
        foreach (int meters in new int[] { 300, 600, 900 })   // a run notifies its distance so far as it goes
        {
            GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.RunOverMeter, meters);
        }
        Assert.Equal(0.9f, AchieveAssetManager.Instance.GetProgress(0), 3);
        // 1100 m passes the 1000 m mark, so a reward becomes claimable.
        GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.RunOverMeter, 1100);
        Assert.True(AchieveAssetManager.Instance.HasRewardAllItem);

        Game.Click("UI_Menu_ChengJiu");
        UI_Achieve_Item item = ShownAchievement(0);
        Assert.Equal("跑酷达人", item.AchieveName.text);
        // Progress past the goal is shown as 100.
        Assert.Equal("100", item.CurProgress.text);
        Assert.True(item.AchieveState[0].gameObject.activeSelf);

        int coins = SaveDataManager.CoinCount;
        ClaimShownAchievement();
        Assert.Equal(coins + 200, SaveDataManager.CoinCount);      // reward 2001
        // After the claim, slot 1 moves on to level 2. The shown progress becomes 1100 / 5000 =
        // 0.22, shown as "22", and Get is no longer offered.
        Assert.Equal(2, SaveDataManager.GetAchieveType(1));
        item = ShownAchievement(0);
        Assert.Equal("22", item.CurProgress.text);                  // 1100 of 5000
        Assert.False(item.AchieveState[0].gameObject.activeSelf);

        coins = SaveDataManager.CoinCount;
        // Calling Clickit directly a second time pays nothing and leaves the level as it is.
        item.Clickit();
        Assert.Equal(coins, SaveDataManager.CoinCount);
        Assert.Equal(2, SaveDataManager.GetAchieveType(1));
    }

    [Fact]
    public void AchievementProgressAddsUpOverRunsAndEndsAfterItsLastLevel()
    {
        StartInLobby(SaveToday(""));
        GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.RunOverMeter, 900);
        // Saving stores 900 m as 0.9 under slot 1, while GetProgress indexes the same achievement
        // as 0. The next run's 300 adds to it: 1200 / 1000 = 1.2.
        AchieveAssetManager.Instance.SetSaveAchieveData();                   // the run ends (G_RunEndState)
        Assert.Equal(0.9f, SaveDataManager.GetAchieveProgress(1), 3);
        GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.RunOverMeter, 300);
        Assert.Equal(1.2f, AchieveAssetManager.Instance.GetProgress(0), 3);  // "累计跑过1000米"

        // Achievement slot 3, already at level 3, is near full, and ten jumps take it over. After
        // its claim, progress is -1, Done is shown and nothing is left to claim.
        StartInLobby(SaveToday("\"Key_AchieveType3\":\"3\",\"Key_AchieveProgress3\":\"0.995\""));
        for (int i = 0; i < 10; i++)
        {
            GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.JumpTimes, 1);
        }
        Game.Click("UI_Menu_ChengJiu");
        int diamonds = SaveDataManager.DiamondCount;
        ClaimShownAchievement();
        Assert.Equal(diamonds + 10, SaveDataManager.DiamondCount);   // reward 2003
        Assert.Equal(-1f, AchieveAssetManager.Instance.GetProgress(2));
        Assert.True(ShownAchievement(2).AchieveState[2].gameObject.activeSelf);
        Assert.False(AchieveAssetManager.Instance.HasRewardAllItem);
    }

    // ---- lucky wheel ----

    [Fact]
    public void LuckyWheelSpendsALuckyCoinAndGrantsThePrizeItStopsOn()
    {
        StartInLobby(SaveToday("\"Key_LuckyCoinCount\":\"2\""));
        // The wheel's button is named UI_Menu_Lottey, spelled as it stands.
        Game.Click("UI_Menu_Lottey");
        UI_Lottery wheel = Showing<UI_Lottery>();
        Assert.Equal("2", wheel.LuckycoinCount.text);

        // The lucky coin is spent when the spin starts, before the dial stops, and 6 s lets it
        // come to rest.
        Game.Click("Lottery_StartButton");
        Assert.Equal(1, SaveDataManager.LuckyCoinCount);
        int held = Holdings();
        Game.Run(6f);

        // The prize is taken as the slot nearest the pointer in world space after the dial has
        // turned.
        UI_RewardItem prize = wheel.DrawItems[0];    // the slot under the pointer
        foreach (UI_RewardItem slot in wheel.DrawItems)
        {
            if (Vector3.Distance(slot.transform.position, wheel.DrawPoint.transform.position) <
                Vector3.Distance(prize.transform.position, wheel.DrawPoint.transform.position)) prize = slot;
        }
        Assert.StartsWith("获得：", TipText());
        Assert.EndsWith("x" + prize.rewardCount.text, TipText());
        // The sum covers every kind of prize, so the test holds whichever kind the wheel lands on.
        Assert.Equal(held + int.Parse(prize.rewardCount.text), Holdings());
    }

    /// <summary>Everything a prize can add to: currencies, stamina, the five props and the seven foods.</summary>
    static int Holdings()
    {
        int sum = SaveDataManager.CoinCount + SaveDataManager.DiamondCount + SaveDataManager.LuckyCoinCount + SaveDataManager.BloodCount
            + SaveDataManager.GhostDrugProCount + SaveDataManager.MagentProoCount + SaveDataManager.RolerelayProCount
            + SaveDataManager.ProtectionProCount + SaveDataManager.StartAddSpeedProCount;
        // Foods are counted by ids 1 to 7.
        for (int food = 1; food <= 7; food++) sum += SaveDataManager.GetFoodCount(food);
        return sum;
    }

    [Fact]
    public void LuckyWheelWithoutLuckyCoinsDoesNotSpin()
    {
        StartInLobby(SaveToday(""));
        Game.Click("UI_Menu_Lottey");
        UI_Lottery wheel = Showing<UI_Lottery>();
        // The rotation is taken before the click, so an unchanged value shows the dial never
        // turned.
        Quaternion dial = wheel.DialObj.transform.rotation;
        Game.Click("Lottery_StartButton");
        Game.Run(1f);
        Assert.Equal("幸运金币不足", TipText());
        Assert.Equal(0, SaveDataManager.LuckyCoinCount);
        Assert.Equal(dial, wheel.DialObj.transform.rotation);
    }

    // ---- endless results ----

    /// <summary>What an endless run leaves when the runner dies: its data, the mode, and the RunEnd state with the
    /// results to show (G_EndlessMode / the revive window do this).</summary>
    static void EndEndlessRun(GameFlow flow, int meters, int coins)
    {
        // Clear first so nothing from an earlier run is added. Thirty coin pickups go through
        // AddCoinVaue as they would in play.
        flow.OneTurnData.Clear();
        flow.OneTurnData.meters = meters;
        for (int i = 0; i < coins; i++) flow.OneTurnData.AddCoinVaue(SettlementData.PointType.Coin);
        flow.OneTurnData.luckyCoins = 2;
        flow.OneTurnData.diamonds = 3;
        flow.mode = GameFlow.GameMode.Endless;
        (flow.GetState((long)GameFlowState.E_RunEnd) as G_RunEndState).showReward = true;
        flow.SetState((long)GameFlowState.E_RunEnd);
    }

    [Fact]
    public void EndlessRunEndShowsTheResultsAndPaysTheCoinsOfTheScore()
    {
        GameFlow flow = StartInLobby(SaveToday(""));
        int coins = SaveDataManager.CoinCount, lucky = SaveDataManager.LuckyCoinCount, diamonds = SaveDataManager.DiamondCount;
        EndEndlessRun(flow, 1000, 30);
        UI_Balance balance = Showing<UI_Balance>();
        Game.Run(2f);

        int score = RewardAssetManager.Instance.FinalScore();
        // The final score exceeds the current score by the role's bonus. The coins paid are
        // GameGetGoldCoin(final score), and the coins shown are the ones added to the save.
        Assert.True(score > RewardAssetManager.Instance.CurrentScore());   // the role's bonus
        Assert.Equal("1000", balance.Meter.text);
        Assert.Equal(score.ToString(), balance.Score.text);
        Assert.Equal(coins + int.Parse(balance.Coin.text), SaveDataManager.CoinCount);
        Assert.Equal(RewardAssetManager.Instance.GameGetGoldCoin(score), int.Parse(balance.Coin.text));
        Assert.Equal(lucky + 2, SaveDataManager.LuckyCoinCount);
        Assert.Equal(diamonds + 3, SaveDataManager.DiamondCount);
        Assert.Equal(score, SaveDataManager.HighScoreInEndless);
        Assert.Equal(1000, SaveDataManager.MaxDistance);
    }

    [Fact]
    public void EndlessRecordsOnlyRise()
    {
        // Records above this run's result stay unchanged, but the run's coins are still paid.
        GameFlow flow = StartInLobby(SaveToday("\"Key_HighScoreInEndless\":\"99999999\",\"Key_MaxDistance\":\"5000\""));
        int coins = SaveDataManager.CoinCount;
        EndEndlessRun(flow, 1000, 30);
        UI_Balance balance = Showing<UI_Balance>();
        Assert.Equal("99999999", balance.HighScore.text);
        Assert.Equal(99999999, SaveDataManager.HighScoreInEndless);
        Assert.Equal(5000, SaveDataManager.MaxDistance);
        Assert.True(SaveDataManager.CoinCount > coins);
    }

    // ---- a story level cleared ----

    [Fact]
    public void ClearingAStoryLevelRaisesItsStarsAndOpensTheRewardBox()
    {
        GameFlow flow = StartInLobby(SaveToday(""));
        // what UI_LevelReady sets before level 1, and what the level's run notified and left
        (flow.GetState((long)GameFlowState.E_Level) as G_LevelMode).SetLevelId(1);
        GlobalEvent.NotifyLevelMode(1);
        flow.OneTurnData.Clear();
        flow.OneTurnData.meters = 60;
        // Each coin is both added to the run's score and reported to the tasks, as a pickup does
        // in play.
        for (int i = 0; i < 5; i++)
        {
            flow.OneTurnData.AddCoinVaue(SettlementData.PointType.Coin);
            GlobalEvent.NotifyTaskChanged(TaskData.eTaskConditionType.GetCoin, 1);
        }
        GlobalEvent.NotifyTaskChanged(TaskData.eTaskConditionType.RunOverMeter, 60);
        int coins = SaveDataManager.CoinCount;
        (flow.GetState((long)GameFlowState.E_RunEnd) as G_RunEndState).showReward = true;   // G_LevelMode.OnEndLevelGame
        flow.SetState((long)GameFlowState.E_RunEnd);

        UI_LevelBalance balance = Showing<UI_LevelBalance>();
        Game.Run(1f);
        // 60 m and 5 coins earn level 1 three stars and mark main task 0 as cleared within 1 s of
        // RunEnd.
        Assert.Equal(3, SaveDataManager.GetLevelModeStar(1));
        Assert.True(SaveDataManager.GetMainTaskState(0));
        Assert.Equal(coins + int.Parse(balance.Coin.text), SaveDataManager.CoinCount);

        coins = SaveDataManager.CoinCount;
        int diamonds = SaveDataManager.DiamondCount, apples = SaveDataManager.GetFoodCount(1);
        // Five more seconds let the reward box window open and pay.
        Game.Run(5f);
        Showing<UI_LevelReward>();
        // Counts which of the three possible rewards arrived. Exactly one must match, since the
        // box pays a single row.
        int drawn = (SaveDataManager.CoinCount == coins + 100 ? 1 : 0) + (SaveDataManager.GetFoodCount(1) == apples + 3 ? 1 : 0)
            + (SaveDataManager.DiamondCount == diamonds + 2 ? 1 : 0);
        Assert.Equal(1, drawn);     // one box of level 1's LevelReward rows: 100 coins, 3 apples or 2 diamonds
    }
}
