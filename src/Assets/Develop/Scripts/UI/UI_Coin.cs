/*
 * Top-bar panel that shows the coin and diamond totals from SaveDataManager and opens the matching
 * shop tab from its plus buttons. It rereads the totals on the UpdataCoinData event and toggles
 * its effect objects when quality changes. It also opens UI_Blood when shown and closes it when
 * hidden, so the two panels appear together.
 */
using UnityEngine;

public class UI_Coin : UIBase 
{
    #region Inspect
    public UILabel CoinCount;

    public UILabel DiamondCount;

    public GameObject[] Effectmanager;
    #endregion

    #region BaseFunc
    protected override void Init()
    {
        base.Init();
        // The handlers registered here are removed in Dispose. The totals are filled once right
        // away instead of waiting for the first event.
        UIManager.RegisterUIEventHander(UIEventType.QualityChanged, OnQualityEvent);
        UIManager.RegisterUIEventHander(UIEventType.UpdataCoinData, OnEvent);
        GetCoinData();
    }
    protected override void Dispose()
    {
        base.Dispose();
        UIManager.UnregisterUIEventHander(UIEventType.QualityChanged, OnQualityEvent);
        UIManager.UnregisterUIEventHander(UIEventType.UpdataCoinData, OnEvent);
    }
    private void OnQualityEvent(UIEventType eventType, object parma)
    {
        if (eventType == UIEventType.QualityChanged)
        {
            if (parma.ToString() == "Low")
            {
                for (int i = 0; i < Effectmanager.Length; i++)
                {
                    Effectmanager[i].active = false;
                }
            }
            else
            {
                // Setting sharedMaterial changes every renderer that uses the material, not only
                // the first effect object.
                Effectmanager[0].renderer.sharedMaterial.renderQueue = particleRenderQ;
                for (int i = 0; i < Effectmanager.Length; i++)
                {
                    Effectmanager[i].active = true;
                }
            }
        }
    }

    /// <summary>
    /// The event argument is ignored; any UpdataCoinData notification rereads both totals.
    /// </summary>
    void OnEvent(UIEventType eventType, object parma)
    {
        GetCoinData();
    }

    protected override void OnShow()
    {
        base.OnShow();
        UIManager.Instance.ShowUI(typeof(UI_Blood).Name, null, UIManager.UIRootType.Normal);
       
    }
    protected override void OnHide()
    {
        base.OnHide();
        UIManager.Instance.CloseUI(typeof(UI_Blood).Name, false);
    }
    #endregion

    #region ClickBtns

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        // Clicks are ignored while RuntimeGlobalValue.IsGo is false, which UI_Blood sets during
        // its stamina-spending animation.
        if (RuntimeGlobalValue.IsGo)
        {
            if (clickedObj.name.Equals("UI_Menu_CoinBtn+"))
            {
                UI_Shop.Show(UI_Shop.UI_Shop2_Type.Coin);
                JavaCommunication.Instance.OnTDEvent("点击补充金币'+'次数", string.Empty);
            }
            
            else if (clickedObj.name.Equals("UI_Menu_DiamondBtn+"))
            {
                UI_Shop.Show(UI_Shop.UI_Shop2_Type.Diamond);
                JavaCommunication.Instance.OnTDEvent("点击补充灵石'+'次数", string.Empty);

            }
        }
    }
    #endregion

    #region SetMsg
    public void GetCoinData()
    {
        CoinCount.text = SaveDataManager.CoinCount.ToString();
        DiamondCount.text = SaveDataManager.DiamondCount.ToString();
    }
    #endregion

   
}
