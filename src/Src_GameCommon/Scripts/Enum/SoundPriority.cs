namespace GameCommon
{
    /// <summary>
    /// 声音播放通道（AudioController.Play 的 AudioType）
    /// </summary>
    public enum SoundPriority
    {
        /// <summary>
        /// UI 音频通道
        /// </summary>
        High = 2,
        /// <summary>
        /// 点击音频通道
        /// </summary>
        Static = 6,
    }
}
