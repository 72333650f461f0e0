/*
 * Runs the scripted tutorial steps and the story cutscenes as one game-flow state. Enter reads the
 * stored EnterMode together with SaveDataManager.GuideProgress or StoryProgress, then starts the
 * matching coroutine on the owning GameFlow. Those coroutines wait on UI visibility, touch input
 * and player state, freeze and restore Time.timeScale, and limit which buttons respond through
 * SetAllButtonEnable. When they finish, they write the next progress values and hand control to
 * the level, run-ready or run-end state. OnSkip is the shared exit after a cutscene or
 * conversation, whether it finished or was skipped. Run eases the time scale down while a guide
 * step sets the `changing` flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameCommon;

public class G_GuideMode : G_BaseMode
{
    private int id;
    private int clothes;
    /// <summary>
    /// Shared across instances. OnStory sets it to the first cut, then waits until this reference
    /// equals the last entry of allCuts before it checks for playback end. Playback progress is
    /// therefore observed through this static field.
    /// </summary>
    public static Cutscene currentCut;
    /// <summary>
    /// Filled in Enter from the CutSceneList component on the instantiated story prefab; allCuts is
    /// that component's CutScenes list.
    /// </summary>
    private CutSceneList cutsLists;
    private List<Cutscene> allCuts;
    /// <summary>
    /// Instance of the level story prefab. OnStory, OnSkip and the level OnConversation destroy it.
    /// OnConversation stops iterating once Unity reports it destroyed, so destroying it is how a
    /// running conversation is interrupted.
    /// </summary>
    private GameObject cutsceneObj;
    /// <summary>
    /// Instance of a menu-side conversation prefab created by OnConversation(GameObject, GameFlow).
    /// OnSkip checks it first, destroys it and returns early, so menu conversations never reach the
    /// level resume logic.
    /// </summary>
    private GameObject cutsceneObj_UI;
    /// <summary>
    /// True by default. OnGuide sets it to false when the tutorial actually runs and back to true
    /// after the logo finale. OnStory polls it after starting OnGuide.
    /// </summary>
    private bool isGuideFinished = true;
    /// <summary>
    /// While true, Run moves Time.timeScale toward 0.4 by deltaSpeed per unit of scaled delta time.
    /// From 1.0 at deltaSpeed 1 that takes 0.6 scaled seconds; at deltaSpeed 2 it takes 0.3.
    /// </summary>
    private bool changing = false;
    private float deltaSpeed = 1f;
    /// <summary>
    /// Set when a story cutscene ends or is skipped. The playback loop in OnStory exits as soon as
    /// it sees this flag. Enter clears it.
    /// </summary>
    private bool isBreak;
    /// <summary>
    /// Set by OnTimer. Every guide wait loop accepts it in place of a touch, then clears it before
    /// moving on.
    /// </summary>
    private bool timeOut;
    /// <summary>
    /// Set only when the tip callback in OnGuide receives true. It makes OnGuide bypass the whole
    /// drill sequence and go straight to the shared ending.
    /// </summary>
    private bool skiped;
    /// <summary>
    /// Firework and streamer effect instances for the logo finale in OnGuide. They are assigned
    /// from the creation callbacks so they can be destroyed later.
    /// </summary>
    private GameObject effectYanhua1;
    private GameObject effectYanhua2;
    private GameObject effectYanhua_Caidai;

    public G_GuideMode(long id)
        : base(id)
    {
    }
    /// <summary>
    /// Places the run start at z = 15 with no overrun distance and clears the count kept by
    /// UI_ActionPro before each entry.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        this.startPos = new Vector3(0f, 0f, 15f);
        this.overrunDistance = 0f;
        UI_ActionPro.ClearUserCount();
    }
    /// <summary>
    /// True only for five exact pairs of guide and story progress: (2,1), (3,2), (4,4), (5,5) and
    /// (8,9). The (4,4) pair also needs the main task state for CurrentMainID. Every other
    /// combination returns false.
    /// </summary>
    public static bool IsOpenGuideMode
    {
        get
        {
            if ((SaveDataManager.GuideProgress == 2 && SaveDataManager.StoryProgress == 1)
                || (SaveDataManager.GuideProgress == 3 && SaveDataManager.StoryProgress == 2)
                || (SaveDataManager.GuideProgress == 4 && SaveDataManager.StoryProgress == 4 && SaveDataManager.GetMainTaskState(SaveDataManager.CurrentMainID))
                || (SaveDataManager.GuideProgress == 5 && SaveDataManager.StoryProgress == 5)
				|| (SaveDataManager.GuideProgress == 8 && SaveDataManager.StoryProgress == 9))
            {
                return true;
            }
            else
                return false;
        }
    }
    /// <summary>
    /// Needs a cutscene asset for the guide state's current enterMode and StoryProgress. The asset
    /// is loaded to test for it. The current level must also match StoryProgress, except that level
    /// 1 also matches StoryProgress 0. For example, level 3 with StoryProgress 3 gives true if the
    /// asset exists; level 3 with StoryProgress 4 gives false.
    /// </summary>
    public static bool IsOpenStoryMode
    {
        get
        {
            int nowLevelID = (GameFlow.Instance.GetState((int)(GameFlowState.E_Level)) as G_LevelMode).NowLevelId;
            if ((GameFlow.Instance.GetState((int)(GameFlowState.E_GuideMode)) as G_GuideMode).HasCutsceneAsset)
            {
                if ((nowLevelID == 1 && SaveDataManager.StoryProgress == 0) || nowLevelID == SaveDataManager.StoryProgress)
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }
    }

    /// <summary>
    /// Chooses the branch Enter takes. SetParam sets it before the state is entered, and None is
    /// the resting value.
    /// </summary>
    private EnterMode enterMode = EnterMode.None;
    /// <summary>
    /// The integer value of each member becomes the second number in level cutscene asset names.
    /// For example, BeforeLevel gives "_1" and AfterLevel gives "_2".
    /// </summary>
    public enum EnterMode
    {
        OnGuide = 0,
        BeforeLevel = 1,
        AfterLevel = 2,
        OnStroy = 3,
        None = 4,
    }
    /// <summary>
    /// Stores the mode for the next Enter. With clear, the mode is dropped back to None instead,
    /// and StoryProgress advances by one when it matches the current level (or is 0 on level 1).
    /// StoryProgress 3 on level 3 becomes 4, and a second clear on level 3 leaves it at 4 because 4
    /// no longer matches. On level 5 it stays at 3.
    /// </summary>
    public void SetParam(EnterMode mode, bool clear = false)
    {
        this.enterMode = mode;
        if (clear)
        {
            this.enterMode = EnterMode.None;

            int currentId = (GameFlow.Instance.GetState((int)(GameFlowState.E_Level)) as G_LevelMode).NowLevelId;
            if (SaveDataManager.StoryProgress == currentId || (SaveDataManager.StoryProgress == 0 && currentId == 1))
            {
                SaveDataManager.StoryProgress = SaveDataManager.StoryProgress + 1;
            }
        }
    }
    /// <summary>
    /// A replaceId of -1 means use StoryProgress. Ids below 10 get a literal leading zero. For
    /// example, id 5 with AfterLevel loads "Cutscenes/Cutscene_05_2", and id 12 with BeforeLevel
    /// loads "Cutscenes/Cutscene_12_1". The result is whatever AssetLoader returns, which Enter
    /// treats as absent when null.
    /// </summary>
    GameObject LoadCutsceneAsset(EnterMode mode, int replaceId)
    {
        int id = replaceId == -1 ? SaveDataManager.StoryProgress : replaceId;
        string fname = (id < 10 ? "Cutscenes/Cutscene_0{0}_{1}" : "Cutscenes/Cutscene_{0}_{1}");
        GameObject cutsceneAsset = AssetLoader.Instance.LoadAsset<GameObject>(string.Format(fname, id.ToString(), ((int)(mode)).ToString()), string.Empty);
        return cutsceneAsset;
    }
    /// <summary>
    /// Loads a named menu conversation. For example, "ChoosePet" becomes
    /// "Cutscenes/Cutscene_ChoosePet".
    /// </summary>
    GameObject LoadCutsceneAsset(string name)
    {
        GameObject cutsceneAsset = null;
        cutsceneAsset = AssetLoader.Instance.LoadAsset<GameObject>(string.Format("Cutscenes/Cutscene_{0}", name), string.Empty);
        return cutsceneAsset;
    }
    /// <summary>
    /// Uses Unity's object-to-bool conversion on the loaded asset, so each read performs a fresh
    /// LoadAsset call for the current enterMode and StoryProgress.
    /// </summary>
    public bool HasCutsceneAsset
    {
        get { return LoadCutsceneAsset(enterMode, -1) ? true : false; }
    }
    /// <summary>
    /// Runs OnSkip as a coroutine on the owner GameFlow so that its frame waits can run; isStory
    /// chooses the story branch.
    /// </summary>
    public void OnSkipCutscene(GameFlow owner, bool isStory = false)
    {
        owner.StartCoroutine(OnSkip(owner, isStory));
    }

    /// <summary>
    /// Shared teardown for cutscenes. The non-story branch handles conversations, both finished and
    /// skipped. The story branch handles an animated story that is cut short. Both branches end by
    /// restoring background volume and scene objects, except for the paths that return early.
    /// </summary>
    IEnumerator OnSkip(GameFlow owner, bool isStory = false, bool isSkip = true, bool isUICut = false)
    {
        if (!isStory)
        {
            // The conversation UI's asset is unloaded before the UI is closed, so the asset
            // release happens while the UI object still exists.
            if (UIManager.Instance.GetUI("UI_LevelConversation"))
            {
                (UIManager.Instance.GetUI("UI_LevelConversation") as UI_LevelConversation).UnloadAsset();
                UIManager.Instance.CloseUI("UI_LevelConversation");
            }
            // A menu conversation only has to remove its own instance. Returning here keeps the
            // splash screen and the level resume below from running in the menu.
            if (cutsceneObj_UI)
            {
                GameObject.Destroy(cutsceneObj_UI);
                yield break;
            }
            UIManager.Instance.ShowUI("UI_SplashScreen", false, UIManager.UIRootType.Normal);
            GameObject.Destroy(cutsceneObj);
            if (enterMode == EnterMode.BeforeLevel)
            {
                // Player controls, camera follow, model and pets are restored only when the flow
                // has not already moved into the level state.
                if (owner.CurrentState != (int)GameFlowState.E_Level)
                {
                    EasyTouch.SetEnabled(true);
                    RuntimeGlobalValue.FollowCamera.enableFollow = true;
                    this.pb.PawnContorl.enablePawnMove = true;
                    this.pb.AnimStats._animation.gameObject.SetActive(true);
                    this.pb.DisableFollowPets(false);
                    // Story 9 does not resume the level. It sets GuideProgress to 8, which
                    // together with StoryProgress 9 is one of the pairs that IsOpenGuideMode
                    // accepts, and then switches to the run-end state.
                    if (SaveDataManager.StoryProgress == 9)
                    {
                        SaveDataManager.GuideProgress = 8;
                        owner.SetState((int)GameFlowState.E_RunEnd);
                        yield break;
                    }
                    (owner.GetState((int)GameFlowState.E_Level) as G_LevelMode).Resume(owner, true, ScenceInteractObjectManager.Instance.spawnPoint);
                }
            }
            else if (enterMode == EnterMode.AfterLevel)
            {
                // Ending the level waits until the black screen has gone, so the result screen
                // does not open beneath it.
                while (UIManager.Instance.IsShowing("UI_BlackScreen"))
                {
                    yield return null;
                }
                (owner.GetState((int)GameFlowState.E_Level) as G_LevelMode).EndLevelGame(true, G_GuideMode.EnterMode.OnGuide);
            }
        }
        else
        {
            // Setting isBreak makes a still-running OnStory leave its playback loop instead of
            // running its own ending as well.
            isBreak = true;
            UIManager.Instance.CloseUI("UI_Guide_Conversation");
            UIManager.Instance.CloseUI("UI_LevelConversation");
            RuntimeGlobalValue.FollowCameraObj.SetActive(true);
            this.pb.AnimStats._animation.gameObject.SetActive(true);
            this.pb.PawnContorl.enablePawnMove = true;
            GameObject.Destroy(cutsceneObj);
            // StopAllCoroutines ends other coroutines on the owner, such as the OnStory that was
            // playing. OnGuide is started after that call, so the stop does not cancel it.
            if (SaveDataManager.GuideProgress == 1)
            {
                owner.StopAllCoroutines();
                owner.StartCoroutine(OnGuide(owner));
            }
            else if (SaveDataManager.GuideProgress == 11)
            {
                owner.StartCoroutine(OnGuide11(owner));
            }
            else if (enterMode == EnterMode.BeforeLevel)
            {
                this.pb.DisableFollowPets(false);
				(owner.GetState((int)GameFlowState.E_Level) as G_LevelMode).Resume(owner, true, ScenceInteractObjectManager.Instance.spawnPoint, false);
                EasyTouch.SetEnabled(true);
            }
            else if (enterMode == EnterMode.AfterLevel)
            {
                while (UIManager.Instance.IsShowing("UI_BlackScreen"))
                {
                    yield return null;
                }
                (owner.GetState((int)GameFlowState.E_Level) as G_LevelMode).EndLevelGame(true, G_GuideMode.EnterMode.OnGuide);
            }
        }
        // Undoes the muting and scene hiding done when the cutscene began. The early-return paths
        // above leave both untouched.
        AudioController.Instance.SetBGAudiaoVolume(1);
        ScenceInteractObjectManager.Instance.SetVisible(true);
    }

    /// <summary>
    /// Resets isBreak and takes the player behaviour from the owner's local player when one exists.
    /// In OnGuide mode the guide coroutine is chosen by GuideProgress. Progress 1 starts nothing
    /// here because OnGuide is reached from the story ending, and any value outside 2, 3, 4, 5 and
    /// 8 also starts nothing. In the other modes, StoryProgress 99 disables cutscenes. A missing
    /// asset resumes the level directly; otherwise the prefab is instantiated and played as an
    /// animation or as a tap-through conversation, depending on its CutSceneList.
    /// </summary>
    public override void Enter(GameFlow owner)
    {
        base.Enter(owner);
        isBreak = false;
        if (owner.LocalPlayerObj)
        {
            this.pb = owner.LocalPlayerObj.GetComponent<PlayerBehaviour>();
        }
        if (enterMode == EnterMode.OnGuide)
        {
            if (SaveDataManager.GuideProgress == 1)
            {
            }
            else if (SaveDataManager.GuideProgress == 2)
            {
                owner.StartCoroutine(OnGuide02(owner));
            }
            else if (SaveDataManager.GuideProgress == 3)
            {
                owner.StartCoroutine(OnGuide03(owner));
            }
            else if (SaveDataManager.GuideProgress == 4)
            {
                owner.StartCoroutine(OnGuide04(owner));
            }
            else if (SaveDataManager.GuideProgress == 5)
            {
                owner.StartCoroutine(OnGuide05(owner));
            }
            else if (SaveDataManager.GuideProgress == 8)
            {
                owner.StartCoroutine(OnGuide08(owner));
            }
        }
        else
        {
            if (SaveDataManager.StoryProgress != 99)
            {
                GameObject a = LoadCutsceneAsset(enterMode, -1);
                if (a == null)
                {
                    (owner.GetState((int)GameFlowState.E_Level) as G_LevelMode).Resume(owner, true, ScenceInteractObjectManager.Instance.spawnPoint, false);
                }
                else
                {
                    cutsceneObj = GameObject.Instantiate(a) as GameObject;
                    cutsLists = cutsceneObj.GetComponent<CutSceneList>();
                    allCuts = cutsLists.CutScenes;
                    if (cutsLists.IsAniamation)
                    {
                        owner.StartCoroutine(OnStory(owner));
                    }
                    else
                    {
                        owner.StartCoroutine(OnConversation(owner));
                    }
                }
            }
        }
    }
    /// <summary>
    /// While `changing` is set, the time scale eases toward 0.4 each frame. The guide drills use
    /// this for slow motion before they freeze time with timeScale 0.
    /// </summary>
    public override void Run(GameFlow owner)
    {
        base.Run(owner);
        if (changing)
        {
            Time.timeScale = Mathf.MoveTowards(Time.timeScale, 0.4f, Time.deltaTime * deltaSpeed);
        }
    }
    /// <summary>
    /// Plays an animated story. It mutes the music, hides scene objects, disables the follow
    /// camera, touch, movement, the player model and pets, and lifts the player 0.2 units. The
    /// first cut stays inactive until any level loading screen reports it has finished. The ending
    /// then branches on GuideProgress: 1 runs the tutorial, 11 the gliding drill, and anything else
    /// resumes or ends the level according to enterMode.
    /// </summary>
    IEnumerator OnStory(GameFlow owner)
    {
        AudioController.Instance.SetBGAudiaoVolume(0);
        ScenceInteractObjectManager.Instance.SetVisible(false);
        currentCut = allCuts[0];
        currentCut.gameObject.SetActive(false);

        RuntimeGlobalValue.FollowCameraObj.SetActive(false);
        EasyTouch.SetEnabled(false);
        this.pb.transform.position += Vector3.up * 0.2f;
        this.pb.PawnContorl.enablePawnMove = false;
        this.pb.AnimStats._animation.gameObject.SetActive(false);
        this.pb.DisableFollowPets(true);

        UIManager.Instance.ShowUI("UI_LevelConversation", true, UIManager.UIRootType.Top);
        // The finger-guide statuses are set to jump 0 and slide 1 before the story starts. OnGuide
        // relies on these fields between drills.
        SaveDataManager.FingerGuide_JumpStatus = 0;
        SaveDataManager.FingerGuide_SlideStatus = 1;

        if (UIManager.Instance.IsShowing("UI_LoadingLevel"))
        {
            while (!UI_LoadingLevel.LoadingHasFinished)
            {
                yield return null;
            }
        }

        currentCut.gameObject.SetActive(true);
        currentCut.Play();
        // Playback is tracked only through the static currentCut. Until it reaches the last cut,
        // the loop keeps waiting without checking isBreak.
        while (currentCut != allCuts[allCuts.Count - 1])
        {
            yield return null;
        }
        while (currentCut.playing)
        {
            yield return null;
            // When OnSkip has already taken over, it sets isBreak. This coroutine then stops so
            // that it does not destroy objects or resume the level a second time.
            if (isBreak)
            {
                yield break;
            }
        }
        isBreak = true;
        RuntimeGlobalValue.FollowCameraObj.SetActive(true);
        this.pb.AnimStats._animation.gameObject.SetActive(true);
        this.pb.PawnContorl.enablePawnMove = true;
        // The short waits let the restored camera and model settle before the cutscene object is
        // destroyed and the guide conversation is closed.
        yield return new WaitForSeconds(0.2f);
        GameObject.Destroy(cutsceneObj);
        yield return new WaitForSeconds(0.4f);
        UIManager.Instance.CloseUI("UI_Guide_Conversation");
        if (SaveDataManager.GuideProgress == 1)
        {
            owner.StartCoroutine(OnGuide(owner));

            // Waits while OnGuide reports the tutorial as unfinished, so the music and scene
            // restore below do not run in the middle of the drills.
            while (!isGuideFinished)
            {
                yield return null;
            }
        }
        else if (SaveDataManager.GuideProgress == 11)
        {
            yield return owner.StartCoroutine(OnGuide11(owner));
        }
        else
        {
            UIManager.Instance.CloseUI("UI_LevelConversation");
            if (enterMode == EnterMode.BeforeLevel)
            {
                this.pb.DisableFollowPets(false);
                (owner.GetState((int)GameFlowState.E_Level) as G_LevelMode).Resume(owner, true, ScenceInteractObjectManager.Instance.spawnPoint);
                EasyTouch.SetEnabled(true);
            }
            else if (enterMode == EnterMode.AfterLevel)
            {
                (owner.GetState((int)GameFlowState.E_Level) as G_LevelMode).EndLevelGame(true, G_GuideMode.EnterMode.OnGuide);
            }
            // Touch is enabled again on every route through this branch, including the AfterLevel
            // ending.
            EasyTouch.SetEnabled(true);
        }
        AudioController.Instance.SetBGAudiaoVolume(1);
        ScenceInteractObjectManager.Instance.SetVisible(true);
    }
    /// <summary>
    /// Plays a tap-through conversation for the level. Outside BeforeLevel it first fades to a
    /// black screen. It freezes the player and points the camera from a fixed offset of (8.5566,
    /// 0.2, 2) at the player with a field of view of 20. Cuts play by the names "Cutscene0",
    /// "Cutscene1" and so on, not in list order. Each cut except the last waits for the
    /// conversation UI, the end of loading and a mouse press. The last cut marks the run as
    /// finished, and OnSkip is told it was not a skip.
    /// </summary>
    IEnumerator OnConversation(GameFlow owner)
    {
        if (enterMode != EnterMode.BeforeLevel)
        {
            UIManager.Instance.ShowUI("UI_BlackScreen", null, UIManager.UIRootType.Top);
            yield return new WaitForSeconds(0.2f);
        }
        AudioController.Instance.SetBGAudiaoVolume(0);

        EasyTouch.SetEnabled(false);

        UIManager.Instance.CloseUI("UI_Main", false);

        RuntimeGlobalValue.FollowCamera.enableFollow = false;
        RuntimeGlobalValue.FollowCameraObj.transform.localPosition = pb.transform.localPosition + new Vector3(8.5566f, 0.2f, 2f);
        RuntimeGlobalValue.FollowCameraObj.transform.localEulerAngles = new Vector3(-6.83f, -90f, 0);
        RuntimeGlobalValue.FollowCamera.camera.fieldOfView = 20;

        this.pb.transform.position += Vector3.up * 0.2f;
        this.pb.PawnContorl.enablePawnMove = false;
        this.pb.AnimStats._animation.gameObject.SetActive(false);
        this.pb.DisableFollowPets(true);
        if (allCuts == null)
        {
            owner.StartCoroutine(OnSkip(owner));
        }
        // Every cut is stopped first, so only the one chosen by name in the loop below is playing.
        foreach (Cutscene c in allCuts)
        {
            c.Stop();
        }
        if (enterMode != EnterMode.BeforeLevel)
        {
            yield return new WaitForSeconds(0.5f);
        }
        int id = 0;
        bool finished = false;
        while (id < allCuts.Count)
        {
            // OnSkip destroys cutsceneObj when the player skips, and this check then ends the loop
            // before it looks up the next cut.
            if (!cutsceneObj)
            {
                break;
            }

            // The lookup is by name, built from the loop counter. With id 2 it plays the cut named
            // "Cutscene2", wherever that cut sits in allCuts.
            Cutscene playingCut = allCuts.Find(delegate(Cutscene a) { return a.cutsceneName == "Cutscene" + id; });
            playingCut.Play();

            if (id != allCuts.Count - 1)
            {
                while (!UIManager.Instance.IsShowing("UI_LevelConversation"))
                {
                    yield return null;
                }
                while (UIManager.Instance.IsShowing("UI_LoadingLevel"))
                {
                    yield return null;
                }
                // A single mouse-button-down frame advances the dialogue. The 0.2 s wait
                // afterwards keeps the same press from also counting for the next line.
                while (!Input.GetMouseButtonDown(0))
                {
                    yield return null;
                }
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                finished = true;
            }
            yield return null;
            UIManager.Instance.CloseUI("UI_LevelConversation", false);
            id++;
        }
        // finished is true only when the loop reached the last cut, so isSkip is false for a
        // completed conversation and true when cutsceneObj vanished early.
        owner.StartCoroutine(OnSkip(owner, false, !finished));
    }

    /// <summary>
    /// Menu variant of the conversation player. The instance is stored in cutsceneObj_UI so that
    /// the closing OnSkip call destroys only that instance and returns. Unlike the level version,
    /// every cut, the last one included, waits for a press. Callers wait for it with `yield return
    /// owner.StartCoroutine(...)`.
    /// </summary>
    IEnumerator OnConversation(GameObject cut, GameFlow owner)
    {
        cutsceneObj_UI = GameObject.Instantiate(cut) as GameObject;
        List<Cutscene> cuts = cutsceneObj_UI.GetComponent<CutSceneList>().CutScenes;
        foreach (Cutscene c in cuts)
        {
            c.Stop();
        }

        int id = 0;
        while (id < cuts.Count)
        {
            if (!cutsceneObj_UI)
            {
                break;
            }

            Cutscene playingCut = cuts.Find(delegate(Cutscene a) { return a.cutsceneName == "Cutscene" + id; });
            playingCut.Play();

            while (!UIManager.Instance.IsShowing("UI_LevelConversation"))
            {
                yield return null;
            }
            while (UIManager.Instance.IsShowing("UI_LoadingLevel"))
            {
                yield return null;
            }
            while (!Input.GetMouseButtonDown(0))
            {
                yield return null;
            }
            yield return new WaitForSeconds(0.2f);
            UIManager.Instance.CloseUI("UI_LevelConversation", false);
            id++;
        }

        owner.StartCoroutine(OnSkip(owner, false, false, true));
    }
    /// <summary>
    /// WaitForSeconds counts scaled time, so during slow motion the 0.1 s timeout takes longer in
    /// real time. When it fires, it lets a drill proceed even without a touch.
    /// </summary>
    IEnumerator OnTimer()
    {
        yield return new WaitForSeconds(0.1f);
        timeOut = true;
    }
    #region guide steps

    /// <summary>
    /// Runs the first-play movement tutorial after the opening story. The player chooses through a
    /// tip dialog whether to run it. Otherwise, drills for jump, slide, double jump and triple jump
    /// follow one pattern: slow time through `changing`, show a numbered finger hint, wait for a
    /// touch or the timer, freeze time, and wait for the requested player state. A logo and
    /// firework finale follows. Both routes end by setting progress and switching to the run-end
    /// state with rewards hidden.
    /// </summary>
    IEnumerator OnGuide(GameFlow owner)
    {
        ScenceInteractObjectManager.Instance.SetVisible(true);

        if (UIManager.Instance.GetUI("UI_LevelConversation"))
        {
            (UIManager.Instance.GetUI("UI_LevelConversation") as UI_LevelConversation).UnloadAsset();
            UIManager.Instance.CloseUI("UI_LevelConversation");
        }
        // A mask covers the scene while the tip dialog asks whether to run the tutorial. The
        // callback restores time scale 1 and closes the dialog in both branches.
        UIManager.Instance.ShowUI("UI_Mask_Common", null, UIManager.UIRootType.Top);
        //显示选择界面
        UI_TipFrame.ShowTip("新手教学", "是否体验操作引导", 2, (bool b) =>
        {
            // A true answer marks the tutorial as skipped and sets both finger statuses to 1.
            // False marks the guide as unfinished, and the drills then run.
            if (b)
            {
                this.skiped = true;
                Time.timeScale = 1f;
                SaveDataManager.FingerGuide_JumpStatus = 1;
                SaveDataManager.FingerGuide_SlideStatus = 1;
                UIManager.Instance.CloseUI("UI_Mask_Common");
                UIManager.Instance.CloseUI("UI_BlackScreen");
                UIManager.Instance.CloseUI("UI_TipFrame");
                JavaCommunication.Instance.OnTDEvent("跳过新手引导", "");
            }
            else
            {
                isGuideFinished = false;
                Time.timeScale = 1f;
                UIManager.Instance.CloseUI("UI_Mask_Common");
                UIManager.Instance.CloseUI("UI_TipFrame");
                JavaCommunication.Instance.OnTDEvent("进入新手引导", "");
            }
        });

        // The tip frame's display order is raised to 10 so it draws above the mask.
        // RecoverDisplayOrder_All puts it back after the dialog closes.
        GameObject TipFrameObj = Helper.FindChildByName(UIManager.Instance.UIRoot_Top.transform, "UI_TipFrame(Clone)").gameObject;
        UIManagerHelper.ChangeDisplayOrder_2D(TipFrameObj, 10);
        while (UIManager.Instance.IsShowing("UI_BlackScreen"))
        {
            yield return null;
        }
        // Time is frozen only after any black screen has gone, and it stays frozen until the
        // dialog callback sets the scale back to 1.
        Time.timeScale = 0f;
        while (UIManager.Instance.IsShowing("UI_TipFrame"))
        {
            yield return null;
        }

        UIManagerHelper.RecoverDisplayOrder_All();

        if (!skiped)
        {
            SceneAssetManager.Instance.PlayBGAudio();
            this.isGuideFinished = false;
            this.pb.SetState((int)StateMachine.StateType.Run);
            // Slide is disabled so that only the jump drill can act during the first prompt.
            this.pb.DisableState(new long[] { (int)StateMachine.StateType.Slide });
            EasyTouch.SetEnabled(false);

            // After 2.1 s of running, slow motion starts. The first hint appears 0.5 s later, with
            // touch enabled only then.
            yield return new WaitForSeconds(2.1f);
            changing = true;
            yield return new WaitForSeconds(0.5f);

            AudioController.Instance.Play(SoundID.Guide_Jump1, false, 2);
            UIManager.Instance.ShowUI("UI_Guide_Finger", 1, UIManager.UIRootType.Top);
            EasyTouch.SetEnabled(true);

            owner.StartCoroutine(OnTimer());
            while (true)
            {
                yield return null;
                if (Input.GetMouseButton(0) || timeOut)
                {
                    timeOut = false;
                    break;
                }
            }
            // Once the prompt is answered, time freezes. It resumes only when the player's state
            // machine reaches Jump_1, so the drill cannot go on without that jump.
            changing = false;
            Time.timeScale = 0f;
            while (this.pb.CurrentState != (int)StateMachine.StateType.Jump_1)
            {
                yield return null;
            }
            EasyTouch.SetEnabled(false);
            Time.timeScale = 1f;
            UIManager.Instance.CloseUI("UI_Guide_Finger", false);
            while (this.pb.CurrentState != (int)StateMachine.StateType.Run)
            {
                yield return null;
            }
            // Both finger statuses go to 1 between drills. Each is set back to 0 right before the
            // drill for its action.
            SaveDataManager.FingerGuide_SlideStatus = 1;
            SaveDataManager.FingerGuide_JumpStatus = 1;
            UIManager.Instance.ShowUI("UI_Guide_Finger", 2, UIManager.UIRootType.Top);
            yield return new WaitForSeconds(1f);
            UIManager.Instance.CloseUI("UI_Guide_Finger", false);
            yield return new WaitForSeconds(0.9f);
            SaveDataManager.FingerGuide_SlideStatus = 0;
            changing = true;
            yield return new WaitForSeconds(0.5f);

            AudioController.Instance.Play(SoundID.Guide_Slide, false, 2);
            UIManager.Instance.ShowUI("UI_Guide_Finger", 3, UIManager.UIRootType.Top);
            // Jump_1 is disabled during the slide prompt so that a tap cannot trigger a jump
            // instead.
            this.pb.DisableState(new long[] { (int)StateMachine.StateType.Jump_1 });
            EasyTouch.SetEnabled(true);
            owner.StartCoroutine(OnTimer());
            while (true)
            {
                yield return null;
                if (Input.GetMouseButton(0) || timeOut)
                {
                    timeOut = false;
                    break;
                }
            }

            changing = false;
            Time.timeScale = 0f;
            // Run is disabled and Slide enabled while frozen, so the next state change can only be
            // into Slide.
            pb.DisableState((int)StateMachine.StateType.Run);
            pb.EnableState((int)StateMachine.StateType.Slide);

            while (this.pb.CurrentState != (int)StateMachine.StateType.Slide)
            {
                yield return null;
            }
            // Slide and jump stay disabled for the 0.7 s pause. Run is then re-enabled and forced,
            // so the player is running again before the next hint.
            pb.DisableState((int)StateMachine.StateType.Slide);
            pb.DisableState((int)StateMachine.StateType.Jump_1);
            Time.timeScale = 1f;
            UIManager.Instance.CloseUI("UI_Guide_Finger", false);
            yield return new WaitForSeconds(0.7f);
            this.pb.EnableState((int)StateMachine.StateType.Run);
            this.pb.SetState((int)StateMachine.StateType.Run);
            SaveDataManager.FingerGuide_SlideStatus = 1;
            SaveDataManager.FingerGuide_JumpStatus = 1;
            UIManager.Instance.ShowUI("UI_Guide_Finger", 4, UIManager.UIRootType.Top);
            yield return new WaitForSeconds(0.5f);
            UIManager.Instance.CloseUI("UI_Guide_Finger", false);
            yield return new WaitForSeconds(0.05f);
            SaveDataManager.FingerGuide_JumpStatus = 0;
            changing = true;
            // deltaSpeed 2 with only a 0.15 s lead makes the slowdown steeper. From 1.0 the scale
            // reaches 0.4 after 0.3 scaled seconds instead of 0.6. It is set back to 1 once the
            // prompt is answered.
            deltaSpeed = 2f;
            yield return new WaitForSeconds(0.15f);

            AudioController.Instance.Play(SoundID.Guide_Jump1, false, 2);
            UIManager.Instance.ShowUI("UI_Guide_Finger", 5, UIManager.UIRootType.Top);
            this.pb.EnableState(new long[] { (int)StateMachine.StateType.Jump_1 });
            // The added Jump_1 to Jump_2 transition lets the second tap of the double-jump drill
            // reach Jump_2.
            this.pb.AddTransition((int)StateMachine.StateType.Jump_1, (int)StateMachine.StateType.Jump_2);
            owner.StartCoroutine(OnTimer());
            while (true)
            {
                yield return null;
                if (Input.GetMouseButton(0) || timeOut)
                {
                    timeOut = false;
                    break;
                }
            }
            changing = false;
            deltaSpeed = 1f;
            SaveDataManager.FingerGuide_JumpStatus = 0;
            Time.timeScale = 0f;
            while (this.pb.CurrentState != (int)StateMachine.StateType.Jump_1)
            {
                // canJump is set back to true on every waiting frame, so the player's jump input
                // keeps being accepted while time is frozen.
                yield return null;
                (this.pb as P1_Behaviour).canJump = true;
            }
            UIManager.Instance.CloseUI("UI_Guide_Finger", false);
            // Jump_2 is disabled after the first jump until hint 6 enables it, so the second jump
            // happens only on that prompt.
            pb.DisableState((int)StateMachine.StateType.Jump_2);
            Time.timeScale = 1f;

            yield return new WaitForSeconds(0.25f);
            AudioController.Instance.Play(SoundID.Guide_Jump2, false, 2);
            UIManager.Instance.ShowUI("UI_Guide_Finger", 6, UIManager.UIRootType.Top);
            this.pb.EnableState(new long[] { (int)StateMachine.StateType.Jump_2 });
            this.pb.AddTransition((int)StateMachine.StateType.Jump_1, (int)StateMachine.StateType.Jump_2);
            Time.timeScale = 0f;
            while (this.pb.CurrentState != (int)StateMachine.StateType.Jump_2)
            {
                yield return null;
                (this.pb as P1_Behaviour).canJump = true;
            }
            UIManager.Instance.CloseUI("UI_Guide_Finger", false);
            this.pb.DisableState((int)StateMachine.StateType.Jump_1);
            Time.timeScale = 1f;

            // Waits for landing before the next hint; the comment on the canJump line refers to
            // the refresh made while in the air.
            while (this.pb.CurrentState != (int)StateMachine.StateType.Run)
            {
                yield return null;
                (this.pb as P1_Behaviour).canJump = true;//空中刷新
            }

            SaveDataManager.FingerGuide_SlideStatus = 1;
            SaveDataManager.FingerGuide_JumpStatus = 1;
            UIManager.Instance.ShowUI("UI_Guide_Finger", 7, UIManager.UIRootType.Top);
            yield return new WaitForSeconds(1f);
            UIManager.Instance.CloseUI("UI_Guide_Finger", false);
            yield return new WaitForSeconds(1.8f);
            SaveDataManager.FingerGuide_JumpStatus = 0;
            changing = true;
            yield return new WaitForSeconds(0.5f);

            // Hints 8, 9 and 10 are three single jumps in a row. Before each one Jump_1 is enabled
            // and time is frozen, and after each one Jump_1 is disabled again, so every jump needs
            // its own prompt.
            UIManager.Instance.ShowUI("UI_Guide_Finger", 8, UIManager.UIRootType.Top);
            pb.DisableState((int)StateMachine.StateType.Jump_2);
            pb.EnableState((int)StateMachine.StateType.Jump_1);
            owner.StartCoroutine(OnTimer());
            while (true)
            {
                yield return null;
                if (Input.GetMouseButton(0) || timeOut)
                {
                    timeOut = false;
                    break;
                }
            }
            changing = false;
            Time.timeScale = 0f;
            while (this.pb.CurrentState != (int)StateMachine.StateType.Jump_1)
            {
                yield return null;
                (this.pb as P1_Behaviour).canJump = true;
            }
            UIManager.Instance.CloseUI("UI_Guide_Finger", false);
            pb.DisableState((int)StateMachine.StateType.Jump_1);
            Time.timeScale = 1f;

            yield return new WaitForSeconds(0.25f);
            UIManager.Instance.ShowUI("UI_Guide_Finger", 9, UIManager.UIRootType.Top);
            pb.EnableState(new long[] { (int)StateMachine.StateType.Jump_1 });

            Time.timeScale = 0f;
            while (this.pb.CurrentState != (int)StateMachine.StateType.Jump_1)
            {
                yield return null;
                (this.pb as P1_Behaviour).canJump = true;
            }
            UIManager.Instance.CloseUI("UI_Guide_Finger", false);
            pb.DisableState((int)StateMachine.StateType.Jump_1);
            Time.timeScale = 1f;

            yield return new WaitForSeconds(0.25f);
            UIManager.Instance.ShowUI("UI_Guide_Finger", 10, UIManager.UIRootType.Top);
            pb.EnableState(new long[] { (int)StateMachine.StateType.Jump_1 });
            
            Time.timeScale = 0f;
            while (this.pb.CurrentState != (int)StateMachine.StateType.Jump_1)
            {
                yield return null;
                (this.pb as P1_Behaviour).canJump = true;
            }
            UIManager.Instance.CloseUI("UI_Guide_Finger", false);
			// Touch is switched off after the last jump, so the player cannot act during the
			// finale.
			EasyTouch.SetEnabled(false);
			Time.timeScale = 1f;

            while (this.pb.CurrentState != (int)StateMachine.StateType.Run)
            {
                yield return null;
                (this.pb as P1_Behaviour).canJump = true;
            }
            AudioController.Instance.Play(SoundID.Guide_ClimbWall, false, 2);
            SaveDataManager.FingerGuide_SlideStatus = 1;
            SaveDataManager.FingerGuide_JumpStatus = 1;
            UIManager.Instance.ShowUI("UI_Guide_Finger", 11, UIManager.UIRootType.Top);
            yield return new WaitForSeconds(1f);
            UIManager.Instance.CloseUI("UI_Guide_Finger");
            yield return new WaitForSeconds(1.5f);
            // The finale slows the player to speed 3 and spawns a logo item at the player. The
            // item is turned 90 degrees, offset by (-3, 0.7, 5), scaled by 38 and given its
            // "mupai" animation at 0.6 speed, with a looping audio clip attached.
            UIManager.Instance.CloseUI("UI_Main", false);

            pb.PawnContorl.moveSpeed = 3f;
            EasyTouch.SetEnabled(false);
            ScenceInteractItem sii = ScenceInteractObjectManager.Instance.CreatItem(InteractItemType.Logo, pb.transform.position);
            Animation anima = sii.GetComponentInChildren<Animation>();
            anima["mupai"].speed = 0.6f;
            anima.CrossFade("mupai");
            sii.transform.eulerAngles = Vector3.up * 90;
            sii.transform.position += new Vector3(-3f, 0.7f, 5f);
            sii.transform.localScale = Vector3.one * 38;

            AudioSource as_Logo = sii.gameObject.AddComponent<AudioSource>();
            as_Logo.clip = AssetLoader.Instance.LoadAsset("yanhua", "Prefabs/Audios/") as AudioClip;
            as_Logo.loop = true;
            as_Logo.Play();

            // The streamer effect is parented to the follow camera and placed in front of it. The
            // firework effects are placed in world space once creation reports back.
            EffectAssetManager.Instance.CreateEffect("Logo_caidai", RuntimeGlobalValue.FollowCameraObj.transform, (GameObject o) =>
            {
                o.transform.eulerAngles = Vector3.up * 90;
                o.transform.localPosition = new Vector3(0.25f, 0.71f, 3.73f);
                effectYanhua_Caidai = o;
            });
            EffectAssetManager.Instance.DestroyEffect(effectYanhua_Caidai, 2f);

            // Adding -x cancels the logo's x, so both fireworks sit at x = 0 at the logo's height,
            // 3 units before and after it in z. With the logo at (5, 0.7, 100) they land at (0,
            // 0.7, 97) and (0, 0.7, 103).
            EffectAssetManager.Instance.CreateEffect("LOGO_yanhua", (sii.transform.position + new Vector3(-sii.transform.position.x, 0, -3)), (GameObject o) =>
            {
                effectYanhua1 = o;
            });
            EffectAssetManager.Instance.CreateEffect("LOGO_yanhua", (sii.transform.position + new Vector3(-sii.transform.position.x, 0, 3)), (GameObject o) =>
            {
                effectYanhua2 = o;
            });
            // The camera look target is cleared so the iTween moves and rotations control it. It
            // heads to 12 units along +x from the logo, then after 2 s it is retargeted to 7
            // units. The player stops 1 s later, and the fireworks are removed after another 3 s.
            RuntimeGlobalValue.FollowCamera.lookAtTarget = null;
            iTween.MoveTo(RuntimeGlobalValue.FollowCameraObj, (sii.transform.position + new Vector3(12, 1.8f, 0)), 5.5f);
            iTween.RotateTo(RuntimeGlobalValue.FollowCameraObj, new Vector3(0, -90, 0), 5.5f);

            yield return new WaitForSeconds(2f);
            iTween.MoveTo(RuntimeGlobalValue.FollowCameraObj, (sii.transform.position + new Vector3(7, 1.8f, 0)), 5.5f);
            yield return new WaitForSeconds(1f);
            pb.PawnContorl.Stop();
            yield return new WaitForSeconds(3f);
            EffectAssetManager.Instance.DestroyEffect(effectYanhua1);
            EffectAssetManager.Instance.DestroyEffect(effectYanhua2);

            this.isGuideFinished = true;
        }
        // The shared ending for both the skipped and the completed tutorial. It runs after either
        // route and moves the flow to the run-end state.
        AudioController.Instance.SetBGAudiaoVolume(1f);
        EasyTouch.SetEnabled(true);
        SaveDataManager.GuideProgress = 99;
        SaveDataManager.GuideProgress = 2;
        // The clearing SetParam call resets enterMode to None and advances StoryProgress when it
        // matches the current level.
        SetParam(G_GuideMode.EnterMode.OnGuide, true);
        (GameFlow.Instance.GetState((int)GameFlowState.E_RunEnd) as G_RunEndState).showReward = false;
        GameFlow.Instance.SetState((int)GameFlowState.E_RunEnd);
        JavaCommunication.Instance.OnTDEvent("完成新手引导", "");
    }

    /// <summary>
    /// Walks the player from the main menu into level mode. Only one button is left active at each
    /// step (start, then the level-mode button, then Go or Get on the level-ready panel), with a
    /// finger hint over it. It ends by restoring display order, setting GuideProgress to 3 and
    /// enabling all buttons. OnGuide03 also calls it at its last step, while GuideProgress is 3.
    /// </summary>
    IEnumerator OnGuide02(GameFlow owner)
    {
        // UI_Coin being visible is taken as the sign that the main menu is up and its buttons can
        // be found.
        while (!UIManager.Instance.IsShowing("UI_Coin"))
        {
            yield return null;
        }
        // Disabling with an exception name leaves only the start button active, because
        // SetAllButtonEnable gives the matching name the opposite state.
        SetAllButtonEnable(false, "UI_Menu_StartButton");
        SaveDataManager.FingerGuide_TaskStatus = 1;
        GameObject startButton = Helper.FindChildByName(UIManager.Instance.UIRoot.transform, "StartButton").gameObject;
        UIManagerHelper.ChangeDisplayOrder_2D(startButton, 1);
        UIManager.Instance.ShowUI("UI_Guide_Finger", null, UIManager.UIRootType.Top);
        while (!UIManager.Instance.IsShowing("UI_SelectMode"))
        {
            yield return null;
        }
        SaveDataManager.FingerGuide_TaskStatus = 2;
        // Layer 5 is Unity's built-in UI layer. It returns the start button to normal drawing
        // after it was lifted for the hint.
        UIManager.SetLayerRecursively(startButton, 5);
        UIManager.Instance.CloseUI("UI_Guide_Finger", false);
        yield return null;
        SetAllButtonEnable(false, "LevelMode");
        GameObject levelButton = Helper.FindChildByName(UIManager.Instance.UIRoot.transform, "LevelMode").gameObject;
        UIManagerHelper.ChangeDisplayOrder_2D(levelButton, 1);
        UIManager.Instance.ShowUI("UI_Guide_Finger", null, UIManager.UIRootType.Top);
        while (UIManager.Instance.IsShowing("UI_SelectMode"))
        {
            yield return null;
        }

        // FirstLevelMode makes the event below reported only on the first entry into level mode.
        if (SaveDataManager.FirstLevelMode == 0)
        {
            SaveDataManager.FirstLevelMode = 1;
            JavaCommunication.Instance.OnTDEvent("引导进关卡模式", "");
        }
        SetAllButtonEnable(false, "");
        UIManager.Instance.CloseUI("UI_Guide_Finger", false);
        while (UIManager.Instance.IsShowing("UI_Loading"))
        {
            yield return null;
        }
        while (!UIManager.Instance.IsShowing("UI_LevelMode"))
        {
            yield return null;
        }
        SaveDataManager.FingerGuide_TaskStatus = 3;
        UIManager.Instance.CloseUI("UI_Mask_Common", true);
        while (!UIManager.Instance.IsShowing("UI_LevelReady"))
        {
            yield return null;
        }
        if (levelButton)
        {
            UIManager.SetLayerRecursively(levelButton, 5);
        }
        UIManager.Instance.ShowUI("UI_Guide_Finger", null, UIManager.UIRootType.Top);
        // GuideProgress 2 limits the panel to its "Go" collider and progress 3 to "Get".
        // FindObjectsOfType reaches every active BoxCollider in the scene, not only those under
        // the UI root.
        if (SaveDataManager.GuideProgress == 2)
        {
            UIManagerHelper.ChangeDisplayOrder_2D(UIManager.Instance.GetUI("UI_LevelReady").gameObject, 1);
            SetAllButtonEnable(false, "Go");
            BoxCollider[] colliders = UnityEngine.Object.FindObjectsOfType<BoxCollider>();
            foreach (BoxCollider collider in colliders)
            {
                if (collider.name != "Go")
                    collider.enabled = false;
            }
        }
        if (SaveDataManager.GuideProgress == 3)
        {
            UIManagerHelper.ChangeDisplayOrder_2D(UIManager.Instance.GetUI("UI_LevelReady").gameObject, 1);
            SetAllButtonEnable(false, "Get");
            BoxCollider[] colliders = UnityEngine.Object.FindObjectsOfType<BoxCollider>();
            foreach (BoxCollider collider in colliders)
            {
                if (collider.name != "Get")
                    collider.enabled = false;
            }
        }
        // Each progress waits for a different close: at 2 the whole level-mode screen leaves as
        // the level starts, and at 3 only the level-ready panel has to close.
        if (SaveDataManager.GuideProgress == 2)
        {
            //wait level mode start.
            while (UIManager.Instance.IsShowing("UI_LevelMode"))
            {
                yield return null;
            }
        }
        else if (SaveDataManager.GuideProgress == 3)
        {
            //wait level reaady close.
            while (UIManager.Instance.IsShowing("UI_LevelReady"))
            {
                yield return null;
            }
        }
        UIManagerHelper.RecoverDisplayOrder_All();
        UIManager.Instance.CloseUI("UI_Guide_Finger");
        UIManager.Instance.CloseUI("UI_Mask_Common", false);
        SaveDataManager.FingerGuide_TaskStatus = 5;
        SaveDataManager.GuideProgress = 3;
        SetAllButtonEnable(true);
    }

    /// <summary>
    /// Runs the pet tutorial as numbered sub-steps stored with SetGuideProgress_Step(3, n). Each
    /// block runs only when the stored step equals its number and writes the next one, so the steps
    /// run in order within one pass: pick and name a pet, open the shop, buy the pet's food, go
    /// back, drag the food onto the pet, return to level mode, then repeat OnGuide02. The step is
    /// reset to 1 on entry. The value `container` chosen in step 2 is used by later steps to pick
    /// the food slot and hint.
    /// </summary>
    IEnumerator OnGuide03(GameFlow owner)
    {
        int container = 1;
        int petIdToGuide = 0;
        string targetModelName = string.Empty;
        SaveDataManager.SetGuideProgress_Step(3, 1);
        SaveDataManager.FingerGuide_TaskStatus = 5;

        // Pet data is reinitialised and food counts for ids 1 through 7 are set to zero, so the
        // purchase in step 3 starts from an empty stock.
        PetAssetManager.Instance.PetDataInitialize(true);
        for (int i = 0; i < 7; i++)
        {
            SaveDataManager.SetFoodCount(i + 1, 0);
        }

        if (SaveDataManager.GetGuideProgress_Step(3) == 1)
        {
            yield return new WaitForSeconds(0.1f);
            // Until level mode is showing, every 2 s every UI is closed, clearing anything stacked
            // over it.
            while (!UIManager.Instance.IsShowing("UI_LevelMode"))
            {
                yield return new WaitForSeconds(2f);
                UIManager.Instance.CloseAllUI();
            }
            // The loop body ends with a break after recording step 2, so it runs through the pet
            // selection once.
            while (UIManager.Instance.IsShowing("UI_LevelMode"))
            {
                UIManager.Instance.CloseAllUI();
                UI_Menu_PreShow.Instance.DesCurrentRole();
                petIdToGuide = 0;
                // The callback stores the picked pet id. The coroutine then polls every 0.3 s
                // until the selection UI has closed.
                UI_InsPetSel.ShowInitialPets(delegate(int id)//选择宠物界面
                {
                    petIdToGuide = id;
                });
                while (UIManager.Instance.IsShowing("UI_InsPetSel"))
                {
                    yield return new WaitForSeconds(0.3f);
                }
                // The ChoosePet conversation has to finish before the finger hint points at the
                // chosen pet's model name.
                yield return owner.StartCoroutine(OnConversation(LoadCutsceneAsset("ChoosePet"), owner));
                targetModelName = PetAssetManager.Instance.GetModel(petIdToGuide);
                UIManager.Instance.ShowUI("UI_Guide_Finger", targetModelName, UIManager.UIRootType.Top);
                UIManager.Instance.CloseUI("UI_Mask_Common", false);
                while (UIManager.Instance.IsShowing("UI_Guide_Finger"))
                {
                    yield return new WaitForSeconds(0.3f);
                }

                JavaCommunication.Instance.OnTDEvent("完成孵蛋的人数", "");

                // Default names offered by the naming dialog. The callback rejects text that
                // UI_Name flags as sensitive with a tip, and otherwise stores a non-empty name for
                // the chosen pet.
                string[] allNames = {"Neo","Shadow","Roller","King","Sandy","Don","Martin","Mikey","Winston","Alex",
						"豆丁丁","小跟班","随风如云","柏拉图图","路人甲","泷泽","萱萱","绯色琉璃","牛奶糖","荷包蛋",
					"肉小瘦","棉花糖","向乞丐求面包","桐少","南笙几梦","锅大侠","战神","小海绵哟","倔强的小草","苍月"};
                UI_Name.ShowName("宠物名称", allNames, delegate(string choosedName)//输入名字
                {
				if (UI_Name.IsSensitiveTxt(choosedName))
				{
					UI_TipFrame.ShowTip("提示", "不能包含敏感词汇", 1);
				}
				else if (!string.IsNullOrEmpty(choosedName) && choosedName.Length > 0)
				{
                    PetAssetManager.Instance.NameSetting(petIdToGuide, choosedName);
				}
                });
                while (UIManager.Instance.IsShowing("UI_Name"))
                {
                    yield return new WaitForSeconds(0.3f);
                }
                UIManager.Instance.ShowUI("UI_Pets");

                yield return new WaitForSeconds(0.3f);

                SaveDataManager.SetGuideProgress_Step(3, 2);
                break;
            }
        }
        if (SaveDataManager.GetGuideProgress_Step(3) == 2)
        {
            // Only the add-food button stays active. The first non-empty pet slot among positions
            // 1 to 3 decides the food.
            SetAllButtonEnable(false, "UI_AddFoodbtn");
            for (int i = 1; i <= 3; i++)
            {
                int petID = PetAssetManager.Instance.GetPetIDInPos(i);
                if (petID != 0)
                {
                    Dictionary<PetFoodData.FoodType, int> favouriteFoods = PetAssetManager.Instance.GetDesiredFoods(petID);
                    PetFoodData.FoodType f = PetFoodData.FoodType.Apple;
                    // The food is the last key the enumeration yields, or Apple when the
                    // dictionary is empty.
                    foreach (KeyValuePair<PetFoodData.FoodType, int> favourite in favouriteFoods)
                    {
                        f = favourite.Key;
                    }
                    // Coins are set to exactly 25 times that food's price. A price of 4 gives 100
                    // coins, which is enough for the purchase the next step requires.
                    SaveDataManager.CoinCount = PetAssetManager.Instance.GetFoodPrice((int)f) * 25;
                    // Milk selects container 1, Sardine 2, and any other food 3. The container
                    // number then picks the shop slot, the hint and the food to drag.
                    if (f == PetFoodData.FoodType.Milk)
                    {
                        container = 1;
                    }
                    else if (f == PetFoodData.FoodType.Sardine)
                    {
                        container = 2;
                    }
                    else
                    {
                        container = 3;
                    }
                    UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
                    break;
                }
            }

            GameObject addFoodButton = Helper.FindChildByName(UIManager.Instance.UIRoot.transform, "UI_AddFoodbtn").gameObject;
            UIManagerHelper.ChangeDisplayOrder_2D(addFoodButton, 1);
            UIManager.Instance.ShowUI("UI_Guide_Finger", null, UIManager.UIRootType.Top);
            while (!UIManager.Instance.IsShowing("UI_Shop"))
            {
                yield return new WaitForSeconds(0.3f);
            }

            JavaCommunication.Instance.OnTDEvent("点击宠物商店的人数", "");

            UIManager.SetLayerRecursively(addFoodButton, 5);
            UIManager.Instance.CloseUI("UI_Guide_Finger", false);
            UIManagerHelper.RecoverDisplayOrder_All();
            SaveDataManager.SetGuideProgress_Step(3, 3);
        }
        // Every scene button and its collider is disabled. Then only the "0_Sprite_Bg" button
        // whose parent is named container - 1 is re-enabled; container 2 enables the one under
        // "1". Its drag-scroll is disabled so a touch on it cannot scroll the list.
        if (SaveDataManager.GetGuideProgress_Step(3) == 3)
        {
            SetAllButtonEnable(false);
            UIButton[] buttons = UnityEngine.Object.FindObjectsOfType<UIButton>();
            //关闭按钮使能.
            foreach (UIButton button in buttons)
            {
                button.enabled = false;
                button.gameObject.GetComponent<BoxCollider>().enabled = false;
            }
            //开启选择.
            foreach (UIButton button in buttons)
            {
                if (button.gameObject.name == "0_Sprite_Bg")
                {
                    if (button.gameObject.transform.parent.name == (container - 1).ToString())
                    {
                        button.gameObject.GetComponent<UIDragScrollView>().enabled = false;
                        button.enabled = true;
                        button.gameObject.GetComponent<BoxCollider>().enabled = true;
                    }
                }
            }
            GameObject btnFoodLevel = Helper.FindChildByName(UIManager.Instance.UIRoot.transform, (container - 1).ToString()).gameObject;
            UIManagerHelper.ChangeDisplayOrder_2D(btnFoodLevel, 1);
            UIManager.Instance.ShowUI("UI_Guide_Finger", container, UIManager.UIRootType.Top);

            // Polls every 0.3 s until the purchase popup appears. The popup is then raised for
            // display, and the slot is put back.
            while (!UIManager.Instance.IsShowing("UI_BuySuccess"))
            {
                yield return new WaitForSeconds(0.3f);
            }
            UIManagerHelper.RecoverDisplayOrder(btnFoodLevel);
            UIManager.SetLayerRecursively(btnFoodLevel, 5);

            GameObject buySucssUI = Helper.FindChildByName(UIManager.Instance.UIRoot_Top.transform, "UI_BuySuccess(Clone)").gameObject;
            UIManagerHelper.ChangeDisplayOrder_2D(buySucssUI, 1);
            UIManager.Instance.CloseUI("UI_Guide_Finger", false);
            SaveDataManager.SetGuideProgress_Step(3, 4);
        }
        // Buttons are re-enabled so the popup can be dismissed. After it closes, everything except
        // ReturnButton is disabled again, and the top container that holds it is raised for the
        // hint.
        if (SaveDataManager.GetGuideProgress_Step(3) == 4)
        {
            UIButton[] buttons = UnityEngine.Object.FindObjectsOfType<UIButton>();
            foreach (UIButton button in buttons)
            {
                button.enabled = true;
                button.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
            while (UIManager.Instance.IsShowing("UI_BuySuccess"))
            {
                yield return new WaitForSeconds(0.3f);
            }

            //make all buttons disable and return button enable.
            buttons = UnityEngine.Object.FindObjectsOfType<UIButton>();
            foreach (UIButton button in buttons)
            {
                if (button.gameObject.name != "ReturnButton")
                {
                    button.enabled = false;
                    button.gameObject.GetComponent<BoxCollider>().enabled = false;
                }
            }

            GameObject returnButton = Helper.FindChildByName(UIManager.Instance.UIRoot.transform, "1_Container_Top").gameObject;
            UIManagerHelper.ChangeDisplayOrder_2D(returnButton, 1);
            UIManager.Instance.ShowUI("UI_Guide_Finger", null, UIManager.UIRootType.Top);
            while (UIManager.Instance.IsShowing("UI_Shop"))
            {
                yield return new WaitForSeconds(0.3f);
            }
            UIManager.SetLayerRecursively(returnButton, 5);

            UIManagerHelper.RecoverDisplayOrder_All();
            UIManager.Instance.CloseUI("UI_Guide_Finger", false);
            SaveDataManager.SetGuideProgress_Step(3, 5);
        }

        // The hint uses the container index, and the pet level panel is raised. The food name
        // string follows the same Milk/Sardine/other mapping as container: 1 is "Milk", 2
        // "Sardine" and 3 "Cooky".
        if (SaveDataManager.GetGuideProgress_Step(3) == 5)
        {
            UIManager.Instance.ShowUI("UI_Guide_Finger", container, UIManager.UIRootType.Top);
            GameObject petDetail = Helper.FindChildByName(UIManager.Instance.UIRoot.transform, "UI_Pets_Levels").gameObject;
            UIManagerHelper.ChangeDisplayOrder_2D(petDetail, 2);

            string favorateFoodType = string.Empty;
            if (container == 1)
            {
                favorateFoodType = "Milk";
            }
            else if (container == 2)
            {
                favorateFoodType = "Sardine";
            }
            else
            {
                favorateFoodType = "Cooky";
            }
            SetAllButtonEnable(true, "");//暂时打开所有按钮，防止后面脚本无法执行的情况.
            bool lockStatus = false;
            // The loop body has no yield, so it completes within one frame. It disables all
            // buttons and every drag item except the favourite food and "UI_Pets_type1", and
            // raises the favourite food for display.
            while (!lockStatus)
            {
                UIButton[] buttons = UnityEngine.Object.FindObjectsOfType<UIButton>();
                foreach (UIButton button in buttons)
                {
                    button.enabled = false;
                    button.gameObject.GetComponent<BoxCollider>().enabled = false;
                }

                UIDragDropItem[] draggableTypeItems = UIManager.Instance.UIRoot.GetComponentsInChildren<UIDragDropItem>(true);
                foreach (UIDragDropItem item in draggableTypeItems)
                {
                    if (item.gameObject.name == favorateFoodType)
                    {
                        UIManagerHelper.ChangeDisplayOrder_2D(item.gameObject, 2);
                    }
                    if (item.gameObject.name != favorateFoodType && item.name != "UI_Pets_type1")
                    {
                        item.enabled = false;
                        item.GetComponent<BoxCollider>().enabled = false;
                    }
                }
                if (petDetail)
                {
                    lockStatus = true;
                }
            }

            // Feeding counts as done once the PeteatFood component on the UICamera object has a
            // saved food. Only then are the events reported and step 6 recorded.
            while (UnityEngine.Object.FindObjectOfType<UICamera>().GetComponent<PeteatFood>().savefood == null)
            {
                yield return null;
            }
            UIManager.Instance.CloseUI("UI_Guide_Finger", false);

            JavaCommunication.Instance.OnTDEvent("进行第一次喂食", "");
            JavaCommunication.Instance.OnTDEvent("第一次完成宠物升级", "");

            SaveDataManager.SetGuideProgress_Step(3, 6);

            SetAllButtonEnable(false, "");
        }
        // After 2 s the step waits for level mode to be showing and the pets screen to be gone
        // before it restores display order and records step 7.
        if (SaveDataManager.GetGuideProgress_Step(3) == 6)
        {
            yield return new WaitForSeconds(2f);
            while (!UIManager.Instance.IsShowing("UI_LevelMode"))
            {
                yield return new WaitForSeconds(0.3f);
            }
            while (UIManager.Instance.IsShowing("UI_Pets"))
            {
                yield return new WaitForSeconds(0.3f);
            }
            UIManagerHelper.RecoverDisplayOrder_All();
            UIManager.Instance.CloseUI(typeof(UI_Guide_Finger).Name, false);
            SaveDataManager.SetGuideProgress_Step(3, 7);
            yield return new WaitForSeconds(0.2f);
        }
        if (SaveDataManager.GetGuideProgress_Step(3) == 7)
        {
            // OnGuide02 runs to completion while GuideProgress is still 3, so it guides toward
            // "Get" and writes 3. Only afterwards does progress move on to guide 4, step 1.
            yield return owner.StartCoroutine(OnGuide02(owner));
            SaveDataManager.GuideProgress = 4;
            SaveDataManager.SetGuideProgress_Step(4, 1);
            GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.UnLockPet, 1);
        }
        SetAllButtonEnable(true);
    }

    /// <summary>
    /// Unlocks endless mode. The step is forced to 1 on entry. Step 1 highlights start and plays
    /// the unlock animation and the UnlockEndless conversation. Step 2 highlights the endless
    /// button and handles the optional naming dialog. Step 3 makes sure of at least one life and
    /// highlights the Go button, then sets GuideProgress to 5 and readies guide 5, step 1.
    /// </summary>
    IEnumerator OnGuide04(GameFlow owner)
    {
        JavaCommunication.Instance.OnTDEvent("进入无尽模式引导人数", "");
        UIManager.Instance.CloseUI("UI_Main", false);

        SaveDataManager.SetGuideProgress_Step(4, 1);

        if (SaveDataManager.GetGuideProgress_Step(4) == 1)
        {
            while (!UIManager.Instance.IsShowing("UI_Coin"))
            {
                yield return null;
            }
            // If the select-mode UI already exists, the LevelMode button is put back on layer 5
            // before the start button is highlighted.
            if (UIManager.Instance.GetUI(typeof(UI_SelectMode).Name))
            {
                GameObject levelButton = Helper.FindChildByName(UIManager.Instance.UIRoot.transform, "LevelMode").gameObject;
                UIManager.SetLayerRecursively(levelButton, 5);
            }
            SetAllButtonEnable(false, "UI_Menu_StartButton");
            GameObject startButton = Helper.FindChildByName(UIManager.Instance.UIRoot.transform, "StartButton").gameObject;
            UIManagerHelper.ChangeDisplayOrder_2D(startButton, 1);
            UIManager.Instance.ShowUI("UI_Guide_Finger", null, UIManager.UIRootType.Top);
            while (!UIManager.Instance.IsShowing("UI_SelectMode"))
            {
                yield return null;
            }
            UIManager.SetLayerRecursively(startButton, 5);
            UIManager.Instance.CloseUI("UI_Guide_Finger", false);

            // The half-second pause lets the select-mode screen open before the unlock animation
            // plays on it.
            yield return new WaitForSeconds(0.5f);

            // 解锁无尽模式
            if (UIManager.Instance.IsShowing(typeof(UI_SelectMode).Name))
            {
                UIManager.Instance.GetUI(typeof(UI_SelectMode).Name).GetComponent<UI_SelectMode>().Playunlock();
            }

            SetAllButtonEnable(false);
            yield return new WaitForSeconds(1f);

            yield return owner.StartCoroutine(OnConversation(LoadCutsceneAsset("UnlockEndless"), owner));
            SaveDataManager.SetGuideProgress_Step(4, 2);
            SetAllButtonEnable(true);
        }
        if (SaveDataManager.GetGuideProgress_Step(4) == 2)
        {
            SetAllButtonEnable(false, "EndlessMode");
            GameObject endlessButton = Helper.FindChildByName(UIManager.Instance.UIRoot.transform, "EndlessMode").gameObject;
            UIManagerHelper.ChangeDisplayOrder_2D(endlessButton, 1);
            UIManager.Instance.ShowUI("UI_Guide_Finger", null, UIManager.UIRootType.Top);

            // The naming dialog only appears when no endless-mode player name is stored. In that
            // case the hint is closed, the dialog is raised for display, and the endless button
            // goes back to its normal layer.
            if (string.IsNullOrEmpty(SaveDataManager.EndLessModePlayerName))
            {
                while (!UIManager.Instance.IsShowing("UI_Name4Sex"))
                {
                    yield return null;
                }
                UIManager.Instance.CloseUI("UI_Guide_Finger", false);
                //使能,让能选择.
                GameObject nameButton = Helper.FindChildByName(UIManager.Instance.UIRoot.transform, "UI_Name4Sex(Clone)").gameObject;
                UIManagerHelper.ChangeDisplayOrder_2D(nameButton, 1);
                //使无尽模式按钮能点击.
                UIManager.SetLayerRecursively(endlessButton, 5);
            }

            while (!UIManager.Instance.IsShowing("UI_Ready"))
            {
                yield return null;
            }
            UIManager.Instance.CloseUI("UI_Guide_Finger", false);

            //更改显示优先级.
            UIManagerHelper.RecoverDisplayOrder_All();
            yield return new WaitForSeconds(0.3f);
            SaveDataManager.SetGuideProgress_Step(4, 3);
            SetAllButtonEnable(true);
        }
        if (SaveDataManager.GetGuideProgress_Step(4) == 3)
        {
            // Guarantees at least one life before Go. A count of 0 becomes 1, and a count of 3
            // stays 3. The coin UI is then refreshed.
            if (SaveDataManager.BloodCount < 1)
            {
                SaveDataManager.BloodCount++;
            }
            UIManager.UIEventNotify(UIEventType.UpdataCoinData, null);
            SetAllButtonEnable(false, "UI_Ready_Go");
            GameObject readyButton = Helper.FindChildByName(UIManager.Instance.UIRoot.transform, "UI_Ready_Go").gameObject;
            UIManagerHelper.ChangeDisplayOrder_2D(readyButton, 1);
            UIManager.Instance.ShowUI("UI_Guide_Finger", null, UIManager.UIRootType.Top);
            while (UIManager.Instance.IsShowing("UI_Ready"))
            {
                yield return null;
            }
            JavaCommunication.Instance.OnTDEvent("引导进入无尽模式点GO", "");
            UIManager.SetLayerRecursively(readyButton, 5);
            UIManager.Instance.CloseUI("UI_Guide_Finger");
            UIManager.Instance.CloseUI("UI_Mask_Common", false);
            UIManager.Instance.CloseUI("UI_SelectMode", true);
            UIManagerHelper.RecoverDisplayOrder_All();
            SaveDataManager.GuideProgress = 5;
            SaveDataManager.SetGuideProgress_Step(4, 4);
            SaveDataManager.SetGuideProgress_Step(5, 1);
            yield return null;
            SetAllButtonEnable(true);
        }
    }
    /// <summary>
    /// Sets the enabled flag on every UIButton, BoxCollider and UIDragDropItem under the UI root,
    /// inactive children included. Components on a GameObject named expendName get the opposite
    /// value. For example, (false, "Go") disables everything except objects named "Go", which
    /// become enabled. Objects outside UIRoot are untouched.
    /// </summary>
    public void SetAllButtonEnable(bool enable, string expendName = "")
    {
        //关闭按钮使能.
        UIButton[] buttons = UIManager.Instance.UIRoot.GetComponentsInChildren<UIButton>(true);
        foreach (UIButton button in buttons)
        {
            if (button.name == expendName)
            {
                button.enabled = !enable;
            }
            else
            {
                button.enabled = enable;
            }
        }
        BoxCollider[] colliders = UIManager.Instance.UIRoot.GetComponentsInChildren<BoxCollider>(true);
        foreach (BoxCollider collider in colliders)
        {
            if (collider.name == expendName)
            {
                collider.enabled = !enable;
            }
            else
            {
                collider.enabled = enable;
            }
        }
        UIDragDropItem[] dragItems = UIManager.Instance.UIRoot.GetComponentsInChildren<UIDragDropItem>(true);
        foreach (UIDragDropItem item in dragItems)
        {
            if (item.name == expendName)
            {
                item.enabled = !enable;
            }
            else
            {
                item.enabled = enable;
            }
        }
    }
    /// <summary>
    /// Guides the player to the task screen. It unlocks "Key_Daily", highlights the task button and
    /// listens to OnShowUI for the type name of the next UI shown. If that UI is UI_TaskAndAchieve,
    /// the UnlockTask conversation plays. Either way it ends with GuideProgress 99 and all buttons
    /// enabled.
    /// </summary>
    IEnumerator OnGuide05(GameFlow owner)
    {
        SaveDataManager.FingerGuide_TaskStatus = 4;
        SaveDataManager.SetUnlockStatus("Key_Daily", 1);
        while (!UIManager.Instance.IsShowing("UI_Coin"))
        {
            yield return null;
        }
        GameObject taskButton = Helper.FindChildByName(UIManager.Instance.UIRoot.transform, "UI_Menu_TaskButton").gameObject;
        if (taskButton != null)
        {
            UIManagerHelper.ChangeDisplayOrder_2D(taskButton, 1);
        }
        UIManager.Instance.ShowUI("UI_Guide_Finger", null, UIManager.UIRootType.Top);
        string uiName = string.Empty;
        // The handler records the UIBase type of every shown UI. The loop below ignores the finger
        // hint itself, so it waits for the first other UI to open.
        UIManager.RegisterUIEventHander(UIEventType.OnShowUI, delegate(UIEventType t, object o)
        {
            uiName = (o as Transform).GetComponent<UIBase>().GetType().Name;
        });
        while ((uiName == string.Empty) || (uiName == "UI_Guide_Finger"))
        {
            yield return null;
        }
        if (uiName == "UI_TaskAndAchieve")
        {
            UIManager.Instance.CloseUI("UI_Mask_Common");
            UIManager.Instance.CloseUI("UI_Guide_Finger");
            yield return new WaitForSeconds(0.5f);
            yield return owner.StartCoroutine(OnConversation(LoadCutsceneAsset("UnlockTask"), owner));
        }

        // When some other UI opened first, the hint and mask may still be up. They are closed here
        // so the menu is not left covered.
        if (UIManager.Instance.GetUI("UI_Guide_Finger"))
        {
            UIManager.Instance.CloseUI("UI_Mask_Common");
            UIManager.Instance.CloseUI("UI_Guide_Finger");
        }

        if (taskButton != null)
        {
            UIManager.SetLayerRecursively(taskButton, 5);
        }
        UIManagerHelper.RecoverDisplayOrder_All();
        SaveDataManager.FingerGuide_TaskStatus = 6;
        SaveDataManager.GuideProgress = 99;
        yield return new WaitForSeconds(0.5f);
        SetAllButtonEnable(true);
    }

    /// <summary>
    /// Guides a costume change. GuideProgress is set to 99 at the start. Four highlighted steps,
    /// recorded as guide-8 steps 1 to 4, lead through the role button, the clothes button, the
    /// second outfit and the use button. The coroutine then sets GuideProgress 11, level 9 and the
    /// run-ready state, so the gliding drill in OnGuide11 follows in that level.
    /// </summary>
    IEnumerator OnGuide08(GameFlow owner)
    {
        AudioController.Instance.SetBGAudiaoVolume(1);
        SaveDataManager.GuideProgress = 99;

        SaveDataManager.FingerGuide_JumpStatus = 1;
        SaveDataManager.FingerGuide_SlideStatus = 1;

        while (!UIManager.Instance.IsShowing("UI_Coin"))
        {
            yield return null;
        }
        SetAllButtonEnable(false, "UI_Menu_SelRole");
        SaveDataManager.SetGuideProgress_Step(8, 1);

        GameObject roleButton = Helper.FindChildByName(UIManager.Instance.UIRoot.transform, "UI_Menu_SelRole").gameObject;
        UIManagerHelper.ChangeDisplayOrder_2D(roleButton, 1);
        UIManager.Instance.ShowUI("UI_Guide_Finger", null, UIManager.UIRootType.Top);
        // roleidtoGuide is set on the role and clothes UIs before they open. The clothes one is
        // reset to 0 at the end.
        UI_SelRole.roleidtoGuide = 1;
        while (!UIManager.Instance.IsShowing(typeof(UI_SelRole).Name))
        {
            yield return null;
        }
        SetAllButtonEnable(true);
        UIManager.SetLayerRecursively(roleButton, 5);
        UIManager.Instance.CloseUI("UI_Guide_Finger", false);

        yield return new WaitForSeconds(0.3f);

        while (UIManager.Instance.IsShowing("UI_TipFrame"))
        {
            yield return null;
        }
        SetAllButtonEnable(false, "UI_SelRole_ChangeClother");
        SaveDataManager.SetGuideProgress_Step(8, 2);
        GameObject clothesButton = Helper.FindChildByName(UIManager.Instance.UIRoot.transform, "UI_SelRole_ChangeClother").gameObject;
        UIManagerHelper.ChangeDisplayOrder_2D(clothesButton, 1);
        UIManager.Instance.ShowUI("UI_Guide_Finger", null, UIManager.UIRootType.Top);
        UI_ShowClothers.roleidtoGuide = 1;
        while (!UIManager.Instance.IsShowing(typeof(UI_ShowClothers).Name))
        {
            yield return null;
        }
        SetAllButtonEnable(true);
        UIManager.SetLayerRecursively(clothesButton, 5);
        UIManager.Instance.CloseUI("UI_Guide_Finger", false);

        yield return new WaitForSeconds(0.3f);
        SetAllButtonEnable(false, "UI_Clothers2Btn");
        SaveDataManager.SetGuideProgress_Step(8, 3);
        GameObject clothesIcon = Helper.FindChildByName(UIManager.Instance.UIRoot.transform, "UI_Clothers2Btn").gameObject;
        UIManagerHelper.ChangeDisplayOrder_2D(clothesIcon, 1);
        UIManager.Instance.ShowUI("UI_Guide_Finger", null, UIManager.UIRootType.Top);
        // The outfit counts as previewed once the preview role's object name contains
        // "huanzhuang".
        while (true)
        {
            yield return null;
            if (UI_Menu_PreShow.Instance.Role && UI_Menu_PreShow.Instance.Role.name.Contains("huanzhuang"))
            {
                break;
            }
        }
        UIManagerHelper.RecoverDisplayOrder(clothesIcon);
        SetAllButtonEnable(true);
        UIManager.SetLayerRecursively(clothesIcon, 5);
        UIManager.Instance.CloseUI("UI_Guide_Finger", false);
        yield return new WaitForSeconds(0.3f);

        AudioController.Instance.Play(SoundID.Unlock, false, 2);
        SetAllButtonEnable(false, "UI_UseBtn");
        SaveDataManager.SetGuideProgress_Step(8, 4);
        GameObject useButton = Helper.FindChildByName(UIManager.Instance.UIRoot.transform, "UI_UseBtn").gameObject;
        UIManagerHelper.ChangeDisplayOrder_2D(useButton, 1);
        UIManager.Instance.ShowUI("UI_Guide_Finger", null, UIManager.UIRootType.Top);
        // IsChange is cleared after it is read, so a later costume change starts from false.
        while (!UI_ShowClothers.IsChange)
        {
            yield return null;
        }
        UI_ShowClothers.IsChange = false;
        UIManager.SetLayerRecursively(useButton, 5);
        UIManager.Instance.CloseUI("UI_Guide_Finger");
        SaveDataManager.SetGuideProgress_Step(8, 5);


        SaveDataManager.GuideProgress = 11;

        // The mode is set to None without clearing, so StoryProgress is not advanced here.
        SetParam(G_GuideMode.EnterMode.None, false);
        (GameFlow.Instance.GetState((int)GameFlowState.E_Level) as G_LevelMode).SetLevelId(9);
        UIManager.Instance.CloseAllUI();
        owner.SetState((int)GameFlowState.E_RunReady);
        // CurUseClothers is reset to 0 after the guided change, before the run begins.
        SaveDataManager.CurUseClothers = 0;

        SetAllButtonEnable(true);
        AudioController.Instance.SetBGAudiaoVolume(1);

        UI_ShowClothers.roleidtoGuide = 0;
    }
    /// <summary>
    /// Gliding drill in the level. It resumes the level, waits until the player no longer has a
    /// RollControl component, and then waits until the player is within 1.2 units of the next
    /// silver coin ahead. Hints 12, 13 and 14 ask for Jump_1, Jump_2 and Gliding in turn, with time
    /// frozen until each state is reached. Gliding is then held for 1.5 scaled seconds. Finally
    /// GuideProgress becomes 12 and the level resumes from the player's position.
    /// </summary>
    IEnumerator OnGuide11(GameFlow owner)
    {
        UIManager.Instance.CloseUI("UI_Mask_Common");
        UIManager.Instance.CloseUI("UI_Guide_Conversation");
        UIManager.Instance.CloseUI("UI_LevelConversation");
        ScenceInteractObjectManager.Instance.SetVisible(true);
        (owner.GetState((int)GameFlowState.E_Level) as G_LevelMode).Resume(owner, true, ScenceInteractObjectManager.Instance.spawnPoint, false);
        UIManager.Instance.CloseUI("UI_Main", true);
        // Waits while RollControl is still attached, so the coin distance check starts only after
        // that component is gone.
        while (pb.GetComponent<RollControl>())
        {
            yield return null;
        }
        UIManager.Instance.CloseUI("UI_Main", true);
        ScenceInteractItem item = GetNearestItem(InteractItemType.SilverCoin);
        while (Vector3.Distance(pb.transform.position, item.worldPos) > 1.2f)
        {
            yield return null;
        }

        SaveDataManager.FingerGuide_JumpStatus = 0;
        changing = true;
        deltaSpeed = 2f;
        yield return new WaitForSeconds(0.15f);

        UIManager.Instance.ShowUI("UI_Guide_Finger", 12, UIManager.UIRootType.Top);
        EasyTouch.SetEnabled(true);
        owner.StartCoroutine(OnTimer());
        while (true)
        {
            yield return null;
            if (Input.GetMouseButton(0) || timeOut)
            {
                timeOut = false;
                break;
            }
        }
        changing = false;
        deltaSpeed = 1f;
        SaveDataManager.FingerGuide_JumpStatus = 0;

        Time.timeScale = 0f;
        while (this.pb.CurrentState != (int)StateMachine.StateType.Jump_1)
        {
            yield return null;
        }
        UIManager.Instance.CloseUI("UI_Guide_Finger", false);
        EasyTouch.SetEnabled(false);
        Time.timeScale = 1f;

        yield return new WaitForSeconds(0.25f);
        UIManager.Instance.ShowUI("UI_Guide_Finger", 13, UIManager.UIRootType.Top);
        EasyTouch.SetEnabled(true);

        Time.timeScale = 0f;
        while (this.pb.CurrentState != (int)StateMachine.StateType.Jump_2)
        {
            yield return null;
        }
        UIManager.Instance.CloseUI("UI_Guide_Finger", false);
        EasyTouch.SetEnabled(false);
        Time.timeScale = 1f;

        yield return new WaitForSeconds(0.4f);

        SaveDataManager.SetGuideProgress_Step(11, 2);
        UIManager.Instance.ShowUI("UI_Guide_Finger", 14, UIManager.UIRootType.Top);
        EasyTouch.SetEnabled(true);

        Time.timeScale = 0f;
        while (this.pb.CurrentState != (int)StateMachine.StateType.Gliding)
        {
            yield return null;
        }
        Time.timeScale = 1f;

        // PerformTransition to Gliding is called every frame for 1.5 scaled seconds to keep the
        // player gliding. The coroutine then waits for the landing into Run.
        float glideTime = 1.5f;
        while (glideTime > 0f)
        {
            glideTime -= Time.deltaTime;
            this.pb.PerformTransition((int)StateMachine.StateType.Gliding);
            yield return null;
        }
        while (this.pb.CurrentState != (int)StateMachine.StateType.Run)
        {
            yield return null;
        }

        SaveDataManager.FingerGuide_JumpStatus = 1;
        SaveDataManager.FingerGuide_SlideStatus = 1;

        UIManager.Instance.CloseUI("UI_Guide_Finger", true);
        SaveDataManager.GuideProgress = 12;
        // The finger statuses were set back to 1 above, and now every button is enabled before the
        // level resumes at the player's current position.
        SetAllButtonEnable(true);

        (owner.GetState((int)GameFlowState.E_Level) as G_LevelMode).Resume(owner, true, pb.transform.position, true);
    }

    /// <summary>
    /// Returns the closest item of the type that lies ahead of the player in z. With the player at
    /// z 50 and coins at 40, 58 and 53, the 40 is dropped, the rest sort to 53 and 58, and the coin
    /// at 53 is returned. At least one such item must exist ahead; otherwise items[0] throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    ScenceInteractItem GetNearestItem(InteractItemType type)
    {
        List<ScenceInteractItem> items = ScenceInteractObjectManager.Instance.GetItemsByType(type);
        items = items.FindAll(delegate(ScenceInteractItem l)
        {
            return l.worldPos.z > pb.transform.position.z;
        });
        items.Sort(delegate(ScenceInteractItem a, ScenceInteractItem b)
        {
            return a.worldPos.z.CompareTo(b.worldPos.z);
        });
        return items[0];
    }

    #endregion

    /// <summary>
    /// On leaving the state, the level conversation UI is closed so it does not stay over the next
    /// state.
    /// </summary>
    public override void Exit(GameFlow owner)
    {
        base.Exit(owner);
        UIManager.Instance.CloseUI("UI_LevelConversation", false);
    }
}
