// Pets (adopting, feeding, evolving, the hunger reminder, pets in the run), the guide's lobby steps, characters,
// costumes and rides.
// Scenes are not written and art is blank, so each test builds the pieces the lobby scene and the windows' prefabs
// hold (the lobby's camera and model stand, the windows' inspector arrays, the pet models) before the program uses them.
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using UnityEngine;
using Xunit;

public class PetTests
{
    static readonly string[] Foods = { "Apple", "Watermelon", "Milk", "Cooky", "Leaf", "Sardine", "Prawn" };

    // ---- saves ----

    /// <summary>A save past the tutorial with the pet tables initialised, plus the given keys.</summary>
    static string Save(params string[] keyValues)
    {
        // Builds the save JSON by reopening Game.PastTutorial: TrimEnd('}') strips its closing
        // brace, the pet and login keys are appended, then each key pair, then the brace again.
        // For example, Save("Key_CoinCount", "5000") ends in ,"Key_CoinCount":"5000"}. The login
        // date is today's date in the current culture's default format.
        string json = Game.PastTutorial.TrimEnd('}') + ",\"Key_PetDataInit\":\"1\"" +
            ",\"Key_LastLoginDate\":\"" + DateTime.Now.Date + "\",\"Key_IsRecReward\":\"1\"";
        // keyValues is read in pairs (key, value); an odd count throws on keyValues[i + 1]. Pairs
        // are inserted verbatim, so they must hold no quotes or backslashes.
        for (int i = 0; i < keyValues.Length; i += 2)
        {
            json += ",\"" + keyValues[i] + "\":\"" + keyValues[i + 1] + "\"";
        }
        return json + "}";
    }

    /// <summary>The penguin (pet 1, a skill pet) at level 2 in its slot, named, wanting 2 milk and 1 apple.</summary>
    static readonly string[] PenguinAtLevel2 =
    {
        "Key_PetLevelID1", "2", "Key_PetPosID2", "1", "Key_PetNameID1", "Neo",
        "Key_PetDesiredFoodID13", "2", "Key_PetDesiredFoodID11", "1",
    };

    /// <summary>
    /// Returns a new array with a's items followed by b's; neither input is changed, so the shared
    /// PenguinAtLevel2 stays the same for every test.
    /// </summary>
    static string[] With(string[] a, params string[] b)
    {
        string[] r = new string[a.Length + b.Length];
        a.CopyTo(r, 0);
        b.CopyTo(r, a.Length);
        return r;
    }

    // ---- the pieces scenes and prefabs hold ----

    static GameObject Piece(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// A piece with a BoxCollider. The tests read that collider back, as the guide test does when
    /// it checks that the lobby's pet button is disabled.
    /// </summary>
    static GameObject Button(string name, Transform parent)
    {
        GameObject go = Piece(name, parent);
        go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>
    /// Names are suffixed with their index from 0, so Pieces("UI_SelRole_Role", t, 4) gives
    /// UI_SelRole_Role0 to UI_SelRole_Role3, and a click on "UI_SelRole_Role2" reaches the third
    /// one.
    /// </summary>
    static GameObject[] Pieces(string name, Transform parent, int count)
    {
        GameObject[] a = new GameObject[count];
        for (int i = 0; i < count; i++) a[i] = Piece(name + i, parent);
        return a;
    }

    /// <summary>
    /// Same naming as the untyped overload, but each piece gets a T and the components are
    /// returned.
    /// </summary>
    static T[] Pieces<T>(string name, Transform parent, int count) where T : Component
    {
        T[] a = new T[count];
        for (int i = 0; i < count; i++) a[i] = Piece(name + i, parent).AddComponent<T>();
        return a;
    }

    /// <summary>
    /// The component on the window object AssetLoader gives for that name; the tests fill its
    /// inspector fields before the window is opened.
    /// </summary>
    static T Prefab<T>(string window) where T : Component
    {
        return AssetLoader.Instance.LoadUI(window).GetComponent<T>();
    }

    /// <summary>
    /// Starts from the save the way the host does, with the lobby's pieces (UI_Menu's masks and buttons, the loading
    /// screen's collider, the gift packs that a shortfall in GameFlow.Pay offers, the purchase popup), then, once
    /// the lobby scene (UI_xuanren) has loaded, its camera, role stand and model stand (UI_Menu_PreShow).
    /// </summary>
    static GameFlow StartInLobby(string save)
    {
        // the static state of a freshly started app
        UI_Menu.IsloadEveryLogin = false;
        // Resets statics kept between tests in one process; tests run one at a time (Game.cs turns
        // off parallel runs), so each test starts from these values.
        UI_Pets.posID = 0;
        UI_Pets.ID = 0;
        UI_ShowClothers.clo = 1;
        PeteatFood.fruit = new[] { string.Empty, string.Empty, string.Empty };
        // Zero seconds, so no frame has run yet and the pieces below are in place before the menu
        // first uses them.
        GameFlow flow = Game.Start(save, 0f);
        UI_Menu menu = Prefab<UI_Menu>("UI_Menu");
        menu.mask = Pieces("Mask", menu.transform, 2);
        foreach (string b in new[] { "UI_Menu_StartButton", "UI_Menu_Pets", "UI_Menu_SelRole", "UI_Menu_Rides" }) Button(b, menu.transform);
        AssetLoader.Instance.LoadUI("UI_Loading").AddComponent<BoxCollider>();
        UI_GiftSend gifts = Prefab<UI_GiftSend>("UI_GiftSend");
        gifts.GiftSend = Pieces("Gift", gifts.transform, 4);
        UI_BuySuccess bought = Prefab<UI_BuySuccess>("UI_BuySuccess");
        bought.ParicalLihua = Pieces("Fireworks", bought.transform, 1);
        // Steps at most 600 frames waiting for the lobby scene; if it never loads, the loop just
        // ends and later asserts fail.
        for (int i = 0; i < 600 && Application.loadedLevelName != "UI_xuanren"; i++) Game.Frame();
        // Built only after the lobby scene has loaded, as that scene itself would hold them.
        BuildLobbyScene();
        // One second of frames so the lobby can find its camera and stands.
        Game.Run(1f);
        return flow;
    }

    static void BuildLobbyScene()
    {
        // Tagged MainCamera so that Camera.main finds it.
        GameObject camera = new GameObject("Main3DCamera");
        camera.AddComponent<Camera>();
        camera.tag = "MainCamera";
        new GameObject("RoleShow").tag = "RoleShow";
        new GameObject("UI_Menu_PreShow").AddComponent<UI_Menu_PreShow>();
    }

    /// <summary>UI_Pets' food slots, food stock, pet colliders and skill lines; the pet models' animation and body.</summary>
    static void BuildPetsWindow()
    {
        // Must run after StartInLobby, because it reads the pet table through DataFileManager and
        // fills the UI_Pets prefab before OpenPets shows it.
        UI_Pets pets = Prefab<UI_Pets>("UI_Pets");
        // The three desired-food slots sit two levels down, under DesirePanel/Desires.
        Transform desires = Piece("Desires", Piece("DesirePanel", pets.transform).transform).transform;
        pets.LevelFood = Pieces("LevelFood", desires, 3);
        pets.LevelFoodCount = Pieces<UILabel>("LevelFoodCount", desires, 3);
        Transform stock = Piece("FoodStock", pets.transform).transform;
        pets.havefood = new GameObject[Foods.Length];
        // Each stock button is named after its food in Foods order, which is how Drop finds the
        // food to drop.
        for (int i = 0; i < Foods.Length; i++) pets.havefood[i] = Button(Foods[i], stock);
        pets.FootCount = Pieces<UILabel>("FootCount", stock, Foods.Length);
        pets.petcollider = new GameObject[3];
        // Three pet colliders; Drop uses whichever one is active.
        for (int i = 0; i < 3; i++) pets.petcollider[i] = Button("PetCollider" + i, pets.transform);
        pets.skillfont = Pieces("Skill", pets.transform, 3);
        foreach (GameObject s in pets.skillfont)
        {
            UILabel text = Piece("Text", s.transform).AddComponent<UILabel>();
            UI_PetSkillItem item = s.AddComponent<UI_PetSkillItem>();
            item.petskills = text;
            item.skillIcon = Piece("Icon", s.transform).AddComponent<UISprite>();
        }
        pets.effects = Pieces("Effect", pets.transform, 3);
        pets.AddPetIcon = Pieces("AddPet", pets.transform, 3);
        pets.Petypedefault = Pieces<UIToggle>("PetType", pets.transform, 3);
        // effectjingyan and effectDear come from the prefab; only their Star and Heart children
        // are added.
        Piece("Star", pets.effectjingyan.transform);
        Piece("Heart", pets.effectDear.transform);
        // Prepares the model of every row in PetLevelList, so any pet or level the program shows
        // has one.
        foreach (PetLevelProData row in DataFileManager.Instance.GetData<PetLevelProData>("PetLevelList"))
        {
            PetModel(row.Model);
        }
    }

    /// <summary>
    /// Loads "ui_" + model from Prefabs/Pets/, so "chongwu01_2" loads ui_chongwu01_2. Pieces are
    /// added only when the model has no Animation, so a second call (as in the hunger test) adds
    /// nothing twice and returns the same model.
    /// </summary>
    static GameObject PetModel(string model)
    {
        GameObject pet = (GameObject)AssetLoader.Instance.LoadAsset("ui_" + model, "Prefabs/Pets/");
        if (pet.GetComponent<Animation>() == null)
        {
            pet.AddComponent<Animation>();
            pet.AddComponent<PetFaceControl>();
            Piece("Bone001", pet.transform);
            Piece("Body", pet.transform).AddComponent<SkinnedMeshRenderer>();
        }
        return pet;
    }

    /// <summary>
    /// Taps the lobby's pet button, gives the window a second to open, and returns the live window.
    /// </summary>
    static UI_Pets OpenPets()
    {
        Game.Click("UI_Menu_Pets");
        Game.Run(1f);
        return (UI_Pets)UIManager.Instance.GetUI("UI_Pets");
    }

    /// <summary>A food dragged from the stock and dropped on the pet, as NGUI delivers a drop.</summary>
    static void Drop(UI_Pets pets, string food)
    {
        // Array.Find returns the first active collider, or null if none is active. The food is
        // looked up by name, so a name outside Foods gives a null dragged object.
        GameObject petCollider = Array.Find(pets.petcollider, c => c.activeInHierarchy);
        // NGUI's Notify sends the OnDrop message to the pet collider with the dragged food as the
        // argument, as a real drop would.
        UICamera.Notify(petCollider, "OnDrop", Array.Find(pets.havefood, f => f.name == food));
    }

    /// <summary>
    /// Returns null when no tip is showing, so a test can tell "no tip" apart from an empty text.
    /// </summary>
    static string Tip()
    {
        UI_TipFrame tip = UIManager.Instance.GetUI("UI_TipFrame") as UI_TipFrame;
        return tip != null && tip.IsShowing ? tip.Content.text : null;
    }

    static bool Showing(string window)
    {
        return UIManager.Instance.IsShowing(window);
    }

    // ---- the guide's lobby steps ----

    [Fact]
    public void AfterTheTutorialLevelTheGuideFingersStartThenLevelModeThenGo()
    {
        // the save the tutorial level leaves (G_GuideMode.OnGuide): guide step 2, story 1, the run's fingers done
        StartInLobby("{\"Key_IsFirstGame\":\"1\",\"Key_CGFlag\":\"1\",\"Key_StoryProgress\":\"1\",\"Key_GuideProgress\":\"2\"," +
            "\"Key_FingerGuid_Jump\":\"1\",\"Key_FingerGuid_Slide\":\"1\"}");
        // CurrentState is a long, so the enum is cast to compare.
        Assert.Equal((long)GameFlowState.E_GuideMode, GameFlow.Instance.CurrentState);
        Assert.Equal(1, SaveDataManager.FingerGuide_TaskStatus);
        Assert.True(Showing("UI_Guide_Finger"));
        UI_Menu menu = (UI_Menu)UIManager.Instance.GetUI("UI_Menu");
        // While the finger guide runs, the pets button's collider is off.
        Assert.False(menu.transform.Find("UI_Menu_Pets").GetComponent<Collider>().enabled);

        // The guide's next step taps LevelMode in UI_SelectMode, so the button is added before the
        // start button opens that window.
        Button("LevelMode", Prefab<UI_SelectMode>("UI_SelectMode").transform);
        Game.Click("UI_Menu_StartButton");
        Game.Run(0.5f);
        // The start tap moves the finger step from 1 to 2.
        Assert.Equal(2, SaveDataManager.FingerGuide_TaskStatus);

        // UI_LevelReady's pieces; the map scene (xuantu_01) holds the map camera and the level points
        UI_LevelReady ready = Prefab<UI_LevelReady>("UI_LevelReady");
        // UI_LevelReady needs its three stars, three target labels and a Go button before the
        // level-mode tap opens it.
        ready.starList = Pieces("Star", ready.transform, 3).ToList();
        ready.taskTarget = Pieces<UISprite>("Target", ready.transform, 3).Select(t => Piece("Text", t.transform).AddComponent<UILabel>()).ToList();
        ready.goBtn = Button("Go", ready.transform);
        Game.Click("LevelMode");
        // Waits up to 300 frames for the map scene to load; only then are its camera and level
        // point built.
        for (int i = 0; i < 300 && Application.loadedLevelName != "xuantu_01"; i++) Game.Frame();
        new GameObject("MapCamera").AddComponent<UI_LevelCamera>().endZ = 100f;
        // Level point 1 is the one the guide points at next.
        new GameObject("Level1").AddComponent<UI_LevelPoint>().levelId = 1;
        Game.Run(3f);
        Assert.Equal(3, SaveDataManager.FingerGuide_TaskStatus);
        // The finger step is now 3, but the guide progress stays at 2 until Go is tapped.
        Assert.Equal(2, SaveDataManager.GuideProgress);

        Game.Click("Go");
        Game.Run(2f);
        Assert.Equal(3, SaveDataManager.GuideProgress);
        // Go moves the guide to 3 and the finger step to 5.
        Assert.Equal(5, SaveDataManager.FingerGuide_TaskStatus);
    }

    // ---- feeding ----

    [Fact]
    public void FeedingTheDesiredFoodsLevelsThePetUpAndRollsNewDesires()
    {
        // Food keys number foods from 1 in Foods order, so Key_PetFoodID3 holds 5 milk and
        // Key_PetFoodID1 holds 1 apple; the penguin wants 2 milk and 1 apple.
        StartInLobby(Save(With(PenguinAtLevel2, "Key_PetFoodID3", "5", "Key_PetFoodID1", "1")));
        BuildPetsWindow();
        UI_Pets pets = OpenPets();
        Assert.Equal("2", pets.ProPetlevel.text);

        Drop(pets, "Milk");
        Game.Run(3f);
        // 5 milk minus the 2 wanted leaves 3, and the milk desire drops to 0.
        Assert.Equal(3, SaveDataManager.GetFoodCount((int)PetFoodData.FoodType.Milk));
        Assert.Equal(0, SaveDataManager.GetDesiredFood(1, (int)PetFoodData.FoodType.Milk));
        // The apple is still wanted, so the level is still 2.
        Assert.Equal(2, SaveDataManager.GetPetLevel(1));

        // Dropping the last apple fills every desire: level 3, the stock drops from 1 to 0, and
        // the new level asks for 1 sardine and 1 apple.
        Drop(pets, "Apple");
        Game.Run(4f);
        Assert.Equal(0, SaveDataManager.GetFoodCount((int)PetFoodData.FoodType.Apple));
        Assert.Equal(3, SaveDataManager.GetPetLevel(1));
        Assert.Equal(1, SaveDataManager.GetDesiredFood(1, (int)PetFoodData.FoodType.Sardine));
        Assert.Equal(1, SaveDataManager.GetDesiredFood(1, (int)PetFoodData.FoodType.Apple));
        Assert.Equal("3", pets.ProPetlevel.text);
    }

    [Fact]
    public void UnwantedOrMissingFoodChangesNothingAndTooLittleOnlyFillsPart()
    {
        // The penguin wants 2 milk and 1 apple; the stock has 1 milk (ID 3), 4 leaves (ID 5) and
        // no apples.
        StartInLobby(Save(With(PenguinAtLevel2, "Key_PetFoodID3", "1", "Key_PetFoodID5", "4")));
        BuildPetsWindow();
        UI_Pets pets = OpenPets();

        // Leaf is not wanted, so the stock keeps all 4.
        Drop(pets, "Leaf");
        Game.Run(1f);
        Assert.Equal(4, SaveDataManager.GetFoodCount((int)PetFoodData.FoodType.Leaf));

        // No apples are in stock, so a tip shows and the apple desire stays at 1.
        Drop(pets, "Apple");
        Game.Run(1f);
        Assert.Equal("食物不足，快去购买食物", Tip());
        Assert.Equal(1, SaveDataManager.GetDesiredFood(1, (int)PetFoodData.FoodType.Apple));

        // Only 1 of the 2 milk is in stock: the stock goes to 0, the desire goes from 2 to 1, and
        // the level stays at 2.
        Drop(pets, "Milk");
        Game.Run(3f);
        Assert.Equal(0, SaveDataManager.GetFoodCount((int)PetFoodData.FoodType.Milk));
        Assert.Equal(1, SaveDataManager.GetDesiredFood(1, (int)PetFoodData.FoodType.Milk));
        Assert.Equal(2, SaveDataManager.GetPetLevel(1));
    }

    // ---- adopting a pet ----

    /// <summary>UI_PetsSel's grid and the item prefab's buttons.</summary>
    static void BuildPetsSelWindow()
    {
        // The pet list lays items out in a UIGrid; the item prefab gets its three state buttons.
        Prefab<UI_PetsSel>("UI_PetsSel").PetGrid.AddComponent<UIGrid>();
        UI_PetItem item = AssetLoader.Instance.LoadPreAsset("UI_PetItem").GetComponent<UI_PetItem>();
        item.BtnState = Pieces<UIButton>("BtnState", item.transform, 3);
    }

    /// <summary>A tap on the pet item's buttons (the inspector joins them to UI_PetItem.Clickit).</summary>
    static void TapPetItem(int petId)
    {
        // Taps every listed item whose ID matches; the first active state button gets a Clickit
        // delegate and an OnClick. If no state button is active, button is null and the call
        // throws.
        UI_PetsSel sel = (UI_PetsSel)UIManager.Instance.GetUI("UI_PetsSel");
        foreach (UI_PetItem item in sel.PetGrid.GetComponentsInChildren<UI_PetItem>())
        {
            if (item.ID != petId) continue;
            UIButton button = Array.Find(item.BtnState, b => b.gameObject.activeInHierarchy);
            button.onClick.Add(new EventDelegate(item, "Clickit"));
            UICamera.Notify(button.gameObject, "OnClick", null);
        }
        Game.Run(0.5f);
    }

    [Fact]
    public void AdoptingAPetPaysPutsItInItsSlotAndNamesIt()
    {
        // 5000 coins against the level-2 penguin's save.
        StartInLobby(Save(With(PenguinAtLevel2, "Key_CoinCount", "5000")));
        BuildPetsWindow();
        BuildPetsSelWindow();
        OpenPets();
        // The UI_PetType_Pro tab opens the list of pets for that slot.
        Game.Click("UI_PetType_Pro");
        Game.Run(0.5f);
        Assert.True(Showing("UI_PetsSel"));

        TapPetItem(3);
        // 5000 − 3000: adopting pet 3 costs 2000 coins.
        Assert.Equal(3000, SaveDataManager.CoinCount);
        Assert.Equal(1, SaveDataManager.GetPetLevel(3));
        // Pet 3 now sits in the PropertyAddtion slot, and the naming window opens.
        Assert.Equal(3, SaveDataManager.GetPetInPos((int)PetType.PropertyAddtion));
        Assert.True(Showing("UI_Name"));

        UIManager.Instance.GetUI("UI_Name").GetComponentInChildren<UIInput>().value = "Momo";
        // The typed name is saved on ButtonOk, and the window closes.
        Game.Click("ButtonOk");
        Assert.Equal("Momo", SaveDataManager.GetPetName(3));
        Assert.False(Showing("UI_Name"));
    }

    [Fact]
    public void WithoutEnoughCoinsNoPetIsAdoptedAndTheGiftPackIsOffered()
    {
        // 500 coins, under the 2000 that pet 3 costs.
        StartInLobby(Save(With(PenguinAtLevel2, "Key_CoinCount", "500")));
        BuildPetsWindow();
        BuildPetsSelWindow();
        OpenPets();
        Game.Click("UI_PetType_Pro");
        Game.Run(0.5f);

        TapPetItem(3);
        Assert.Equal(500, SaveDataManager.CoinCount);
        Assert.Equal(0, SaveDataManager.GetPetLevel(3));
        Assert.Equal(0, SaveDataManager.GetPetInPos((int)PetType.PropertyAddtion));
        Assert.False(Showing("UI_Name"));
        // Coins, level and slot are unchanged, no naming window opens, and the gift pack is
        // offered.
        Assert.True(Showing("UI_GiftSend"));
    }

    // ---- evolving ----

    /// <summary>UI_SelSkill's two skill offers, each with its description and buttons.</summary>
    static void BuildSelSkillWindow()
    {
        // Two skill offers, each with a description label and two buttons, placed under the
        // prefab's itemgrid.
        UI_SelSkill sel = Prefab<UI_SelSkill>("UI_SelSkill");
        sel.skillpoint = Pieces("SkillPoint", sel.transform, 2);
        sel.skillfont = Pieces<UISprite>("SkillFont", sel.transform, 2);
        sel.selskillitem = new List<UI_SelSkill_Item>();
        for (int i = 0; i < 2; i++)
        {
            // The prefab's itemgrid holds the offers.
            UI_SelSkill_Item item = Piece("SkillItem" + i, sel.itemgrid.transform).AddComponent<UI_SelSkill_Item>();
            item.SkillDescript = Piece("Descript", item.transform).AddComponent<UILabel>();
            item.Btnstate = Pieces<UIButton>("Btn", item.transform, 2);
            sel.selskillitem.Add(item);
        }
    }

    [Fact]
    public void AtAnEvolveLevelTheChosenSkillIsSaved()
    {
        // A level-1 penguin that wants 2 apples and has exactly 2.
        StartInLobby(Save("Key_PetLevelID1", "1", "Key_PetPosID2", "1", "Key_PetNameID1", "Neo",
            "Key_PetDesiredFoodID11", "2", "Key_PetFoodID1", "2"));
        BuildPetsWindow();
        BuildSelSkillWindow();
        UI_Pets pets = OpenPets();
        Drop(pets, "Apple");
        // Ten seconds to cover the feeding and level-up before UI_SelSkill takes the place of
        // UI_Pets.
        Game.Run(10f);
        Assert.Equal(2, SaveDataManager.GetPetLevel(1));
        Assert.True(Showing("UI_SelSkill"));
        Assert.False(Showing("UI_Pets"));

        UI_SelSkill_Item offer = ((UI_SelSkill)UIManager.Instance.GetUI("UI_SelSkill")).selskillitem[1];
        Assert.Equal("技能持续时间0.5秒", offer.SkillDescript.text);
        // The prefab is not wired, so ClickSel is joined to the first button by hand before the
        // tap.
        offer.Btnstate[0].onClick.Add(new EventDelegate(offer, "ClickSel"));
        UICamera.Notify(offer.Btnstate[0].gameObject, "OnClick", null);
        Game.Run(1f);

        // The chosen duration skill is saved for pet 1; the evolve state returns to 0, and UI_Pets
        // comes back.
        Assert.Equal((int)PetEvolveData.EvolveSkill.E_Duration, SaveDataManager.GetPetSkill(1, 1));
        Assert.Equal(0, SaveDataManager.GetEvolveState(1));
        Assert.True(Showing("UI_Pets"));
        Assert.True(PetAssetManager.Instance.GetEvolveSkills(1).ContainsKey(PetEvolveData.EvolveSkill.E_Duration));
    }

    // ---- the hunger reminder ----

    [Fact]
    public void FeedingThePetAllItWantsRestartsItsHungerClock()
    {
        // The reminder's states (PetEmotionController.mState*) are never assigned, so no bubble can show;
        // what runs is the clock the pet's PetEmotionTrigger keeps in the save, and feeding resetting it.
        const string tick = "LAST_TICK_ui_chongwu01_2(Clone)", count = "LAST_SECONDCOUNT_ui_chongwu01_2(Clone)";
        // The clock's last tick is set to one minute ago with 100 seconds already counted. The key
        // names carry the model's instance name, ui_chongwu01_2 with the "(Clone)" that Unity
        // gives a copy.
        StartInLobby(Save(With(PenguinAtLevel2, "Key_PetFoodID3", "5", "Key_PetFoodID1", "5",
            tick, DateTime.Now.AddMinutes(-1).Ticks.ToString(), count, "100")));
        BuildPetsWindow();
        // The trigger sits on the penguin's level-2 model, the one UI_Pets shows.
        PetModel("chongwu01_2").AddComponent<PetEmotionTrigger>();
        UI_Pets pets = OpenPets();
        Game.Run(2f);
        int seconds = int.Parse(SaveDataManager.GetData(count));
        // 100 s plus about 60 s since the saved tick gives at least 160; the upper bound allows
        // for a slow run.
        Assert.InRange(seconds, 160, 400);
        // The tick is rewritten to a time within the last minute.
        Assert.InRange(long.Parse(SaveDataManager.GetData(tick)), DateTime.Now.AddMinutes(-1).Ticks, DateTime.Now.Ticks);

        // Milk alone leaves the apple wanted, so the count is not touched. No frame runs between
        // the drop and the check, so any reset would have to happen inside the drop.
        Drop(pets, "Milk");
        Assert.Equal(seconds.ToString(), SaveDataManager.GetData(count));
        Drop(pets, "Apple");
        // Once the last wanted food is eaten, both the count and the tick are reset to "0".
        Assert.Equal("0", SaveDataManager.GetData(count));
        Assert.Equal("0", SaveDataManager.GetData(tick));
        Game.Run(1.5f);
        Assert.InRange(int.Parse(SaveDataManager.GetData(count)), 0, 2);   // the clock starts again from zero
    }

    // ---- pets in the run ----

    [Fact]
    public void ThePetSkillFiresFromTheHudOnlyOnceItsCooldownHasFilled()
    {
        // The level-2 penguin in its slot, with no food; the run is entered straight from the
        // lobby.
        GameFlow flow = StartInLobby(Save(PenguinAtLevel2));
        UI_Main prefab = Prefab<UI_Main>("UI_Main");
        // The skill and mount sprites are moved under clickable buttons, so Game.Click can find
        // PetSkillButton.
        prefab.petSkillSprite.transform.parent = Button("PetSkillButton", prefab.transform).transform;
        prefab.petMountSprite.transform.parent = Button("PetMountButton", prefab.transform).transform;
        prefab.PauseBtn.gameObject.AddComponent<BoxCollider>();
        // The flush window's yellow bar gets the two tweens it plays when the skill fires.
        GameObject flushBar = Prefab<UI_RunningFlush>("UI_RunningFlush").transform.Find("mSpriteYellow").gameObject;
        flushBar.AddComponent<TweenPosition>();
        flushBar.AddComponent<TweenAlpha>();
        flow.mode = GameFlow.GameMode.Endless;
        flow.SetState((long)GameFlowState.E_RunReady);
        Game.Run(2f);
        PetBehaviour penguin = UnityEngine.Object.FindObjectOfType<PetBehaviour>();
        // A level-2 penguin's skill cooldown is 29 s.
        Assert.Equal(29f, penguin.SkillCoolDown);

        // The endless level is empty (no SceneRoot), so the run stops before it closes the loading screen
        // (G_EndlessMode.CloseLoading) and before the first tap shows the HUD (RollControl.ExistOperate): do as they do.
        UIManager.Instance.CloseUI("UI_Loading", false);
        UIManager.Instance.ShowUI("UI_Main");
        UI_Main hud = (UI_Main)UIManager.Instance.GetUI("UI_Main");
        Game.Run(10f);
        // The fill shows the cooldown still to run: after 10 s, (29 − 10) / 29 ≈ 0.66. A tap this
        // early adds no skill.
        Assert.InRange(hud.petSkillSprite.fillAmount, 0.6f, 0.7f);
        Game.Click("PetSkillButton");
        Assert.Null(penguin.GetComponent<PetSkillControl>());

        Game.Run(20f);
        // After 30 s in all, past 29, the fill is 0 and a tap fires the skill.
        Assert.Equal(0f, hud.petSkillSprite.fillAmount);
        Game.Click("PetSkillButton");
        Assert.NotNull(penguin.GetComponent<PetSkillControl>());
        Assert.True(Showing("UI_RunningFlush"));
        Game.Run(1f);
        // The cooldown starts again at once: after 1 s the fill is 28/29 ≈ 0.97.
        Assert.InRange(hud.petSkillSprite.fillAmount, 0.95f, 1f);
        Game.Run(4f);
        // The skill's component is gone within 5 s of the tap.
        Assert.Null(penguin.GetComponent<PetSkillControl>());
    }

    [Fact]
    public void ACloserPetCoolsDownSooner()
    {
        // The cooldown is asked of PetAssetManager straight away, with no window or run opened.
        StartInLobby(Save(With(PenguinAtLevel2, "Key_PetIntimateID1", "50")));
        Assert.Equal(27.6f, PetAssetManager.Instance.GetSkillCoolDown(1));   // 29 s, 5% less at intimacy 50
    }

    // ---- characters ----

    /// <summary>UI_SelRole's role tabs, ticks, bonus bars and the effect it sets a render queue on.</summary>
    static void BuildSelRoleWindow()
    {
        // UI_SelRole's pieces must be set before its window opens; OpenSelRole calls this first.
        UI_SelRole role = Prefab<UI_SelRole>("UI_SelRole");
        GameObject effect = Piece("Effect", role.transform);
        // A material from a built-in shader, for the render queue the window sets on this effect.
        effect.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Particles/Additive"));
        role.Effectmanage = new[] { effect.transform };
        // Four role toggles named UI_SelRole_Role0 to UI_SelRole_Role3, stored as GameObjects.
        role.roleshow = Pieces<UIToggle>("UI_SelRole_Role", role.transform, 4).Select(t => t.gameObject).ToArray();
        role.Right = Pieces<UISprite>("Right", role.transform, 4);
        string[] bars = { "UI_SelRole_TouchCoin", "UI_SelRole_Magnetic", "UI_SelRole_Protection", "UI_SelRole_GhostDrug" };
        // The four bonus bars, in the order of the names in bars.
        role.rolepro = bars.Select(b => Piece(b, role.transform).AddComponent<UISlider>()).ToArray();
        role.Skilltime = Pieces<UILabel>("Skilltime", role.transform, 4);
    }

    static void OpenSelRole()
    {
        BuildSelRoleWindow();
        Game.Click("UI_Menu_SelRole");
        Game.Run(0.5f);
    }

    [Fact]
    public void UnlockingLevellingAndChoosingACharacter()
    {
        // 500 diamonds and 5000 coins; roles besides the first start locked.
        StartInLobby(Save("Key_DiamondCount", "500", "Key_CoinCount", "5000"));
        OpenSelRole();
        Assert.True(Showing("UI_SelRole"));

        // Role2 is the third toggle. The unlock takes 500 − 300 = 200 diamonds and puts JoeLevel
        // at 1.
        Game.Click("UI_SelRole_Role2");
        Game.Click("UI_SelRole_Unlock");
        Assert.Equal(300, SaveDataManager.DiamondCount);
        Assert.Equal(1, SaveDataManager.JoeLevel);

        // The level-up costs 5000 − 4000 = 1000 coins and the label shows the new level.
        Game.Click("UI_SelRole_BtnLevel");
        Assert.Equal(4000, SaveDataManager.CoinCount);
        Assert.Equal(2, SaveDataManager.JoeLevel);
        Assert.Equal("2", ((UI_SelRole)UIManager.Instance.GetUI("UI_SelRole")).CurrentLevel.text);

        // Use makes role 2 current and closes the window.
        Game.Click("UI_SelRole_Use");
        Assert.Equal(2, SaveDataManager.CurrentRoleID);
        Assert.False(Showing("UI_SelRole"));
    }

    [Fact]
    public void ALockedCharacterCannotBeLevelledOrUnlockedWithoutDiamondsAndTheTopLevelIsACap()
    {
        // 100 diamonds, and Grace already at level 10.
        StartInLobby(Save("Key_DiamondCount", "100", "Key_CoinCount", "5000", "Key_GraceLevel", "10"));
        OpenSelRole();

        Game.Click("UI_SelRole_Role3");
        // Levelling a locked role only shows a tip, which UI_TipFrame_BtnYes dismisses.
        Game.Click("UI_SelRole_BtnLevel");
        Assert.Equal("人物未解锁！", Tip());
        Game.Click("UI_TipFrame_BtnYes");
        // 100 diamonds is not enough to unlock: the count and AiJiLevel are unchanged, and the
        // gift pack opens; ReturnButton closes it.
        Game.Click("UI_SelRole_Unlock");
        Assert.Equal(100, SaveDataManager.DiamondCount);
        Assert.Equal(0, SaveDataManager.AiJiLevel);
        Assert.True(Showing("UI_GiftSend"));

        Game.Click("ReturnButton");
        Game.Run(0.5f);
        Game.Click("UI_SelRole_Role1");
        // Role1 at level 10 hits the cap: a tip shows, and neither the level nor the coins change.
        Game.Click("UI_SelRole_BtnLevel");
        Assert.Equal("等级已达上限！", Tip());
        Assert.Equal(10, SaveDataManager.GraceLevel);
        Assert.Equal(5000, SaveDataManager.CoinCount);
    }

    // ---- costumes ----

    /// <summary>
    /// Opens the wardrobe from UI_SelRole. Its window has two outfit buttons and buy/wear buttons; it loads its own
    /// scene (UI_huanzhuang), which holds the curtain and a model stand; the role models have their animation.
    /// </summary>
    static UI_ShowClothers OpenWardrobe()
    {
        UI_ShowClothers clothes = Prefab<UI_ShowClothers>("UI_ShowClothers");
        // The two outfit buttons, each with an icon sprite; the second one is costume 5 in the
        // tests below.
        clothes.Colthers = new[] { "UI_Clothers1Btn", "UI_Clothers2Btn" }.Select(b => Button(b, clothes.transform).AddComponent<UIButton>()).ToArray();
        foreach (UIButton b in clothes.Colthers) Piece("Icon", b.transform).AddComponent<UISprite>();
        clothes.BuyBtn = Button("UI_BuyBtn", clothes.transform);
        clothes.UseBtn = Button("UI_UseBtn", clothes.transform);
        // Every role model in the Role table, loaded as "UI_" + its Model from Prefabs/Players/,
        // gets an Animation if it has none.
        foreach (RoleData role in DataFileManager.Instance.GetData<RoleData>("Role"))
        {
            GameObject model = (GameObject)AssetLoader.Instance.LoadAsset("UI_" + role.Model, "Prefabs/Players/");
            if (model.GetComponent<Animation>() == null) model.AddComponent<Animation>();
        }
        OpenSelRole();
        Game.Click("UI_SelRole_ChangeClother");
        // The wardrobe loads its own scene; after up to 300 frames of waiting, the curtain and
        // model stand that scene would hold are built.
        for (int i = 0; i < 300 && Application.loadedLevelName != "UI_huanzhuang"; i++) Game.Frame();
        new GameObject("huanzhuang_buliananimation").AddComponent<Animation>();
        new GameObject("UI_Menu_PreShow").AddComponent<UI_Menu_PreShow>();
        Game.Run(1f);
        return (UI_ShowClothers)UIManager.Instance.GetUI("UI_ShowClothers");
    }

    [Fact]
    public void BuyingACostumeWithDiamondsWearsItInTheNextRun()
    {
        // 500 diamonds; the role is 1, since StartInLobby sets UI_ShowClothers.clo to 1.
        StartInLobby(Save("Key_DiamondCount", "500"));
        UI_ShowClothers clothes = OpenWardrobe();
        Assert.True(clothes.IsShowing);

        Game.Click("UI_Clothers2Btn");
        Game.Run(0.5f);
        Assert.True(clothes.BuyBtn.activeSelf);
        // The second outfit is not owned, so the buy button shows with a price of 100.
        Assert.Equal("100", clothes.CloPrice.text);
        Game.Click("UI_BuyBtn");
        Game.Run(2f);
        // 500 − 100 = 400. Costume 5 is worn and marked owned, ("5,1"); the other entries stay 0,
        // and the role is still 1.
        Assert.Equal(400, SaveDataManager.DiamondCount);
        Assert.Equal(5, SaveDataManager.CurUseClothers);
        Assert.Equal(1, SaveDataManager.CurrentRoleID);
        Assert.Equal("5,1;8,0;11,0;14,0;", SaveDataManager.IshasClothers);
        Assert.True(Showing("UI_BuySuccess"));

        // Entering an endless run shows that the costume is worn: the player object carries the
        // costume's model name.
        GameFlow.Instance.mode = GameFlow.GameMode.Endless;
        GameFlow.Instance.SetState((long)GameFlowState.E_RunReady);
        Game.Run(2f);
        Assert.Equal("role_grace_01", GameFlow.Instance.LocalPlayerObj.name);
    }

    [Fact]
    public void ACostumeNeedsTheDiamondsAndAnOwnedOneIsWornWithoutPaying()
    {
        // 50 diamonds, under the 100 that the second outfit costs.
        StartInLobby(Save("Key_DiamondCount", "50"));
        UI_ShowClothers clothes = OpenWardrobe();
        Game.Click("UI_Clothers2Btn");
        Game.Run(0.5f);
        Game.Click("UI_BuyBtn");
        Assert.Equal(50, SaveDataManager.DiamondCount);
        Assert.Equal(0, SaveDataManager.CurUseClothers);
        // Nothing is paid, worn or owned; the gift pack opens, and ReturnButton closes it.
        Assert.Equal("5,0;8,0;11,0;14,0;", SaveDataManager.IshasClothers);
        Assert.True(Showing("UI_GiftSend"));
        Game.Click("ReturnButton");

        // Marks costume 5 owned directly, so the same button now shows Use instead of Buy.
        SaveDataManager.SetHasClothers(5);
        Game.Click("UI_Clothers2Btn");
        Game.Run(0.5f);
        Assert.True(clothes.UseBtn.activeSelf);
        Game.Click("UI_UseBtn");
        Assert.Equal(5, SaveDataManager.CurUseClothers);
        // Wearing an owned costume leaves the diamond count at 50.
        Assert.Equal(50, SaveDataManager.DiamondCount);
    }

    // ---- rides ----

    /// <summary>
    /// The lobby's UI_Menu_Rides button opens UI_Rides. Its pieces: the two ride tabs (each with its "current" mark), the stars, the unlock and use buttons.
    /// </summary>
    static UI_Rides OpenRides()
    {
        UI_Rides rides = Prefab<UI_Rides>("UI_Rides");
        // Two ride tabs, Balloon and Dragon, each a button with a toggle and a CurrentSel child.
        rides.RideButtons = new[] { "Balloon", "Dragon" }.Select(n => Button(n, rides.transform).AddComponent<UIButton>()).ToArray();
        foreach (UIButton b in rides.RideButtons)
        {
            b.gameObject.AddComponent<UIToggle>();
            Piece("CurrentSel", b.transform);
        }
        rides.RideYellows = Pieces<UIButton>("Yellow", rides.transform, 2);
        // Five star pieces under the prefab's StarCount.
        Pieces("Star", rides.StarCount.transform, 5);
        rides.StarCount.hideInactive = false; // ShowStar walks all five stars by index while switching them
        rides.UnlockButton = Button("UnLockButton", rides.transform).AddComponent<UIButton>();
        Button("UseButton", rides.transform);
        Game.Click("UI_Menu_Rides");
        Game.Run(0.5f);
        return (UI_Rides)UIManager.Instance.GetUI("UI_Rides");
    }

    [Fact]
    public void TheDragonRideIsUsedOnlyOnceUnlockedWithDiamonds()
    {
        // 100 diamonds; the Dragon ride costs 60.
        StartInLobby(Save("Key_DiamondCount", "100"));
        UI_Rides rides = OpenRides();
        Game.Click("Dragon");
        // The label shows the diamonds held over the price: 100/60.
        Assert.Equal("100/60", rides.UnlockProgress.text);
        // Using a locked ride shows a tip and leaves ride 1 in use.
        Game.Click("UseButton");
        Assert.Equal("还没有解锁，请解锁后再使用", Tip());
        Assert.Equal(1, SaveDataManager.CurrentRideID);
        Game.Click("UI_TipFrame_BtnYes");

        Game.Click("UnLockButton");
        // 100 − 60 = 40. The second entry of RideUnlock becomes 1 and the unlock label updates.
        Assert.Equal(40, SaveDataManager.DiamondCount);
        Assert.Equal("1,1,", SaveDataManager.RideUnlock);
        Assert.Equal("解锁成功", Tip());
        Assert.Equal("已解锁", rides.IsUnlock.text);
        Game.Click("UI_TipFrame_BtnYes");

        // Once unlocked, Use makes ride 2 current.
        Game.Click("UseButton");
        Assert.Equal(2, SaveDataManager.CurrentRideID);
    }

    [Fact]
    public void WithoutTheDiamondsTheDragonStaysLocked()
    {
        // 30 diamonds, under the 60 the Dragon costs.
        StartInLobby(Save("Key_DiamondCount", "30"));
        OpenRides();
        Game.Click("Dragon");
        Game.Click("UnLockButton");
        Assert.Equal(30, SaveDataManager.DiamondCount);
        // The diamonds and RideUnlock keep their starting values, and the gift pack opens.
        Assert.Equal("1,0", SaveDataManager.RideUnlock);
        Assert.True(Showing("UI_GiftSend"));
    }
}
