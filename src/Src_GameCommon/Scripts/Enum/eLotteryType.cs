namespace GameCommon
{
    /// <summary>
    /// 幸运转盘的格子（格子物体按此命名，数值为格子序号）
    /// </summary>
    public enum eLotteryType
    {
        Coin100 = 0,
    }
}
