/*
 * Shows one of four purchase panels, handles their buttons, and holds the weighted reward draws of
 * a treasure chest. OnShow calls Giftshow, which reads the string parameter and activates one
 * GiftSend panel. OnClickEventEntry maps the clicked button name to a store purchase id. On a
 * result of 1 it credits SaveDataManager, and in every outcome it closes this UI; most purchase
 * branches also report the outcome to mCallBack. MustPet grants the first unowned pet from a fixed
 * list and starts the ShowThing coroutine, which runs nine weighted draws in turn. Each draw is
 * passed to BuyRareTreasure through RareTreasureNum and waits on the static IsContinue flag.
 * BuyTreasure grants rewards the same way through TreasureNum, using its own reward list.
 */
using UnityEngine;
using System.Collections;
using System;
using GameCommon;

public class UI_GiftSend : UIBase
{
    /// <summary>
    /// Panels switched by Giftshow: index 0 is the experience gift, 1 the big gift, 2 the luxury
    /// gift and 3 the treasure. The treasure branch indexes 3, so the array needs at least four
    /// entries when that parameter is used.
    /// </summary>
    public UnityEngine.GameObject[] GiftSend;

    //宝藏次数
    private int TreasureNum;
    /// <summary>
    /// RareTreasureNum is written by ShowThing and read by BuyRareTreasure, carrying the draw
    /// result between them, so it must be set before each BuyRareTreasure call. TreasureNum plays
    /// the same role for BuyTreasure.
    /// </summary>
    private int RareTreasureNum;
    //宝藏概率
    int[] TreasureWight = new int[27] { 1, 88, 126, 164, 192, 249, 297, 335, 422, 499,
                                   556, 643, 710, 767, 844, 912, 950, 955, 960, 965,
                                   970, 975, 980, 985, 990, 995, 1000 };

    //稀世宝藏概率
    int[] RareTreasureWight = new int[30] { 17, 69, 108, 147, 186, 236, 280, 319, 371, 421, 
                                        468, 520, 570, 617, 669, 719, 766, 793, 820, 847, 874,
                                        896, 918,940,962,984,986, 992, 998, 1000 };

    /// <summary>
    /// Pet ids that MustPet checks in this order. RareTreasureMustPetName holds the display name at
    /// the same index, so both arrays must keep the same length and order; MustPet also tests i ==
    /// 5, which ties it to six entries.
    /// </summary>
    int[] RareTreasureMustPet = new int[6] { 7, 8, 13, 14, 15, 16 };
    string[] RareTreasureMustPetName = new string[6] { "音速", "噗噗", "橡帽鼠", "胖丁", "昆布猫", "晴天小猪"  };

    /// <summary>
    /// Set by SetCallBack. The big, luxury and treasure purchase branches pass true on success and
    /// false on failure, and the return button passes false; the experience gift branch does not
    /// call it.
    /// </summary>
    private System.Action<bool> mCallBack;
    /// <summary>
    /// Static gate for ShowThing: each round clears it, then the coroutine polls it every 0.3
    /// seconds and moves to the next round only once other code sets it to true.
    /// </summary>
    public static bool IsContinue = false;
    enum Treasure
    {
        MoutLong = 0,
        Protection = 1,
        GhostDrug = 2,
        StartAddSpeed = 3,
        Rolerelay = 4,
        Diamond10 = 5,
        Diamond20 = 6,
        Diamond30 = 7,
        Coin500 = 8,
        Coin1000 = 9,
        Coin3000 = 10,
        Petchip3 = 11,
        Petchip5 = 12,
        Petchip10 = 13,
        LuckyCoin3 = 14,
        LuckyCoin5 = 15,
        LuckyCoin10 = 16,
        Yang = 17,
        TaiDiXiong = 18,
        XueLaBi = 19,
        YinSu = 20,
        PuPu = 21,
        XiaoHuangji = 22,
        GuNiuniu = 23,
        MaLiao = 24,
        Pingu = 25,
        XiangMaoshu = 26,
        XueNa = 27
    }
    /// <summary>
    /// Thirty members numbered 0 to 29, one for each RareTreasureWight slot and each case label in
    /// BuyRareTreasure, which switches on raw ints.
    /// </summary>
    enum RareTreasure
    {
        MoutLong = 0,
        Protection = 1,
        GhostDrug = 2,
        StartAddSpeed = 3,
        Rolerelay = 4,
        Diamond10 = 5,
        Diamond20 = 6,
        Diamond30 = 7,
        Coin500 = 8,
        Coin1000 = 9,
        Coin3000 = 10,
        Petchip3 = 11,
        Petchip5 = 12,
        Petchip10=13,
        LuckyCoin3=14,
        LuckyCoin5=15,
        LuckyCoin10=16,
        BoBoweiqi = 17,
        XueNa=18,
        Yang=19,
        TaiDiXiong=20,
        XueLaBi=21,
        XiaoHuangji=22,
        GuNiuniu=23,
        MaLiao=24,
        Pingu=25,
        Huren=26,
        GraceClo=27,
        JoeClo=28,
        Maonv=29,
    }
    /// <summary>
    /// Runs the base show logic first, then picks the visible panel from the parameter.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
        Giftshow();
    }

    /// <summary>
    /// Keeps only the latest callback; a later call replaces the earlier one.
    /// </summary>
    public void SetCallBack(System.Action<bool> mCallBack)
    {
        this.mCallBack = mCallBack;
    }
    static System.Action<int> sj;
    static System.Action sk;
    /// <summary>
    /// Dispatches on the clicked object's name. Purchase branches call Purchase with a product id
    /// and do their work inside the result callback, where 1 means success and any other value is
    /// treated as failure. Each purchase result closes this UI with true, while the return button
    /// closes it with false.
    /// </summary>
    public override void OnClickEventEntry(UnityEngine.GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if (clickedObj.name == "UI_ExperienceGift_BuyBtn")
        {
            // Reports the charge request before the purchase starts; OnTDVirtualChargeSuccess in
            // the callback reports only the success case.
            JavaCommunication.Instance.OnTDVirtualChargeRequest("购买体力礼包", 9, 1);
            JavaCommunication.Instance.Purchase(9, o =>
            {
                if (o == 1)
                {
                    // Adds 25 to BloodCount and marks the gift as bought. The three-slot arrays
                    // put the single reward in the middle slot, with empty strings on both sides.
                    SaveDataManager.BloodCount += 25;
                    SaveDataManager.IsBuyExperienceGift = 1;
                    string[] info = { "", "Power", "" };
                    string[] count = { "", "25", "" };
                    // When the reward message closes, its callback opens the UI_Set screen.
                    UI_BuysuccessToget.ShowMsg(info, count, () => {UIManager.Instance.ShowUI(typeof(UI_Set).Name);},"UI_GetRewardFont");
                    UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
                    JavaCommunication.Instance.OnTDEvent("点击购买体力礼包成功次数");
                    UI_Statistics.RecordUserFirstTimePayPoint("体力礼包");
                    JavaCommunication.Instance.OnTDVirtualChargeSuccess();
                }
                else
                {
                    UI_TipFrame.ShowTip("支付", "支付失败");
                    JavaCommunication.Instance.OnTDEvent("点击购买体力礼包失败次数");
                }
                // Closes the panel in both outcomes. RecordPay below then logs the raw result
                // code, passed as a string in two arguments.
                UIManager.Instance.CloseUI("UI_GiftSend", true);
                JavaCommunication.Instance.RecordPay("2", "YOUR_PAY_APP_ID", "9", o.ToString(), o.ToString(), "1#" + JavaCommunication.Instance.GetOperatorId);
            });
        }
        else if (clickedObj.name == "UI_BigGift_BuyBtn")
        {
            JavaCommunication.Instance.OnTDVirtualChargeRequest("购买优惠礼包", 9, 1);
            // Product 8 grants 150 diamonds, 25000 coins and five of each of five props. mCallBack
            // receives true or false depending on the result.
            JavaCommunication.Instance.Purchase(8, o =>
            {
                if (o == 1)
                {
                    SaveDataManager.DiamondCount += 150;
                    SaveDataManager.CoinCount += 25000;
                    SaveDataManager.RolerelayProCount += 5;
                    SaveDataManager.ProtectionProCount += 5;
                    SaveDataManager.StartAddSpeedProCount += 5;
                    SaveDataManager.GhostDrugProCount += 5;
                    SaveDataManager.MagentProoCount += 5;

                    string[] img = { "Coin", "Diamond", "Relay" };
                    string[] count = { "25000", "150", "5" };
                    // Shows the seven rewards across three pages in sequence. Each page's close
                    // callback reassigns the captured img and count arrays and opens the next
                    // page; the last page holds the single magnet entry and has no follow-up.
                    UI_BuysuccessToget.ShowMsg(img, count, () => {
                        img = new string[3] { "Shiled", "Sprint", "Ghost" };
                        count = new string[3] { "5", "5", "5" };
                        UI_BuysuccessToget.ShowMsg(img, count, () => {
                            img = new string[3] { "", "Magnet_Global", "" };
                            count = new string[3] { "", "5", "" };
                            UI_BuysuccessToget.ShowMsg(img, count, null, "UI_GetRewardFont");
                        }, "UI_GetRewardFont");
                        
                    },"UI_GetRewardFont");
                    // Runs as soon as the first ShowMsg call returns. It does not wait for the
                    // chained close callbacks, so the caller learns of success while the reward
                    // pages are still queued.
                    if (mCallBack != null)
                    {
                        mCallBack(true);
                    }
                    UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
                    JavaCommunication.Instance.OnTDEvent("点击购买优惠礼包成功次数");
                    JavaCommunication.Instance.RecordPay("9", "YOUR_PAY_APP_ID", "8", o.ToString(), o.ToString(), "1#" + JavaCommunication.Instance.GetOperatorId);
                    UI_Statistics.RecordUserFirstTimePayPoint("优惠礼包");

                    JavaCommunication.Instance.OnTDVirtualChargeSuccess();
                }
                else
                {
                    UI_TipFrame.ShowTip("支付", "支付失败");
                    if (mCallBack != null)
                    {
                        mCallBack(false);
                    }
                    JavaCommunication.Instance.OnTDEvent("点击购买优惠礼包失败次数");
                }
                UIManager.Instance.CloseUI("UI_GiftSend", true);
            });
        }
        else if (clickedObj.name == "UI_luxuryGift_BuyBtn")
        {
            // Luxury gift, product 4, adds 54000 coins. Unlike the first two branches, it reports
            // no charge request, success event or first-payment point.
            JavaCommunication.Instance.Purchase(4, o =>
            {
                if (o == 1)
                {
                    SaveDataManager.CoinCount += 54000;
                    UI_BuySuccess.ShowImg("UI_Shop2_Coin4", 54000);
                    if (mCallBack != null)
                    {
                        mCallBack(true);
                    }
                    UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
                }
                else
                {
                    UI_TipFrame.ShowTip("支付", "支付失败");
                    if (mCallBack != null)
                    {
                        mCallBack(false);
                    }
                }
                UIManager.Instance.CloseUI("UI_GiftSend", true);
                JavaCommunication.Instance.RecordPay("9", "YOUR_PAY_APP_ID", "4", o.ToString(), o.ToString(), "1#" + JavaCommunication.Instance.GetOperatorId);
            });
        }
        else if (clickedObj.name == "UI_Treasure_BuyBtn")
        {
            // Treasure panel button, product 0, adds 270 diamonds. On failure mCallBack runs
            // before the tip is shown, the reverse of the order in the other branches.
            JavaCommunication.Instance.Purchase(0, o =>
            {
                if (o == 1)
                {
                    SaveDataManager.DiamondCount += 270;
                    UI_BuySuccess.ShowImg("UI_Shop2_Diamond4", 270);
                    if (mCallBack != null)
                    {
                        mCallBack(true);
                    }
                    UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
                }
                else
                {
                    if (mCallBack != null)
                    {
                        mCallBack(false);
                    }
                    UI_TipFrame.ShowTip("支付", "支付失败");
                }
                UIManager.Instance.CloseUI("UI_GiftSend", true);

                JavaCommunication.Instance.RecordPay("9", "YOUR_PAY_APP_ID", "0", o.ToString(), o.ToString(), "1#" + JavaCommunication.Instance.GetOperatorId);
            });
        }
        else if (clickedObj.name == "ReturnButton")
        {
            // Reports a cancelled result to the caller before closing, and plays the return sound.
            if (mCallBack != null)
            {
                mCallBack(false);
            }
            AudioController.Instance.Play(GameCommon.SoundID.ReturnKey, false, 6);
            UIManager.Instance.CloseUI("UI_GiftSend", false);
        }
        else if (clickedObj.name == "UI_Left")
        {
            // Moves the first scrollbar under the button's parent back by a quarter, so four
            // clicks span the full 0 to 1 range. The bound check and reset below look up the first
            // scrollbar under the grandparent.
            clickedObj.transform.parent.GetComponentInChildren<UIScrollBar>().value -= 0.25f;
            if (clickedObj.transform.parent.parent.GetComponentInChildren<UIScrollBar>().value <= 0)
            {
                clickedObj.transform.parent.parent.GetComponentInChildren<UIScrollBar>().value = 0;
            }
        }
        else if (clickedObj.name == "UI_Right")
        {
            // Mirror of UI_Left: steps forward by 0.25, and the check below holds the
            // grandparent's scrollbar at 1 or below.
            clickedObj.transform.parent.GetComponentInChildren<UIScrollBar>().value += 0.25f;
            if (clickedObj.transform.parent.parent.GetComponentInChildren<UIScrollBar>().value >= 1)
            {
                clickedObj.transform.parent.parent.GetComponentInChildren<UIScrollBar>().value = 1;
            }
        }
        // Runs for every click, including those that only start a purchase, so it fires before any
        // purchase result that arrives later. The success branches send the same notice again
        // after crediting.
        UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
    }

    /// <summary>
    /// Coroutine started by name from MustPet. After a one-second pause it runs nine rounds. Each
    /// round rolls an integer from 1 to 1000, since Range with int arguments excludes the upper
    /// bound 1001. It reads RareTreasureWight as cumulative bounds out of 1000 and picks the slot j
    /// where RareTreasureWight[j-1] &lt; roll &lt;= RareTreasureWight[j].
    /// </summary>
    IEnumerator ShowThing()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < 9; )
        {
            // Cleared before the draw, so a true left over from the previous round cannot skip
            // this round's wait.
            IsContinue = false;
            // Example: a roll of 50 lands in slot 1 (17 < 50 <= 69) and gives five shields. Slot
            // widths set the odds, so slot 0 has 17 chances in 1000 and slot 26 only 2 (from 984
            // to 986).
            int rad = UnityEngine.Random.Range(1, 1001);
            // The table rises strictly and ends at 1000, so exactly one slot matches any roll.
            // BuyRareTreasure therefore runs once per round even though the loop does not break.
            for (int j = 0; j < RareTreasureWight.Length; j++)
            {
                // Slot 0 has no lower neighbour, so its range runs from 1 up to its own bound.
                if (j == 0)
                {
                    if (rad > 0 && rad <= RareTreasureWight[j])
                    {
                        RareTreasureNum = j;

                        BuyRareTreasure();
                    }
                }
                else
                {
                    if (rad > RareTreasureWight[j - 1] && rad <= RareTreasureWight[j])
                    {
                        RareTreasureNum = j;
                        BuyRareTreasure();
                    }
                }
                
            }
            Debuger.Log(IsContinue);
            // The for header never increments i; the round counter moves only here, once
            // IsContinue is true. Nine rounds therefore need nine separate confirmations from
            // outside this coroutine.
            while (true)
            {
                if (IsContinue == true)
                {
                    i++;
                    break;
                }
                else
                {
                    yield return new WaitForSeconds(0.3f);
                }
            }
        }
    }
    /// <summary>
    /// Grants a reward from the ordinary treasure list. While IsBuyTreasure is 0 it ignores
    /// TreasureNum: it grants pet 3, or 20 chips if that pet is owned, and sets the flag. Later
    /// calls switch on TreasureNum, and a value outside 0 to 26 matches no case and grants nothing.
    /// </summary>
    void BuyTreasure()
    {
        if (SaveDataManager.IsBuyTreasure != 0)
        {
            Debuger.Log(TreasureNum + "奖励内容ID为：");
            switch (TreasureNum)
            {
                case 0: //坐骑50%
                    // Passes 2 to ChangeLockState; case 0 of BuyRareTreasure makes the same call.
                    MountAssetManager.Instance.ChangeLockState(2);

                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得坐骑飞龙50%");
                    break;
                case 1://护盾
                    SaveDataManager.ProtectionProCount += 5;
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得护盾x5");
                    break;
                case 2://幽灵
                    SaveDataManager.GhostDrugProCount += 5;
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得幽灵药剂x5");
                    break;
                case 3://开局
                    SaveDataManager.StartAddSpeedProCount += 5;
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得开局加速x5");
                    break;
                case 4://角色接力
                    SaveDataManager.RolerelayProCount += 5;
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得角色接力x5");
                    break;
                case 5://10
                    SaveDataManager.DiamondCount += 10;
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得钻石x10");
                    break;
                case 6://20
                    SaveDataManager.DiamondCount += 20;
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得钻石x20");
                    break;
                case 7://30
                    SaveDataManager.DiamondCount += 30;
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得钻石x30");
                    break;
                case 8: //500
                    SaveDataManager.CoinCount += 500;
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得金币x500");
                    break;
                case 9://1000
                    SaveDataManager.CoinCount += 1000;
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获金币x1000");
                    break;
                case 10://3000
                    SaveDataManager.CoinCount += 3000;
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得金币x3000");
                    break;
                // Cases 11 to 13 add to the shared pet-chip counter, which also receives the
                // 20-chip fallback from the pet cases below.
                case 11:    //3
                    SaveDataManager.CollectPetchip += 3;
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物碎片x3");
                    break;
                case 12:    //5
                    SaveDataManager.CollectPetchip += 5;
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物碎片x5");
                    break;
                case 13:    // 10
                    SaveDataManager.CollectPetchip += 10;
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物碎片x10");
                    break;
                case 14:    //3 幸运金币
                    SaveDataManager.LuckyCoinCount += 3;
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得幸运金币x3");
                    break;
                case 15:    //5
                    SaveDataManager.LuckyCoinCount += 5;

                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得幸运金币x5");
                    break;
                case 16:    // 10
                    SaveDataManager.LuckyCoinCount += 10;
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得幸运金币x10");
                    break;
                // Pet cases share one rule: a level of 0 means not owned, so the level is set to
                // 1; an owned pet becomes 20 pet chips instead. In this method the pet id is
                // always the case number minus 13, so case 17 is pet 4 and case 26 is pet 13.
                case 17:    //羊
                    if (SaveDataManager.getPetLevel(4) == 0)
                    {
                        SaveDataManager.setPetLevel(4, 1);
                        UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物羊羊羊");
                    }
                    else
                    {
                        UI_TipFrame.ShowTip("宝藏", "宠物羊羊羊已拥有，恭喜您获得宠物碎片x20");
                        SaveDataManager.CollectPetchip += 20;
                    }
                    break;
                case 18:    //泰迪熊
                    if (SaveDataManager.getPetLevel(5) == 0)
                    {
                        SaveDataManager.setPetLevel(5, 1);
                        UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物泰迪熊");
                    }
                    else
                    {
                        UI_TipFrame.ShowTip("宝藏", "宠物泰迪熊已拥有，恭喜您获得宠物碎片x20");
                        SaveDataManager.CollectPetchip += 20;
                    }
                    break;
                case 19:    //雪拉必
                    if (SaveDataManager.getPetLevel(6) == 0)
                    {
                        SaveDataManager.setPetLevel(6, 1);
                        UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物雪拉比");
                    }
                    else
                    {
                        UI_TipFrame.ShowTip("宝藏", "宠物雪拉比已拥有，恭喜您获得宠物碎片x20");
                        SaveDataManager.CollectPetchip += 20;
                    }
                    break;
                case 20:    //音速
                    if (SaveDataManager.getPetLevel(7) == 0)
                    {
                        SaveDataManager.setPetLevel(7, 1);
                        UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物音速");
                    }
                    else
                    {
                        UI_TipFrame.ShowTip("宝藏", "宠物音速已拥有，恭喜您获得宠物碎片x20");
                        SaveDataManager.CollectPetchip += 20;
                    }
                    break;
                case 21:    //噗噗
                    if (SaveDataManager.getPetLevel(8) == 0)
                    {
                        SaveDataManager.setPetLevel(8, 1);
                        UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物噗噗");
                    }
                    else
                    {
                        UI_TipFrame.ShowTip("宝藏", "宠物噗噗已拥有，恭喜您获得宠物碎片x20");
                        SaveDataManager.CollectPetchip += 20;
                    }
                    break;
                case 22:    //小黄鸡
                    if (SaveDataManager.getPetLevel(9) == 0)
                    {
                        SaveDataManager.setPetLevel(9, 1);
                        UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物小黄鸡");
                    }
                    else
                    {
                        UI_TipFrame.ShowTip("宝藏", "宠物小黄鸡已拥有，恭喜您获得宠物碎片x20");
                        SaveDataManager.CollectPetchip += 20;
                    }
                    break;
                case 23:    //咕妞妞
                    if (SaveDataManager.getPetLevel(10) == 0)
                    {
                        SaveDataManager.setPetLevel(10, 1);
                        UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物咕妞妞");
                    }
                    else
                    {
                        UI_TipFrame.ShowTip("宝藏", "宠物咕妞妞已拥有，恭喜您获得宠物碎片x20");
                        SaveDataManager.CollectPetchip += 20;
                    }
                    break;
                case 24:    //马里奥
                    if (SaveDataManager.getPetLevel(11) == 0)
                    {
                        SaveDataManager.setPetLevel(11, 1);
                        UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物马里奥");
                    }
                    else
                    {
                        UI_TipFrame.ShowTip("宝藏", "宠物马里奥已拥有，恭喜您获得宠物碎片x20");
                        SaveDataManager.CollectPetchip += 20;
                    }
                    break;
                case 25:    //Pingu船长
                    if (SaveDataManager.getPetLevel(12) == 0)
                    {
                        SaveDataManager.setPetLevel(12, 1);
                        UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物Pingu船长");
                    }
                    else
                    {
                        UI_TipFrame.ShowTip("宝藏", "宠物Pingu船长已拥有，恭喜您获得宠物碎片x20");
                        SaveDataManager.CollectPetchip += 20;
                    }
                    break;
                case 26:    //橡帽鼠
                    if (SaveDataManager.getPetLevel(13) == 0)
                    {
                        SaveDataManager.setPetLevel(13, 1);
                        UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物橡帽鼠");
                    }
                    else
                    {
                        UI_TipFrame.ShowTip("宝藏", "宠物橡帽鼠已拥有，恭喜您获得宠物碎片x20");
                        SaveDataManager.CollectPetchip += 20;
                    }
                    break;
            }
        }
        else
        {
            // The flag is set before the grant, so this first-purchase branch is taken only while
            // IsBuyTreasure is still 0.
            SaveDataManager.IsBuyTreasure = 1;
            if (SaveDataManager.getPetLevel(3) == 0)
            {
                SaveDataManager.setPetLevel(3, 1);
                UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物雪娜");
            }
            else
            {
                UI_TipFrame.ShowTip("宝藏", "宠物雪娜已拥有，恭喜您获得宠物碎片x20");
                SaveDataManager.CollectPetchip += 20;
            }
        }
    }

    /// <summary>
    /// Applies the reward for RareTreasureNum, the slot ShowThing just drew; there is one case for
    /// each slot from 0 to 29. Cases 0 to 16 add fixed amounts of props, diamonds, coins, chips or
    /// lucky coins. Cases 17 to 25 grant a pet, or 20 chips if it is owned. Cases 26 to 29 grant a
    /// character or outfit, or 30 diamonds if it is already owned.
    /// </summary>
    void BuyRareTreasure()
    {
        Debuger.Log(RareTreasureNum + "奖励内容ID为：");
        switch (RareTreasureNum)
        {
            case 0: //坐骑50%
                MountAssetManager.Instance.ChangeLockState(2);

                UI_TipFrame.ShowTip("宝藏", "恭喜您获得坐骑飞龙");
                break;
            case 1://护盾
                SaveDataManager.ProtectionProCount += 5;
                UI_TipFrame.ShowTip("宝藏", "恭喜您获得护盾x5");
                break;
            case 2://幽灵
                SaveDataManager.GhostDrugProCount += 5;
                UI_TipFrame.ShowTip("宝藏", "恭喜您获得幽灵药剂x5");
                break;
            case 3://开局
                SaveDataManager.StartAddSpeedProCount += 5;
                UI_TipFrame.ShowTip("宝藏", "恭喜您获得开局加速x5");
                break;
            case 4://角色接力
                SaveDataManager.RolerelayProCount += 5;
                UI_TipFrame.ShowTip("宝藏", "恭喜您获得角色接力x5");
                break;
            case 5://10
                SaveDataManager.DiamondCount += 10;
                UI_TipFrame.ShowTip("宝藏", "恭喜您获得钻石x10");
                break;
            case 6://20
                SaveDataManager.DiamondCount += 20;
                UI_TipFrame.ShowTip("宝藏", "恭喜您获得钻石x20");
                break;
            case 7://30
                SaveDataManager.DiamondCount += 30;
                UI_TipFrame.ShowTip("宝藏", "恭喜您获得钻石x30");
                break;
            case 8: //500
                SaveDataManager.CoinCount += 500;
                UI_TipFrame.ShowTip("宝藏", "恭喜您获得金币x500");
                break;
            case 9://1000
                SaveDataManager.CoinCount += 1000;
                UI_TipFrame.ShowTip("宝藏", "恭喜您获金币x1000");
                break;
            case 10://3000
                SaveDataManager.CoinCount += 3000;
                UI_TipFrame.ShowTip("宝藏", "恭喜您获得金币x3000");
                break;
            case 11:    //3
                SaveDataManager.CollectPetchip += 3;
                UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物碎片x3");
                break;
            case 12:    //5
                SaveDataManager.CollectPetchip += 5;
                UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物碎片x5");
                break;
            case 13:    // 10
                SaveDataManager.CollectPetchip += 10;
                UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物碎片x10");
                break;
            case 14:    //3 幸运金币
                SaveDataManager.LuckyCoinCount += 3;
                UI_TipFrame.ShowTip("宝藏", "恭喜您获得幸运金币x3");
                break;
            case 15:    //5
                SaveDataManager.LuckyCoinCount += 5;

                UI_TipFrame.ShowTip("宝藏", "恭喜您获得幸运金币x5");
                break;
            case 16:    // 10
                SaveDataManager.LuckyCoinCount += 10;
                UI_TipFrame.ShowTip("宝藏", "恭喜您获得幸运金币x10");
                break;
            case 17:    //波波。维奇
                // Pet ids here are not a fixed offset: cases 17 to 21 map to pets 2 to 6, then
                // cases 22 to 25 jump to pets 9 to 12, skipping 7 and 8.
                if (SaveDataManager.getPetLevel(2) == 0)
                {
                    SaveDataManager.setPetLevel(2, 1);
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物波波维奇");
                }
                else
                {
                    UI_TipFrame.ShowTip("宝藏", "宠物波波维奇已拥有，恭喜您获得宠物碎片x20");
                    SaveDataManager.CollectPetchip += 20;
                }
                break;
            case 18:    //雪娜
                if (SaveDataManager.getPetLevel(3) == 0)
                {
                    SaveDataManager.setPetLevel(3, 1);
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物雪娜");
                }
                else
                {
                    UI_TipFrame.ShowTip("宝藏", "宠物雪娜已拥有，恭喜您获得宠物碎片x20");
                    SaveDataManager.CollectPetchip += 20;
                }
                break;
            case 19:    //羊
                if (SaveDataManager.getPetLevel(4) == 0)
                {
                    SaveDataManager.setPetLevel(4, 1);
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物羊羊羊");
                }
                else
                {
                    UI_TipFrame.ShowTip("宝藏", "宠物羊羊羊已拥有，恭喜您获得宠物碎片x20");
                    SaveDataManager.CollectPetchip += 20;
                }
                break;
            case 20:    //泰迪熊
                if (SaveDataManager.getPetLevel(5) == 0)
                {
                    SaveDataManager.setPetLevel(5, 1);
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物泰迪熊");
                }
                else
                {
                    UI_TipFrame.ShowTip("宝藏", "宠物泰迪熊已拥有，恭喜您获得宠物碎片x20");
                    SaveDataManager.CollectPetchip += 20;
                }
                break;
            case 21:    //雪拉比
                if (SaveDataManager.getPetLevel(6) == 0)
                {
                    SaveDataManager.setPetLevel(6, 1);
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物雪拉比");
                }
                else
                {
                    UI_TipFrame.ShowTip("宝藏", "宠物雪拉比已拥有，恭喜您获得宠物碎片x20");
                    SaveDataManager.CollectPetchip += 20;
                }
                break;
            case 22:    //小黄鸡
                if (SaveDataManager.getPetLevel(9) == 0)
                {
                    SaveDataManager.setPetLevel(9, 1);
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物小黄鸡");
                }
                else
                {
                    UI_TipFrame.ShowTip("宝藏", "宠物小黄鸡已拥有，恭喜您获得宠物碎片x20");
                    SaveDataManager.CollectPetchip += 20;
                }
                break;
            case 23:    //咕妞妞
                if (SaveDataManager.getPetLevel(10) == 0)
                {
                    SaveDataManager.setPetLevel(10, 1);
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物咕妞妞");
                }
                else
                {
                    UI_TipFrame.ShowTip("宝藏", "宠物咕妞妞已拥有，恭喜您获得宠物碎片x20");
                    SaveDataManager.CollectPetchip += 20;
                }
                break;
            case 24:    //马里奥
                if (SaveDataManager.getPetLevel(11) == 0)
                {
                    SaveDataManager.setPetLevel(11, 1);
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物马里奥");
                }
                else
                {
                    UI_TipFrame.ShowTip("宝藏", "宠物马里奥已拥有，恭喜您获得宠物碎片x20");
                    SaveDataManager.CollectPetchip += 20;
                }
                break;
            case 25:    //Pingu船长
                if (SaveDataManager.getPetLevel(12) == 0)
                {
                    SaveDataManager.setPetLevel(12, 1);
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物Pingu船长");
                }
                else
                {
                    UI_TipFrame.ShowTip("宝藏", "宠物Pingu船长已拥有，恭喜您获得宠物碎片x20");
                    SaveDataManager.CollectPetchip += 20;
                }
                break;
            case 26:    //虎人
                // Characters use their own level fields rather than the pet table: 0 means locked,
                // and setting 1 unlocks the character.
                if (SaveDataManager.YeShouLevel == 0)
                {
                    SaveDataManager.YeShouLevel = 1;

                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得虎人");
                }
                else
                {
                    SaveDataManager.DiamondCount += 30;
                    UI_TipFrame.ShowTip("宝藏", "人物虎人已拥有，恭喜您获得钻石x30");
                }
                break;
            case 27:    //Grace时装
                // Outfits are tracked by id in the owned-clothes record: id 5 here and id 8 in the
                // next case. A false from GethasClothers means the outfit is not owned yet.
                if (SaveDataManager.GethasClothers(5) == false)
                {
                    SaveDataManager.SetHasClothers(5);
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得Grace时装");
                }
                else
                {
                    SaveDataManager.DiamondCount += 30;
                    UI_TipFrame.ShowTip("宝藏", "Grace时装已拥有，恭喜您获得钻石x30");
                }
                break;
            case 28:
                if (SaveDataManager.GethasClothers(8) == false)
                {
                    SaveDataManager.SetHasClothers(8);
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得Joe时装");
                }
                else
                {
                    SaveDataManager.DiamondCount += 30;
                    UI_TipFrame.ShowTip("宝藏", "Joe时装已拥有，恭喜您获得钻石x30");
                }
                break;
            case 29:
                if (SaveDataManager.AiJiLevel == 0)
                {
                    SaveDataManager.AiJiLevel = 1;
                    UI_TipFrame.ShowTip("宝藏", "恭喜您获得人物猫女");
                }
                else
                {
                    SaveDataManager.DiamondCount += 30;
                    UI_TipFrame.ShowTip("宝藏", "人物猫女已拥有，恭喜您获得钻石x30");
                }
                break;
        }
    }

    /// <summary>
    /// Gives the first pet in RareTreasureMustPet whose level is 0, starts ShowThing and stops. If
    /// all six are owned, the check at i == 5 adds 20 chips, names the last pet in the tip and also
    /// starts ShowThing. Either way each call starts the draws exactly once.
    /// </summary>
    void MustPet()
    {
        for (int i = 0; i < RareTreasureMustPet.Length; i++)
        {
            if (SaveDataManager.getPetLevel(RareTreasureMustPet[i]) == 0)
            {
                SaveDataManager.setPetLevel(RareTreasureMustPet[i], 1);
                UI_TipFrame.ShowTip("宝藏", "恭喜您获得宠物" + RareTreasureMustPetName[i]);
                // StartCoroutine takes the method name as a string here, so the literal must match
                // the ShowThing method name.
                StartCoroutine("ShowThing");
                break;
            }
            else
            {
                if (i == 5)
                {
                    SaveDataManager.CollectPetchip += 20;
                    UI_TipFrame.ShowTip("宝藏", "宠物" + RareTreasureMustPetName[i] + "已拥有，恭喜您获得宠物碎片x20");
                    StartCoroutine("ShowThing");
                }
            }
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    /// <summary>
    /// Chooses the panel from _parameterExtend. Each known value activates one GiftSend entry and
    /// deactivates the rest. It then adds a UIScaleControl to that entry only if none is attached,
    /// so repeated shows don't stack components. A null or unrecognised value leaves every panel as
    /// it was.
    /// </summary>
    private void Giftshow()
    {
        if (_parameterExtend != null)
        {
            if (_parameterExtend == "ExperienceGift")
            {
                for (int i = 0; i < GiftSend.Length; i++)
                {
                    if (i == 0)
                    {
                        GiftSend[0].SetActive(true);

                    }
                    else
                    {
                        GiftSend[i].SetActive(false);
                    }
                }
                if (GiftSend[0].GetComponent<UIScaleControl>() == null)
                {
                    GiftSend[0].AddComponent<UIScaleControl>();
                }
            }
            else if (_parameterExtend == "BigGift")
            {
                // Only the big gift panel is reset to half scale on every show, and this happens
                // before it is activated and before the UIScaleControl check.
                GiftSend[1].transform.localScale = new UnityEngine.Vector3(0.5f, 0.5f, 0.5f);
                for (int i = 0; i < GiftSend.Length; i++)
                {
                    if (i == 1)
                    {
                        GiftSend[1].SetActive(true);

                    }
                    else
                    {
                        GiftSend[i].SetActive(false);
                    }
                }

                if (GiftSend[1].GetComponent<UIScaleControl>() == null)
                {
                    GiftSend[1].AddComponent<UIScaleControl>();
                }
            }
            else if (_parameterExtend == "luxuryGift")
            {
                for (int i = 0; i < GiftSend.Length; i++)
                {
                    if (i == 2)
                    {
                        GiftSend[2].SetActive(true);

                    }
                    else
                    {
                        GiftSend[i].SetActive(false);
                    }
                }

                if (GiftSend[2].GetComponent<UIScaleControl>() == null)
                {
                    GiftSend[2].AddComponent<UIScaleControl>();
                }
            }
            else if (_parameterExtend == "Treasure")
            {
               
                for (int i = 0; i < GiftSend.Length; i++)
                {
                    if (i == 3)
                    {
                        // Showing the treasure panel first closes UI_Revive if it is open. The
                        // check sits inside the loop, so it runs only at index 3.
                        if (UIManager.Instance.IsShowing("UI_Revive"))
                        {
                            UIManager.Instance.CloseUI("UI_Revive", false);
                        }
                        GiftSend[3].SetActive(true);

                    }
                    else
                    {
                        GiftSend[i].SetActive(false);
                    }
                }
                if (GiftSend[3].GetComponent<UIScaleControl>() == null)
                {
                    GiftSend[3].AddComponent<UIScaleControl>();
                }
            }
        }

    }
}
