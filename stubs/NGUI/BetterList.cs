// Stand-in for NGUI's BetterList<T>: NGUI's list type (the scripts only create one).
public class BetterList<T>
{
}
