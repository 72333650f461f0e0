/// <summary>
/// Static accessors for task and progress counters kept in SaveDataHelper storage under fixed
/// string keys. Each property reads and writes a single value, with a default when none is stored.
/// setSaveData adds to a stored count instead of replacing it. The daily and time-limited task
/// slots build their keys by appending a slot number to a prefix.
/// </summary>
public class TmpSaveData
{
    private const string key_onlineTime = "key_onlineTime";            //在線時間
    private const string key_dailyProgress = "key_dailyProgress";   //每日進度
    private const string key_timeProgress = "key_timeProgress";      //時限進度
    private const string key_currentTimeNum = "key_currentTimeNum";     //當前時限任務key
    private const string key_playGameTimes = "key_playGameTimes";      //遊戲次數
    private const string key_settlementPoint = "key_settlementPoint";   //分數結算
    private const string key_buyRandomProp = "key_buyRandomProp";            //購買道具次數
    private const string key_daily = "key_daily";                     //每日任務key
    private const string key_time = "key_time";                       //時限任務key
    

    /// <summary>
    /// 結算分數_實時增加
    /// </summary>
    public static int settlementPoint
    {
        get { return SaveDataHelper.GetInt(key_settlementPoint, 0); }
        set { SaveDataHelper.SetInt(key_settlementPoint, value); }
    }

    /// <summary>
    /// 遊戲次數-實時增加
    /// </summary>
    public static int playGameTimes
    {
        get { return SaveDataHelper.GetInt(key_playGameTimes, 0); }
        set { SaveDataHelper.SetInt(key_playGameTimes, value); }
    }

    /// <summary>
    /// 時限key
    /// </summary>
    public static int currentTimeNum
    {
        // Defaults to -1 rather than 0 when nothing is stored.
        get { return SaveDataHelper.GetInt(key_currentTimeNum, -1); }
        set { SaveDataHelper.SetInt(key_currentTimeNum, value); }
    }

    /// <summary>
    /// 購買隨機道具-實時增加
    /// </summary>
    public static int buyRandomProp
    {
        get { return SaveDataHelper.GetInt(key_buyRandomProp, 0); }
        set { SaveDataHelper.SetInt(key_buyRandomProp, value); }
    }

    /// <summary>
    /// 在線時間，實時增加
    /// </summary>
    public static float onlineTime
    {
        get { return SaveDataHelper.GetFloat(key_onlineTime, 0.0f); }
        set { SaveDataHelper.SetFloat(key_onlineTime, value); }
    }


    /// <summary>
    /// 統一調用，不實時增加的任務數據
    /// </summary>
    /// <param name="key"></param>
    /// <param name="count"></param>
    public static void setSaveData(string key, int count)
    {
        // Accumulates rather than replaces: with 3 stored, setSaveData(key, 2) stores 5, and an
        // unset key counts as 0.
        SaveDataHelper.SetInt(key, count + getSavaData(key));
    }
    public static int getSavaData(string key)
    {
        return SaveDataHelper.GetInt(key, 0);
    }
    public static void clearData(string key)
    {
        // Resets to zero rather than deleting the key, so getSavaData then returns 0 either way.
        SaveDataHelper.SetInt(key, 0);
    }










    


    /// <summary>
    /// 每日任務
    /// </summary>
    /// <param name="key"></param>
    /// <param name="id"></param>
    public static void setDailyID(int key, int id)
    {
        // The slot number is appended to the prefix, so slot 3 uses key_daily3; getDailyID returns
        // 0 for an unset slot.
        SaveDataHelper.SetInt(key_daily + key, id);
    }
    public static int getDailyID(int key)
    {
        return SaveDataHelper.GetInt(key_daily + key, 0);
    }

    public static void setDailyProgress(int key, float progress)
    {
        // Progress for slot 2 is stored under key_dailyProgress2, separate from that slot's ID
        // key.
        SaveDataHelper.SetFloat(key_dailyProgress + key, progress);
    }
    public static float getDailyProgress(int key)
    {
        return SaveDataHelper.GetFloat(key_dailyProgress + key, 0);
    }



    /// <summary>
    /// 時限任務
    /// </summary>
    /// <param name="key"></param>
    /// <param name="id"></param>
    public static void setTimeID(int key, int id)
    {
        // Same scheme as the daily slots with the key_time prefix, for example key_time1 for slot
        // 1.
        SaveDataHelper.SetInt(key_time + key, id);
    }
    public static int getTimeID(int key)
    {
        return SaveDataHelper.GetInt(key_time + key, 0);
    }

    public static void setTimeProgress(int key, float progress)
    {
        // Progress for a time-limited slot goes under key_timeProgress plus the slot number, and
        // reads default to 0.
        SaveDataHelper.SetFloat(key_timeProgress + key, progress);
    }
    public static float getTimeProgress(int key)
    {
        return SaveDataHelper.GetFloat(key_timeProgress + key, 0);
    }
}
