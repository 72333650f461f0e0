/*
 * Top-level game controller: a singleton state machine owner that drives startup, loading, daily
 * login checks, stamina-style BloodCount recovery and payments. Awake loads the save data. Start
 * optionally verifies the signature, shows the logo for four seconds, then either shows the CG
 * screen or starts OnStart. OnStart loads assets and config tables in a fixed order, sets
 * level-test values when LevelID is non-zero, opens guide mode or the menu, and finally calls
 * GetLogDate. Update ticks the states every frame. Its click effects, the Escape quit prompt and
 * the 600-second BloodCount countdown only run in the wait state. SettlementData accumulates the
 * points from one run.
 */
using GameCommon;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HeavyDutyInspector;
using System;
public class GameFlow : FSMOwner<GameFlow>
{
    public static GameFlow Instance;

    /// <summary>
    /// Seconds per BloodCount point. CountDown decrements it once a second, and both CountDown and
    /// Intervaltime divide by it.
    /// </summary>
    private int fixedtime = 600;

    public int[] loadQueue;
    public GameMode mode;

    public SettlementData OneTurnData = new SettlementData();

    /// <summary>
    /// Remaining countdown text, as minutes and seconds. Null while no countdown is in progress.
    /// </summary>
    public string RecoverbloodShowtime = null;
    bool isover = false;
    int starttime;
    int nowtime;

    public bool mIsSignEnsure = false;

    [HideConditional("mIsSignEnsure", true)]
    public bool mIsSignLocal = false;

    public enum GameMode
    {
        Endless,
        Level
    }
    /// <summary>
    /// A non-zero value makes OnStart rewrite the save progress to start at this level.
    /// </summary>
    public int LevelID=0;

    public override void Awake()
    {
        Instance = this;
        base.Awake();
        SaveDataHelper.Load();

    }
   /// <summary>
   /// ExperienceGift is static, so the experience gift flag is raised at most once per run of the
   /// app, even if GetLogDate is called repeatedly.
   /// </summary>
   int cutdowntime;
    static int ExperienceGift;
    /// <summary>
    /// Starts loading when the cartoon event reports true. In the CG path, OnStart begins here.
    /// </summary>
    private void OnEvent(UIEventType eventType, object para)
    {
        if (eventType == UIEventType.IsPlayCartoon && ((bool)para) == true)
        {
            StartCoroutine("OnStart");
            Debuger.Log("GameFlow Start...");
        }
    }

    public IEnumerator Start()
    {
        //验签
        if (mIsSignEnsure)
        {
            if (mIsSignLocal)
            {
                if (JavaCommunication.SignatureVerify != 0)
                {
                    if (!SignatureVerify.IsCorrect())
                    {
                        UI_TipFrame.ShowTip("提示", "您使用的是盗版游戏", 1, (b) =>
                        {
                            Application.Quit();
                            Time.timeScale = 0;
                        }
                        );
                    }
                }
            }
            else
            {
  
                StartCoroutine(
                SignatureVerify.OnSignatureVerifyOnline()
                );
            }
        }
        FramesPerSecond.AutoSetQuality();

        UIManager.Instance.ShowUI("UI_LOGO",null,UIManager.UIRootType.Top);
        yield return new WaitForSeconds(4);
        // The handler is registered only after the logo delay, so cartoon events sent earlier are
        // not handled.
        UIManager.RegisterUIEventHander(UIEventType.IsPlayCartoon, OnEvent);

        if(SaveDataManager.CGFlag == 0)
        {
            UIManager.Instance.ShowUI("UI_ShowCG", null, UIManager.UIRootType.Normal);
        }
        else
        {
            StartCoroutine("OnStart");
        }

    }

    /// <summary>
    /// 获取进入游戏的日期
    /// </summary>
    public void GetLogDate()
    {

     
        if (SaveDataManager.LastLoginDate != null)
        {
            //判断是否是新的一天
            if (SaveDataManager.LastLoginDate != (DateTime.Now.Date.ToString()))
            {
                SaveDataManager.LastLoginDate = DateTime.Now.Date.ToString();
                SaveDataManager.IsRecReward = 0;
                TaskAssetManager.Instance.RestartCondition();
                UI_Menu.IsloadEveryLogin = true;
                
                Intervaltime(false);


            }
            else
            {
                if (SaveDataManager.IsRecReward == 0)
                {
                    UI_Menu.IsloadEveryLogin = true;
                }
                if (SaveDataManager.IsBuyExperienceGift == 0)
                {
                   if(ExperienceGift ==0)
                    {
                        UI_Menu.IsloadExgift = true;
                        ExperienceGift += 1;

                    }

                }
                
                

                Intervaltime();
            }
        }
        else
        {
            TaskAssetManager.Instance.RestartCondition();
            SaveDataManager.LastLoginDate = DateTime.Now.Date.ToString();
            UI_Menu.IsloadEveryLogin = true;
        }

    }
    /// <summary>
    /// The order matters: the file loader is installed before any table is requested, and both
    /// preloads finish before the tables are read. The return values of the GetData calls are
    /// discarded here. Afterwards, every Behaviour on this object is enabled, this one included.
    /// </summary>
    private IEnumerator OnStart()
    {

        RuntimeGlobalValue.GlbDirLit = GameObject.Find("_MainLight");
        RuntimeGlobalValue.MainUICamera = FindObjectOfType<UICamera>();
        DataFileManager.Instance.LoadFileFunc = this.LoadFileFunc;

        UI_LoadingStart.OnProgress("载入配置..",0);
        yield return StartCoroutine(FileAssets.PreloadAsset());
        UI_LoadingStart.OnProgress("载入配置..", 0.4f);
        yield return StartCoroutine(LMAssets.PreloadAsset());
        UI_LoadingStart.OnProgress("载入配置..", 0.7f);

        DataFileManager.Instance.GetData<SceneData>("SceneList");
        DataFileManager.Instance.GetData<InteractConfig>("InteractConfig");
        DataFileManager.Instance.GetData<SoundData>("SoundList");
        DataFileManager.Instance.GetData<RoleData>("Role");
        DataFileManager.Instance.GetData<RoleLevelProData>("RoleLevelData");
        DataFileManager.Instance.GetData<TaskData>("TaskList");
        DataFileManager.Instance.GetData<AchieveData>("AchieveList");
        DataFileManager.Instance.GetData<MountData>("MountList");
        DataFileManager.Instance.GetData<ItemsData>("ItemsData");
        DataFileManager.Instance.GetData<PetData>("Pet");
        DataFileManager.Instance.GetData<RewardData>("RewardList");
        DataFileManager.Instance.GetData<MountData>("MountList");
        DataFileManager.Instance.GetData<LevelData>("LevelData");

      
        Debuger.Log("datafile ok...");
        UI_LoadingStart.OnProgress("载入配置..", 0.8f);
        yield return StartCoroutine(AudioAssetManager.Instance.PreLoadAsset());
        Behaviour[] coms = gameObject.GetComponents<Behaviour>();
        foreach (Behaviour com in coms)
        {
            com.enabled = true;
        }

        yield return null;

        UI_LoadingStart.OnProgress("载入配置..", 1);

        // Marks the guides as done, unlocks endless mode and sets diamonds and BloodCount to 1000.
        // It also places progress just before LevelID; for example, LevelID 5 gives level progress
        // 4 and story progress 5.
        if (LevelID != 0)
        {
            SaveDataManager.LevelProgress = (LevelID - 1);
            SaveDataManager.StoryProgress = LevelID;
            SaveDataManager.CurrentMainID =LevelID-1;
            SaveDataManager.GuideProgress = 99;
            SaveDataManager.FingerGuide_JumpStatus = 1;
            SaveDataManager.FingerGuide_SlideStatus = 1;
            SaveDataManager.UnlockSelmode=2;//解锁无尽模式
            SaveDataManager.DiamondCount = 1000;
            SaveDataManager.BloodCount = 1000;



        }
        EasyTouch.SetEnabled(true);
        //引导模式需要在开头开
        if (SaveDataManager.StoryProgress == 0)
        {
            SaveDataManager.GuideProgress = 1;
            mode = GameMode.Level;
            (GetState((int)GameFlowState.E_GuideMode) as G_GuideMode).
                SetParam(G_GuideMode.EnterMode.BeforeLevel, false);
            SetState((int)GameFlowState.E_RunReady);


        }
        else
        {
            UIManager.Instance.ShowUI("UI_Menu", null, UIManager.UIRootType.Normal);
        }
  

        //判断登录时间
        GetLogDate();

    }

    /// <summary>
    /// Any failure to read a config file is logged, and an empty string is returned, so loading
    /// continues.
    /// </summary>
    private string LoadFileFunc(string name)
    {
        try
        {
            return FileAssets.LoadFile(name);
        }
        catch
        {
            Debuger.Log("Not Find ConfigFile=" + name);
            return string.Empty;
        }
    }

    private void OnApplicationPause(bool isPause)
    {

        if (isPause==false)
        {
            // On resume during a run, shows the pause menu unless a revive or loading screen is
            // already up.
            if (CurrentState == (long)GameFlowState.E_Endless
             || CurrentState == (long)GameFlowState.E_Level)
            {

                if (   !UIManager.Instance.IsShowing("UI_LevelRevive")
                    && !UIManager.Instance.IsShowing("UI_Revive")
                   && !UIManager.Instance.IsShowing("UI_LoadingStart")
                   && !UIManager.Instance.IsShowing("UI_LoadingLevel")
                   && !UIManager.Instance.IsShowing("UI_Loading"))
                {
                    UIManager.Instance.ShowUI(typeof(UI_PauseMenu).Name, null, UIManager.UIRootType.Top);
                }

            }

        }
        else
        {
            // Lasttime is what Intervaltime later parses to compute offline recovery.
            SaveDataManager.Lasttime = DateTime.Now.ToString();
            // The cast applies before the division. For example, 125.7 seconds gives 125 / 60 = 2,
            // plus 1, so 3 minutes are reported.
            int tiem = (int)Time.realtimeSinceStartup / 60 + 1;
            JavaCommunication.Instance.OnTDEvent("玩家游戏时长", tiem.ToString());
            SaveDataHelper.Save();
        }

    }
    private void OnApplicationQuit()
    {
    }
    //鼠标事件
    public override void Update()
    {

        // The state machine ticks every frame. Everything after the state check only runs in the
        // wait state, and that includes the BloodCount countdown.
        base.Update();
        if (CurrentState != (long)GameFlowState.E_Wait)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // A QALevel of 0 turns off the tap effect.
            if (Instance.CurrentState != (long)GameFlowState.E_Wait || (int)RuntimeGlobalValue.QALevel == 0)
                return;
            Vector3 t = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
            EffectAssetManager.Instance.CreateEffect("pingmu_dianji", new Vector3(t.x, t.y, 0),
                (o) =>
                {
                    // An effect with no renderer on its root is destroyed immediately. Otherwise
                    // every renderer's shared material is moved to render queue 3333, and the
                    // effect is destroyed after 0.3 seconds.
                    if (o.renderer == null)
                    {
                        EffectAssetManager.Instance.DestroyEffect(o);
                        return;
                    }
                    foreach (Renderer r in o.GetComponentsInChildren<Renderer>())
                    {
                        r.renderer.sharedMaterial.renderQueue = 3333;
                    }
                    o.renderer.sharedMaterial.renderQueue = 3333;
                    EffectAssetManager.Instance.DestroyEffect(o, 0.3f);
                }
                );

        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (CurrentState == (long)GameFlowState.E_Wait)
            {
                // When the platform exit is forced and its check passes, the exit dialog comes
                // from the platform, and the app quits only on the reply "1". Otherwise the
                // in-game confirm tip is shown.
                if (JavaCommunication.Instance.mIsForceYDJD == true)
                {
                    if (JavaCommunication.Instance.IsJIDI())
                    {
                        JavaCommunication.Instance.Exit((x) =>
                        {
                            if (x.Equals("1"))
                            {
                                Application.Quit();
                            }
                        }
                        );
                    }
                    else
                    {
                        UI_TipFrame.ShowTip("提示", "是否退出游戏?", 2,
                               (b) =>
                               {
                                   if (b)
                                   {
                                       Application.Quit();

                                   }
                                   else
                                   {
                                       UIManager.Instance.CloseUI(typeof(UI_TipFrame).Name, false);
                                   }

                               }
                               );
                    }
                }
                else
                {
                    UI_TipFrame.ShowTip("提示", "是否退出游戏?", 2,
                        (b) =>
                        {
                            if (b)
                            {
                                Application.Quit();

                            }
                            else
                            {
                                UIManager.Instance.CloseUI(typeof(UI_TipFrame).Name, false);
                            }

                        }
                        );
                }

            }

        }

        // firsttiming is static and is reset by Recovering. A new 600-second countdown therefore
        // starts after each point is gained, as long as BloodCount is still below 5 and the game
        // is in the wait state.
        if (SaveDataManager.BloodCount < 5)
        {
            if (firsttiming)
            {
                fixedtime = 600;
                RecoverbloodShowtime = null;
                CancelInvoke("CountDown");
                InvokeRepeating("CountDown", 0, 1);
                firsttiming = false;
            }
        }
        
    }

    /// <summary>
    /// Registers ten states, each keyed by its GameFlowState value. The base setup runs first.
    /// </summary>
    protected override void SetUpFSM()
    {
        base.SetUpFSM();

        //添加状态机
        _FSM.AddState(new G_StartState((long)GameFlowState.E_Start));
        _FSM.AddState(new G_RunReadyState((long)GameFlowState.E_RunReady));
        _FSM.AddState(new G_RunEndState((long)GameFlowState.E_RunEnd));
        _FSM.AddState(new G_EndlessMode((long)GameFlowState.E_Endless));
        _FSM.AddState(new G_LevelMode((long)GameFlowState.E_Level));
        _FSM.AddState(new G_TravelMode((long)GameFlowState.E_Travel));
        _FSM.AddState(new G_RewardMode((long)GameFlowState.E_Reward));
        _FSM.AddState(new G_WaitState((long)GameFlowState.E_Wait));
        _FSM.AddState(new G_GuideMode((long)GameFlowState.E_GuideMode));
        _FSM.AddState(new G_BossMode((long)GameFlowState.E_BossMode));
    }

    public GameObject LocalPlayerObj { get; private set; }

    /// <summary>
    /// The id selects the behaviour component by type name; for example, id 2 adds "P2_Behaviour".
    /// The player persists across scene loads and is kept in LocalPlayerObj.
    /// </summary>
    public GameObject CreateLocalPlayer(string name, int id)
    {
        GameObject player = PlayerAssetManager.CreatePlayer(name, 9);
        DontDestroyOnLoad(player);
        player.AddComponent<PlayerAnimationController>();
        player.AddComponent<Pawn>();
        player.AddComponent<PathFinding>();
        player.AddComponent(string.Format("P{0}_Behaviour", id));
        player.AddComponent<ScenceInteractPlayerReceive>();
        Debuger.Log("进游戏时为对象添加组件");
        LocalPlayerObj = player;
        return player;
    }

    /// <summary>
    /// Passed skills replace the pet's evolve skills. With null, the evolve skills are read from
    /// the pet's data.
    /// </summary>
    public GameObject CreatePetByID(int petID, Dictionary<PetEvolveData.EvolveSkill, float> skills = null)
    {
        GameObject pet = PetAssetManager.CreatPet(PetAssetManager.Instance.GetModel(petID), 13, true);
        DontDestroyOnLoad(pet);

        PetBehaviour behaviour = pet.AddComponent<PetBehaviour>();
        behaviour.PType = PetAssetManager.Instance.GetPetType(petID);
        behaviour.SkillType = PetAssetManager.Instance.GetSkillType(petID);
        behaviour.SkillData = PetAssetManager.Instance.GetSkillData(petID);
        behaviour.SkillCoolDown = PetAssetManager.Instance.GetSkillCoolDown(petID);
        behaviour.SkillDuration = PetAssetManager.Instance.GetSkillDuration(petID);
        if (skills != null)
        {
            behaviour.ExtraSkills = skills;
        }
        else
        {
            behaviour.ExtraSkills = PetAssetManager.Instance.GetEvolveSkills(petID);
        }
        behaviour.IsGrounded = PetAssetManager.Instance.IsGround(petID);

        return pet;
    }

    /// <summary>
    /// The mount is attached under the parent with a zeroed local position and rotation at half
    /// scale. The skill lookup must return at least two entries, since indices 0 and 1 are read.
    /// </summary>
    public GameObject CreateMountByID(int mountID, Transform parent = null)
    {
      GameObject mount = MountAssetManager.CreateMount(MountAssetManager.Instance.GetMountModel(mountID), 9);
      mount.transform.parent = parent;
      mount.transform.localPosition = Vector3.zero;
      mount.transform.localEulerAngles = Vector3.zero;
      mount.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
       mount.AddComponent<MountBehaviour>();
        mount.GetComponent<MountBehaviour>().SkillOne = MountAssetManager.Instance.GetMountSkill(mountID)[0];
        mount.GetComponent<MountBehaviour>().SkillTwo = MountAssetManager.Instance.GetMountSkill(mountID)[1];
        DontDestroyOnLoad(mount);
        return mount;
     }

    /// <summary>
    /// BOSS
    /// </summary>
    public GameObject CreateBoss(float posY=3000,int id=0,Transform parent=null)
    {
        // Only posY is used, to place the boss. The collider is given zero size and a fixed center
        // offset.
        ScenceInteractItem bossItem = ScenceInteractObjectManager.Instance.CreatItem(InteractItemType.Boss, new Vector3(-4, posY, -5), -1);
        BoxCollider collider = bossItem.GetComponent<BoxCollider>();
        collider.size = new Vector3(0, 0, 0);
        collider.center = new Vector3(0, 1.08f, 0.29f);
        bossItem.gameObject.AddComponent<BossBehaviour>();
        return bossItem.gameObject;
     }

    /// <summary>
    /// 检测玩家资产是否可以支付和扣除
    /// </summary>
    /// <param name="PayType"></param>
    /// <param name="PayNum"></param>
    /// <returns></returns>
    public static bool Pay(int PayType, int PayNum)
    {
        bool isSuccess = false;
        //金币
        if (PayType == 1)
        {
            if (SaveDataManager.CoinCount >= PayNum)
            {
                SaveDataManager.CoinCount -= PayNum;
                isSuccess = true;
            }
            else    //如果钱数不足，拉起礼包界面
            {
                UIManager.Instance.ShowUI("UI_GiftSend","luxuryGift", UIManager.UIRootType.Top);
            }
        }
        //钻石
        else if (PayType == 2)
        {
            if (SaveDataManager.DiamondCount >= PayNum)
            {
                SaveDataManager.DiamondCount -= PayNum;
                isSuccess = true;
            }
            else
            {
                UIManager.Instance.ShowUI("UI_GiftSend", "Treasure", UIManager.UIRootType.Top);
            }
        }
        //宠物碎片
        else if (PayType == 3)
        {
            if (SaveDataManager.CollectPetchip >= PayNum)
            {
                SaveDataManager.CollectPetchip -= PayNum;
                isSuccess = true;
            }
            else
            {
                UI_TipFrame.ShowTip("温馨提示", "您的碎片不足，努力收集吧", 1, null);
            }
        }
        UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
        return isSuccess;
    }

    /// <summary>
    /// Same-day mode credits one point per full fixedtime of offline seconds, capped at 5. For
    /// example, with BloodCount 2, 1900 seconds away and fixedtime 600, 1900 / 600 gives 3, and 2 +
    /// 3 reaches the cap of 5. The other mode, used on a new day, refills directly to 5. Both parse
    /// Lasttime.
    /// </summary>
    public void Intervaltime(bool isonedate = true)
    {



        if (isonedate)
        {
            starttime = (int)DateTime.Now.TimeOfDay.TotalSeconds;

            DateTime parsedDate = DateTime.Parse(SaveDataManager.Lasttime);

            TimeSpan time = DateTime.Now - parsedDate;


            if (SaveDataManager.BloodCount < 5)
            {
                int recovernum = (int)(time.TotalSeconds / fixedtime);

                if (SaveDataManager.BloodCount + recovernum >= 5)
                {
                    SaveDataManager.BloodCount = 5;
                }
                else
                {
                    SaveDataManager.BloodCount += recovernum;
                }
            }
            UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
        }
        else
        {
            DateTime parsedDate = DateTime.Parse(SaveDataManager.Lasttime);

            TimeSpan time = DateTime.Now - parsedDate;
            if (SaveDataManager.BloodCount < 5)
            {
                    SaveDataManager.BloodCount = 5;
            }
            UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
        }




    }

	public string Gettimetolabel()
	{
		return RecoverbloodShowtime;
	}

    /// <summary>
    /// Runs once a second. The seconds are not zero-padded; for example, 600 becomes 599 and shows
    /// "9:59", and 65 shows "1:5".
    /// </summary>
    private void CountDown()
    {
        fixedtime--;
        RecoverbloodShowtime = ((fixedtime / 60) % 60) + ":" + (fixedtime % 60);

        if (fixedtime <= 0)
        {

            Recovering();

        }
    }
    private static bool firsttiming = true;

    /// <summary>
    /// Below 5, one point is added and the timer resets. The repeating invoke keeps running until
    /// Update restarts it. At 5 or more, the countdown is cancelled instead.
    /// </summary>
    private void Recovering()
    {
        if(SaveDataManager.BloodCount < 5)
        {
            fixedtime = 600;
            RecoverbloodShowtime = null;
            SaveDataManager.BloodCount++;
            UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
            firsttiming = true;
        }
        else
        {
            fixedtime = 600;
            RecoverbloodShowtime = null;
            CancelInvoke("CountDown");
            firsttiming = true;
        }
    }
    /// <summary>
    /// Null when the current state is not a G_BaseMode.
    /// </summary>
    public G_BaseMode CurrentMode
    {
        get { return GetState(CurrentState) as G_BaseMode; }
    }
}

/// <summary>
/// Per-run totals. Pickups add raw points by PointType, and coins are derived by dividing by 9.
/// </summary>
public class SettlementData
{
    /// <summary>
    /// Points per pickup, measured against the 9 points of a Coin. BigCoin and Gem are both worth
    /// 45, which is 5 coins.
    /// </summary>
    public enum PointType
    {
        CopperCoin = 1,
        SilverCoin = 3,
        Coin = 9,
        BigCoin = 45,
        Gem = 45
    }

    private bool _isRewardTime;
    public bool isRewardTime
    {
        get
        {
            return _isRewardTime;
        }
        set
        {
            _isRewardTime = value;
        }
    }

    private int _pointsForReward;
    private int _enterRewardTimes;
    private int _totalPoints;

    /// <summary>
    /// Reward progress only accumulates in endless mode outside reward time. The first reward needs
    /// 312 coins, and each later one 66 more; the displayed progress uses the same total. For
    /// example, after one reward, 378 coins are needed, and progress shows coins / 378.
    /// </summary>
    public void AddCoinVaue(PointType t)
    {
        _totalPoints += (int)t;
        if (!_isRewardTime && GameFlow.Instance.CurrentState == (long)GameFlowState.E_Endless)
        {
            _pointsForReward += (int)t;
            UIManager.UIEventNotify(UIEventType.ShowRewardProgress, coinsForReward / (float)(_enterRewardTimes * 66 + 312));
            if (coinsForReward - _enterRewardTimes * 66 >= 312)
            {
                _isRewardTime = true;
                _enterRewardTimes++;
                _pointsForReward = 0;
            }
        }
    }
    /// <summary>
    /// Integer division drops partial coins; for example, 16 points give 1 coin.
    /// </summary>
    public int coins
    {
        get
        {
            return _totalPoints / 9;
        }
    }

    public int coinsForReward
    {
        get
        {
            return _pointsForReward / 9;
        }
    }
    public int meters
    {
        get;
        set;
    }
    public int monsters
    {
        get;
        set;
    }
    public int luckyCoins
    {
        get;
        set;
    }
    public int petDebris
    {
        get;
        set;
    }
    public int diamonds
    {
        get;
        set;
    }
    /// <summary>
    /// Resets the points, the reward count and the counters, but leaves isRewardTime as it is.
    /// </summary>
    public void Clear()
    {
        _totalPoints = 0;
        _pointsForReward = 0;
        _enterRewardTimes = 0;
        meters = 0;
        monsters = 0;
        luckyCoins = 0;
        petDebris = 0;
        diamonds = 0;
    }
}
