/*
 * Shows animated finger pointers for the current step of the player's guide, chosen from saved
 * guide progress. OnShow may raise a mask, takes tip text or a model name from the show parameter,
 * and hides every finger; after a frame's delay a coroutine turns on the fingers that the saved
 * steps ask for. For the egg step, three coroutines share egg and BeginFlashAnimation: one spawns
 * the egg, one counts swipes and raises the flag, and one hatches the egg into a pet and hides
 * this UI. Finger clips are stepped by Play on real time, apart from Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using GameCommon;

public class UI_Guide_Finger : UIBase
{

    public UILabel Tip;

    public GameObject SlideFinger;
    public GameObject JumpFinger;
    public GameObject TaskFinger;
    public GameObject SelectFinger;
    public GameObject EnterFinger;
    public GameObject TaskFinger1;

    //宠蛋引导
    public GameObject Prefab_Egg;
    /// <summary>
    /// Egg instance spawned by OnBeginFingerAction; OnEggAnimation waits for it and destroys it
    /// after hatching.
    /// </summary>
    GameObject egg;
    
    /// <summary>
    /// Raised by OnTouchEggAction after four swipe rounds; OnEggAnimation waits on it before the
    /// flash.
    /// </summary>
    bool BeginFlashAnimation;

    public GameObject TouchFinger;
    /// <summary>
    /// Completed swipe rounds on the egg; OnShow does not reset it, so the count carries over if
    /// this instance is shown again.
    /// </summary>
    private int touchCount;

    public GameObject ShopFinger;
    public GameObject FeedFinger;
    public GameObject ReturnFinger;
    public GameObject Return_PetsFinger;
    public GameObject FoodFinger_1;
    public GameObject FoodFinger_2;
    public GameObject FoodFinger_3;
    public GameObject FeedFinger_1;
    public GameObject FeedFinger_2;
    public GameObject FeedFinger_3;

    public GameObject GoFinger;
    public GameObject SelectFinger_Mode;
    public GameObject EnterFinger_Endless;

    public GameObject RoleFinger;
    public GameObject ClothesFinger;
    public GameObject SelectClothesFinger;
    public GameObject SureFinger;

    /// <summary>
    /// Click markers that OnShow hides; index 0 goes with the jump finger and index 1 with the
    /// slide finger, so at least two entries are needed.
    /// </summary>
    public GameObject[] ShowClick;

    GameObject UI_Guide_FingerEffect;

    /// <summary>
    /// Animation of the finger last passed to PlayAnimation; each call overwrites it.
    /// </summary>
    Animation _animation;
    const string AnimationName_Click01 = "dianji";
    const string AnimationName_Click02 = "dianji_2";
    const string AnimationName_Slide01 = "hua";
    const string AnimationName_Slide02 = "henghua";
    const string AnimationName_ClickStop = "dianting";

    float time = 2.1f;
    /// <summary>
    /// Taken from the show parameter at guide progress 3 and used as the model of the pet that
    /// hatches from the egg.
    /// </summary>
    string ModelName = string.Empty;

    /// <summary>
    /// Tip lines picked by a 1-based index passed as the show parameter at guide progress 1 or 11.
    /// </summary>
    static string[] tipWords = new string[] 
        {
            "跳起来躲过它！",
            "好险！",
            "快铲一下~！",
            "撞到就糟啦~",
            "跳过去！",
            "再来一下~",
            "好悬啊！",
            "跳上去！",
            "跳得更高！",
            "快到顶儿了！",
            "身手矫健！",
            "跳起来！",
            "再跳一下！",
            "开始飞翔吧！"
        };
    #region Base
    protected override void OnShow()
    {
        base.OnShow();

        // The common mask is shown from progress 2 upward, except at progress 5 and 11.
        if (SaveDataManager.GuideProgress >= 2 &&
            SaveDataManager.GuideProgress != 5 &&
            SaveDataManager.GuideProgress != 11)
        {
            UIManager.Instance.ShowUI("UI_Mask_Common", null, UIManager.UIRootType.Normal);
        }

        if (_parameterExtend != null)
        {

                if (SaveDataManager.GuideProgress == 1 || SaveDataManager.GuideProgress == 11)
                {
                    try
                    {
                        TweenScale.Begin(Tip.gameObject, 0.1f, Vector3.one);
                        // E.g. parameter 3 shows the third line; a non-int parameter or a value
                        // outside 1 to 14 throws, and the catch rethrows it unchanged.
                        Tip.text = tipWords[(int)_parameterExtend - 1];
                    }
                    catch (System.Exception)
                    {
                        throw;
                    }
                }
                else if (SaveDataManager.GuideProgress == 3)
                {
                    // Any parameter type works here, since only its string form is kept.
                    ModelName = _parameterExtend.ToString();
                }
               
        }

        // Every finger and click marker starts hidden, so only those picked by OnMaskCommonShowing
        // appear.
        EnterFinger.SetActive(false);
        SelectFinger.SetActive(false);
        TaskFinger.SetActive(false);
        TaskFinger1.SetActive(false);
        SlideFinger.SetActive(false);
        JumpFinger.SetActive(false);
        TouchFinger.SetActive(false);
        ReturnFinger.SetActive(false);
        Return_PetsFinger.SetActive(false);
        FoodFinger_1.SetActive(false);
        FoodFinger_2.SetActive(false);
        FoodFinger_3.SetActive(false);
        FeedFinger_1.SetActive(false);
        FeedFinger_2.SetActive(false);
        FeedFinger_3.SetActive(false);
        ShopFinger.SetActive(false);
        FeedFinger.SetActive(false);
        EnterFinger_Endless.SetActive(false);
        GoFinger.SetActive(false);
        SelectFinger_Mode.SetActive(false);
        RoleFinger.SetActive(false);
        ClothesFinger.SetActive(false);
        SelectClothesFinger.SetActive(false);
        SureFinger.SetActive(false);

        for (int a = 0; a < ShowClick.Length; a++)
        {
            ShowClick[a].SetActive(false);
        }
        StartCoroutine(OnMaskCommonShowing());
    }

    IEnumerator OnMaskCommonShowing()
    {
        // A zero wait puts off the choice to a later frame instead of running it inside OnShow.
        yield return new WaitForSeconds(0);
        // Jump, slide and task fingers form one chain in which the first match wins; the step 3,
        // step 4 and step 8 chains below are checked on their own, so fingers from several chains
        // can show at once.
        if (SaveDataManager.FingerGuide_JumpStatus == 0)
        {
            JumpFinger.SetActive(true);
            PlayAnimation(JumpFinger, AnimationName_Click01, 1, WrapMode.Loop);
            ShowClick[0].SetActive(true);
            // At step 11 stage 2, the stop-click clip is started on the same finger as well.
            if (SaveDataManager.GetGuideProgress_Step(11) == 2)
            {
                PlayAnimation(JumpFinger, AnimationName_ClickStop, 1, WrapMode.Loop);
            }
        }
        else if (SaveDataManager.FingerGuide_SlideStatus == 0)
        {
            SlideFinger.SetActive(true);
            PlayAnimation(SlideFinger, AnimationName_Click01, 1, WrapMode.Loop);
            ShowClick[1].SetActive(true);
        }
        else if (SaveDataManager.FingerGuide_TaskStatus == 1)
        {
            TaskFinger.SetActive(true);
            PlayAnimation(TaskFinger, AnimationName_Click01, 1, WrapMode.Loop);
        }
        else if (SaveDataManager.FingerGuide_TaskStatus == 2)
        {
            SelectFinger.SetActive(true);
            PlayAnimation(SelectFinger, AnimationName_Click01, 1, WrapMode.Loop);
        }
        else if (SaveDataManager.FingerGuide_TaskStatus == 3)
        {
            EnterFinger.SetActive(true);
            PlayAnimation(EnterFinger, AnimationName_Click01, 1, WrapMode.Loop);
        }
        else if (SaveDataManager.FingerGuide_TaskStatus == 4)
        {
            TaskFinger1.SetActive(true);
            PlayAnimation(TaskFinger1, AnimationName_Click01, 1, WrapMode.Loop);
        }
        if (SaveDataManager.GetGuideProgress_Step(3) == 1)
         {
                // OnBeginFingerAction sets egg before its first yield, and OnEggAnimation polls
                // until egg is set in any case, so the egg is ready before hatching begins.
                StartCoroutine(OnTouchEggAction());
                StartCoroutine(OnBeginFingerAction());
                StartCoroutine(OnEggAnimation());
        }
         else if (SaveDataManager.GetGuideProgress_Step(3) == 2)
         {
             // Clears any egg left in the scene, found by its clone name, as well as the one this
             // UI spawned.
             if (GameObject.Find("UI_chongwudan(Clone)"))
             {
                 Destroy(GameObject.Find("UI_chongwudan(Clone)"));
             }

             if (egg)
             {
                 Destroy(egg);
             }

                ShopFinger.SetActive(true);
             PlayAnimation(ShopFinger, AnimationName_Click01, 1, WrapMode.Loop);
         }
        else if (SaveDataManager.GetGuideProgress_Step(3) == 3)
          {
              // The show parameter must be a boxed int here; 1 and 2 pick the first two food
              // fingers, and any other value picks the third.
              if ((int)_parameterExtend == 1)
              {
                  FoodFinger_1.SetActive(true);
                  PlayAnimation(FoodFinger_1, AnimationName_Click01, 1, WrapMode.Loop);
              }
              else if ((int)_parameterExtend == 2)
              {
                  FoodFinger_2.SetActive(true);
                  PlayAnimation(FoodFinger_2, AnimationName_Click01, 1, WrapMode.Loop);
              }
              else
              {
                  FoodFinger_3.SetActive(true);
                  PlayAnimation(FoodFinger_3, AnimationName_Click01, 1, WrapMode.Loop);
              }
          }
          else if (SaveDataManager.GetGuideProgress_Step(3) == 4)
          {
              ReturnFinger.SetActive(true);
              PlayAnimation(ReturnFinger, AnimationName_Click01, 1, WrapMode.Loop);
          }
          else if (SaveDataManager.GetGuideProgress_Step(3) == 5)
          {
              StartCoroutine(OnFeedAction());
          }
        else if (SaveDataManager.GetGuideProgress_Step(3) == 6)
        {
            Return_PetsFinger.SetActive(true);
            PlayAnimation(Return_PetsFinger, AnimationName_Click01, 1, WrapMode.Loop);
        }



         // Step 4 fingers are chosen without regard to the step 3 chain above.
         if (SaveDataManager.GetGuideProgress_Step(4) == 2)
        {
            SelectFinger_Mode.SetActive(true);
            PlayAnimation(SelectFinger_Mode, AnimationName_Click01, 1, WrapMode.Loop);
        }
        else if (SaveDataManager.GetGuideProgress_Step(4) == 1)
        {
            GoFinger.SetActive(true);
            PlayAnimation(GoFinger, AnimationName_Click01, 1, WrapMode.Loop);
        }

        else if (SaveDataManager.GetGuideProgress_Step(4) == 3)
        {
            EnterFinger_Endless.SetActive(true);
            PlayAnimation(EnterFinger_Endless, AnimationName_Click01, 1, WrapMode.Loop);
        }

        if (SaveDataManager.GetGuideProgress_Step(8) == 1)
        {
            RoleFinger.SetActive(true);
            PlayAnimation(RoleFinger, AnimationName_Click01, 1, WrapMode.Loop);
        }

        else if (SaveDataManager.GetGuideProgress_Step(8) == 2)
        {
            ClothesFinger.SetActive(true);
            PlayAnimation(ClothesFinger, AnimationName_Click01, 1, WrapMode.Loop);
        }

        else if (SaveDataManager.GetGuideProgress_Step(8) == 3)
        {
            SelectClothesFinger.SetActive(true);
            PlayAnimation(SelectClothesFinger, AnimationName_Click01, 1, WrapMode.Loop);
        }
        else if (SaveDataManager.GetGuideProgress_Step(8) == 4)
        {
            SureFinger.SetActive(true);
            PlayAnimation(SureFinger, AnimationName_Click01, 1, WrapMode.Loop);
        }
    }



    protected override void OnHide()
    {
        base.OnHide();
        // Collapses the tip label; a later show at progress 1 or 11 scales it back to full size.
        TweenScale.Begin(Tip.gameObject, 0f, Vector3.zero);
        if (UI_Guide_FingerEffect != null)
        {
            EffectAssetManager.Instance.DestroyEffect(UI_Guide_FingerEffect);
        }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Plays the egg's idle loop until BeginFlashAnimation is raised, then the flash clip, sounds
    /// and flash effect. Two seconds later it replaces the egg with a pet built from ModelName in
    /// the first follow slot, and after four more seconds it hides this UI. If the egg has no
    /// Animation in its children, the coroutine ends without hatching.
    /// </summary>
    IEnumerator OnEggAnimation()
    {
        while (egg == null)
        {
            yield return null;
        }

        Animation anim = egg.GetComponentInChildren<Animation>();

        if (anim != null)
        {
            if (anim["static"] != null)
            {
                anim["static"].speed = 1;
                anim["static"].wrapMode = WrapMode.Loop;
                anim.Play("static");
            }

            while (!BeginFlashAnimation)
            {

                yield return null;
            }


            if (anim["flash"] != null)
            {
                anim["flash"].speed = 1;
                anim["flash"].wrapMode = WrapMode.Once;
                anim.Play("flash");
            }

            AudioController.Instance.Play(SoundID.PetEggBroken, false, (int)SoundPriority.High);
            // The flash effect is destroyed six seconds after it is created.
            EffectAssetManager.Instance.CreateEffect("chongwudan_flash", egg.transform.position, (o) => { EffectAssetManager.Instance.DestroyEffect(o, 6f); } );
            yield return new WaitForSeconds(1f);
            AudioController.Instance.Play(SoundID.PetEvolve, false, (int)SoundPriority.High);
            
            yield return new WaitForSeconds(1);
            Destroy(egg);
            UI_Menu_PreShow.Instance.FollowPets[0] = PetAssetManager.CreatPet(ModelName, 13, false);
            yield return new WaitForSeconds(4f);
            Hide();
        }

    }
    
    IEnumerator OnBeginFingerAction()
    {
        // Spawned at the world origin, turned half round on the vertical axis, then raised
        // slightly.
        egg = Instantiate(Prefab_Egg, Vector3.zero, Quaternion.Euler(Vector3.up*180)) as GameObject;
        egg.transform.position += Vector3.up*0.01f;

        TouchFinger.SetActive(true);
        PlayAnimation(TouchFinger, AnimationName_Slide01, 1, WrapMode.Loop);
        yield return null;

    }

    float angle;
    float desAngle;

    /// <summary>
    /// Counts back-and-forth swipes on the egg from touch input while the touch finger is visible,
    /// then starts the hatch.
    /// </summary>
    IEnumerator OnTouchEggAction()
    {
        while (true)
        {

            yield return null;
            float speedX;

            #region 手机
            if (TouchFinger.active)
            {
                if (Input.GetMouseButton(0))
                {
                    // Only touch deltas count; mouse movement alone gives zero and is ignored.
                    speedX = Input.touchCount > 0 ? Input.GetTouch(0).deltaPosition.x : 0f;
                    if (speedX > 0 || speedX < 0)
                    {
                        if (Input.touchCount > 0)
                        {
                            if (Input.GetTouch(0).phase == TouchPhase.Moved)
                            {

                                if (speedX > 0)
                                {
                                    angle += speedX;
                                }

                                if (speedX < 0)
                                {
                                    desAngle += speedX;
                                }
                            }
                        }
                    }
                }
                #region 转动操作
                // A round needs at least 7 pixels of rightward and 7 of leftward travel, in any
                // order; e.g. +8 then -9 counts one round and resets both sums.
                if (angle >= 7 && desAngle <= -7)
                {

                    touchCount++;
                    desAngle = 0;
                    angle = 0;
                }
                // After four rounds the finger hides and the egg starts hatching; the loop then
                // ends.
                if (touchCount >= 4)
                {
                    TouchFinger.SetActive(false);
                    BeginFlashAnimation = true;
                    break;
                }
                #endregion 
            }
            #endregion
        }
    }
    #endregion



    #region PublicMethod
    /// <summary>
    /// Shows the feed finger picked by the int show parameter, with the same 1, 2 or other mapping
    /// as the food fingers. It plays that finger's horizontal slide clip and changes the display
    /// order of the first follow pet.
    /// </summary>
    IEnumerator OnFeedAction()
    {
        GameObject controledFinger = null;
        if ((int)_parameterExtend == 1)
        {
            FeedFinger_1.SetActive(true);
            controledFinger = FeedFinger_1;
        }
        else if ((int)_parameterExtend == 2)
        {
            FeedFinger_2.SetActive(true);
            controledFinger = FeedFinger_2;
        }
        else
        {
            FeedFinger_3.SetActive(true);
            controledFinger = FeedFinger_3;
        }

        PlayAnimation(controledFinger, AnimationName_Slide02, 1, WrapMode.Loop);
        UIManagerHelper.ChangeDisplayOrder_3D(UI_Menu_PreShow.Instance.FollowPets[0], 1);
        yield return null;
    }




    /// <summary>
    /// Does nothing if the finger has no Animation or no clip of that name; otherwise it sets the
    /// clip's wrap mode and speed and steps the clip through Play on real time.
    /// </summary>
    void PlayAnimation(GameObject finger, string animName, float speed = 1, WrapMode wrapMode = WrapMode.Once)
    {
        _animation = finger.GetComponent<Animation>();
        if (_animation != null)
        {
            if (_animation[animName] != null)
            {
                _animation[animName].wrapMode = wrapMode;
                _animation[animName].speed = speed;
                StartCoroutine(Play(_animation, animName, false, null));
            }
        }
    }

    /// <summary>
    /// With useTimeScale false, the clip is advanced by hand from Time.realtimeSinceStartup each
    /// frame, so it keeps moving even while Time.timeScale is zero; otherwise it is simply played.
    /// </summary>
    IEnumerator Play(Animation animation, string clipName, bool useTimeScale, System.Action onComplete)
    {
        if (useTimeScale == false)
        {
            // 如果不使用 TimeScale，需要自己缩放动画播放速度
            AnimationState _currState = animation[clipName];
            bool isPlaying = true;
            float _startTime = 0.0f;
            float _progressTime = 0.0f;
            float _timeAtLastFrame = 0.0f;
            float _timeAtCurrentFrame = 0.0f;
            float deltaTime = 0.0f;

            animation.Play(clipName);
            _timeAtLastFrame = Time.realtimeSinceStartup;
            while (isPlaying)
            {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += deltaTime;
                // E.g. a 1.2 s clip with 0.3 s of real time elapsed is sampled at normalized time
                // 0.25.
                _currState.normalizedTime = _progressTime / _currState.length;
                animation.Sample();

                // A looping clip restarts from zero, so its coroutine keeps running until stopped;
                // any other wrap mode ends the loop and calls onComplete a frame later.
                if (_progressTime >= _currState.length)
                {
                    if (_currState.wrapMode != WrapMode.Loop)
                    {
                        isPlaying = false;
                    }
                    else
                    {
                        _progressTime = 0.0f;
                    }
                }
                yield return new WaitForEndOfFrame();
            }
            yield return null;
            if (onComplete != null) onComplete();
        }
        else
        {
            animation.Play(clipName);
        }
    }


    #endregion
}
