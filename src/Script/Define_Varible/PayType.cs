/// <summary>
/// 支付货币（与 GameFlow.Pay 的类型一致：1 金币，2 钻石）
/// </summary>
public enum PayType
{
    Coin = 1,
    Diamond = 2,
}
