/*
 * Shows the stamina count and runs the animation that spends one point. With five or fewer points
 * the count is drawn as up to five small icons; above five it is one large icon plus the number.
 * Below five points, a recovery timer from GameFlow is redrawn every frame. A PlayTilieffect event
 * carrying a target GameObject takes one point, flies an effect from moveStartPos to that target,
 * and on arrival plays the impact effect and sets IsGameGo. The shared UpdataCoinData event
 * refreshes this panel together with UI_Coin.
 */
#region Using Namespace
using System;
using UnityEngine;
#endregion

public class UI_Blood : UIBase
{
    #region Inspect
    /// <summary> 血滴 </summary>
    public UILabel BloodCount;

    public GameObject[] SmallTili;

    public GameObject BigTili;

    public UILabel Recoverbloodtime;

    /// <summary>
    /// This field is static, so it holds across instances; this file only ever sets it to true,
    /// when the spend animation reaches its target.
    /// </summary>
    public static bool IsGameGo = false;

    public GameObject Effect;

    public GameObject moveStartPos;

    #endregion

    protected override void Init()
    {
        base.Init();
        UIManager.RegisterUIEventHander(UIEventType.QualityChanged, OnQualityEvent);
        UIManager.RegisterUIEventHander(UIEventType.PlayTilieffect, OnTilieffectEvent);
        UIManager.RegisterUIEventHander(UIEventType.UpdataCoinData, OnEvent);

    }
    protected override void Dispose()
    {
        base.Dispose();
        UIManager.UnregisterUIEventHander(UIEventType.QualityChanged, OnQualityEvent);
        UIManager.UnregisterUIEventHander(UIEventType.PlayTilieffect, OnTilieffectEvent);
        UIManager.UnregisterUIEventHander(UIEventType.UpdataCoinData, OnEvent);

    }
    private void OnTilieffectEvent(UIEventType eventType, object parma)
    {
        if (eventType == UIEventType.PlayTilieffect)
        {
            if (SaveDataManager.BloodCount >= 1)
            {
                //减体力

                SaveDataManager.BloodCount--;
                UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
                // Setting IsGo to false blocks the shop buttons here and in UI_Coin until OnShow
                // sets it back.
                RuntimeGlobalValue.IsGo = false;

                // parma is expected to be the GameObject the effect flies to. Its world position
                // is read now and read again on arrival.
                GameObject moveEndPos = parma as GameObject;
                // A throwaway carrier object: the tween moves it and the effect is created as its
                // child, so the effect rides along. The finish callback destroys it.
                GameObject tmpParent = new GameObject("TiliEffect");


                TweenPosition tp = tmpParent.AddComponent<TweenPosition>();
                tp.duration = 1f;
                tp.from = moveStartPos.transform.position;
                tp.to = moveEndPos.transform.position;
                tp.Play(true);


                EffectAssetManager.Instance.CreateEffect("UI_tilizhi", tmpParent.transform, (o) =>
                {
                    // Layer 5 is Unity's built-in UI layer.
                    NGUITools.SetLayer(o, 5);
                });

                tp.SetOnFinished(new EventDelegate.Callback(() =>
                {
                    if (AudioController.Instance.BackgroundAS != null)
                    {
                        AudioController.Instance.BackgroundAS.Stop();
                    }
                    // Background music is stopped before the impact sound plays, and the impact
                    // effect removes itself after one second.
                    AudioController.Instance.Play(GameCommon.SoundID.HeartBoom, -1, false, 2);
                    EffectAssetManager.Instance.CreateEffect("UI_tili_xiaohao", moveEndPos.transform.position, (o) =>
                    {
                        o.AddComponent<Art_ParticleRenderQ>();
                        EffectAssetManager.Instance.DestroyEffect(o, 1f);
                    });
                    IsGameGo = true;
                    Destroy(tp.gameObject);
                }));
            }
            else
            {
                UI_TipFrame.ShowTip("体力", "没有体力了,快去商店购买吧");
            }
        }
    }
    private void OnQualityEvent(UIEventType eventType, object parma)
    {
        if (eventType == UIEventType.QualityChanged)
        {
            if (parma.ToString() == "Low")
            {
                Effect.SetActive(false);
            }
            else
            {
                Effect.renderer.sharedMaterial.renderQueue = particleRenderQ;
                Effect.SetActive(true);
            }
        }
    }
    protected override void OnShow()
    {
        base.OnShow();
        RuntimeGlobalValue.IsGo = true;
        GetCoinData();

    }

    protected override void OnHide()
    {
        base.OnHide();

    }


    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if (RuntimeGlobalValue.IsGo)
        {
            if (clickedObj.name.Equals("UI_Menu_BloodBtn+"))
            {
                UI_Shop.Show(UI_Shop.UI_Shop2_Type.Blood);
                JavaCommunication.Instance.OnTDEvent("点击补充体力'+'次数", string.Empty);
            }
        }

    }

    void OnEvent(UIEventType eventType, object parma)
    {
        GetCoinData();
    }

    public void GetCoinData()
    {
        BloodCount.text = SaveDataManager.BloodCount.ToString();
        // Worked example: with BloodCount 3, small icons 0 to 2 are turned on and the downward
        // loop turns off 4 and 3. That loop starts at index 4, so SmallTili needs at least five
        // entries.
        if (SaveDataManager.BloodCount <= 5)
        {
            BloodCount.active = false;
            BigTili.active = false;
            if (SaveDataManager.BloodCount == 0)
            {
                for (int i = 0; i < SmallTili.Length; i++)
                {
                    SmallTili[i].active = false;
                }
            }
            else
            {
                for (int i = 0; i < SaveDataManager.BloodCount; i++)
                {
                    SmallTili[i].active = true;
                }
                for (int i = 4; i >= SaveDataManager.BloodCount; i--)
                {
                    SmallTili[i].active = false;
                }
            }
        }
        else if (SaveDataManager.BloodCount > 5)
        {
            for (int i = 0; i < SmallTili.Length; i++)
            {
                SmallTili[i].active = false;
            }
            BigTili.active = true;
            BloodCount.active = true;
        }

    }
    void Update()
    {
        // The timer shows only below five points, while GetCoinData switches to the large icon
        // only above five, so at exactly five neither the timer nor the large icon is shown.
        if (SaveDataManager.BloodCount < 5)
        {
            Recoverbloodtime.gameObject.SetActive(true);
            Recoverbloodtime.text = GameFlow.Instance.Gettimetolabel();
        }
        else
        {
            Recoverbloodtime.gameObject.SetActive(false);
        }
    }
}
