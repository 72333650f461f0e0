/// <summary>
/// 剧情对话中人物立绘的位置
/// </summary>
public enum LocalPosition
{
    /// <summary>
    /// None is the first member, so it is the default value (0).
    /// </summary>
    None,
    Left_Left,
    Left_Middle,
    Left_Right,
    Right_Left,
    Right_Middle,
    Right_Right,
}
