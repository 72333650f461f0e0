/*
 * Loads reward tables at startup, turns rewards into saved inventory changes, and computes the
 * end-of-run settlement numbers. A reward grant looks up the reward's map of type to amount, adds
 * each amount to the matching SaveDataManager counter, then notifies the UI. A level reward first
 * picks a reward id by weight from the rows for that level. Settlement reads the current run's
 * data from GameFlow, derives the base score, the bonus-adjusted final score and the coin payout,
 * compares them with stored records, and finally credits the run's gains to save data. The static
 * Instance is assigned in Awake, and the lists stay empty until Start has loaded them.
 */
using GameCommon;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardAssetManager : MonoBehaviour
{
    /// <summary>
    /// Base coins are the final score divided by this; for example, a final score of 170 gives 2
    /// base coins before bonuses.
    /// </summary>
    private const float PERCENT_COIN = 85f;
    static Action<KeyValuePair<RewardData.eRewardType, int>> mc;
    private List<RewardData> AllRewardList = new List<RewardData>();
    private List<LevelReward> LevelRewardList = new List<LevelReward>();
    /// <summary>
    /// Assigned in Awake, so when several of these components exist, the one awakened last is the
    /// one kept.
    /// </summary>
    public static RewardAssetManager Instance = null;
    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Start runs after every Awake in the scene and replaces the empty lists, so calls made
        // before this point see no rewards.
        AllRewardList = GameCommon.DataFileManager.Instance.GetData<RewardData>("RewardList");
        LevelRewardList = GameCommon.DataFileManager.Instance.GetData<LevelReward>("LevelReward");
    }

    public void DrawReward(int id)
    {
        // Reward ids are treated as 1-based positions in the loaded list, so id 1 reads index 0;
        // an id of 0, or one beyond the count, throws ArgumentOutOfRangeException.
        RewardData RewardData = AllRewardList[id - 1];
        // Sends an empty string as the payload, whereas DrawRewardItem sends true for the same
        // event.
        UIManager.UIEventNotify(UIEventType.UpdataCoinData, string.Empty);
    }
    public string RewardInfo(int id)
    {
        string str = string.Empty;
        return str;
    }

    public Dictionary<RewardData.eRewardType, int> GetRewardList(int id)
    {
        // Find returns the first row with this ID, or null when none matches, in which case
        // reading RewardList throws NullReferenceException.
        var d = AllRewardList.Find(c => c.ID == id);
        return d.RewardList;
    }
    /// <summary>
    /// 发放抽奖获得的道具奖励
    /// </summary>
    public void DrawRewardItem(int id)
    {
        // The pairs are copied out of the reward's map before any counter changes, then applied in
        // the map's enumeration order.
        List<KeyValuePair<RewardData.eRewardType, int>> kvpList = new List<KeyValuePair<RewardData.eRewardType, int>>();

        foreach (KeyValuePair<RewardData.eRewardType, int> kvp in GetRewardList(id))
        {
            kvpList.Add(new KeyValuePair<RewardData.eRewardType, int>(kvp.Key, kvp.Value));
        }


        kvpList.ForEach(kvp =>
        {
            // Food rewards go to numbered food slots (Apple 1, Watermelon 2, Milk 3, Cooky 4, Leaf
            // 5, Sardine 6, Prawn 7); other types add to their own counter, and a type with no
            // case here is skipped without error.
            switch (kvp.Key)
            {
                case RewardData.eRewardType.Apple:
                    SaveDataManager.SetFoodCount(1, SaveDataManager.GetFoodCount(1) + kvp.Value);
                    break;
                case RewardData.eRewardType.Coin:
                    SaveDataManager.CoinCount += kvp.Value;
                    break;
                case RewardData.eRewardType.Cooky:
                    SaveDataManager.SetFoodCount(4, SaveDataManager.GetFoodCount(4) + kvp.Value);
                    break;
                case RewardData.eRewardType.Diamond:
                    SaveDataManager.DiamondCount += kvp.Value;
                    break;
                case RewardData.eRewardType.Ghost:
                    SaveDataManager.GhostDrugProCount += kvp.Value;
                    break;
                case RewardData.eRewardType.Leaf:
                    SaveDataManager.SetFoodCount(5, SaveDataManager.GetFoodCount(5) + kvp.Value);
                    break;
                case RewardData.eRewardType.Luckycoin:
                    SaveDataManager.LuckyCoinCount += kvp.Value;
                    break;
                case RewardData.eRewardType.Magnet_Global:
                    SaveDataManager.MagentProoCount += kvp.Value;
                    break;
                case RewardData.eRewardType.Milk:
                    SaveDataManager.SetFoodCount(3, SaveDataManager.GetFoodCount(3) + kvp.Value);
                    break;
                case RewardData.eRewardType.Power:
                    SaveDataManager.BloodCount += kvp.Value;
                    break;
                case RewardData.eRewardType.Prawn:
                    SaveDataManager.SetFoodCount(7, SaveDataManager.GetFoodCount(7) + kvp.Value);
                    break;
                case RewardData.eRewardType.Relay:
                    SaveDataManager.RolerelayProCount += kvp.Value;
                    break;
                case RewardData.eRewardType.Sardine:
                    SaveDataManager.SetFoodCount(6, SaveDataManager.GetFoodCount(6) + kvp.Value);
                    break;
                case RewardData.eRewardType.Shiled:
                    SaveDataManager.ProtectionProCount += kvp.Value;
                    break;
                case RewardData.eRewardType.Sprint:
                    SaveDataManager.StartAddSpeedProCount += kvp.Value;
                    break;
                case RewardData.eRewardType.Watermelon:
                    SaveDataManager.SetFoodCount(2, SaveDataManager.GetFoodCount(2) + kvp.Value);
                    break;
            }

        });
        // Sent once, after all counters have changed, so the UI refreshes against the final
        // totals.
        UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
    }
    #region 游戏结算界面数据相关

    /// <summary>
    /// 获取最终分数
    /// </summary>
    /// <returns></returns>
    public int FinalScore()
    {
        float finalScore;
        float PetAdditionValue = 0f;
        PetAdditionValue = PetAssetManager.Instance.GetScoreAddtion();
        float RoleAdditionValue = 0f;
        // Endless mode uses the current role id and any other mode uses the level role id;
        // GameGetGoldCoin makes the same choice.
        RoleAdditionValue = RoleAssetmanager.Instance.RoleScoreAddition(GameFlow.Instance.mode == GameFlow.GameMode.Endless ? SaveDataManager.CurrentRoleID : SaveDataManager.LevelCurRoleID);

        // Pet and role bonuses are both fractions of the base score and are added together, not
        // compounded; for example, base 9810 with 0.1 and 0.2 gives 9810 + 981 + 1962 = 12753.
        finalScore = CurrentScore() + CurrentScore() * PetAdditionValue + CurrentScore() * RoleAdditionValue;

        float ItemIntegralbonus = ItemsAssetManageer.Integralbonus;
        // The item bonus then applies to that whole total: 12753 with 0.5 gives 19129.5, and the
        // cast truncates it to 19129.
        finalScore = finalScore + finalScore * ItemIntegralbonus;
        return (int)finalScore;

    }
    /// <summary> 获取当前分数</summary>
    public int CurrentScore()
    {

        SettlementData OneTurnData = GameFlow.Instance.OneTurnData;

        int coin = OneTurnData.coins;
        int meters = OneTurnData.meters;
        int monsters = OneTurnData.monsters;

        // meters is an int, so 5 * meters / 133 uses integer division, and the whole sum is
        // truncated before doubling. Example: 266 meters, 100 coins and 2 monsters give (5 + 10) *
        // 266 = 3990, plus 100 * (5 + 345.8 / 300) ≈ 615.27, plus 300; 4905.27 truncates to 4905
        // and doubles to 9810.
        float currentScore = (int)((5 + 5 * meters / 133) * meters + coin * (5 + 1.3 * meters / 300) + monsters * 150) * 2;

        return (int)currentScore;

    }
    /// <summary>
    /// 计算游戏内获得的金币
    /// </summary>
    /// <returns></returns>
    public int GameGetGoldCoin(int finalScore)
    {
        // Float division keeps the fraction until the final cast: 19129 / 85 ≈ 225.05, then pet
        // 0.1 and role 0.2 raise it to ≈ 292.56, which truncates to 292 when the item coin bonus
        // is 0.
        float GoldenCoin_Amount = finalScore / PERCENT_COIN;
        float PetAdditionValue = 0f;
        PetAdditionValue = PetAssetManager.Instance.GetCoinAddtion();
        float RoleAdditionValue = 0f;
        RoleAdditionValue = RoleAssetmanager.Instance.RoleCoinAddition(GameFlow.Instance.mode == GameFlow.GameMode.Endless ? SaveDataManager.CurrentRoleID : SaveDataManager.LevelCurRoleID);
        GoldenCoin_Amount = GoldenCoin_Amount + GoldenCoin_Amount * PetAdditionValue + GoldenCoin_Amount * RoleAdditionValue;

        float ItemCoinbonus = ItemsAssetManageer.Coinbonus;
        GoldenCoin_Amount = GoldenCoin_Amount + GoldenCoin_Amount * ItemCoinbonus;

        return (int)GoldenCoin_Amount;
    }

    /// <summary>
    /// 获取最高记录
    /// </summary>
    /// <returns></returns>
    public int GetHighScore()
    {
        // Endless runs and the other modes keep separate high scores.
        return GameFlow.Instance.mode == GameFlow.GameMode.Endless ? SaveDataManager.HighScoreInEndless : SaveDataManager.HighScore;
    }

    /// <summary>
    /// 获取最高距离
    /// </summary>
    /// <returns></returns>
    public int GetMaxDistance()
    {
        // Distance has a single record, whatever the mode.
        return SaveDataManager.MaxDistance;
    }

    /// <summary>
    /// 刷新最高距离记录
    /// </summary>
    /// <returns>申请结果 1：申请成功  0：申请失败</returns>
    public int RefreshMaxDistance(int finalDistance)
    {
        // Only a strictly greater distance counts, so matching the record returns 0 and leaves it
        // unchanged.
        if (finalDistance > SaveDataManager.MaxDistance)
        {
            SaveDataManager.MaxDistance = finalDistance;
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// 刷新最高记录
    /// </summary>
    /// <param name="finalScore">最终分数</param>
    /// <returns>返回结果 0：作废 1：不作废</returns>
    public int RefreshHighScore(int finalScore)
    {
        // Follows the same strictly-greater rule as distance, but against the record for the
        // current mode, and returns 1 only after storing the new record.
        if (GameFlow.Instance.mode == GameFlow.GameMode.Endless)
        {
            var b = finalScore > SaveDataManager.HighScoreInEndless ? 1 : 0;
            if (b == 1)
            {
                SaveDataManager.HighScoreInEndless = finalScore;
            }
            return b;
        }
        else
        {
            var b = finalScore > SaveDataManager.HighScore ? 1 : 0;
            if (b == 1)
            {
                SaveDataManager.HighScore = finalScore;
            }
            return b;
        }
    }

    /// <summary>记录各种数据的总和 </summary>
    public void SumOfData(int finalCoin, int petChip, int luckyCoin, int diamond)
    {
        //金币数据
        SaveDataManager.CoinCount += finalCoin;
        //宠物碎片
        SaveDataManager.CollectPetchip += petChip;
        //幸运金币
        SaveDataManager.LuckyCoinCount += luckyCoin;
        //灵石
        SaveDataManager.DiamondCount += diamond;
    }
    #endregion


    /// <summary>
    ///获取 关卡结算UI界面的数据
    /// </summary>
    public Dictionary<string, int> GetBalanceData()
    {

        SettlementData OneTurnData = GameFlow.Instance.OneTurnData;
        Dictionary<string, int> BalanceData_Dic = new Dictionary<string, int>();

        // Order matters here: the high score and max distance are read before RefreshHighScore and
        // RefreshMaxDistance run. So highScore and maxDistance report the records as they stood
        // before this run, while the two flags tell whether this run replaced them.
        int finalScore = FinalScore();//最终分数

        int goldCoin = GameGetGoldCoin(finalScore);//金币数量

        int highScore = GetHighScore();//最高分数

        int maxDistance = GetMaxDistance();//最大距离

        int isRefreshHighScore = RefreshHighScore(finalScore);//是否刷新分数记录

        int isRefreshMaxDistance = RefreshMaxDistance(OneTurnData.meters);//是否刷新距离记录

        int finalMeter = OneTurnData.meters;//最终距离

        int luckyCoin = OneTurnData.luckyCoins;// 幸运金币数量

        int petChip = OneTurnData.petDebris;

        int diamond = OneTurnData.diamonds;

        BalanceData_Dic.Add("finalScore", finalScore);
        BalanceData_Dic.Add("goldCoin", goldCoin);
        BalanceData_Dic.Add("highScore", highScore);
        BalanceData_Dic.Add("maxDistance", maxDistance);
        BalanceData_Dic.Add("isRefreshHighScore", isRefreshHighScore);
        BalanceData_Dic.Add("isRefreshMaxDistance", isRefreshMaxDistance);
        BalanceData_Dic.Add("finalMeter", finalMeter);
        BalanceData_Dic.Add("luckyCoin", luckyCoin);
        BalanceData_Dic.Add("diamond", diamond);
        BalanceData_Dic.Add("petChip", petChip);
        BalanceData_Dic.Add("currentScore", CurrentScore());
        // These are base coins without any bonus, computed from the final score the same way
        // GameGetGoldCoin starts; for example, 19129 gives 225.
        BalanceData_Dic.Add("currentCoin", (int)(finalScore / PERCENT_COIN));
        //记录获取各种数据的总和
        SumOfData(goldCoin, petChip, luckyCoin, diamond);
        // SumOfData has already added goldCoin, petChip, luckyCoin and diamond to save data, so
        // each call credits the run again, and a later call finds the records already raised.
        return BalanceData_Dic;
    }
    /// <summary>
    /// 抽取等级对应的道具
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetLevelReward(int level)
    {//传入等级 根据等级对应的权重抽取道具
        // Maps reward id to weight for every row of this level; Dictionary.Add throws
        // ArgumentException if the same reward id appears twice for one level.
        Dictionary<int, float> ld = new Dictionary<int, float>();
        for (int i = 0; i < LevelRewardList.Count; i++)
        {
            if (LevelRewardList[i].LevelID == level)
            {
                ld.Add(LevelRewardList[i].RewardID, LevelRewardList[i].Weight);
            }
        }
        // The chosen id is granted at once through DrawRewardItem, then returned so the caller
        // knows which reward was given.
        int ie = Helper.GetRandomByWeight(ld);
        DrawRewardItem(ie);
        return ie;
    }
    /// <summary>
    /// 获取等级奖励里的道具列表
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public Dictionary<GameCommon.RewardData.eRewardType, int> GetLevelRewardList(int level)
    {//传入等级 根据等级对应的权重抽取道具
        // Gathers every reward type that any of the level's rewards can contain. The indexer
        // overwrites, so a type found in several rewards appears once, and every value is -1
        // rather than an amount.
        Dictionary<GameCommon.RewardData.eRewardType, int> ld = new Dictionary<GameCommon.RewardData.eRewardType, int>();

        List<int> kvplist = new List<int>();
        for (int i = 0; i < LevelRewardList.Count; i++)
        {
            if (LevelRewardList[i].LevelID == level)
            {

                Dictionary<GameCommon.RewardData.eRewardType, int> klist = GetRewardList(LevelRewardList[i].RewardID);
                foreach (KeyValuePair<GameCommon.RewardData.eRewardType, int> kv in klist)
                {
                    ld[kv.Key] = -1;
                }
            }
        }

        return ld;
    }

    public string GetRewardTypeNameForUI(string type)
    {
        string typeName = string.Empty;
        // Compares against enum member names as strings, so the input must match the member's
        // exact spelling; the Power branch also accepts the extra key "UI_BuyScu_Blood".
        if (type == GameCommon.RewardData.eRewardType.Coin.ToString())
        {
            typeName = "金币";
        }
        else if (type == GameCommon.RewardData.eRewardType.Diamond.ToString())
        {
            typeName = "灵石";
        }
        else if ((type == GameCommon.RewardData.eRewardType.Power.ToString()) || type == "UI_BuyScu_Blood")
        {
            typeName = "体力";
        }
        else if (type == GameCommon.RewardData.eRewardType.Relay.ToString())
        {
            typeName = "角色接力";
        }
        else if (type == GameCommon.RewardData.eRewardType.Ghost.ToString())
        {
            typeName = "幽灵药剂";
        }
        else if (type == GameCommon.RewardData.eRewardType.Sprint.ToString())
        {
            typeName = "开局冲刺";
        }
        else if (type == GameCommon.RewardData.eRewardType.Magnet_Global.ToString())
        {
            typeName = "全局吸铁石";
        }
        else if (type == GameCommon.RewardData.eRewardType.Shiled.ToString())
        {
            typeName = "护盾";
        }
        else if (type == GameCommon.RewardData.eRewardType.Luckycoin.ToString())
        {
            typeName = "幸运金币";
        }
        else if (type == GameCommon.RewardData.eRewardType.Apple.ToString())
        {
            typeName = "苹果";
        }
        else if (type == GameCommon.RewardData.eRewardType.Watermelon.ToString())
        {
            typeName = "西瓜";
        }
        else if (type == GameCommon.RewardData.eRewardType.Milk.ToString())
        {
            typeName = "牛奶";
        }
        else if (type == GameCommon.RewardData.eRewardType.Cooky.ToString())
        {
            typeName = "饼干";
        }
        else if (type == GameCommon.RewardData.eRewardType.Leaf.ToString())
        {
            typeName = "树叶";
        }
        else if (type == GameCommon.RewardData.eRewardType.Sardine.ToString())
        {
            typeName = "沙丁鱼";
        }
        else if (type == GameCommon.RewardData.eRewardType.Prawn.ToString())
        {
            typeName = "牡丹虾";
        }


        // Stays an empty string when the type matches none of the branches.
        return typeName;
    }
}
