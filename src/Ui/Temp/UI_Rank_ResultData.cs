/*
 * Supplies rank figures to the result screen. On Start it builds the local leaderboard and keeps
 * the player's rank. Its other methods compare that rank with the history rank in save data, where
 * a smaller number is better.
 */
using UnityEngine;
using GameCommon;

[RequireComponent(typeof(UI_Rank_NetWorkLoader))]
[RequireComponent(typeof(UI_Rank_LocalLoader))]
public class UI_Rank_ResultData : MonoBehaviour
{
    private UI_Rank_LocalLoader mLocalLoader;
    private UI_Rank_NetWorkLoader mNetWorkLoader;
    private int mMyRank;

    void Start()
    {
        mLocalLoader = GetComponent<UI_Rank_LocalLoader>();
        mNetWorkLoader = GetComponent<UI_Rank_NetWorkLoader>();
        var result = mLocalLoader.GetDataList();
        mMyRank = mLocalLoader.GetMyRank();
    }

    public int GetRankOffset()
    {
        return Mathf.Abs(mMyRank - GetBeforeRank());
    }

    public bool IsRankUp()
    {
        return mMyRank < GetBeforeRank();
    }

    public int  GetMyRank()
    {
        return mMyRank;
    }

    public void SaveNewRank()
    {
        SaveDataManager.HistoryHighestRank = mMyRank;
    }

    public int GetBeforeRank()
    {
        return SaveDataManager.HistoryHighestRank;
    }
}
