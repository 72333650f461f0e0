/*
 * Shows the end-of-run results from a string-to-int dictionary passed as the show parameter. Score
 * and coin labels first count up to totals without the pet bonus. After a one-second delay the pet
 * plays its upgrade animation and flies an effect to each label that has a bonus. When an effect
 * lands, OnTweenComplete counts that label up to the full total. After endless runs the menu and
 * again buttons route through a rank-up screen, and OnHide records task progress, resets the score
 * start and destroys the displayed models.
 */
using System.Collections;
using UnityEngine;

public class UI_Balance : UIBase
{
    public UILabel Score;
    public UILabel HighScore;
    public UILabel Meter;
    public UILabel Coin;
    public UILabel GetNum1;
    public UILabel GetNum2;
    public GameObject BalancePanel;
    public UISprite GrayBG;
    public GameObject AgainButton;

    /// <summary>
    /// Index 1 of mPositionPets holds the pet model used for the animation and the bonus effects.
    /// </summary>
    public UI_Position[] mPositionPets;
    public UI_Position[] mPositionPlayers;
	
	

    int mScoreTarget;
    /// <summary>
    /// The count-up starts from these values; OnTweenComplete raises them to the base totals before
    /// counting on to the full ones.
    /// </summary>
    int mScoreCurrent = 1;
    int mCoinTarget;
    int mCoinCurrent = 1;

    float speed = 5;

    private void ShowMenu()
    {
        JavaCommunication.Instance.OnTDEvent("无尽死亡点击主菜单","");
        UIManager.Instance.ShowUI(typeof(UI_Menu).Name, null, UIManager.UIRootType.Normal);
        UIManager.Instance.CloseUI(typeof(UI_Balance).Name, true);
    }

    private void ShowAgain()
    {
        JavaCommunication.Instance.OnTDEvent("无尽死亡点击再来一次", "");
        UIManager.Instance.ShowUI(typeof(UI_Ready).Name, null, UIManager.UIRootType.Normal);
        UIManager.Instance.ShowUI(typeof(UI_Coin).Name, null, UIManager.UIRootType.Normal);
        UIManager.Instance.CloseUI(typeof(UI_Balance).Name, true);
        GameFlow.Instance.SetState((long)GameFlowState.E_Wait);
    }

    private void ShowRank()
    {
        UIManager.Instance.CloseUI(typeof(UI_Balance).Name, true);
        UIManager.Instance.ShowUI(typeof(UI_Rank_Result).Name, null, UIManager.UIRootType.Normal);
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if(clickedObj.name == "MenuButton")
        {
            OnClickMenuButton();
        }
        else if(clickedObj.name == "AgainButton")
        {
            OnClickAgainButton();
        }
    }

    void OnClickAgainButton()
    {
        // After an endless run, a rank increase is shown first through UI_Rank_Result instead of
        // the chosen destination.
        if(GameFlow.Instance.GetLastState() == (long)GameFlowState.E_Endless)
        {
            if (gameObject.GetComponent<UI_Rank_ResultData>().IsRankUp())
            {
                ShowRank();
            }
            else
            {
                ShowAgain();
            }
        }
        else
        {
            ShowAgain();
        }
    }

    void OnClickMenuButton()
    {
        if(GameFlow.Instance.GetLastState() == (long)GameFlowState.E_Endless)
        {
            if (gameObject.GetComponent<UI_Rank_ResultData>().IsRankUp())
            {
                ShowRank();
            }
            else
            {
                ShowMenu();
            }
        }
        else
        {
            ShowMenu();
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        // SetText must fill the targets before the count-up coroutines below read them.
        SetPop();
        SetGuide();
        SetBgWidth();
        SetEffect4Lihhua();

        SetText((System.Collections.Generic.Dictionary<string, int>)_parameterExtend);
        SetJavaEvent((System.Collections.Generic.Dictionary<string, int>)_parameterExtend);

        // Only the end of the score count-up starts the pet sequence; the coin count-up runs
        // alongside with no follow-up.
        StartCoroutine(UpdateScore(mScoreCurrent, mScoreTarget, 1.5f, () =>
        {
            StartCoroutine(CreateEffect4PetDelay(1));
        }));

        
        StartCoroutine(UpdateCoin(mCoinCurrent, mCoinTarget, 1.5f, () =>
        {
        }));
    }

    void SetGuide()
    {
        AgainButton.SetActive(true);
        // With GuideProgress at 9 the again button stays hidden, leaving only the menu route.
        if (SaveDataManager.GuideProgress == 9)
        {
            AgainButton.SetActive(false);
        }
        NGUITools.SetActive(BalancePanel, true);
    }

    void SetBgWidth()
    {
    }

    private void SetEffect4Lihhua()
    {
        EffectAssetManager.Instance.CreateEffect("jiesuan_effect_01", gameObject.transform, (GameObject o) => {
            foreach (Renderer r in o.GetComponentsInChildren<Renderer>())
            {
                // Each renderer gets the base class's particleRenderQ as its render queue.
                r.renderer.material.renderQueue = particleRenderQ;
            }
        });
        EffectAssetManager.Instance.CreateEffect("UI_jiesuan_lihua_3", gameObject.transform, (GameObject o) => {
            foreach (Renderer r in o.GetComponentsInChildren<Renderer>())
            {
                r.renderer.material.renderQueue = particleRenderQ;
            }
        });
    }

    private void SetText(System.Collections.Generic.Dictionary<string, int> data)
    {
        // The targets exclude the pet bonus, which OnTweenComplete adds later. finalScore 1200
        // with currentScore 1000 and a 0.2 addition gives a bonus of 200 and a first target of
        // 1000.
        mScoreTarget = int.Parse(data["finalScore"].ToString()) - GetPetScore(data);
        mCoinTarget = int.Parse(data["goldCoin"].ToString()) - GetPetCoin(data);

        speed = mScoreTarget / 3;
        Meter.text = data["finalMeter"].ToString();
        HighScore.text = data["highScore"].ToString();
        Coin.text = data["goldCoin"].ToString();
        GetNum1.text = data["diamond"].ToString();
        GetNum2.text = data["luckyCoin"].ToString();
    }


    private int GetPetScore(System.Collections.Generic.Dictionary<string, int> data)
    {
        float add = PetAssetManager.Instance.GetScoreAddtion();
        int score = int.Parse(data["currentScore"].ToString());
        // The cast truncates toward zero, e.g. 333 at 0.15 gives 49.95 and so 49.
        return (int)(score * add);
    }

    private int GetPetCoin(System.Collections.Generic.Dictionary<string, int> data)
    {
        float add = PetAssetManager.Instance.GetCoinAddtion();
        int coin = int.Parse(data["currentCoin"].ToString());
        return (int)(coin * add);
    }

    private static void SetJavaEvent(System.Collections.Generic.Dictionary<string, int> data)
    {
        string mKey = "finalMeter";
        if (SaveDataManager.FirstEndlessDie == 0)
        {
            // The flag is set with the one-time event, so that event is sent on the first endless
            // death only. The event below is sent on every death.
            SaveDataManager.FirstEndlessDie = 1;
            JavaCommunication.Instance.OnTDEvent("首次进入无尽模式通过米数", string.Format("米数:{0}", data[mKey]));
        }
        JavaCommunication.Instance.OnTDEvent("无尽模式死亡米数", string.Format("米数:{0}", data[mKey]));
    }

    private void SetPop()
    {
        UIScaleControl uiScale = transform.GetComponent<UIScaleControl>();
        if (uiScale == null)
        {
            uiScale = transform.gameObject.AddComponent<UIScaleControl>();
        }
        // UIScaleControl decides when this callback runs; it shows the pet and player models.
        uiScale.SetCallBack(() =>
        {
            ShowModel(mPositionPets);
            ShowModel(mPositionPlayers);
        });
    }

    private IEnumerator CreateEffect4PetDelay(float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        // The delay starts after the score count-up finishes, so the pet reacts once the base
        // score is on screen.
        PlayAnimation();
        System.Collections.Generic.Dictionary<string, int> data = (System.Collections.Generic.Dictionary<string, int>)_parameterExtend;
        // A label gets a flying effect only when its bonus is positive, so a zero bonus leaves the
        // count at the base total.
        if (GetPetScore(data) > 0)
        {
            CreateEffect4Pet(Score.gameObject);
        }
        if(GetPetCoin(data) > 0)
        {
            CreateEffect4Pet(Coin.gameObject);
        }
    }

    private void PlayAnimation()
    {
        if (mPositionPets[1].transform.childCount > 0)
        {
            GameObject pet = mPositionPets[1].transform.GetChild(0).gameObject;
            Animation ani = pet.GetComponent<Animation>();
            if (ani != null)
            {
                // Once mode lets the upgrade clip end; the wait below then switches to the stand
                // clip held with ClampForever.
                ani.wrapMode = WrapMode.Once;
                ani.Play("upgrade");

                StartCoroutine(OnWaitAnimationFinish(ani, "upgrade", () => {
                    ani.wrapMode = WrapMode.ClampForever;
                    ani.Play("stand");
                }));


                EffectAssetManager.Instance.CreateEffect("chongwu_xuli", Helper.FindChildByName(pet.transform, "Head").transform, (GameObject eff) => {
                    // The effect takes the pet's layer so it renders with the model, and it is
                    // destroyed after 2 seconds.
                    NGUITools.SetLayer(eff, pet.layer);
                    EffectAssetManager.Instance.DestroyEffect(eff, 2);
                });
            }
        }
    }

    private IEnumerator OnWaitAnimationFinish(Animation ani, string animationName, System.Action back)
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            // Checked once per frame after rendering. The loop ends when the clip stops playing or
            // its normalized time reaches 1.
            if (ani.IsPlaying(animationName) && ani[animationName].normalizedTime < 1.0f)
            {
                continue;
            }
            if (back != null)
            {
                back();
            }
            break;
        }
    }

    protected override void OnHide()
    {
        // Coroutines stop first, so no count-up or delayed pet effect runs against the hidden
        // panel.
        StopAllCoroutines();
        NGUITools.SetActive(BalancePanel, false);
        GameFlow.Instance.SetState((long)GameFlowState.E_Wait);
        _parameterExtend = null;

        // SettlementPoint is the last digit of the displayed score, e.g. "1234" gives 4.
        SaveDataManager.SettlementPoint = int.Parse(Score.text.Substring(Score.text.Length - 1, 1));
        GlobalEvent.NotyfyTaskChangedOther(GameCommon.TaskData.eTaskConditionType_Other.SettlementPoint, int.Parse(Score.text.Substring(Score.text.Length - 1, 1)));
        // mScoreTarget holds the full score only if the pet bonus has landed; before that it is
        // the base score.
        GlobalEvent.NotyfyTaskChangedOther(GameCommon.TaskData.eTaskConditionType_Other.RunOverHighscore, mScoreTarget);

        // Reset so the next show counts the score up from 1 again.
        SetCurScoreValue(1);
        DestoryModel(mPositionPets);
        DestoryModel(mPositionPlayers);
        base.OnHide();
    }

    private void ShowModel(UI_Position[] mModels)
    {
        if(mModels != null)
        {
            for(int i = 0, m = mModels.Length; i < m; i ++)
            {
                mModels[i].ShowModel(UI_Position.LAYER_UI);
            }
        }
    }

    private void DestoryModel(UI_Position[] mModels)
    {
        if (mModels != null)
        {
            for (int i = 0, m = mModels.Length; i < m; i++)
            {
                mModels[i].DestoryModel();
            }
        }
    }

    private void CreateEffect4Pet(GameObject target)
    {
        int mChildCount = mPositionPets[1].transform.childCount;
        if (mChildCount > 0)
        {
            Transform pet = mPositionPets[1].transform.GetChild(0); 
            EffectAssetManager.Instance.CreateEffect("Pet_gongji_RGB", Vector3.zero, (GameObject x) =>
            {
                // The effect is created inactive and moved to the pet under mPositionPets[1]; only
                // then is it shown and sent toward the label.
                NGUITools.SetActive(x, false);
                x.transform.parent = mPositionPets[1].transform;
                x.transform.position = pet.position;
                PlayEffect4PetTween(target, x);
            });
        }
    }

    private void PlayEffect4PetTween(GameObject target, GameObject x)
    {
        NGUITools.SetActive(x, true);

        // iTween calls OnTweenComplete on this object after 1 s, passing the effect and its target
        // label.
        Hashtable args = iTween.Hash("position", target.transform.position, "time", 1.0f,
            "easeType", iTween.EaseType.linear, "onComplete", "OnTweenComplete", "onCompleteTarget", gameObject, "oncompleteparams", new GameObject[] { x, target });
        iTween.MoveTo(x, args);
    }


    void OnTweenComplete(GameObject[] objs)
    {
        GameObject target = objs[1];
        // The target label is identified by name, so Score and Coin must have different GameObject
        // names.
        if (target.name.Equals(Score.gameObject.name))
        {
            // Counting restarts from the base total to the base plus the bonus, e.g. 1000 to 1200
            // over 1.5 s.
            SetCurScoreValue(mScoreTarget);
            mScoreTarget += GetPetScore((System.Collections.Generic.Dictionary<string, int>)_parameterExtend);
            StartCoroutine(UpdateScore(mScoreCurrent, mScoreTarget, 1.5f));
        }
        else if (target.name.Equals(Coin.gameObject.name))
        {
            SetCurCoinValue(mCoinTarget);
            mCoinTarget += GetPetCoin((System.Collections.Generic.Dictionary<string, int>)_parameterExtend);
            StartCoroutine(UpdateCoin(mCoinCurrent, mCoinTarget, 1.5f));
        }
        GameObject x = objs[0];
        EffectAssetManager.Instance.DestroyEffect(x);
        // A hit effect is parented to the label at its local origin.
        EffectAssetManager.Instance.CreateEffect("effect_ct01_all_ui", Vector3.zero, (GameObject t) =>
        {
            t.transform.parent = target.transform;
            t.transform.localPosition = Vector3.zero;
            t.AddComponent<Art_ParticleRenderQ>();
        });
    }

    IEnumerator UpdateScore(float start, float target, float duration, System.Action callback = null)
    {
        var MIN = start;
        var MAX = target;
        // The rate makes the count take duration seconds whatever the distance, e.g. 1 to 1000
        // over 1.5 s moves about 666 per second. MoveTowards lands exactly on target without
        // overshooting, which ends the loop.
        var speed = Mathf.Abs(target - start) / duration;
        Score.text = start.ToString();

        while (true)
        {
            if (Mathf.Approximately(start, target))
            {
                if (callback != null)
                {
                    callback();
                }
                yield break;
            }

            start = Mathf.MoveTowards(start, target, speed * Time.deltaTime);
            Score.text = ((int)start).ToString();

            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator UpdateCoin(float start, float target, float duration, System.Action callback = null)
    {
        var MIN = start;
        var MAX = target;
        // Same timing as UpdateScore, applied to the coin label.
        var speed = Mathf.Abs(target - start) / duration;
        Coin.text = start.ToString();

        while (true)
        {
            if (Mathf.Approximately(start, target))
            {
                if (callback != null)
                {
                    callback();
                }
                yield break;
            }

            start = Mathf.MoveTowards(start, target, speed * Time.deltaTime);
            Coin.text = ((int)start).ToString();

            yield return new WaitForEndOfFrame();
        }
    }

    private void SetCurScoreValue(float value)
    {
        mScoreCurrent = (int)value;
    }

    private void SetCurCoinValue(float value)
    {
        mCoinCurrent = (int)value;
    }
}
