// Core rules: the FSM and the table conversions, the config tables and the save, the launch, the licence check, the
// exchange code and the settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using GameCommon;
using UnityEngine;
using Xunit;

public class CoreTests
{
    // ---- FSM rules ----

    public class Owner : FSMOwner<Owner>
    {
        /// <summary>
        /// Calls the base setup first, then registers three Step states with ids 0, 1 and 2. The
        /// test finds them by these ids, and id 7 stays unknown.
        /// </summary>
        protected override void SetUpFSM()
        {
            base.SetUpFSM();
            for (int i = 0; i < 3; i++) AddState(new Step(i));
        }
    }

    /// <summary>
    /// Counts its Enter and Exit calls, so the test can see which moves actually ran. Allow is what
    /// Check returns, which lets a test make this state refuse entry.
    /// </summary>
    public class Step : FSMState<Owner>
    {
        public bool Allow = true;
        public int Enters, Exits;
        public Step(long id) : base(id) { }
        public override bool Check(Owner owner) { return Allow; }
        public override void Enter(Owner owner) { Enters++; }
        public override void Exit(Owner owner) { Exits++; }
    }

    [Fact]
    public void FsmMovesOnlyAlongAddedTransitionsAndNeverIntoDisabledOrRefusingStates()
    {
        Game.NewSave();
        Owner fsm = new GameObject("fsm").AddComponent<Owner>();
        Step a = (Step)fsm.GetState(0), b = (Step)fsm.GetState(1), c = (Step)fsm.GetState(2);
        Assert.Null(fsm.GetState(7));
        // Before any SetState the owner reports -1 as its current state.
        Assert.Equal(-1L, fsm.CurrentState);

        fsm.SetState(7);                      // unknown: nothing
        Assert.Equal(-1L, fsm.CurrentState);
        fsm.SetState(0);
        fsm.PerformTransition(1);             // no transition 0 -> 1 yet
        Assert.Equal(0L, fsm.CurrentState);
        fsm.AddTransition(0, 1);
        fsm.PerformTransition(1);
        Assert.Equal(1L, fsm.CurrentState);
        Assert.Equal(0L, fsm.GetLastState());
        Assert.Equal(1, a.Exits);
        Assert.Equal(1, b.Enters);

        // A disabled state is refused by both SetState and PerformTransition, even after the 1 ->
        // 2 transition is added. The state stays 1 and c is never entered.
        fsm.DisableState(2);
        fsm.SetState(2);
        fsm.AddTransition(1, 2);
        fsm.PerformTransition(2);
        Assert.Equal(1L, fsm.CurrentState);
        Assert.Equal(0, c.Enters);
        fsm.EnableState(2);
        c.Allow = false;                      // Check refuses
        fsm.SetState(2);
        Assert.Equal(1L, fsm.CurrentState);
        c.Allow = true;
        // SetState needs no transition. Once 2 is enabled and Check allows it, the owner moves 1
        // -> 2. b.Exits is still 1, so the refused attempts above never exited b.
        fsm.SetState(2);
        Assert.Equal(2L, fsm.CurrentState);
        Assert.Equal(1, b.Exits);
    }

    // ---- the conversions the tables and layouts read with ----

    [Fact]
    public void TableConversionsParseValuesAndGiveTheDefaultForEmptyInput()
    {
        // An empty or null string gives the default passed as the second argument, for example ""
        // with 5 gives 5.
        Assert.Equal(42, Utility.StringToInt32("42", 5));
        Assert.Equal(5, Utility.StringToInt32("", 5));
        Assert.Equal(5, Utility.StringToInt32(null, 5));
        // With no default passed, "0.5" still parses to 0.5.
        Assert.Equal(0.5f, Utility.StringToSingle("0.5"));
        Assert.Equal(3f, Utility.StringToSingle("", 3f));
        Assert.True(Utility.StringToBoolean("True"));
        Assert.Equal("x", Utility.StringToString(null, "x"));
        // Enum parsing ignores case, so "travel" gives SceneType.Travel, and "" gives the default
        // Boss.
        Assert.Equal(SceneData.SceneType.Travel, Utility.StringToEnum<SceneData.SceneType>("travel"));
        Assert.Equal(SceneData.SceneType.Boss, Utility.StringToEnum("", SceneData.SceneType.Boss));
        Assert.Equal(7, Utility.StringToGeneral<int>("", 7));
        // StringToGeneral gives the default for int, but double is not a supported type and throws
        // NotSupportedException.
        Assert.Throws<NotSupportedException>(() => Utility.StringToGeneral<double>("1"));
        // Text that is not a number throws FormatException rather than falling back to the default
        // 5.
        Assert.Throws<FormatException>(() => Utility.StringToInt32("abc", 5));
    }

    // ---- save data ----

    [Fact]
    public void SaveDataSurvivesASaveLoadRoundTripAndAFreshSaveHasTheDefaults()
    {
        string dir = Game.NewSave();
        SaveDataHelper.Load();
        Assert.Equal(1500, SaveDataManager.CoinCount);
        Assert.Equal(20, SaveDataManager.DiamondCount);
        Assert.Equal(8, SaveDataManager.BloodCount);
        Assert.Equal(2, SaveDataManager.QualityLevel);

        SaveDataManager.CoinCount = 4321;
        SaveDataManager.DiamondCount = 77;
        // Chinese text, a double quote, a backslash and a slash check that the save file writes
        // and reads these characters back unchanged.
        SaveDataManager.EndLessModePlayerName = "小明 Q&A";
        SaveDataManager.SaveData("Note", "引号\" 反斜杠\\ /");
        SaveDataManager.SetAchieveProgress(3, 0.25f);
        SaveDataHelper.Save();
        // Overwriting the coin count before Load proves that 4321 comes back from the file and not
        // from memory.
        SaveDataManager.CoinCount = 1;
        SaveDataHelper.Load();

        Assert.Equal(4321, SaveDataManager.CoinCount);
        Assert.Equal(77, SaveDataManager.DiamondCount);
        Assert.Equal("小明 Q&A", SaveDataManager.EndLessModePlayerName);
        Assert.Equal("引号\" 反斜杠\\ /", SaveDataManager.GetData("Note"));
        Assert.Equal(0.25f, SaveDataManager.GetAchieveProgress(3));
        // The SaveData file in the save directory is JSON that stores numbers as strings under
        // Key_ names, so the coin count of 4321 appears as "Key_CoinCount": "4321".
        using (JsonDocument file = JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, "SaveData"))))
        {
            Assert.Equal("4321", file.RootElement.GetProperty("Key_CoinCount").GetString());
        }
    }

    // ---- config tables ----

    static string ConfigFile(string name)
    {
        // Resolves to Resources/ConfigFiles/<name>.json under the test's base directory, for
        // example Rank gives .../Resources/ConfigFiles/Rank.json.
        return Path.Combine(AppContext.BaseDirectory, "Resources", "ConfigFiles", name + ".json");
    }

    /// <summary>
    /// Holds the file names CheckTable has covered. The config test clears it first and compares it
    /// at the end with the .json files on disk.
    /// </summary>
    static List<string> s_Checked = new List<string>();

    // Every row of the file is read, and the last row's value under key is the row's field of that name.
    static void CheckTable<T>(string name, string key) where T : IDataCell, new()
    {
        s_Checked.Add(name + ".json");
        List<T> rows = DataFileManager.Instance.GetData<T>(name);
        using (JsonDocument file = JsonDocument.Parse(File.ReadAllText(ConfigFile(name))))
        {
            int count = file.RootElement.GetArrayLength();
            Assert.True(count > 0, name + " is empty");
            // Every entry of the JSON array must become one row, so a row that is skipped or added
            // fails here with both counts in the message.
            Assert.True(rows.Count == count, name + ": " + rows.Count + " rows of " + count);
            JsonElement want = file.RootElement[count - 1].GetProperty(key);
            // Reads the row's public field named exactly like the JSON key, by reflection. A key
            // that is a property or is misspelled makes GetField return null, so GetValue throws.
            object got = typeof(T).GetField(key).GetValue(rows[count - 1]);
            // String values compare as their text. Numbers and booleans compare as raw JSON
            // against the field turned into text with the invariant culture, so 0.5 stays "0.5".
            // The ignore-case comparison lets JSON true match the bool's "True".
            string wantText = want.ValueKind == JsonValueKind.String ? want.GetString() : want.GetRawText();
            Assert.True(string.Equals(wantText, Convert.ToString(got, System.Globalization.CultureInfo.InvariantCulture),
                StringComparison.OrdinalIgnoreCase), name + "." + key + ": file " + wantText + ", row " + got);
        }
    }

    [Fact]
    public void EveryConfigTableLoadsIntoItsRowClassWithTheFilesValues()
    {
        Game.StartPastTutorial();
        s_Checked.Clear();
        CheckTable<SceneData>("SceneList", "resName");
        CheckTable<InteractConfig>("InteractConfig", "type");
        CheckTable<SoundData>("SoundList", "ResName");
        CheckTable<RoleData>("Role", "Model");
        CheckTable<RoleLevelProData>("RoleLevelData", "LevelUpNum");
        CheckTable<TaskData>("TaskList", "RewardID");
        CheckTable<AchieveData>("AchieveList", "ConditionType");
        CheckTable<MountData>("MountList", "UnlockCount");
        CheckTable<ItemsData>("ItemsData", "PayNum");
        CheckTable<PetData>("Pet", "Price");
        CheckTable<RewardData>("RewardList", "ID");
        CheckTable<LevelData>("LevelData", "weatherType");
        CheckTable<PetFoodData>("PetFoodList", "Price");
        CheckTable<PetLevelProData>("PetLevelList", "Model");
        CheckTable<PetEvolveData>("PetEvolveList", "RelateID");
        CheckTable<LevelReward>("LevelReward", "Weight");
        CheckTable<EndlessLogic>("EndlessLogic", "version");
        CheckTable<FiltersFontData>("Filtersfont", "Filtersfont");
        CheckTable<Rank>("Rank", "BaseScore");
        // Lists the names of all .json files in the config folder and sorts them the same way as
        // s_Checked. The assert fails on a table file that no CheckTable call covers, or on a
        // checked name that has no file.
        List<string> files = new List<string>(Directory.GetFiles(Path.GetDirectoryName(ConfigFile("Rank")), "*.json"))
            .ConvertAll(Path.GetFileName);
        files.Sort(StringComparer.Ordinal);
        s_Checked.Sort(StringComparer.Ordinal);
        Assert.Equal(files, s_Checked);
    }

    // ---- launch ----

    [Fact]
    public void LaunchShowsTheLogoSetsLogoFlagAndFillsTheLoadingBar()
    {
        string dir = Game.NewSave(Game.PastTutorial);
        FirstScene.Build();
        // After one second of frames the logo is up and LogoFlag is already 1.
        Game.Run(1f);
        Assert.True(UIManager.Instance.IsShowing("UI_LOGO"));
        Assert.Equal(1, SaveDataManager.LogoFlag);

        // Six more seconds take the launch past the logo to the menu. By then the loading bar's
        // slider is full at 1 and the save file has been written.
        Game.Run(6f);
        Assert.False(UIManager.Instance.IsShowing("UI_LOGO"));
        Assert.True(UIManager.Instance.IsShowing("UI_Menu"));
        Assert.Equal(1f, ((UI_LoadingStart)UIManager.Instance.GetUI("UI_LoadingStart")).slider.value);
        Assert.True(File.Exists(Path.Combine(dir, "SaveData")));
    }

    // ---- licence ----

    [Fact]
    public void SwitchedOnSignatureChecksFindAPiratedCopyAndQuit()
    {
        // local check: no APK signature here
        GameFlow flow = Game.Start();
        flow.mIsSignEnsure = true;
        flow.mIsSignLocal = true;
        // With both switches on, the check runs the local way, finds no APK signature and shows
        // the pirated-copy tip. The game only quits once the tip's Yes button is clicked.
        Game.Run(1f);
        Assert.Contains("盗版", TipText());
        Assert.False(EngineHost.QuitRequested);
        Game.Click("UI_TipFrame_BtnYes");
        Assert.True(EngineHost.QuitRequested);
        // Here timeScale is checked after Yes. In the online case below it is already 0 before any
        // click.
        Assert.Equal(0f, Time.timeScale);

        // online check: the server is not reachable, which counts as pirated; the game stops at once
        flow = Game.Start();
        flow.mIsSignEnsure = true;
        Game.Run(1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("盗版", TipText());
        Assert.False(EngineHost.QuitRequested);
        Game.Click("UI_TipFrame_BtnYes");
        Assert.True(EngineHost.QuitRequested);
    }

    // ---- settings and exchange code ----

    // The menu shows UI_Set once the lobby scene is loaded (UI_Menu.OnLoadUILevel); then the settings button.
    static UI_Quality OpenSettings()
    {
        Game.StartPastTutorial();
        UIManager.Instance.ShowUI("UI_Set", null, UIManager.UIRootType.Normal);
        Game.Click("UI_Menu_Set");
        Assert.True(UIManager.Instance.IsShowing("UI_Quality"));
        return (UI_Quality)UIManager.Instance.GetUI("UI_Quality");
    }

    /// <summary>
    /// Returns the text of whichever label the tip uses: Content when its object is active,
    /// otherwise ContenToAbout. The test fails when no tip is showing.
    /// </summary>
    static string TipText()
    {
        UI_TipFrame tip = (UI_TipFrame)UIManager.Instance.GetUI("UI_TipFrame");
        Assert.True(tip != null && tip.IsShowing, "no tip is showing");
        return tip.Content.gameObject.activeSelf ? tip.Content.text : tip.ContenToAbout.text;
    }

    [Fact]
    public void AValidExchangeCodePaysOnceAndAWrongCodeShowsTheError()
    {
        OpenSettings();
        Game.Click("UI_Quality_ExchangeCode");
        UI_ExchangeCode window = (UI_ExchangeCode)UIManager.Instance.GetUI("UI_ExchangeCode");
        Assert.True(window.IsShowing);
        UIInput input = window.transform.Find("mInput").GetComponent<UIInput>();
        // Coins and diamonds are taken after the window opens, so the asserts below check only
        // what the codes add.
        int coins = SaveDataManager.CoinCount, diamonds = SaveDataManager.DiamondCount;

        input.value = "ab1cd23efg45hi6j";                 // letters/digits in the first pattern's places
        Game.Click("0_Sprite_Ok");
        Assert.StartsWith("兑换成功", TipText());
        Assert.Equal(diamonds + 18, SaveDataManager.DiamondCount);
        Assert.Equal(coins + 1888, SaveDataManager.CoinCount);
        Assert.Equal(2, SaveDataManager.MagentProoCount);
        // The redeemed code is stored upper-cased as a save key with the value OK. That key is why
        // the same code typed in other case is refused next.
        Assert.Equal("OK", SaveDataManager.GetData("AB1CD23EFG45HI6J"));

        input.value = "AB1CD23EFG45HI6J";                 // the same code again
        Game.Click("0_Sprite_Ok");
        Assert.Contains("已经兑换过", TipText());
        // A refused code pays nothing, so coins stay at the first payout of +1888.
        Assert.Equal(coins + 1888, SaveDataManager.CoinCount);

        // Sixteen letters with no digits are refused as a wrong code, and diamonds stay at +18.
        input.value = "ABCDEFGHIJKLMNOP";
        Game.Click("0_Sprite_Ok");
        Assert.Contains("兑换码错误", TipText());
        Assert.Equal(diamonds + 18, SaveDataManager.DiamondCount);
    }

    [Fact]
    public void QualityButtonsSaveTheLevelAndMusicTogglesFlipTheAudioFlags()
    {
        UI_Quality window = OpenSettings();
        // Low stores quality 0 and sets 0 pixel lights, and High stores 2 and sets 3, so each
        // button both saves the level and applies it.
        Game.Click("UI_Quality_Low");
        Assert.Equal(0, SaveDataManager.QualityLevel);
        Assert.Equal(0, QualitySettings.pixelLightCount);
        Game.Click("UI_Quality_High");
        Assert.Equal(2, SaveDataManager.QualityLevel);
        Assert.Equal(3, QualitySettings.pixelLightCount);

        // The scene's music toggles are the buttons of these names.
        window.toggle_BgMusic.name = "UI_Quality_Music";
        window.toggle_PlayerMusic.name = "UI_Quality_MusicEffect";
        AudioController audio = AudioController.Instance;
        Game.Click("UI_Quality_Music");
        // The toggles' starting values are not fixed by this test. It reads the state after one
        // click and checks that the second click flips it.
        bool music = audio.IsPlayBackAudio;
        Assert.Equal(window.toggle_BgMusic.value, music);
        // The background AudioSource plays exactly when the music flag is on.
        Assert.Equal(music, audio.BackgroundAS.isPlaying);
        Game.Click("UI_Quality_Music");
        Assert.Equal(!music, audio.IsPlayBackAudio);
        Assert.Equal(!music, audio.BackgroundAS.isPlaying);     // the menu music stops or starts again
        Game.Click("UI_Quality_MusicEffect");
        bool effects = audio.IsPlayPlayerAudio;
        Assert.Equal(window.toggle_PlayerMusic.value, effects);
        Game.Click("UI_Quality_MusicEffect");
        Assert.Equal(!effects, audio.IsPlayPlayerAudio);
    }
}
