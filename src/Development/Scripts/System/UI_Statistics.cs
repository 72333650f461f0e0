/*
 * Sends analytics events through JavaCommunication: purchase counts, food purchases and
 * first-payment markers. Amount- and food-based helpers build the event name with string.Format.
 * Each first-time helper sends its event only while its own save-data key is absent, then saves
 * that key. The three keys are independent, so each fires at most once per save.
 */
using GameCommon;
using UnityEngine;

/// <summary>
/// 游戏统计类。统计游戏充值，点击购买、升级功能的次数情况。
/// 统计玩家第一次付费时间。统计玩家第一次付费点。
/// 
/// </summary>
public class UI_Statistics
{

    /// <summary>
    /// key is a format string whose {0} receives the amount. For example, "buy{0}" with 30 sends
    /// "buy30". The coin and blood variants below work the same way.
    /// </summary>
    public static void RecordDoBuyDiamond(string key, int mMoneyPayNum)
    {
        JavaCommunication.Instance.OnTDEvent(string.Format(key, mMoneyPayNum), string.Empty);
    }

    public static void RecordDoBuyCoin(string key, int mMoneyPayNum)
    {
        JavaCommunication.Instance.OnTDEvent(string.Format(key, mMoneyPayNum), string.Empty);
    }
    public static void RecordDoBuyBlood(string key, int mMoneyPayNum)
    {
        JavaCommunication.Instance.OnTDEvent(string.Format(key, mMoneyPayNum), string.Empty);
    }
    /// <summary>
    /// Food types missing from GetFoodName yield null, and then nothing is recorded.
    /// </summary>
    public static void RecordPurchase(PetFoodData.FoodType mFoodType, int count, double price)
    {
        string foodname = GetFoodName(mFoodType);
        if (!string.IsNullOrEmpty(foodname))
        {
            JavaCommunication.Instance.OnTDItemPurchase(foodname, count, price);
        }
    }
    public static void RecordDoBuyFood(PetFoodData.FoodType mFoodType)
    {
        string key = "点击购买{0}次数";
        string foodname = GetFoodName(mFoodType);
        if (!string.IsNullOrEmpty(foodname))
        {
            JavaCommunication.Instance.OnTDEvent(string.Format(key, foodname), string.Empty);
        }
    }
    /// <summary>
    /// Returns null for any food type not listed, which callers treat as "do not record".
    /// </summary>
    private static string GetFoodName(PetFoodData.FoodType mFoodType)
    {
        string foodname = null;
        if (mFoodType == GameCommon.PetFoodData.FoodType.Apple)
        {
            foodname = "苹果";
        }
        else if (mFoodType == GameCommon.PetFoodData.FoodType.Cooky)
        {
            foodname = "饼干";
        }
        else if (mFoodType == GameCommon.PetFoodData.FoodType.Leaf)
        {
            foodname = "树叶";
        }
        else if (mFoodType == GameCommon.PetFoodData.FoodType.Milk)
        {
            foodname = "牛奶";
        }
        else if (mFoodType == GameCommon.PetFoodData.FoodType.Prawn)
        {
            foodname = "牡丹虾";
        }
        else if (mFoodType == GameCommon.PetFoodData.FoodType.Sardine)
        {
            foodname = "沙丁鱼";
        }
        else if (mFoodType == GameCommon.PetFoodData.FoodType.Watermelon)
        {
            foodname = "西瓜";
        }
        return foodname;
    }
    public static void RecordUserFirstTimePayTime()
    {
        if (!SaveDataManager.IsExistKey("RecordUserFirstTimePayTime"))
        {
            // Measures time since the app started, in minutes. For example, 150 seconds reports
            // "2.5".
            float time = Time.realtimeSinceStartup;
            float t = time / 60;
            JavaCommunication.Instance.OnTDEvent("玩家首次付费时间", t.ToString());

            // Only the existence of the key is checked later; the stored value is never read here.
            SaveDataManager.SaveData("RecordUserFirstTimePayTime", "RecordUserFirstTimePayTime");
        }
    }
    public static void RecordUserFirstTimePayPoint(string key)
    {
        if (!SaveDataManager.IsExistKey("RecordUserFirstTimePayPoint"))
        {
            JavaCommunication.Instance.OnTDEvent(key, string.Empty);

            SaveDataManager.SaveData("RecordUserFirstTimePayPoint", "RecordUserFirstTimePayPoint");
        }
    }
    public static void RecordUserFirstTimePayGoods(string key)
    {
        if (!SaveDataManager.IsExistKey("RecordUserFirstTimePayGoods"))
        {
            JavaCommunication.Instance.OnTDEvent(key, string.Empty);

            SaveDataManager.SaveData("RecordUserFirstTimePayGoods", "RecordUserFirstTimePayGoods");
        }
    }
}
