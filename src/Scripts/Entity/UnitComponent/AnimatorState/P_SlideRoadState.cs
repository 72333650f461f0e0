/// <summary>
/// Starts a road slide by setting SlideFlag to 1 and playing its animation. A SlideFlag of 1 is the
/// condition P_SlideState.Run checks before it can end a slide.
/// </summary>
public class P_SlideRoadState : P_BaseState
{
    public P_SlideRoadState(long id) : base(id)
    {

    }

    public override void Enter(UnitBehaviour owner)
    {
        base.Enter(owner);
        owner.SlideFlag = 1;
        owner.AnimStats.SlideRoadAnimation();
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
