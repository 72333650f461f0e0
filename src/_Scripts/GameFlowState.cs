/// <summary>
/// GameFlow 状态机的状态编号（GameFlow.SetUpFSM 添加）。
/// </summary>
public enum GameFlowState
{
    E_Start = 0,
    E_RunReady = 1,
    E_RunEnd = 2,
    E_Level = 3,
    E_Endless = 4,
    E_Travel = 5,
    E_Reward = 6,
    /// <summary>
    /// No member has the value 7, so from here on the values do not match the positions.
    /// </summary>
    E_Wait = 8,
    E_GuideMode = 9,
    E_BossMode = 10,
}
