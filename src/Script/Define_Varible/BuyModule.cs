/// <summary>
/// 购买成功界面展示的购买内容（数值作为展示数量）
/// </summary>
public enum BuyModule
{
    /// <summary>
    /// 一只宠物
    /// </summary>
    Pet = 1,
}
