/*
 * Builds the endless-mode leaderboard from local data. GetDataList runs Handle, which does one of
 * two things. On a new day, or when no cache exists, it rebuilds the board from the "Rank" config
 * table plus the local player. Otherwise it reloads the board from save data. It then sorts,
 * numbers and caches the board and trims it to the top mMaxCount. Players scored near the local
 * player may follow, and null placeholders are inserted as separators. GetMyRank and GetMyIndex
 * read the local player's entry from that stored list.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCommon;
using System.Linq;
using System;


public class UI_Rank_LocalLoader : MonoBehaviour
{
    /// <summary>
    /// Each cached entry is kept under "Rank_List" plus its position as "id_rank_name_score", and
    /// the number of entries is kept under "Rank_List_Count".
    /// </summary>
    private const string KEY_RANK_LIST = "Rank_List";
    private const string KEY_RANK_LIST_COUNT = "Rank_List_Count";
    private const char KEY_CACHE_DATA_SPLIT = '_';

    private List<UI_Rank_ListItem.UI_Rank_ListItemData> mResult;
    private static int mMaxCount = 100;
    private static int mSimilarPlayerCount = 4;

    /// <summary>
    /// Evaluates to {10, 51, 102}, because mMaxCount is declared above it and is already 100.
    /// </summary>
    private static int[] mPointIndex = new int[] { 10, mMaxCount / 2 + 1, mMaxCount / 1 + 2 };

    private void Handle()
    {
        // IsNeedResetRank also records today's day. Only the first call of a new day rebuilds with
        // fresh random bonuses. Later calls that day read the cache.
        var isReset = IsNeedResetRank();
        var list = isReset
      ? LoadFromConfigTable()
      : LoadFromCache();
        var result = new List<UI_Rank_ListItem.UI_Rank_ListItemData>();
        if (isReset)
        {
            CalculateRandomScore(list, result);
        }
        else
        {
            CalculateScore(list, result);
        }
        Sort(result);
        // Rank is position + 1 and index is position. Both are set before trimming and null
        // insertion, so index refers to the full sorted list, not to mResult.
        SetRank(result);
        if (isReset)
        { UpdateCache(result); }
        MatchBefore100(result);
        mResult = result;
    }

    private void OnDestroy()
    {
        if (mResult != null)
            mResult.Clear();
        mResult = null;
    }

    private List<Rank> LoadFromConfigTable()
    {
        var dataList = DataFileManager.Instance.GetData<Rank>("Rank");
        AddMeToList(dataList);
        return dataList;
    }

    private List<Rank> LoadFromCache()
    {
        var result = new List<Rank>();
        var tempCount = SaveDataManager.GetSavaData(KEY_RANK_LIST_COUNT);
        for (var i = 0; i < tempCount; i++)
        {
            var key = KEY_RANK_LIST + i;
            var data = ParseCacheData(key);
            var rankData = new Rank();
            // The name may itself contain '_', so the parts between the second and the last field
            // are rejoined. For example, "5_3_a_b_120" gives the name "a_b".
            rankData.PlayerName = string.Join(KEY_CACHE_DATA_SPLIT.ToString(), data, 2, data.Length - 3);
            rankData.ID = int.Parse(data[0]);
            // The local player's cached name and score are replaced with current save values, so a
            // new high score shows without a rebuild. The cached rank field is ignored because
            // SetRank recomputes it.
            if (IsMe(rankData.ID))
            {
                rankData.PlayerName = GetMyName;
                rankData.BaseScore = GetMyScore;
            }
            else
            {
                rankData.BaseScore = int.Parse(data[data.Length - 1]);
            }
            result.Add(rankData);
        }

        return result;
    }

    public List<UI_Rank_ListItem.UI_Rank_ListItemData> GetDataList()
    {
        Handle();
        return mResult;
    }

    private void UpdateCache(List<UI_Rank_ListItem.UI_Rank_ListItemData> result)
    {
        // This runs before MatchBefore100, so the full sorted list is stored, not the trimmed one.
        var tempIndex = 0;
        foreach (var rankItem in result)
        {
            var key = (KEY_RANK_LIST + tempIndex);
            if (SaveDataManager.IsExistKey(key))
            {
                SaveDataManager.DeleteKey(key);
            }
            var tempData = CreateSaveCacheData(rankItem.id, rankItem.rank,
      rankItem.name, rankItem.score);
            SaveDataManager.SaveData(WWW.EscapeURL(KEY_RANK_LIST + tempIndex), tempData);
            tempIndex++;
        }
        if (SaveDataManager.IsExistKey(KEY_RANK_LIST_COUNT))
        {
            SaveDataManager.DeleteKey(KEY_RANK_LIST_COUNT);
        }

        SaveDataManager.SetSaveData(KEY_RANK_LIST_COUNT, result.Count);
    }


    private void MatchPoint(List<UI_Rank_ListItem.UI_Rank_ListItemData> result)
    {
        var tempPointCount = mPointIndex == null ? 0 : mPointIndex.Length;
        // Inserting null at 10 and then at 51 puts separators after rank 10 and after rank 50.
        // This shifts ranks 51..100 to positions 52..101.
        for (var i = 0; i < mMaxCount + tempPointCount; i++)
        {
            if (IsPoint(i))
            {
                result.Insert(i, null);
            }
        }
        var myData = (from x in result where x != null && IsMe(x.id) select x).ToArray().First();
        // After those inserts, result[100] holds the entry ranked 99. If the player does not beat
        // it, or ranks past 100, a third null goes at 102, just after the top block and before any
        // appended neighbours.
        if (!Before100(result[mMaxCount].score) || myData.rank > mMaxCount)
        {
            result.Insert(mPointIndex[2], null);
        }
    }

    private void Sort(List<UI_Rank_ListItem.UI_Rank_ListItemData> result)
    {
        result.Sort((r1, r2) => { return r2.score.CompareTo(r1.score); });
    }


    private void SetRank(List<UI_Rank_ListItem.UI_Rank_ListItemData> result)
    {
        for (var i = 0; i < result.Count; i++)
        {
            var item = result[i];
            item.rank = i + 1;
            item.index = i;
        }
    }


    private void CalculateRandomScore(List<Rank> list, List<UI_Rank_ListItem.UI_Rank_ListItemData> result)
    {

        for (var i = 0; i < list.Count; i++)
        {
            var rankData = list[i];
            var resultListData = new UI_Rank_ListItem.UI_Rank_ListItemData();

            resultListData.name = rankData.PlayerName;
            resultListData.id = rankData.ID;
            if (IsMe(resultListData.id))
            {
                resultListData.score = rankData.BaseScore;
                resultListData.isMe = true;
            }
            else
            {
                // Other players get a bonus of 0 to 199, because the int overload excludes the
                // upper bound. The local player keeps the real score.
                resultListData.score = rankData.BaseScore + UnityEngine.Random.Range(0, 200);
            }
            result.Add(resultListData);
        }
    }

    private void CalculateScore(List<Rank> list, List<UI_Rank_ListItem.UI_Rank_ListItemData> result)
    {
        for (var i = 0; i < list.Count; i++)
        {
            var rankData = list[i];
            var resultListData = new UI_Rank_ListItem.UI_Rank_ListItemData();
            resultListData.name = rankData.PlayerName;
            resultListData.score = rankData.BaseScore;
            resultListData.id = rankData.ID;
            resultListData.isMe = IsMe(resultListData.id);
            result.Add(resultListData);
        }
    }

    private bool IsPoint(int index)
    {
        return index == mPointIndex[0] || index == mPointIndex[1];
    }

    private bool IsNeedResetRank()
    {
        return IsDateChange() || !IsExistCacheData();
    }

    private bool IsRankChange()
    {
        return false;
    }

    private bool IsExistCacheData()
    {
        return SaveDataManager.IsExistKey(KEY_RANK_LIST_COUNT);
    }

    private bool IsDateChange()
    {
        DateTime dateTime = System.DateTime.Now;
        // Only the day of the month is compared. A differing or missing value is overwritten with
        // today's, so the method returns true once and then false for the rest of that day.
        float nowDate = dateTime.Day;

        if (SaveDataManager.IsExistKey("Key_Date"))
        {
            if (SaveDataManager.DateDay == nowDate)
                return false;
            else
            {
                SaveDataManager.DateDay = nowDate;
                return true;
            }
        }

        else
        {
            SaveDataManager.DateDay = nowDate;
            return true;
        }
    }

    private bool IsMe(int id)
    {
        // -1 is the ID that AddMeToList gives the local player.
        return id == -1;
    }

    private void AddMeToList(List<Rank> list)
    {
        var me = new Rank();
        me.PlayerName = GetMyName;
        me.BaseScore = GetMyScore;
        me.ID = -1;
        list.Add(me);
    }

    private bool Before100(int score)
    {
        var myScore = GetMyScore;
        return myScore > score;
    }


    private void MatchBefore100(List<UI_Rank_ListItem.UI_Rank_ListItemData> result)
    {
        if (result.Count > 0)
        {
            // Keeps only the top mMaxCount when the player beats the 100th entry or already sits
            // inside the top 100. Otherwise the nearby players are collected before the cut, since
            // they lie past it, and then appended after it.
            if (Before100(result[mMaxCount - 1].score) || result.First(x => x != null && IsMe(x.id)).index < mMaxCount)
            {
                result.RemoveRange(mMaxCount, result.Count - mMaxCount);
            }
            else
            {
                var data = FindSimilarPlayer(result);
                result.RemoveRange(mMaxCount, result.Count - mMaxCount);
                result.AddRange(data);
            }
            MatchPoint(result);
        }
    }

    private int GetMyScore
    {
        get { return SaveDataManager.HighScoreInEndless; }
    }

    private string GetMyName
    {
        get { return SaveDataManager.EndLessModePlayerName; }
    }

    private List<UI_Rank_ListItem.UI_Rank_ListItemData> FindSimilarPlayer(List<UI_Rank_ListItem.UI_Rank_ListItemData> result)
    {
        var playerList = new List<UI_Rank_ListItem.UI_Rank_ListItemData>();
        // Needs more than 104 entries; with fewer, it returns an empty list and nothing is
        // appended.
        if (result.Count > mMaxCount + mSimilarPlayerCount)
        {
            var myData = (from x in result where x != null && IsMe(x.id) select x).ToArray().First();
            // Takes up to two players just above the local player, but only at positions past 100.
            // It then fills forward from the player and finally backward, inserting at the front,
            // until five entries are held. For example, a player at index 150 yields 148 to 152. A
            // player at last index 150 gets 146 and 147 added ahead.
            for (var i = myData.index - mSimilarPlayerCount / 2; i < myData.index; i++)
            {
                if (i != myData.index && i > mMaxCount)
                {
                    playerList.Add(result[i]);
                }
            }
            playerList.Add(myData);
            var left = myData.index;
            while (left < result.Count && playerList.Count < mSimilarPlayerCount + 1)
            {
                if (!playerList.Contains(result[left]))
                {
                    playerList.Add(result[left]);
                }
                left++;
            }
            left = myData.index;
            while (left > mMaxCount && playerList.Count < mSimilarPlayerCount + 1)
            {
                if (!playerList.Contains(result[left]))
                {
                    playerList.Insert(0, result[left]);
                }
                left--;
            }
        }
        return playerList;
    }

    public int GetMyRank()
    {
        // The trimmed list contains null separators, hence the filter. This returns -1 until
        // GetDataList has produced a non-empty list.
        if (mResult != null && mResult.Count > 0)
        {
            var myData = (from x in mResult where x != null && IsMe(x.id) select x).ToArray().First();
            return myData.rank;
        }

        return -1;
    }

    public int GetMyIndex()
    {
        if (mResult != null && mResult.Count > 0)
        {
            var myData = (from x in mResult where x != null && IsMe(x.id) select x).ToArray().First();
            return myData.index;
        }

        return -1;
    }

    private string CreateSaveCacheData(int id, int rank, string name, int score)
    {
        // For example, the ID -1, rank 7, name "abc" and score 350 produce "-1_7_abc_350".
        return id + KEY_CACHE_DATA_SPLIT.ToString() +
          rank + KEY_CACHE_DATA_SPLIT.ToString() +
          name + KEY_CACHE_DATA_SPLIT.ToString() + score;
    }

    private string[] ParseCacheData(string key)
    {
        var tempDecodeValue = WWW.UnEscapeURL(SaveDataManager.GetData(key));
        return tempDecodeValue.Split(KEY_CACHE_DATA_SPLIT);
    }
}
