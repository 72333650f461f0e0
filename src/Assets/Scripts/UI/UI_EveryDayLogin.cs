/*
 * Drives a seven-day login reward panel from SaveDataManager.RewarDays, the day slot marked as
 * current (1-7), and IsRecReward. OnShow marks earlier days as received, marks the current day and
 * hides later days. Clicking the reward button grants that day's reward when IsRecReward is 0,
 * advances the day with wrap-around, sets IsRecReward to 1 and closes the panel.
 */
using UnityEngine;

public class UI_EveryDayLogin : UIBase {
    public UIButton RewardBtns;
    public UISprite[] Curdays;
    public UISprite[] Recdays;
    public UISprite[] Days;

    private int i = 0;

public override void OnClickEventEntry(GameObject clickedObj)
{
    base.OnClickEventEntry(clickedObj);
    if (clickedObj.name == "UI_EveryDayLogin_RewardBtn")
    {
        // Indexes with RewarDays - 1, so RewarDays must be 1-7 and the sprite arrays need at least
        // seven entries.
        Curdays[SaveDataManager.RewarDays - 1].active = false;
        Recdays[SaveDataManager.RewarDays - 1].active = true;


        // The reward is granted only while IsRecReward is 0; the steps after this block run either
        // way.
        if (SaveDataManager.IsRecReward == 0)
        {

            if (SaveDataManager.RewarDays == 1)
            {
                SaveDataManager.BloodCount += 3;
                UI_BuySuccess.ShowImg("UI_BuyScu_Blood", 3);
                JavaCommunication.Instance.OnTDEvent("领取每日登陆奖励人数");
            }
            else if (SaveDataManager.RewarDays == 2)
            {

                SaveDataManager.RolerelayProCount += 3;
                UI_BuySuccess.ShowImg("UI_BuyScu_Rolerelay", 3);
                JavaCommunication.Instance.OnTDEvent("领取第2天每日领取奖励人数");
            }
            else if (SaveDataManager.RewarDays == 3)
            {
                SaveDataManager.CoinCount += 8000;
                UI_BuySuccess.ShowImg("UI_BuyScu_Coin", 8000);
                JavaCommunication.Instance.OnTDEvent("领取第3天每日领取奖励人数");
            }
            else if (SaveDataManager.RewarDays == 4)
            {

                SaveDataManager.StartAddSpeedProCount += 3;
                UI_BuySuccess.ShowImg("UI_BuyScu_Startadnspeed", 3);
                JavaCommunication.Instance.OnTDEvent("领取第4天每日领取奖励人数");
            }
            else if (SaveDataManager.RewarDays == 5)
            {
                SaveDataManager.DiamondCount += 20;
                UI_BuySuccess.ShowImg("UI_BuyScu_Diamond", 20);
                JavaCommunication.Instance.OnTDEvent("领取第5天每日领取奖励人数");
            }
            else if (SaveDataManager.RewarDays == 6)
            {
                SaveDataManager.LuckyCoinCount += 5;
                UI_BuySuccess.ShowImg("UI_BuyScu_LuckyCoin", 5);
                JavaCommunication.Instance.OnTDEvent("领取第6天每日领取奖励人数");
            }
            else if (SaveDataManager.RewarDays == 7)
            {
                SaveDataManager.DiamondCount += 80;
                UI_BuySuccess.ShowImg("UI_BuyScu_Diamond", 80);
                JavaCommunication.Instance.OnTDEvent("领取第7天每日领取奖励人数");
            }
        }

        UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
        // Advances the cycle: day 7 becomes 8 and wraps to 1, so the next showing starts a new
        // week with every slot after day 1 hidden.
        SaveDataManager.RewarDays++;
        if (SaveDataManager.RewarDays > 7)
        {
            SaveDataManager.RewarDays = 1;
        }

        SaveDataManager.IsRecReward = 1;

        UIManager.Instance.CloseUI("UI_EveryDayLogin");

        // Reports one more login day to the achievement system on every click of this button.
        GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.LoginDays, 1);

    }

    else if (clickedObj.name == "UI_EveryDayLogin_RightBtn")
    {
    }
}
    protected override void OnShow() {
        base.OnShow();

        // i runs from 1 to 7 and is compared with RewarDays. For example, RewarDays 3 shows slots
        // 0-1 as received and slot 2 as current, and hides slots 3-6. Curdays of earlier slots is
        // not touched here, because the reward click turns it off.
        for (int i = 1; i < 8; i++)
        {
            if (SaveDataManager.RewarDays == i) //当前领取按钮切换
            {
                Days[i-1].active = true;
                Curdays[i-1].active = true;
            }
            if (i < SaveDataManager.RewarDays)
            {
                Recdays[i - 1].active = true;
                Days[i - 1].active = true;  
            }
            if (i > SaveDataManager.RewarDays)
            {
                Days[i-1].active = false;
                Recdays[i-1].active = false;
                Curdays[i - 1].active = false;

            }
        }

    }

    protected override void OnHide() {
        base.OnHide();
    }
    private void Start() {
    }
    private void Update() {

    }
}
