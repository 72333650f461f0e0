/// <summary>
/// A placeholder state: its Enter, Run and Exit do nothing beyond calling the P_BaseState versions.
/// </summary>
public class P_RushState : P_BaseState
{
    public P_RushState(long id) : base(id)
    {

    }

    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);

    }

    public override void Run(UnitBehaviour owner)
    {
        base.Run(owner);
    }

    public override void Exit(UnitBehaviour owner)
    {
        base.Exit(owner);
    }


}
