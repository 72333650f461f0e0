/*
 * Runs a one-time share reward panel. The share button stays visible only while no save entry
 * keyed by the class name exists. A successful WeChat timeline share stores that key, hides the
 * button, and grants 500 coins, 20 diamonds and 2 blood.
 */
using UnityEngine;
using cn.sharesdk.unity3d;
using System;

public class UI_FreeDiamond : UIBase
{
    [SerializeField]
    private UIButton mBtnShare;

    protected override void Init()
    {
        base.Init();
    }

    protected override void OnShow()
    {
        base.OnShow();

        // The key is typeof(UI_FreeDiamond).Name, so renaming the class would make the reward
        // available again to every player.
        NGUITools.SetActive(mBtnShare.gameObject, !SaveDataManager.IsExistKey(typeof(UI_FreeDiamond).Name));

        EvleLiaShareSDKProxy.Instance.InitPlatforms();
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    protected override void Dispose()
    {
        base.Dispose();
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if (clickedObj.name.Equals("3_Sprite_BtnShare"))
        {
            EvleLiaShareSDKProxy.Instance.ShareText("我正在玩小小大冒险!大家一起来玩吧!", PlatformType.WeChatTimeline, (code) =>
            {
                // Only a callback code of "1" grants the reward; any other code leaves the button
                // visible.
                if (code.Equals("1"))
                {
                    SaveDataManager.SaveData(typeof(UI_FreeDiamond).Name, "OK");
                    NGUITools.SetActive(mBtnShare.gameObject, false);
                    SaveDataManager.CoinCount += 500;
                    SaveDataManager.DiamondCount += 20;
                    SaveDataManager.BloodCount += 2;
                    UIManager.UIEventNotify(UIEventType.UpdataCoinData);

                    UI_TipFrame.ShowTip("提示:分享奖励", "钻石+20,金币+500,体力+2", 1);
                }
            });

        }
        else if (clickedObj.name.Equals("4_Sprite_BtnClose"))
        {
            UIManager.Instance.CloseUI(typeof(UI_FreeDiamond).Name);
        }
    }
}
