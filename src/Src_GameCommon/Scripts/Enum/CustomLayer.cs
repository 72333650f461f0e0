namespace GameCommon
{
    /// <summary>
    /// 自定义的阴影层级（Pawn.ShadowDepth 的步骤：1 着地，2 起跳缩小，3 下落还原）
    /// </summary>
    public enum CustomLayer
    {
        /// <summary>
        /// 下落时阴影逐渐还原到着地的距离
        /// </summary>
        ShadowDistance = 3,
    }
}
