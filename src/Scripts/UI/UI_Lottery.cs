/*
 * Runs a lucky-coin prize wheel. Init fills 12 wheel slots with rewards chosen by weight, and
 * stores each slot's value in GetRewardDic as that slot's draw weight. A start click spends coins,
 * draws the target slot into result and sets isBegin. Update then spins DialObj for about three
 * seconds, and afterwards calls Check each frame until the slot nearest DrawPoint matches result.
 * GetResult then grants that slot's reward. The return button plays a scale-and-fade coroutine and
 * then hides the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameCommon;
public class UI_Lottery : UIBase
{
    /// <summary>
    /// Cost of one spin in lucky coins. ShowUpdate also divides by it, so it must stay non-zero.
    /// </summary>
    int expendCount = 1;
    public UILabel RemainTimes;
    public UILabel LuckycoinCount;
    eLotteryType type = eLotteryType.Coin100;
    public GameObject DialObj;
    public GameObject DrawPoint;
    public List<UI_RewardItem> DrawItems = new List<UI_RewardItem>();
    /// <summary>
    /// True while the wheel is spinning. It blocks new spins, and Update rotates the dial only
    /// while it is set.
    /// </summary>
    bool isBegin;
    float speed;
    /// <summary>
    /// Seconds the dial must spin before Check is allowed to stop it. Reset sets it back to 3
    /// before each spin.
    /// </summary>
    float amountTime = 3;
    /// <summary>
    /// Makes GetResult start only once per spin, even if Check matches on later frames.
    /// </summary>
    bool bufferTime = true;
    Dictionary<int, float> DistanceList;
    bool isStop = false;
    int result;
    Dictionary<int, float> randompro = new Dictionary<int, float>();
    Dictionary<int, int> ZPValueDic = new Dictionary<int, int>();
    /// <summary>
    /// Maps a slot index (0-11) to the ZPValue of the reward in that slot. It is used as the weight
    /// table when drawing result.
    /// </summary>
    Dictionary<int, float> GetRewardDic = new Dictionary<int, float>();
    /// <summary>
    /// The three reward arrays below are parallel: entry i of ZPRewardId has weight
    /// ZhanPanRewardWeight[i] and value ZPValue[i], so they must keep the same length and order.
    /// </summary>
    static readonly int[] PropsWeights = { 6, 7, 0, 0, 0, 48, 54, 65, 75, 85, 91, 100 };
    static readonly float[] ZhanPanRewardWeight = { 0.04488778f, 0.03990025f, 0.034912717f, 0.04488778f, 0.04488778f, 0.034912717f, 0.029925186f, 0.03990025f, 0.029925186f, 0.042394016f, 0.042394016f, 0.042394016f, 0.037406486f, 0.037406486f, 0.037406486f, 0.037406486f, 0.034912717f, 0.04488778f, 0.029925186f, 0.03990025f, 0.03990025f, 0.03990025f, 0.03990025f, 0.03990025f, 0.034912717f, 0.034912717f };
    static readonly int[] ZPRewardId = { 1, 3, 5, 10, 50, 54, 59, 63, 67, 609, 659, 759, 559, 809, 509, 709, 400, 402, 404, 350, 200, 150, 250, 300, 102, 104 };
    static readonly int[] ZPValue = { 90, 70, 50, 10, 90, 80, 70, 50, 10, 75, 75, 75, 60, 60, 60, 60, 70, 40, 10, 70, 65, 60, 60, 50, 70, 50 };
    List<KeyValuePair<int, float>> myList = new List<KeyValuePair<int, float>>();
    int[] proRewardId = new int[12];
    int[] proRewardValue = new int[12];
    protected override void Init()
    {
        base.Init();
        DistanceList = new Dictionary<int, float>();
        // Duplicate reward ids would make Add throw. The shown ids are all distinct.
        for (int i = 0; i < ZPRewardId.Length; i++)
        {
            ZPValueDic.Add(ZPRewardId[i], ZPValue[i]);
            randompro.Add(ZPRewardId[i], ZhanPanRewardWeight[i]);
        }
        // The weighted pick of reward ids must return at least 12 entries, because the loop below
        // reads myList[0] to myList[11].
        myList = Helper.GetRandomByWeightByList(randompro); 
        // Each of the first 12 DrawItems gets a reward. For example, if reward id 10 lands in slot
        // 3, then ZPValueDic gives 10 (ZPValue[3]) and GetRewardDic[3] = 10.
        for (int i = 0; i < 12; i++)
        {
            proRewardId[i] = myList[i].Key;
            Dictionary<RewardData.eRewardType, int> data = RewardAssetManager.Instance.GetRewardList(proRewardId[i]);
            List<RewardData.eRewardType> keys = new List<RewardData.eRewardType>(data.Keys);
            // Only the first reward type of a reward id is shown and granted, so GetRewardList
            // must return a non-empty dictionary.
            RewardData.eRewardType key = keys[0];
            DrawItems[i].SetData(data[key], key.ToString());
            proRewardValue[i] = ZPValueDic[proRewardId[i]];
            GetRewardDic.Add(i, proRewardValue[i]);
        }
    }


    protected override void OnShow()
    {
        base.OnShow();

        // Adds UIScaleControl only once, so showing the panel again does not stack duplicate
        // components.
        if (transform.GetComponent<UIScaleControl>() == null)
        {
            transform.gameObject.AddComponent<UIScaleControl>();
        }
        UI_Menu_PreShow.Instance.DesCurrentMount();
        // The main menu is closed while the wheel is open. OnHide brings it back with the set and
        // coin panels.
        UIManager.Instance.CloseUI("UI_Menu", false);
        ShowUpdate();
    }

    protected override void OnHide()
    {
        base.OnHide();
        UIManager.Instance.ShowUI("UI_Menu", null);
        UIManager.UIEventNotify(UIEventType.UIMenuPart, true);
        UIManager.Instance.ShowUI("UI_Set", null);
        UIManager.Instance.ShowUI("UI_Coin", null);
    }
    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if (clickedObj.name == "Lottery_StartButton")
        {
            // Without enough coins a tip is shown and nothing else changes. A click during a spin
            // is ignored because isBegin is set.
            if (SaveDataManager.LuckyCoinCount >= expendCount)
            {
                if (isBegin == false)
                {
                
                    JavaCommunication.Instance.OnTDEvent("点击“幸运大轮盘”次数","");
                    // Labels are refreshed before the deduction below, so they show the count
                    // before the spin until GetResult refreshes them.
                    ShowUpdate();
                    GlobalEvent.NotyfyTaskChangedOther(TaskData.eTaskConditionType_Other.LuckyDraw, 1);
                    // The drawn key is a slot index. GetResult uses it to index proRewardId, and
                    // Check compares it with the slot under the pointer.
                    result = Helper.GetRandomByWeight(GetRewardDic);
                    Reset();
                    SaveDataManager.LuckyCoinCount -= expendCount;
                    AudioController.Instance.Play(SoundID.LuckyWheelStart, true, 2);
                }
            }
            else
            {
                UI_TipFrame.ShowTip("提示", "幸运金币不足");
                
            }
        }
        else if (clickedObj.name == "Lottery_ReturnButton")
        {
            // Stopping first restarts the close animation on repeated clicks instead of running
            // two at once.
            StopCoroutine("Changescale");
            StartCoroutine("Changescale");
        }
    }
    public Vector3 Minscale = new Vector3(0.8f, 0.8f, 0.8f);
    public Vector3 Maxscale = new Vector3(1.1f, 1.1f, 1.1f);
    IEnumerator Changescale()
    {
        AudioController.Instance.Play(SoundID.UI_Back, false, 2);
        // The panel grows to Maxscale in 0.07 s, then shrinks and fades. Hide runs after 0.1 s,
        // before the 0.15 s fade ends.
        TweenScale.Begin(gameObject, 0.07f, Maxscale);
        yield return new WaitForSeconds(0.07f);
        TweenScale.Begin(gameObject, 0.1f, Minscale);
        TweenAlpha.Begin(gameObject, 0.150f, 0);
        yield return new WaitForSeconds(0.100f);
        Hide();
    }
    /// <summary>
    /// Prepares a spin: speed starts at zero, the dial gets 3 s of spin time, and the stop check is
    /// re-armed.
    /// </summary>
    void Reset()
    {
        speed = 0;
        amountTime = 3;
        isStop = false;
        isBegin = true;
        bufferTime = true;
    }

    void ShowUpdate()
    {
        LuckycoinCount.text = SaveDataManager.LuckyCoinCount.ToString();
        // Integer division: with expendCount 1 this equals the coin count, while 7 coins at a cost
        // of 2 would show 3.
        RemainTimes.text = (SaveDataManager.LuckyCoinCount / expendCount).ToString();
    }
    /// <summary>
    /// Runs once when Check matches. It waits 0.5 s after the stop sound, then adds the result
    /// slot's first reward type and amount to the saved counts.
    /// </summary>
    IEnumerator GetResult()
    {
        StopCoroutine("RotateBuffer");
        AudioController.Instance.Play(SoundID.LuckyWheelStop, false, 2);
        yield return new WaitForSeconds(0.5f);
        AudioController.Instance.Play(SoundID.ShowProps, false, 2);
        Dictionary<RewardData.eRewardType, int> rewardInfo = RewardAssetManager.Instance.GetRewardList(proRewardId[result]);
        List<RewardData.eRewardType> keys = new List<RewardData.eRewardType>(rewardInfo.Keys);
        RewardData.eRewardType key = keys[0];
        switch (key)
        {
            // Food rewards go through SetFoodCount with a fixed food index per type (1 to 7).
            // Reward types not listed here grant nothing, but the labels are still refreshed.
            case RewardData.eRewardType.Apple:
                SaveDataManager.SetFoodCount(1, SaveDataManager.GetFoodCount(1) + rewardInfo[key]);
                UI_TipFrame.ShowTip("提醒", "获得：苹果x" + rewardInfo[key]);
                break;
            case RewardData.eRewardType.Coin:
                SaveDataManager.CoinCount += rewardInfo[key];
                UI_TipFrame.ShowTip("提醒", "获得：金币x" + rewardInfo[key]);
                break;
            case RewardData.eRewardType.Cooky:
                SaveDataManager.SetFoodCount(4, SaveDataManager.GetFoodCount(4) + rewardInfo[key]);
                UI_TipFrame.ShowTip("提醒", "获得：饼干x" + rewardInfo[key]);
                break;
            case RewardData.eRewardType.Diamond:
                SaveDataManager.DiamondCount += rewardInfo[key];
                UI_TipFrame.ShowTip("提醒", "获得：灵石x" + rewardInfo[key]);
                break;
            case RewardData.eRewardType.Ghost:
                SaveDataManager.GhostDrugProCount += rewardInfo[key];
                UI_TipFrame.ShowTip("提醒", "获得：幽灵药剂x" + rewardInfo[key]);
                break;
            case RewardData.eRewardType.Leaf:
                SaveDataManager.SetFoodCount(5, SaveDataManager.GetFoodCount(5) + rewardInfo[key]);
                UI_TipFrame.ShowTip("提醒", "获得：树叶x" + rewardInfo[key]);
                break;
            case RewardData.eRewardType.Luckycoin:
                SaveDataManager.LuckyCoinCount += rewardInfo[key];
                UI_TipFrame.ShowTip("提醒", "获得：幸运金币x" + rewardInfo[key]);
                break;
            case RewardData.eRewardType.Magnet_Global:
                SaveDataManager.MagentProoCount += rewardInfo[key];
                UI_TipFrame.ShowTip("提醒", "获得：吸铁石x" + rewardInfo[key]);
                break;
            case RewardData.eRewardType.Milk:
                SaveDataManager.SetFoodCount(3, SaveDataManager.GetFoodCount(3) + rewardInfo[key]);
                UI_TipFrame.ShowTip("提醒", "获得：牛奶x" + rewardInfo[key]);
                break;
            case RewardData.eRewardType.Power:
                SaveDataManager.BloodCount += rewardInfo[key];
                UI_TipFrame.ShowTip("提醒", "获得：体力x" + rewardInfo[key]);
                break;
            case RewardData.eRewardType.Prawn:
                SaveDataManager.SetFoodCount(7, SaveDataManager.GetFoodCount(7) + rewardInfo[key]);
                UI_TipFrame.ShowTip("提醒", "获得：牡丹虾x" + rewardInfo[key]);
                break;
            case RewardData.eRewardType.Relay:
                SaveDataManager.RolerelayProCount += rewardInfo[key];
                UI_TipFrame.ShowTip("提醒", "获得：接力道具x" + rewardInfo[key]);
                break;
            case RewardData.eRewardType.Sardine:
                SaveDataManager.SetFoodCount(6, SaveDataManager.GetFoodCount(6) + rewardInfo[key]);
                UI_TipFrame.ShowTip("提醒", "获得：沙丁鱼x" + rewardInfo[key]);
                break;
            case RewardData.eRewardType.Shiled:
                SaveDataManager.ProtectionProCount += rewardInfo[key];
                UI_TipFrame.ShowTip("提醒", "获得：护盾道具x" + rewardInfo[key]);
                break;
            case RewardData.eRewardType.Sprint:
                SaveDataManager.StartAddSpeedProCount += rewardInfo[key];
                UI_TipFrame.ShowTip("提醒", "获得：开局冲刺x" + rewardInfo[key]);
                break;
            case RewardData.eRewardType.Watermelon:
                SaveDataManager.SetFoodCount(2, SaveDataManager.GetFoodCount(2) + rewardInfo[key]);
                UI_TipFrame.ShowTip("提醒", "获得：西瓜x" + rewardInfo[key]);
                break;
        }
        ShowUpdate();
    }
    /// <summary>
    /// Finds the item whose first child is closest to DrawPoint. It parses that item's name as
    /// eLotteryType, falling back to Coin100, and returns whether its integer value equals result.
    /// </summary>
    bool Check()
    {
        for (int i = 0; i < DrawItems.Count; i++)
        {
            DistanceList.Add(i, Vector3.Distance(DrawPoint.transform.position, DrawItems[i].transform.GetChild(0).position));
        }
        List<KeyValuePair<int, float>> myList = new List<KeyValuePair<int, float>>();
        foreach (KeyValuePair<int, float> pair in DistanceList)
        {
            myList.Add(pair);
        }
        // Ascending sort by distance, so entry 0 is the item nearest the pointer.
        myList.Sort(delegate(KeyValuePair<int, float> a, KeyValuePair<int, float> b)
        {
            return a.Value.CompareTo(b.Value);
        });
        string str = DrawItems[myList[0].Key].name;
        type = Utility.StringToEnum<eLotteryType>(str, eLotteryType.Coin100);
        // Cleared every call: Check runs each frame after the spin time ends, and without this the
        // next Add would throw on duplicate keys.
        DistanceList.Clear();
        if ((int)type == result)
        {
            return true;
        }
        return false;
    }
    void Update()
    {
        if (isBegin == true)
        {
            // speed drops by 0.6 per second (about -1.8 after 3 s) and is passed as the iTween
            // time for a -30 degree z step each frame.
            speed += Time.deltaTime * -0.6f;
            amountTime -= Time.deltaTime;
            iTween.RotateUpdate(DialObj, DialObj.transform.eulerAngles + new Vector3(0, 0, -30), speed);
            // Short-circuit order matters: Check, which builds distances and parses names, runs
            // only after amountTime expires and before a result is taken.
            if (amountTime < 0 && bufferTime == true && Check() == true)
            {
                bufferTime = false;
                isBegin = false;
                StopCoroutine("GetResult");
                StartCoroutine("GetResult");
            }
        }
    }

}
