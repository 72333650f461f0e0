// Story levels: the map, a level run to its end point, death and retry, cutscene dialogue.
// Scenes and art are blank, so where the game's own path needs what a scene or prefab would hold, the test builds
// only that (see World, OpenMap, BuildCutscene) and drives everything else through the game's code.
using System;
using System.Collections.Generic;
using GameCommon;
using UnityEngine;
using Xunit;

public class StoryTests
{
    const string Past = "\"Key_IsFirstGame\":\"1\",\"Key_GuideProgress\":\"99\"";

    static GameFlow Start(int storyProgress, string extra = "")
    {
        return Game.Start("{" + Past + ",\"Key_StoryProgress\":\"" + storyProgress + "\"" + extra + "}", 6f);
    }

    static T UI<T>() where T : UIBase
    {
        return (T)UIManager.Instance.GetUI(typeof(T).Name);
    }

    static bool Showing(string name)
    {
        return UIManager.Instance.IsShowing(name);
    }

    static G_LevelMode LevelMode(GameFlow flow)
    {
        return (G_LevelMode)flow.GetState((long)GameFlowState.E_Level);
    }

    static Transform Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go.transform;
    }

    static void Tap()
    {
        EngineHost.SetMouse(new Vector3(640, 360, 0), true);
        Game.Frame();
        EngineHost.SetMouse(new Vector3(640, 360, 0), false);
        Game.Frame();
    }

    static void RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds / EngineHost.FrameSeconds && !done(); i++) Game.Frame();
    }

    /// <summary>
    /// Menu Start → UI_SelectMode "LevelMode" → UI_LevelMode. Built here, as the art and scenes would hold them: the
    /// windows' widgets the story windows index (UI_Blood's hearts and "+" button, UI_LoadingLevel's target rows and
    /// title tips, UI_BuysuccessToget's reward slots), the lobby scene's UI_Menu_PreShow (UI_Menu.OnHide calls it),
    /// and, once the map scene is in, its camera and level points.
    /// </summary>
    static void OpenMap(int points)
    {
        UI_Blood blood = Resources.Load<GameObject>("UI/UI_Blood").GetComponent<UI_Blood>();
        Child(blood.transform, "UI_Menu_BloodBtn+").gameObject.AddComponent<UIButton>();
        blood.SmallTili = new GameObject[5];
        UI_LoadingLevel loading = Resources.Load<GameObject>("UI/UI_LoadingLevel").GetComponent<UI_LoadingLevel>();
        Transform title = Child(loading.transform, "Title");
        loading.TitleGrid.transform.parent = title;
        UI_BuysuccessToget box = Resources.Load<GameObject>("UI/UI_BuysuccessToget").GetComponent<UI_BuysuccessToget>();
        Transform grid = Child(box.transform, "Grid");
        grid.gameObject.AddComponent<UIWidget>();
        grid.gameObject.AddComponent<UIGrid>();
        box.Rewards = new UISprite[3];
        box.Rewardcount = new UILabel[3];
        box.Rewardname = new UILabel[3];
        for (int i = 0; i < 5; i++)
        {
            blood.SmallTili[i] = Child(blood.transform, "Tili" + i).gameObject;
            if (i >= 3) continue;
            loading.LevelTarget.Add(Child(Child(Child(loading.transform, "Targets"), "Target" + i), "Label").gameObject.AddComponent<UILabel>());
            loading.TitleTip.Add(Child(Child(title, "Tips"), "Tip" + i).gameObject.AddComponent<UISprite>());
            box.Rewards[i] = Child(grid, "Reward" + i).gameObject.AddComponent<UISprite>();
            box.Rewardcount[i] = Child(box.Rewards[i].transform, "Count").gameObject.AddComponent<UILabel>();
            box.Rewardname[i] = Child(box.Rewards[i].transform, "Name").gameObject.AddComponent<UILabel>();
        }

        new GameObject("UI_Menu_PreShow").AddComponent<UI_Menu_PreShow>();
        Game.Click("UI_Menu_StartButton");
        Game.Run(0.5f);
        Game.Click("LevelMode");
        RunUntil(() => Application.loadedLevelName == "xuantu_01", 5f);
        GameObject cam = new GameObject("MapCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<UI_LevelCamera>().endZ = 100;
        for (int i = 1; i <= points; i++)
        {
            GameObject p = new GameObject("LevelPoint" + i);
            p.transform.position = new Vector3(0, 0, i * 10);
            p.AddComponent<UI_LevelPoint>().levelId = i;
        }
        Game.Run(3f);
    }

    /// <summary>
    /// What a run's scenes and prefabs hold: a road piece and a background, each with its SceneRoot (kept over the
    /// level load, as SceneAssetManager looks for them after it), the road with a floor ("Cube") when ground is
    /// wanted; the camera prefab's Camera and DontDestroy; the player base node's CharacterController and _Shadow;
    /// the role models' Animation; the HUD's start logo sprite and its particle; the level results' target rows.
    /// </summary>
    static void World(bool ground)
    {
        foreach (string name in new[] { "Road", "Background" })
        {
            SceneRoot root = new GameObject(name).AddComponent<SceneRoot>();
            root.length = 200;
            root._endMark = Child(root.transform, "_endMark");
            root._endMark.localPosition = new Vector3(0, 0, 200);
            if (ground && name == "Road")
            {
                Transform floor = Child(root.transform, "Cube");
                floor.gameObject.AddComponent<BoxCollider>().size = new Vector3(20, 1, 400);
                floor.localPosition = new Vector3(0, -0.5f, 100);
            }
            UnityEngine.Object.DontDestroyOnLoad(root.gameObject);
        }
        GameObject camera = Resources.Load<GameObject>("Prefabs/Main3DCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<DontDestroy>();
        GameObject baseNode = Resources.Load<GameObject>("Prefabs/CharacterBaseNode");
        baseNode.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
        Child(baseNode.transform, "_Shadow").gameObject.AddComponent<Projector>();
        foreach (string model in new[] { "role_grace", "role_joe", "role_aiji", "role_yeshou" })
        {
            Resources.Load<GameObject>("Prefabs/Players/" + model).AddComponent<Animation>();
        }
        UI_Main hud = Resources.Load<GameObject>("UI/UI_Main").GetComponent<UI_Main>();
        hud.GameStartLogo.AddComponent<UISprite>();
        hud.GameStartLogoParticle.AddComponent<ParticleSystem>();
        UI_LevelBalance balance = Resources.Load<GameObject>("UI/UI_LevelBalance").GetComponent<UI_LevelBalance>();
        Transform targets = Child(balance.transform, "Targets");
        for (int i = 0; i < 3; i++)
        {
            balance.TargetSprite.Add(Child(targets, "TargetSprite" + i).gameObject.AddComponent<UISprite>());
            balance.TargetDetails.Add(Child(targets, "TargetDetails" + i).gameObject.AddComponent<UILabel>());
        }
    }

    /// <summary>
    /// The cutscene prefab G_GuideMode loads (a CutSceneList of Cutscenes "Cutscene0".."CutsceneN", authored in the
    /// editor): here two conversation steps, the first with a Show UI Dialog event (UI_LevelConversation) and a Show
    /// Dialog event (UI_Guide_Conversation); also UI_LevelConversation's mask sprite child.
    /// </summary>
    static void BuildCutscene(string path, string name, string words)
    {
        Child(Resources.Load<GameObject>("UI/UI_LevelConversation").GetComponent<UI_LevelConversation>().levelMask.transform, "Sprite").gameObject.AddComponent<UISprite>();
        CutSceneList list = Resources.Load<GameObject>(path).AddComponent<CutSceneList>();
        list.CutScenes = new List<Cutscene>();
        for (int i = 0; i < 2; i++)
        {
            Cutscene cut = Child(list.transform, "Cutscene" + i).gameObject.AddComponent<Cutscene>();
            list.CutScenes.Add(cut);
            Event_ShowUIDialog ui = Child(cut.transform, "ShowUIDialog").gameObject.AddComponent<Event_ShowUIDialog>();
            ui.methodName = "ShowUIDialog";
            ui.parameters = new object[] { true };
            ui.content = new UIConversationContent();
            ui.content.Name = name;
            ui.content.Content = words + i;
            ui.content.FollowTarget = Resources.Load<GameObject>("Prefabs/Players/role_grace");
            ui.content.RemoveList = new List<GameObject>();
            ui.others = new List<UIConversationOther>();
            Event_ShowDialog dialog = Child(cut.transform, "ShowDialog").gameObject.AddComponent<Event_ShowDialog>();
            dialog.methodName = "ShowDialog";
            dialog.parameters = new object[] { true };
            ConversationContent line = new ConversationContent();
            line.Name = name;
            line.Conversation = words + i;
            dialog.contents = new List<ConversationContent> { line };
        }
    }

    /// <summary>"Go" on the level ready window; once the level is in, the loading screen waits for a tap (time stopped).</summary>
    static void Go(GameFlow flow)
    {
        Game.Click("Go");
        RunUntil(() => flow.CurrentState == (long)GameFlowState.E_Level && Time.timeScale == 0f, 10f);
        Tap();
        Assert.True(UI_LoadingLevel.LoadingHasFinished);
    }

    [Fact]
    public void GoOnTheMapSpendsStaminaAndStartsTheLevel()
    {
        GameFlow flow = Start(3, ",\"Key_LevelProgress\":\"1\",\"Key_CurrentMainID\":\"1\"");
        OpenMap(3);
        Assert.True(Showing("UI_LevelReady"));   // the map focuses the current level's point
        Assert.Equal("第2关", UI<UI_LevelReady>().taskTitle.text);

        Game.Click("Go");
        Game.Run(2f);

        Assert.Equal(7, SaveDataManager.BloodCount);
        Assert.Equal(GameFlow.GameMode.Level, flow.mode);
        Assert.Equal(2, LevelMode(flow).NowLevelId);
        Assert.Equal((long)GameFlowState.E_RunReady, flow.CurrentState);
        Assert.True(Showing("UI_LoadingLevel"));
    }

    [Fact]
    public void OnTheMapASwipeScrollsItAndATapOnALevelOpensThatLevel()
    {
        Start(3, ",\"Key_LevelProgress\":\"2\",\"Key_CurrentMainID\":\"2\"");
        OpenMap(3);
        Game.Click("ReturnButton");
        Game.Run(2f);
        Assert.False(Showing("UI_LevelReady"));

        Transform map = UnityEngine.Object.FindObjectOfType<UI_LevelCamera>().transform;
        float z = map.position.z;
        EasyTouch.SimulateSwipe(new Vector2(900, 360), new Vector2(500, 360));   // the finger goes left: the map on
        Game.Run(2f);
        Assert.True(map.position.z > z + 10f);

        UICamera.Notify(GameObject.Find("LevelPoint1"), "OnClick", null);
        Game.Run(1f);
        Assert.True(Showing("UI_LevelReady"));
        Assert.StartsWith("第1关", UI<UI_LevelReady>().taskTitle.text);
    }

    [Fact]
    public void GoWithoutStaminaStaysOnTheMap()
    {
        GameFlow flow = Start(3, ",\"Key_BloodCount\":\"0\"");
        OpenMap(3);
        Game.Click("Go");
        Game.Run(2f);

        Assert.True(Showing("UI_TipFrame"));
        Assert.True(Showing("UI_LevelReady"));
        Assert.Equal(0, SaveDataManager.BloodCount);
        Assert.NotEqual((long)GameFlowState.E_RunReady, flow.CurrentState);
    }

    [Fact]
    public void GetPaysTheClearedLevelsTaskAndOpensTheNextLevel()
    {
        Start(3, ",\"Key_MainTaskState0\":\"1\"");
        OpenMap(3);
        Assert.False(UI<UI_LevelReady>().goBtn.activeSelf);
        Assert.True(UI<UI_LevelReady>().getBtn.activeSelf);

        Game.Click("Get");
        Game.Run(1f);
        Assert.Equal(1600, SaveDataManager.CoinCount);
        Assert.Equal(21, SaveDataManager.DiamondCount);
        Assert.Equal(1, SaveDataManager.CurrentMainID);

        Game.Click("BtnOK");
        Game.Run(5f);
        Assert.Equal(1, SaveDataManager.LevelProgress);
        Assert.True(Showing("UI_LevelReady"));
        Assert.Equal("第2关", UI<UI_LevelReady>().taskTitle.text);
        Assert.True(UI<UI_LevelReady>().goBtn.activeSelf);
    }

    [Fact]
    public void DeathInALevelRetriesForStaminaOrReturnsToTheMap()
    {
        GameFlow flow = Start(3, ",\"Key_LevelProgress\":\"7\",\"Key_CurrentMainID\":\"7\"");
        OpenMap(8);
        World(false);
        Go(flow);
        Assert.Equal(2, SaveDataManager.LevelCurRoleID);   // level 8 is played as role 2 with a max-level pet 1
        Assert.Equal(1, SaveDataManager.PetIDInLevel);
        Assert.Equal(39, PetAssetManager.Instance.VirtualPetLevel);
        RunUntil(() => Showing("UI_LevelRevive"), 15f);   // no floor: the runner falls below y -20 and dies
        Assert.True(flow.OneTurnData.meters > 0);

        Game.Click("UI_Again_Btn");
        Game.Run(3f);
        Assert.Equal(6, SaveDataManager.BloodCount);
        Assert.Equal((long)GameFlowState.E_Level, flow.CurrentState);
        Assert.True(Showing("UI_Main"));
        Assert.Equal(0, flow.OneTurnData.meters);
        Assert.Equal(2f, flow.LocalPlayerObj.transform.position.z);   // the level's SpawnPoint

        RunUntil(() => Showing("UI_LevelRevive"), 15f);
        Game.Click("UI_Retrun_Btn");
        Game.Run(3f);
        Assert.Equal((long)GameFlowState.E_Wait, flow.CurrentState);
        Assert.True(Showing("UI_LevelMode"));
        Assert.Equal(6, SaveDataManager.BloodCount);
        Assert.Equal(SaveDataManager.CurrentRoleID, SaveDataManager.LevelCurRoleID);
        Assert.Equal(0, SaveDataManager.PetIDInLevel);
        Assert.Equal(0, PetAssetManager.Instance.VirtualPetLevel);
    }

    [Fact]
    public void RetryWithoutStaminaLeadsToTheShop()
    {
        GameFlow flow = Start(3, ",\"Key_BloodCount\":\"1\"");
        OpenMap(3);
        World(false);
        Go(flow);
        RunUntil(() => Showing("UI_LevelRevive"), 15f);

        Game.Click("UI_Again_Btn");
        Game.Run(2f);
        Assert.True(Showing("UI_TipFrame"));
        Assert.Equal(0, SaveDataManager.BloodCount);
        Assert.True(Showing("UI_LevelRevive"));

        Game.Click("UI_Menu_BloodBtn+");
        Game.Run(3f);
        Assert.True(Showing("UI_Shop"));
        Assert.Equal((long)GameFlowState.E_Wait, flow.CurrentState);
    }

    [Fact]
    public void LevelRunsToItsEndPointAndEnds()
    {
        GameFlow flow = Start(3, ",\"Key_LevelProgress\":\"4\",\"Key_CurrentMainID\":\"4\"");
        int inLevel = 0;
        SingleEvent<string>.EventHandler count = (id, p) =>
        {
            if (((KeyValuePair<TaskData.eTaskConditionType_Other, int>)p).Key == TaskData.eTaskConditionType_Other.PlayInLevelMode) inLevel++;
        };
        GlobalEvent.Instance.Subscribe(GlobalEventKey.TaskConditionChangeOther, count);
        try
        {
            OpenMap(5);
            World(true);
            Go(flow);
            Assert.Equal(5, LevelMode(flow).NowLevelId);
            Assert.Equal(4, SaveDataManager.LevelCurRoleID);   // level 5 is played as role 4
            Assert.Equal("role_yeshou", flow.LocalPlayerObj.name);
            Assert.True(Showing("UI_Main"));

            // a magnet lasts 6 s plus the bonus of the role played (4: none), not of the one chosen in the lobby
            RunUntil(() => flow.LocalPlayerObj.transform.position.z > 1f, 5f);
            ScenceInteractObjectManager.Instance.CreatItem(InteractItemType.Magnet, flow.LocalPlayerObj.transform.position).InteractWith(flow.LocalPlayerObj);
            Assert.NotNull(flow.LocalPlayerObj.GetComponent<MagnetControl>());
            Game.Run(6.5f);
            Assert.Null(flow.LocalPlayerObj.GetComponent<MagnetControl>());

            RunUntil(() => flow.CurrentState == (long)GameFlowState.E_RunEnd, 30f);

            Assert.Equal((long)GameFlowState.E_RunEnd, flow.CurrentState);
            Assert.True(Showing("UI_LevelBalance"));
            // the results take the bonuses of the role the level is played as, not of the one chosen in the lobby (1)
            int current = RewardAssetManager.Instance.CurrentScore();
            int score = (int)(current + current * RoleAssetmanager.Instance.RoleScoreAddition(4));
            float coins = score / 85f;
            Assert.Equal(score.ToString(), UI<UI_LevelBalance>().Score.text);
            Assert.Equal(((int)(coins + coins * RoleAssetmanager.Instance.RoleCoinAddition(4))).ToString(), UI<UI_LevelBalance>().Coin.text);
            Assert.Equal(2, inLevel);
            Assert.Equal(SaveDataManager.CurrentRoleID, SaveDataManager.LevelCurRoleID);
            Assert.True(SaveDataManager.GetMainTaskProgress(5, (int)TaskData.eTaskConditionType.GetPoints) > 0);

            // the run's distance counts once towards "run 1000 m", however long the results stay up
            float ran = SaveDataManager.GetAchieveProgress(1);
            Assert.Equal(flow.OneTurnData.meters / 1000f, ran, 2);
            Game.Run(5f);
            Assert.Equal(ran, AchieveAssetManager.Instance.GetProgress(0));
        }
        finally
        {
            GlobalEvent.Instance.Unsubscribe(GlobalEventKey.TaskConditionChangeOther, count);
        }
    }

    /// <summary>Level 3 with StoryProgress 3: its before-level cutscene (built as the prefab would hold it) plays.</summary>
    static GameFlow StartStoryLevel()
    {
        GameFlow flow = Start(3, ",\"Key_LevelProgress\":\"2\",\"Key_CurrentMainID\":\"2\"");
        OpenMap(3);
        World(true);
        BuildCutscene("Cutscenes/Cutscene_03_1", "格蕾丝", "出发吧");
        Go(flow);
        RunUntil(() => !Showing("UI_LoadingLevel"), 5f);
        return flow;
    }

    [Fact]
    public void StoryConversationShowsItsLinesTapByTapThenTheRunGoesOn()
    {
        GameFlow flow = StartStoryLevel();
        Assert.Equal((long)GameFlowState.E_GuideMode, flow.CurrentState);
        Assert.True(Showing("UI_LevelConversation"));
        Assert.False(Showing("UI_Main"));
        Assert.Equal("格蕾丝", UI<UI_LevelConversation>().levelDialog.Name.text);
        Assert.Equal("出发吧0", UI<UI_LevelConversation>().levelDialog.Content.text);

        Tap();
        Game.Run(1f);
        Assert.Equal("                 ：出发吧1", UI<UI_Guide_Conversation>().Dialog.Content.text);
        Assert.False(Showing("UI_LevelConversation"));
        Assert.Equal((long)GameFlowState.E_Level, flow.CurrentState);
        Assert.True(Showing("UI_Main"));
        Assert.Equal(3, SaveDataManager.StoryProgress);
    }

    [Fact]
    public void ClearingAStoryLevelPlaysTheTalkAfterItAndAdvancesTheStory()
    {
        // level 3 has a talk before and after it and no guide step after it (the build has no Cutscene_03_0)
        GameFlow flow = StartStoryLevel();
        BuildCutscene("Cutscenes/Cutscene_03_2", "格蕾丝", "到了");
        EngineHost.LeaveOutAsset("Cutscenes/Cutscene_03_0");
        Tap();
        Game.Run(1f);
        RunUntil(() => Showing("UI_LevelConversation"), 30f);
        Assert.Equal((long)GameFlowState.E_GuideMode, flow.CurrentState);
        Assert.Equal("到了0", UI<UI_LevelConversation>().levelDialog.Content.text);
        // the talk holds the runner at the end point
        float z = flow.LocalPlayerObj.transform.position.z;
        Game.Run(1f);
        Assert.Equal(z, flow.LocalPlayerObj.transform.position.z);
        Tap();
        RunUntil(() => flow.CurrentState == (long)GameFlowState.E_RunEnd, 10f);
        Assert.Equal(4, SaveDataManager.StoryProgress);
    }

    /// <summary>A touch at x on the screen's middle line, as the host's touch line gives it.</summary>
    static void Touch(float x)
    {
        EngineHost.SetMouse(new Vector3(x, 360, 0), true);
        EasyTouch.SimulateTouch(new Vector2(x, 360));
        Game.Frame();
        EngineHost.SetMouse(new Vector3(x, 360, 0), false);
    }

    [Fact]
    public void FromACleanSaveTheTutorialGuidesEachMoveUpTheClimbingWallToTheLobby()
    {
        Game.Start(null, 5f);
        World(true);
        // the art: the runner's capsule, the sign's animation, and the tutorial's opening cutscene (an animation)
        CharacterController capsule = Resources.Load<GameObject>("Prefabs/CharacterBaseNode").GetComponent<CharacterController>();
        capsule.center = new Vector3(0f, 0.3f, 0f);
        capsule.height = 0.6f;
        capsule.radius = 0.15f;
        (AssetLoader.Instance.LoadAsset("logo_mupai", AssetLoader.InteractPath) as GameObject).AddComponent<Animation>();
        CutSceneList opening = Resources.Load<GameObject>("Cutscenes/Cutscene_00_1").AddComponent<CutSceneList>();
        opening.IsAniamation = true;
        opening.CutScenes = new List<Cutscene> { Child(opening.transform, "Cutscene0").gameObject.AddComponent<Cutscene>() };
        Game.Click("ReturnButton");

        // each finger stops time until its move: a slide for 快铲一下, else a jump
        List<string> fingers = new List<string>();
        for (int i = 0; i < 40 / EngineHost.FrameSeconds && SaveDataManager.StoryProgress == 0; i++)
        {
            Game.Frame();
            if (Showing("UI_TipFrame")) Game.Click("UI_TipFrame_BtnNo");   // 是否体验操作引导: take the guide
            string tip = Showing("UI_Guide_Finger") ? UI<UI_Guide_Finger>().Tip.text : null;
            if (tip != null && Time.timeScale == 0f && (fingers.Count == 0 || fingers[fingers.Count - 1] != tip))
            {
                fingers.Add(tip);
                Touch(tip == "快铲一下~！" ? 200 : 1000);
            }
        }
        Assert.Equal(new[] { "跳起来躲过它！", "快铲一下~！", "跳过去！", "再来一下~", "跳上去！", "快到顶儿了！" }, fingers);
        Assert.Equal(1, SaveDataManager.StoryProgress);
        Assert.Equal(2, SaveDataManager.GuideProgress);
        Game.Run(1f);
        Assert.True(Showing("UI_Menu"));
    }

    [Fact]
    public void SkipEndsTheCutsceneAndResumesTheRunAtTheSpawnPoint()
    {
        GameFlow flow = StartStoryLevel();
        Assert.Equal(0f, AudioController.Instance.BackgroundAS.volume);
        Game.Click("UI_SkipButton");
        Game.Run(1f);
        Assert.Equal(1f, AudioController.Instance.BackgroundAS.volume);
        Assert.False(Showing("UI_LevelConversation"));
        Assert.Equal((long)GameFlowState.E_Level, flow.CurrentState);
        Assert.True(Showing("UI_Main"));
        Assert.Equal(2f, flow.LocalPlayerObj.transform.position.z);
    }
}
