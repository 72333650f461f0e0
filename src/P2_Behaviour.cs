/// <summary>
/// Player with the same touch input, states and transitions as P1_Behaviour.
/// </summary>
public class P2_Behaviour : P1_Behaviour
{

}
