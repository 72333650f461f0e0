/*
 * Shop window with four pages chosen by UI_Shop2_Type. The page arrives either as the show
 * parameter or through the static Show, which switches pages when the shop is already open. OnShow
 * selects that page's toggle, shows fire particles only at Normal or High quality, opens the coin
 * bar and, outside guide mode, an arrow overlay whose callbacks cycle the pages. OnHide restores
 * the screen the shop replaced, closes the arrows and saves.
 */
using System;
using UnityEngine;
using GameCommon;

public class UI_Shop : UIBase
{
    /// <summary>
    /// The values double as indexes into mToggle, so the toggle order must match this enum.
    /// </summary>
    public enum UI_Shop2_Type
    {
        Coin = 0,
        Diamond = 1,
        Blood = 2,
        Food = 3
    }

    private const int LAYER_PARTICLE_FIRE = 3016;

    [SerializeField]
    private UIToggle[] mToggle;

    [SerializeField]
    private GameObject[] mParticleFire;

    // 商店类型
    private UI_Shop2_Type mShopType;

    private bool mIsFromPetShop;

    #region def override function

    protected override void Init()
    {
        base.Init();
    }

    protected override void Dispose()
    {
        base.Dispose();
    }

    protected override void OnShow()
    {
        base.OnShow();
        InitParams();
        EnableToggle();

        SetParticleFireVisible(RuntimeGlobalValue.QALevel == RuntimeGlobalValue.QualityLevel.Normal ||
            RuntimeGlobalValue.QALevel == RuntimeGlobalValue.QualityLevel.High);

        UIManager.Instance.ShowUI(typeof(UI_Coin).Name);
        
        SetUIShopArrow();
    }

    private void SetUIShopArrow()
    {
        if (GameFlow.Instance.CurrentState == (long)GameFlowState.E_GuideMode)
        {
            return;
        }

        UIManager.Instance.ShowUI(typeof(UI_Shop_Arrow).Name, null, UIManager.UIRootType.Top);

        UI_Shop_Arrow arrow = (UI_Shop_Arrow)UIManager.Instance.GetUI(typeof(UI_Shop_Arrow).Name);

        // Both lambdas capture this one index, so each click moves on from the last page reached;
        // left from Coin (0) wraps to Food (3), and right from Food wraps to Coin.
        int index = (int)mShopType;

        arrow.SetEvent(() =>
        {
            index--;
            if (index < 0)
            {
                // The wrap uses the enum count, 4, so the last index is 3.
                index = Enum.GetValues(typeof(UI_Shop2_Type)).Length - 1;
            }
            UI_Shop.Show((UI_Shop.UI_Shop2_Type)index);
        },
        () =>
        {
            index++;
            if (index > Enum.GetValues(typeof(UI_Shop2_Type)).Length - 1)
            {
                index = 0;
            }
            UI_Shop.Show((UI_Shop.UI_Shop2_Type)index);
        });
    }

    protected override void OnHide()
    {
        base.OnHide();
        RestartUI();
        Clear();
        UIManager.Instance.CloseUI(typeof(UI_Shop_Arrow).Name);
        SaveDataHelper.Save();
    }
    #endregion

    public static void Show(UI_Shop2_Type type)
    {
        // When already open, only the page changes; mIsFromPetShop keeps the value from the first
        // open.
        if (UIManager.Instance.IsShowing(typeof(UI_Shop).Name))
        {
            UI_Shop ui = UIManager.Instance.GetUI(typeof(UI_Shop).Name) as UI_Shop;
            ui.mShopType = type;
            ui.EnableToggle();
        }
        else
        {
            // The type is passed as the show parameter for InitParams, and opening on Food marks
            // the shop as entered from the pet screen, which RestartUI returns to.
            UIManager.Instance.CloseAllUI();
            UIManager.Instance.ShowUI(typeof(UI_Shop).Name, type);
            UI_Shop ui = UIManager.Instance.GetUI(typeof(UI_Shop).Name) as UI_Shop;
            ui.mIsFromPetShop = type == UI_Shop2_Type.Food;
        }
    }

    public void SetParticleFireVisible(bool isVisible)
    {
        if (isVisible)
        {
            for (int i = 0, length = mParticleFire.Length; i < length; i++)
            {
                mParticleFire[i].active = isVisible;
                // The render queue is set on the shared material, so every user of that material
                // gets it.
                mParticleFire[i].renderer.sharedMaterial.renderQueue = LAYER_PARTICLE_FIRE;
            }
        }
        else
        {
            for (int i = 0, length = mParticleFire.Length; i < length; i++)
            {
                mParticleFire[i].active = isVisible;
            }
        }
    }

    private void Clear()
    {
        // nothing.
    }

    private void EnableToggle()
    {
        mToggle[(int)mShopType].startsActive = true;
        mToggle[(int)mShopType].value = true;
    }

    private void RestartUI()
    {
        // Clears the pet emotion UI and reopens the pet screen or the main menu, plus the side
        // panel and coin bar, that CloseAllUI removed.
        UI_Pet_Emotion_Util.DeleteAll();
        if (mIsFromPetShop)
        {
            UIManager.Instance.ShowUI(typeof(UI_Pets).Name);
        }
        else
        {
            UIManager.UIEventNotify(UIEventType.UIMenuPart, true);
            UIManager.Instance.ShowUI(typeof(UI_Menu).Name);
        }
        UIManager.Instance.ShowUI(typeof(UI_Set).Name);
        UIManager.Instance.ShowUI(typeof(UI_Coin).Name);
    }

    /// <summary>
    /// 初始化开启商店显示页面界面
    /// </summary>
    private void InitParams()
    {
        // Without a parameter the previous page is kept.
        if (_parameterExtend != null)
        {
            mShopType = (UI_Shop2_Type)(int)_parameterExtend;
        }
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if (clickedObj.name.Equals("ReturnButton"))
        {
            AudioController.Instance.Play(SoundID.ReturnKey, false, 6);
            UIManager.Instance.CloseUI(typeof(UI_Shop).Name);

        }
       
    }
}
