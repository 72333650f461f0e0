/*
 * Redeems typed exchange codes. The OK button trims and upper-cases the code and rejects anything
 * that is not 16 characters or is already redeemed, then tries the layouts of
 * UI_ExchangeCode_Algorithm in a fixed order. The first matching layout picks an
 * OnCodeSuccessCodeN handler. That handler adds its rewards to SaveDataManager, calls
 * OnCodeSuccessCode to show the tip, store the code as redeemed and reset the input, and then asks
 * the UI to refresh currency displays.
 */
using System;
using UnityEngine;

/// <summary>
/// RequireComponent makes Unity add UI_ExchangeCode_Algorithm to the same GameObject, so the
/// GetComponent call in OnShow finds it.
/// </summary>
[RequireComponent(typeof(UI_ExchangeCode_Algorithm))]
public class UI_ExchangeCode : UIBase
{
    private UI_ExchangeCode_Algorithm mCodeAlgorithm;

    [SerializeField]
    private UIInput mInput;

    [SerializeField]
    private UIButton mBtnOK;

    private string VALUE_EXCHANGE_CODE_OK = "OK";
    private string VALUE_EXCHANGE_CODE_FAIL = "Fail";

    protected override void Init()
    {
        base.Init();
    }

    protected override void OnShow()
    {
        base.OnShow();

        // The component is fetched on every show. OnHide clears the whole onChange list, so
        // delegates added here do not pile up across shows.
        mCodeAlgorithm = GetComponent<UI_ExchangeCode_Algorithm>();
        mInput.onChange.Add(new EventDelegate(OnInputContent));
    }

    protected override void OnHide()
    {
        base.OnHide();

        if (mInput.onChange != null)
            mInput.onChange.Clear();
    }

    protected override void Dispose()
    {
        base.Dispose();
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);

        if (clickedObj.name.Equals("0_Sprite_Back"))
        {
            UIManager.Instance.CloseUI(typeof(UI_ExchangeCode).Name);

        }
        else if (clickedObj.name.Equals("0_Sprite_Ok"))
        {
            OnClickEventExchangeCode();
        }

    }

    private void OnClickEventExchangeCode()
    {
        // Upper-casing makes the stored redemption key case-independent, so "ab1..." and "AB1..."
        // count as the same code. The length check guards the fixed Substring offsets in
        // checkAllCode1-4, which would throw on shorter input.
        string content = mInput.value.Trim().ToUpper();
        if (content.Length != 16)
        {
            UI_TipFrame.ShowTip("提示", "兑换码错误,请重新输入!", 1);
            return;
        }

        // A code counts as redeemed only when its saved value is "OK". This check runs before any
        // layout is tried.
        if (IsExchangeCodeOK(content))
        {
            UI_TipFrame.ShowTip("提示", "该兑换码已经兑换过!", 1);
            return;
        }

        // The first four layouts need an ASCII letter at position 0 and the rule strings need a
        // digit there, so the two groups never both match. Within each group, the first true
        // branch wins.
        if (mCodeAlgorithm.checkAllCode1(content))
        {//18钻,1888金币,吸铁石,角色接力,幽灵药剂,护盾,开具加速各2个
            OnCodeSuccessCode1(content);
        }
        else if (mCodeAlgorithm.checkAllCode2(content))
        {//3333金币
            OnCodeSuccessCode2(content);
        }
        else if (mCodeAlgorithm.checkAllCode3(content))
        {//58灵石,6666金币
            OnCodeSuccessCode3(content);
        }
        else if (mCodeAlgorithm.checkAllCode4(content))
        {//	99灵石,9999金币
            OnCodeSuccessCode4(content);
        }
        else if (mCodeAlgorithm.checkAllCode(content, "88xx88xx88xx88xx"))
        {//5000金币
            OnCodeSuccessCode5(content);
        }
        else if (mCodeAlgorithm.checkAllCode(content, "8xx88xxx88xx88xx"))
        {//66灵石,6666金币
            OnCodeSuccessCode6(content);
        }
        else if (mCodeAlgorithm.checkAllCode(content, "8x88xxx888xx88xx"))
        {//8888金币
            OnCodeSuccessCode7(content);
        }
        else if (mCodeAlgorithm.checkAllCode(content, "8xxx88xxx888xxxx"))
        {//99灵石
            OnCodeSuccessCode8(content);
        }
        else if (mCodeAlgorithm.checkAllCode(content, "8xxx88xxx88xxx8x"))
        {//50钻,10000金币,吸铁石,角色接力,幽灵药剂,护盾,开具加速各2个
            OnCodeSuccessCode9(content);
        }
        else
        {
            UI_TipFrame.ShowTip("提示", "兑换码错误,请重新输入!", 1);
        }

    }

    private void OnCodeSuccessCode9(string content)
    {
        SaveDataManager.DiamondCount += 50;
        SaveDataManager.CoinCount += 10000;
        SaveDataManager.MagentProoCount += 2; //吸铁石
        SaveDataManager.RolerelayProCount += 2; //角色接力
        SaveDataManager.GhostDrugProCount += 2; //幽灵药剂
        SaveDataManager.ProtectionProCount += 2;
        SaveDataManager.StartAddSpeedProCount += 2;
        OnCodeSuccessCode(content, "50钻,10000金币,吸铁石,角色接力,幽灵药剂,护盾,开具加速各2个");
        UIManager.UIEventNotify(UIEventType.UpdataCoinData);
    }

    private void OnCodeSuccessCode8(string content)
    {
        // DiamondCount is the currency that the tip text calls 灵石 here and 钻 in handlers 1 and 9.
        SaveDataManager.DiamondCount += 99;
        OnCodeSuccessCode(content, "99灵石");
        UIManager.UIEventNotify(UIEventType.UpdataCoinData);
    }

    private void OnCodeSuccessCode7(string content)
    {
        SaveDataManager.CoinCount += 8888;
        OnCodeSuccessCode(content, "8888金币");
        UIManager.UIEventNotify(UIEventType.UpdataCoinData);
    }

    private void OnCodeSuccessCode6(string content)
    {
        SaveDataManager.DiamondCount += 66;
        SaveDataManager.CoinCount += 6666;
        OnCodeSuccessCode(content, "66灵石,6666金币");
        UIManager.UIEventNotify(UIEventType.UpdataCoinData);
    }

    private void OnCodeSuccessCode5(string content)
    {
        SaveDataManager.CoinCount += 5000;
        OnCodeSuccessCode(content, "5000金币");
        UIManager.UIEventNotify(UIEventType.UpdataCoinData);
    }

    private void OnCodeSuccessCode4(string content)
    {
        SaveDataManager.DiamondCount += 99;
        SaveDataManager.CoinCount += 9999;
        OnCodeSuccessCode(content, "99灵石,9999金币");
        UIManager.UIEventNotify(UIEventType.UpdataCoinData);
    }

    private void OnCodeSuccessCode3(string content)
    {
        SaveDataManager.DiamondCount += 58;
        SaveDataManager.CoinCount += 6666;
        OnCodeSuccessCode(content, "58灵石,6666金币");
        UIManager.UIEventNotify(UIEventType.UpdataCoinData);
    }

    private void OnCodeSuccessCode2(string content)
    {
        SaveDataManager.CoinCount += 3333;
        OnCodeSuccessCode(content, "3333金币");
        UIManager.UIEventNotify(UIEventType.UpdataCoinData);
    }

    private void OnCodeSuccessCode1(string content)
    {
        SaveDataManager.DiamondCount += 18;
        SaveDataManager.CoinCount += 1888;
        SaveDataManager.MagentProoCount += 2; //吸铁石
        SaveDataManager.RolerelayProCount += 2; //角色接力
        SaveDataManager.GhostDrugProCount += 2; //幽灵药剂
        SaveDataManager.ProtectionProCount += 2;
        SaveDataManager.StartAddSpeedProCount += 2;
        OnCodeSuccessCode(content, "18钻,1888金币,吸铁石,角色接力,幽灵药剂,护盾,开具加速各2个");
        UIManager.UIEventNotify(UIEventType.UpdataCoinData);
    }

    /// <summary>
    /// Shared success step: shows the reward text, saves the code itself as the key with value "OK"
    /// (what IsExchangeCodeOK looks for), and puts the input back to its default text.
    /// </summary>
    private void OnCodeSuccessCode(string content, string txt)
    {
        UI_TipFrame.ShowTip("提示", "兑换成功!" + txt, 1);
        SaveDataManager.SaveData(content, VALUE_EXCHANGE_CODE_OK);
        mInput.value = mInput.defaultText;
    }

    private void OnInputContent()
    {
    }

    /// <summary>
    ///  是否已经兑换过
    /// </summary>
    private bool IsExchangeCodeOK(string key)
    {
        // && short-circuits, so GetData is read only for keys that exist.
        return SaveDataManager.IsExistKey(key) && SaveDataManager.GetData(key).Equals(VALUE_EXCHANGE_CODE_OK);
    }
}
