/*
 * Runs the level failure screen. On show it stops one audio channel, builds a character model
 * under playerObject with a delayed scale-up and failure animation, and opens the blood UI. It
 * rewires the blood UI's add button to end the level and open the shop's blood page, and logs
 * failure analytics. The Return button ends the level. The Again button checks stamina, blocks
 * input for 1.8 s, then restarts the level. OnHide destroys playerObject's first child, taken to
 * be the model, and closes the blood UI.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 关卡复活界面
/// </summary>
public class UI_LevelRevive : UIBase
{
    /// <summary>
    /// 预制体
    /// </summary>
    public GameObject playerObject;
    private const string addBtin = "UI_Menu_BloodBtn+";


    /// <summary>
    /// 设置大小
    /// </summary>
    /// <param name="go"></param>
    /// <param name="scale"></param>
    /// <returns></returns>
    private IEnumerator SetScaleDelay(GameObject go, float scale)
    {
        // Resets the scale to one, waits 0.2 s, then activates the object and applies the uniform
        // scale; OnShow passes 540.
        go.transform.localScale = Vector3.one;
        yield return new WaitForSeconds(0.2f);
        NGUITools.SetActive(go, true);
        go.transform.localScale = new Vector3(scale, scale, scale);
    }

    /// <summary>
    /// 显示
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
		AudioController.Instance.Stop (1);
        RuntimeGlobalValue.IsGo = true;
        // The model is created on playerObject's layer and placed at its origin.
        GameObject roleObj = PlayerAssetManager.Instance.CreatroleForUI(playerObject.layer);
        roleObj.transform.parent = playerObject.transform;
        roleObj.transform.localPosition = Vector3.zero;
        StartCoroutine(SetScaleDelay(roleObj, 540));

        if (roleObj.GetComponent<Animation>())
        {
            roleObj.GetComponent<Animation>().CrossFade("mission_failed");
        }
        UIManager.Instance.ShowUI("UI_Blood", null, UIManager.UIRootType.Normal);

        UI_Blood bloodUI = (UIManager.Instance.GetUI("UI_Blood")) as UI_Blood;
        Transform addBtn = Helper.FindChildByName(bloodUI.transform, addBtin);
        // Clearing onClick drops the button's existing handlers, so only the listener added here
        // reacts. That listener destroys itself on first click, so later clicks do nothing.
        addBtn.GetComponent<UIButton>().onClick = null;
        UIEventListener listener = addBtn.gameObject.AddComponent<UIEventListener>();
        listener.onClick = (g) =>
        {
            Destroy(listener);
            (GameFlow.Instance.GetState((long)GameFlowState.E_Level) as G_LevelMode).EndLevelGame(false, G_GuideMode.EnterMode.OnGuide);
            // Runs on the shared runner, because a coroutine on this component stops if this
            // panel's object is deactivated.
            CustomerUpdateMono.Instance.StartCoroutine(OnShowShop());
        };
		//关卡失败次数统计
		int lev = (GameFlow.Instance.GetState((long)GameFlowState.E_Level) as G_LevelMode).NowLevelId;
		JavaCommunication.Instance.OnTDEvent(string.Format("第{0}关失败米数统计",lev),"米数:" + GameFlow.Instance.OneTurnData.meters);
		JavaCommunication.Instance.OnTDMissionFailed(string.Format("关卡_{0}",lev),string.Empty);
    }
    private IEnumerator OnShowShop()
    {
        // Polls each frame until UI_Coin is showing, waits one more frame, then closes all UI and
        // opens the shop on its blood page.
        while (true)
        {
            if (UIManager.Instance.IsShowing("UI_Coin"))
                break;

            yield return null;
        }
        yield return null;

        UIManager.Instance.CloseAllUI();
        UIManager.Instance.ShowUI(typeof(UI_Shop).Name, UI_Shop.UI_Shop2_Type.Blood);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();
        // Expects the model created in OnShow to be playerObject's first child.
        Destroy(playerObject.transform.GetChild(0).gameObject);
        UIManager.Instance.CloseUI("UI_Blood");
    }

    /// <summary>
    /// 击中事件 
    /// </summary>
    /// <param name="clickedObj">Clicked object.</param>
    public override void OnClickEventEntry(GameObject clickedObj)
    {
        // Unlike the other panels, even the base click handler is skipped while IsGo is false.
        if (RuntimeGlobalValue.IsGo)
        {
            base.OnClickEventEntry(clickedObj);

            if (clickedObj.name == "UI_Retrun_Btn")
            {
                (GameFlow.Instance.GetState((long)GameFlowState.E_Level) as G_LevelMode).EndLevelGame(false, G_GuideMode.EnterMode.OnGuide);
            }
            else if (clickedObj.name == "UI_Again_Btn")
            {
                if (SaveDataManager.BloodCount == 0)
                {
                    UI_TipFrame.ShowTip("体力", "没有体力了,快去商店购买吧", 1);
                    return;
                }

                UIManager.UIEventNotify(UIEventType.PlayTilieffect, clickedObj);

                // Blocks input for 1.8 s; the timer then re-enables input and restarts the level.
                RuntimeGlobalValue.DisableInputEvent(true);
                CustomerUpdateMono.Instance.SetTimer(1.8f, delegate
                {
                    RuntimeGlobalValue.DisableInputEvent(false);
                    (GameFlow.Instance.GetState((long)GameFlowState.E_Level) as G_LevelMode).ReStart();

                });

            }
        }
 
    }
}
