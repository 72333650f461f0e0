namespace GameCommon
{
    /// <summary>
    /// 面板按钮名
    /// </summary>
    public enum BoardButton
    {
        /// <summary>
        /// 复活面板的复活按钮
        /// </summary>
        UI_Revive_Btn,
    }
}
