// The run: endless run, runner control, pickups, power-ups, hazards, death and revive, Travel,
// Reward ride and boss. Scenes are not written and the art is blank, so the test supplies what they would hold
// (see ArtAndScenes) and starts the run as UI_Ready's GO does: mode Endless, then state RunReady.
using System;
using GameCommon;
using UnityEngine;
using Xunit;

public class RunTests
{
    /// <summary>
    /// A touch on the right half jumps and one on the left half slides; both points sit on the
    /// middle line, y 360.
    /// </summary>
    static readonly Vector2 RightHalf = new Vector2(1000f, 360f);
    static readonly Vector2 LeftHalf = new Vector2(200f, 360f);

    /// <summary>
    /// This is the SceneRoot waiting for the next road load. StartRun clears it so that a root from
    /// one test never feeds the next.
    /// </summary>
    static SceneRoot spare;

    /// <summary>Past the tutorial, with extra save keys ("\"Key\":\"value\"", ...).</summary>
    static string Save(params string[] keys)
    {
        string s = Game.PastTutorial;
        // This swaps the save's closing brace for ",key}", so the base save must end in '}'. For
        // example, {"A":"1"} with "\"B\":\"2\"" becomes {"A":"1","B":"2"}. With no keys the save
        // comes back unchanged.
        foreach (string k in keys) s = s.Substring(0, s.Length - 1) + "," + k + "}";
        return s;
    }

    /// <summary>
    /// What the art would hold: the runner's base node has its CharacterController and the `_Shadow` projector,
    /// the role models their Animation, the follow camera (Main3DCamera) its Camera, Skybox and DontDestroy,
    /// the item models a mesh, the loading/action windows their click mask, and the lobby scene its UI_Menu_PreShow.
    /// </summary>
    static void ArtAndScenes()
    {
        // GameFlow keeps the base node it loaded in a static; a fresh start has not loaded it yet
        RuntimeGlobalValue.CharacterBaseNodeObj = null;
        GameObject node = AssetLoader.Instance.LoadAsset("CharacterBaseNode", "Prefabs/") as GameObject;
        // the runner's capsule, as MountBehaviour.RemovePlayerFromMount restores it
        CharacterController cc = node.AddComponent<CharacterController>();
        // A center at half the height puts the capsule's bottom on the node's origin: 0.3 − 0.6 /
        // 2 = 0.
        cc.center = new Vector3(0f, 0.3f, 0f);
        cc.height = 0.6f;
        cc.radius = 0.15f;
        GameObject shadow = AssetLoader.Instance.LoadAsset("_Shadow", "Prefabs/") as GameObject;
        shadow.AddComponent<Projector>();
        // Parented so that the base node holds its _Shadow, as the art would.
        shadow.transform.parent = node.transform;
        // Roles 1 to 4 each have a model; role 4 is the one TheFourthRunnerJumpsThreeTimes plays.
        for (int id = 1; id <= 4; id++)
        {
            GameObject model = AssetLoader.Instance.LoadAsset(RoleAssetmanager.Instance.GetRoleData(id), "Prefabs/Players/") as GameObject;
            model.AddComponent<Animation>();
        }
        GameObject cam = AssetLoader.Instance.LoadAsset("Main3DCamera", "Prefabs/") as GameObject;
        cam.AddComponent<Camera>();
        cam.AddComponent<Skybox>();
        cam.AddComponent<DontDestroy>();
        // Every item model that InteractConfig names gets a renderer, so any pickup or hazard the
        // road places has one.
        foreach (InteractConfig config in DataFileManager.Instance.GetData<InteractConfig>("InteractConfig"))
            foreach (string res in config.resList)
                (AssetLoader.Instance.LoadAsset(res, AssetLoader.InteractPath) as GameObject).AddComponent<MeshRenderer>();
        GameObject vortex = AssetLoader.Instance.LoadAsset("VortexCamera", "Prefabs/") as GameObject;
        vortex.AddComponent<Camera>();
        vortex.AddComponent<VortexEffect>();
        (AssetLoader.Instance.LoadAsset("EffectCamera", "Prefabs/") as GameObject).AddComponent<Camera>();
        GameObject travelRoot = AssetLoader.Instance.LoadAsset("TravelPlayerRoot", "Prefabs/") as GameObject;
        travelRoot.AddComponent<Rigidbody>();
        travelRoot.AddComponent<CapsuleCollider>();
        // Mount 1's model is loaded under its "UI_" name from the pet path, and the rider and shot
        // points are added as its children.
        GameObject mount = AssetLoader.Instance.LoadAsset("UI_" + MountAssetManager.Instance.GetMountModel(1), AssetLoader.PetPath) as GameObject;
        mount.AddComponent<Animation>();
        Child(mount, "PlayerPosition");
        Child(mount, "ShotPosition");
        // Pets 1 and 2 each get a "Head" child.
        for (int id = 1; id <= 2; id++)
        {
            GameObject pet = AssetLoader.Instance.LoadAsset(PetAssetManager.Instance.GetModel(id), AssetLoader.PetPath) as GameObject;
            pet.AddComponent<Animation>();
            pet.AddComponent<SkinnedMeshRenderer>();
            new GameObject("Head").transform.parent = pet.transform;
        }
        UI_Main hud = AssetLoader.Instance.LoadUI("UI_Main").GetComponent<UI_Main>();
        // Each pet sprite gets a named button parent, and that parent then goes under the HUD. The
        // button has to exist before it can be given its own parent.
        hud.petSkillSprite.transform.parent = new GameObject("PetSkillButton").transform;
        hud.petSkillSprite.transform.parent.parent = hud.transform;
        hud.petMountSprite.transform.parent = new GameObject("PetMountButton").transform;
        hud.petMountSprite.transform.parent.parent = hud.transform;
        hud.GameStartLogo.AddComponent<UISprite>();
        Child(hud.gameObject, "TopLeftAnchor");
        hud.GameStartLogoParticle.AddComponent<ParticleSystem>();
        AssetLoader.Instance.LoadUI("UI_SplashScreen").GetComponent<UI_SplashScreen>()._TweenAlpha.AddComponent<UISprite>();
        AssetLoader.Instance.LoadUI("UI_Loading").AddComponent<BoxCollider>();
        AssetLoader.Instance.LoadUI("UI_ActionPro").AddComponent<BoxCollider>();
        new GameObject("UI_Menu_PreShow").AddComponent<UI_Menu_PreShow>();
    }

    /// <summary>A blank child (an asset, like the prefab it goes into) named name.</summary>
    static void Child(GameObject prefab, string name)
    {
        (AssetLoader.Instance.LoadAsset(name, "Prefabs/") as GameObject).transform.parent = prefab.transform;
    }

    /// <summary>
    /// A loaded road piece holds its SceneRoot (40 m long, an end mark) and ground (a box named "Cube"): one waits
    /// for each load, and the piece that SceneAssetManager took gets its ground.
    /// </summary>
    static void FeedScene()
    {
        // A spare whose resName is still empty has not been taken by a load yet, so it keeps
        // waiting and no second one is made.
        if (spare != null && spare.resName == string.Empty) return;
        // The spare has been taken, so its type is now known: a road piece gets its ground and a
        // background gets none.
        if (spare != null && spare.type != (int)SceneData.SceneType.Background)
        {
            // the boss arena is long: the fight lasts until the boss is beaten
            float length = spare.type == (int)SceneData.SceneType.Boss ? 200f : 40f;
            GameObject ground = new GameObject("Cube");
            ground.transform.parent = spare.transform;
            // The box spans z 0 to length with its top at y 0. For a 40 m piece that is center 20
            // and size 40; −0.5 plus half of 1 gives y 0.
            ground.transform.localPosition = new Vector3(0f, -0.5f, length / 2f);
            ground.AddComponent<BoxCollider>().size = new Vector3(6f, 1f, length);
        }
        // A fresh spare waits for the next load; its 40 m length and end mark are set before its
        // type is known.
        GameObject go = new GameObject("SceneRoot");
        spare = go.AddComponent<SceneRoot>();
        spare.length = 40f;
        GameObject end = new GameObject("_endMark");
        end.transform.parent = go.transform;
        end.transform.localPosition = new Vector3(0f, 0f, 40f);
        spare._endMark = end.transform;
    }

    static void Step(float seconds)
    {
        // Rounded rather than truncated, so a span of whole frames is not cut one frame short by
        // float error. A span under half a frame runs no frame.
        int frames = (int)Math.Round(seconds / EngineHost.FrameSeconds);
        for (int i = 0; i < frames; i++)
        {
            Game.Frame();
            FeedScene();
        }
    }

    static bool StepUntil(Func<bool> done, float maxSeconds)
    {
        // Checks before each frame and once more at the end, so a condition met on the last frame
        // still counts. A condition already true costs no frame.
        for (float t = 0f; t < maxSeconds; t += EngineHost.FrameSeconds)
        {
            if (done()) return true;
            Step(EngineHost.FrameSeconds);
        }
        return done();
    }

    /// <summary>Starts an endless run as UI_Ready's GO does and steps until the runner runs on its own.</summary>
    static PlayerBehaviour StartRun(string save = null, bool withPet = false)
    {
        // A null save means the past-tutorial one.
        GameFlow flow = Game.Start(save ?? Game.PastTutorial, 6f);
        if (withPet)
        {
            // the starter pet (the penguin) adopted and put in its slot, as UI_InsPetSel does
            PetAssetManager.Instance.Upgrade(1, -1);
            PetAssetManager.Instance.ChangePet(2, 1);
        }
        // This reads the role, mount, pet and InteractConfig data, so it comes after Game.Start.
        ArtAndScenes();
        spare = null;
        FeedScene();
        // Mode first, then state, in the order UI_Ready's GO uses.
        flow.mode = GameFlow.GameMode.Endless;
        flow.SetState((long)GameFlowState.E_RunReady);
        // The run is under way once the runner exists, is in Run and has no RollControl left.
        Assert.True(StepUntil(() => flow.LocalPlayerObj != null && Pb.CurrentState == (long)StateMachine.StateType.Run
            && Pb.GetComponent<RollControl>() == null, 10f));
        return Pb;
    }

    static GameFlow Flow { get { return GameFlow.Instance; } }

    static bool Showing(string ui) { return UIManager.Instance.IsShowing(ui); }

    /// <summary>The logo UI_Main shows for ShowLogoEffect.</summary>
    static string Logo { get { return UIManager.Instance.GetUI("UI_Main").GetComponent<UI_Main>().GameStartLogo.GetComponent<UISprite>().spriteName; } }

    /// <summary>
    /// Throws while there is no local player.
    /// </summary>
    static PlayerBehaviour Pb { get { return GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>(); } }

    static long State { get { return Pb.CurrentState; } }

    /// <summary>An item placed through the program's ScenceInteractObjectManager, ahead of the runner.</summary>
    static ScenceInteractItem Place(InteractItemType type, float ahead, float up)
    {
        Vector3 p = Pb.transform.position;
        // "up" is added to the runner's own height; "ahead" moves along z only.
        return ScenceInteractObjectManager.Instance.CreatItem(type, new Vector3(p.x, p.y + up, p.z + ahead));
    }

    // A touch on the right half jumps, a second one double-jumps, the runner lands back in Run;
    // the left half slides, and the slide ends once nothing is overhead.
    [Fact]
    public void TouchesJumpDoubleJumpLandAndSlide()
    {
        PlayerBehaviour pb = StartRun();

        // A touch changes state at once, with no frame stepped.
        EasyTouch.SimulateTouch(RightHalf);
        Assert.Equal((long)StateMachine.StateType.Jump_1, State);
        Step(0.2f);
        Assert.True(pb.AnimStats.IsPlaying("jump01"));
        EasyTouch.SimulateTouch(RightHalf);
        Assert.Equal((long)StateMachine.StateType.Jump_2, State);
        Assert.True(pb.AnimStats.IsPlaying("jump02"));
        // Two jumps lift the runner past 1 m.
        Assert.True(pb.transform.position.y > 1f);
        Assert.True(StepUntil(() => State == (long)StateMachine.StateType.Run, 3f));
        Assert.Equal(0, pb.JumpingFlag);
        Step(0.5f);
        Assert.True(pb.AnimStats.IsPlaying("run"));

        EasyTouch.SimulateTouch(LeftHalf);
        Assert.Equal((long)StateMachine.StateType.Slide, State);
        Assert.True(pb.AnimStats.IsPlaying("slide"));
        Step(0.1f);
        Assert.Equal((long)StateMachine.StateType.Run, State);

        // under a low roof the slide goes on until the roof is behind
        GameObject roof = new GameObject("Roof");
        // The roof's underside is 0.6 − 0.15 = 0.45 above the feet, below the top of the 0.6 m
        // standing capsule, so the runner cannot rise under it. The roof reaches from 0.5 m behind
        // to 2.5 m ahead.
        roof.transform.position = pb.transform.position + new Vector3(0f, 0.6f, 1f);
        roof.AddComponent<BoxCollider>().size = new Vector3(2f, 0.3f, 3f);
        EasyTouch.SimulateTouch(LeftHalf);
        Step(0.4f);
        Assert.Equal((long)StateMachine.StateType.Slide, State);
        Assert.True(StepUntil(() => State == (long)StateMachine.StateType.Run, 2f));
        // The runner is back in Run only after passing the roof's middle by more than 1 m.
        Assert.True(pb.transform.position.z > roof.transform.position.z + 1f);
    }

    // The fourth runner (P4_Behaviour) has a third jump.
    [Fact]
    public void TheFourthRunnerJumpsThreeTimes()
    {
        // Role 4 comes from the save, so the runner is a P4_Behaviour.
        PlayerBehaviour pb = StartRun(Save("\"Key_CurrentRoleID\":\"4\""));
        Assert.IsType<P4_Behaviour>(pb);
        EasyTouch.SimulateTouch(RightHalf);
        Step(0.2f);
        EasyTouch.SimulateTouch(RightHalf);
        Step(0.2f);
        EasyTouch.SimulateTouch(RightHalf);
        Assert.Equal((long)StateMachine.StateType.Jump_3, State);
        // JumpingFlag counts the jumps taken.
        Assert.Equal(3, pb.JumpingFlag);
        Assert.True(StepUntil(() => State == (long)StateMachine.StateType.Run, 3f));
    }

    // A pre-bought shield is used at the start; the road streams piece by piece as the runner goes, the HUD
    // shows the distance; where the road ends the runner falls and dies.
    [Fact]
    public void EndlessRunStreamsTheRoadAndCountsMetersUntilAFall()
    {
        PlayerBehaviour pb = StartRun(Save("\"Key_ProtectionProCount\":\"1\""));
        // The one pre-bought shield is used as the run starts: 1 → 0.
        Assert.Equal(0, SaveDataManager.ProtectionProCount);
        Assert.NotNull(pb.GetComponent<ShieldControl>());
        Assert.Equal((long)GameFlowState.E_Endless, Flow.CurrentState);

        // Past 45 m the first 40 m piece is behind, so at least one more piece has streamed in.
        Assert.True(StepUntil(() => Flow.OneTurnData.meters > 45, 15f));
        Assert.Equal("haibian_02", SceneAssetManager.Instance.SceneRootNow.resName);
        Assert.Equal(Flow.OneTurnData.meters.ToString(), UIManager.Instance.GetUI("UI_Main").GetComponent<UI_Main>()._distanceLabel.text);

        // the road ends
        foreach (BoxCollider ground in GameObject.FindObjectsOfType<BoxCollider>())
            if (ground.name == "Cube") GameObject.Destroy(ground.gameObject);
        Assert.True(StepUntil(() => State == (long)StateMachine.StateType.DeadFall, 5f));
        // The runner has fallen well below the road, past y −20.
        Assert.True(pb.transform.position.y < -20f);
    }

    // Each pickup scores through ScenceInteractItem → ScenceInteractPlayerReceive → G_BaseMode.OnGetPoint:
    // big coin 45, coin 9, silver 3, copper 1 points; coins are points / 9; diamonds and lucky coins count.
    [Fact]
    public void PickupsScoreByKind()
    {
        StartRun();
        // Clearing the road's own items leaves only the placed ones to count.
        ScenceInteractObjectManager.Instance.Clear();
        // so far only whole coins (9 points each) were picked up
        int coins = Flow.OneTurnData.coins;
        // Items are placed 1 m apart from 1.5 m on, so they are met in order with the lucky coin
        // last.
        Place(InteractItemType.BigCoin, 1.5f, 0.5f);
        ScenceInteractItem coin = Place(InteractItemType.Coin, 2.5f, 0.5f);
        for (int i = 0; i < 3; i++) Place(InteractItemType.SilverCoin, 3.5f + i, 0.5f);
        for (int i = 0; i < 9; i++) Place(InteractItemType.CopperCoin, 6.5f + i, 0.5f);
        Place(InteractItemType.Diamond, 16f, 0.5f);
        Place(InteractItemType.LabattCoin, 17f, 0.5f);

        // The lucky coin comes last, so once it counts every earlier pickup has counted too.
        Assert.True(StepUntil(() => Flow.OneTurnData.luckyCoins == 1, 8f));
        // 45 + 9 + 3 × 3 + 9 × 1 = 72 points, and 72 / 9 = 8 coins.
        Assert.Equal(coins + 8, Flow.OneTurnData.coins);
        Assert.Equal(1, Flow.OneTurnData.diamonds);
        // Unity's == reports a destroyed object as null; Assert.Null would not.
        Assert.True(coin == null);   // an eaten coin leaves the road
    }

    // The magnet lasts 6 s plus the role's bonus and pulls coins beside the path; the shield makes the runner
    // invincible (a monster does not kill) until it runs out; the gold converter turns silver coins ahead into coins.
    [Fact]
    public void PowerUpsAreTimedAndTheShieldProtects()
    {
        PlayerBehaviour pb = StartRun();
        ScenceInteractObjectManager.Instance.Clear();

        Place(InteractItemType.Magnet, 1.5f, 0.5f);
        ScenceInteractItem side = Place(InteractItemType.Coin, 4f, 0.5f);
        // Moved 2 m to the side, off the path, so only the magnet can bring it in.
        side.transform.position += Vector3.right * 2f;
        Assert.True(StepUntil(() => pb.GetComponent<MagnetControl>() != null, 1f));
        int coins = Flow.OneTurnData.coins;
        float magnet = 6f + RoleAssetmanager.Instance.GetMagneticPro(SaveDataManager.CurrentRoleID);
        // Half a second before the magnet ends it is still on; a second later it is gone.
        Step(magnet - 0.5f);
        Assert.NotNull(pb.GetComponent<MagnetControl>());
        // The side coin is the only coin on the cleared road.
        Assert.Equal(coins + 1, Flow.OneTurnData.coins);
        Step(1f);
        Assert.Null(pb.GetComponent<MagnetControl>());

        Place(InteractItemType.Shield, 1.5f, 0.5f);
        Assert.True(StepUntil(() => pb.GetComponent<ShieldControl>() != null, 1f));
        Assert.True(Flow.CurrentMode.invincible);
        // Meeting a monster while shielded leaves the runner in Run.
        Place(InteractItemType.SmallMonster, 1.5f, 0.5f);
        Step(1f);
        Assert.Equal((long)StateMachine.StateType.Run, State);
        Assert.True(StepUntil(() => pb.GetComponent<ShieldControl>() == null, 10f));
        Assert.False(Flow.CurrentMode.invincible);

        Place(InteractItemType.GoldConverter, 1.5f, 0.5f);
        Assert.True(StepUntil(() => pb.GetComponent<GoldConverterControl>() != null, 1f));
        ScenceInteractItem silver = Place(InteractItemType.SilverCoin, 4f, 0.5f);
        Step(0.2f);
        // The same item changes its kind in place.
        Assert.Equal(InteractItemType.Coin, silver.InnerData.type);
    }

    // Landing on a monster from above stomps it (monsters + 1, a bounce); running into one kills.
    [Fact]
    public void AStompCountsAMonsterButASideHitKills()
    {
        PlayerBehaviour pb = StartRun();
        ScenceInteractObjectManager.Instance.Clear();

        EasyTouch.SimulateTouch(RightHalf);
        Step(0.3f);
        // This cancels the runner's height, so the monster sits at 0.5 like items placed from the
        // ground. The runner, 0.3 s into its jump, then comes down on it 0.4 m ahead.
        Place(InteractItemType.SmallMonster, 0.4f, 0.5f - pb.transform.position.y);
        Assert.True(StepUntil(() => State == (long)StateMachine.StateType.JumpOnMonster, 1f));
        Assert.Equal(1, Flow.OneTurnData.monsters);
        Assert.True(StepUntil(() => State == (long)StateMachine.StateType.Run, 3f));

        Place(InteractItemType.SmallMonster, 1.5f, 0.5f);
        Assert.True(StepUntil(() => State == (long)StateMachine.StateType.DeadFall, 1f));
        // A side hit adds no monster.
        Assert.Equal(1, Flow.OneTurnData.monsters);
    }

    // The monster of the first road piece kills the runner; UI_Revive offers a revive for 20 diamonds, which
    // puts the runner back at the next revive point; with too few diamonds the button brings up the gift pack.
    [Fact]
    public void DeathOffersADiamondReviveThenTheGiftPack()
    {
        PlayerBehaviour pb = StartRun();
        // The past-tutorial save holds exactly the 20 diamonds one revive costs.
        Assert.Equal(20, SaveDataManager.DiamondCount);
        Assert.True(StepUntil(() => State == (long)StateMachine.StateType.DeadFall, 10f));
        Assert.True(StepUntil(() => Showing("UI_Revive"), 3f));
        int left = int.Parse(UIManager.Instance.GetUI("UI_Revive").GetComponent<UI_Revive>().ReviveCounts.text);

        Game.Click("UI_Revive_Btn");
        // 20 − 20 = 0.
        Assert.Equal(0, SaveDataManager.DiamondCount);
        Assert.False(Showing("UI_Revive"));
        Assert.True(StepUntil(() => State == (long)StateMachine.StateType.Run, 5f));
        // Equal to 0 decimal places.
        Assert.Equal(ScenceInteractObjectManager.Instance.revivePoints[0].z, pb.transform.position.z, 0);

        // Waits for the shield left by the revive to end, so the next monster kills.
        Assert.True(StepUntil(() => pb.GetComponent<ShieldControl>() == null, 10f));
        ScenceInteractObjectManager.Instance.Clear();
        Place(InteractItemType.SmallMonster, 1.5f, 0.5f);
        Assert.True(StepUntil(() => Showing("UI_Revive"), 5f));
        // There is one revive fewer left.
        Assert.Equal((left - 1).ToString(), UIManager.Instance.GetUI("UI_Revive").GetComponent<UI_Revive>().ReviveCounts.text);
        Game.Click("UI_Revive_Btn");
        // With no diamonds the button opens the gift pack and the runner stays dead.
        Assert.True(Showing("UI_GiftSend"));
        Assert.Equal(0, SaveDataManager.DiamondCount);
        Assert.Equal((long)StateMachine.StateType.DeadFall, State);
    }

    // Enough coins for the reward (isRewardTime) send the runner through the time tunnel: the Travel stage,
    // then back to the endless run.
    [Fact]
    public void RewardTimeTravelsThroughTheTunnelAndBack()
    {
        StartRun();
        ScenceInteractObjectManager.Instance.Clear();
        // 308 coins, then a gem worth 5 passes the mark of 312
        while (Flow.OneTurnData.coinsForReward < 308) Flow.OneTurnData.AddCoinVaue(SettlementData.PointType.Coin);
        // Still short of the mark: 308 < 312.
        Assert.False(Flow.OneTurnData.isRewardTime);
        Flow.OneTurnData.AddCoinVaue(SettlementData.PointType.Gem);
        // 308 + 5 = 313, which passes 312.
        Assert.True(Flow.OneTurnData.isRewardTime);
        Assert.True(StepUntil(() => Flow.CurrentState == (long)GameFlowState.E_Travel, 4f));
        Assert.True(StepUntil(() => State == (long)StateMachine.StateType.TravelTime, 4f));
        // The tunnel may take up to 40 s.
        Assert.True(StepUntil(() => Flow.CurrentState == (long)GameFlowState.E_Endless, 40f));
        Assert.True(StepUntil(() => State == (long)StateMachine.StateType.Run, 4f));
    }

    // A reward portal lifts the runner onto the chosen mount for 80 m, then the endless run goes on without it.
    [Fact]
    public void RewardPortalRidesTheMountThenReturns()
    {
        PlayerBehaviour pb = StartRun();
        ScenceInteractObjectManager.Instance.Clear();
        Place(InteractItemType.RewardTransport, 1.5f, 0.5f);
        Assert.True(StepUntil(() => Flow.CurrentState == (long)GameFlowState.E_Reward, 2f));
        Assert.Equal("冲上云霄", Logo);
        Assert.True(StepUntil(() => State == (long)StateMachine.StateType.RewardTime, 5f));
        // Kept before the ride ends so its removal can be checked afterwards.
        MountBehaviour mount = pb.RideMount;
        Assert.NotNull(mount);
        Assert.True(StepUntil(() => Flow.CurrentState == (long)GameFlowState.E_Endless, 40f));
        Assert.True(StepUntil(() => State == (long)StateMachine.StateType.Run, 4f));
        // Unity's == reports the destroyed mount as null.
        Assert.True(mount == null);
        // The runner is back on the ground.
        Assert.True(pb.transform.position.y < 1f);
    }

    // The pets are hidden through the intro and charge all the same: the penguin's skill and the wolf's ride (its
    // ride skill chosen) fill on the HUD as the run goes.
    [Fact]
    public void PetSkillAndRideChargeAsTheRunGoes()
    {
        StartRun(Save("\"Key_PetLevelID2\":\"1\"", "\"Key_PetPosID1\":\"2\"", "\"Key_PetSkillID24\":\"3\"", "\"Key_PetDataInit\":\"1\""), true);
        UI_Main hud = UIManager.Instance.GetUI("UI_Main").GetComponent<UI_Main>();
        // Ten seconds of running partly fills both bars.
        Step(10f);
        Assert.InRange(hud.petSkillSprite.fillAmount, 0.5f, 0.8f);
        Assert.InRange(hud.petMountSprite.fillAmount, 0.6f, 0.9f);
    }

    // A boss portal leads to the boss; the pet attacks it on every five coins eaten and the
    // beaten boss reaches Death, after which the endless run goes on.
    [Fact]
    public void BossPortalBossIsBeatenByThePet()
    {
        PlayerBehaviour pb = StartRun(null, true);
        ScenceInteractObjectManager.Instance.Clear();
        // a portal that always leads to the boss, configured as ScenceInteractObjectManager.ConfigMode does
        ScenceInteractItem portal = Place(InteractItemType.Transport, 1.5f, 0.5f);
        portal.InnerData.simpleData = "100";
        // Added by hand, as ConfigMode would add it.
        portal.gameObject.AddComponent<TransportControl>();
        Assert.True(StepUntil(() => Flow.CurrentState == (long)GameFlowState.E_BossMode, 8f));
        Assert.True(StepUntil(() => pb.FightingBoss != null && pb.FightingBoss.State == BossBehaviour.eBossState.Fight, 8f));
        Assert.Equal("boss来袭", Logo);
        BossBehaviour boss = pb.FightingBoss;
        // At most 200 coins, one every 0.2 s (40 s in all), each 1.5 m ahead. The loop stops as
        // soon as the boss is dead.
        for (int i = 0; i < 200 && boss.State != BossBehaviour.eBossState.Death; i++)
        {
            Place(InteractItemType.Coin, 1.5f, 0.5f);
            Step(0.2f);
        }
        Assert.Equal(BossBehaviour.eBossState.Death, boss.State);
        Assert.True(StepUntil(() => Flow.CurrentState == (long)GameFlowState.E_Endless, 2f));
    }
}
