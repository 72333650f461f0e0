/// <summary>
/// Player variant that adds the Gliding state, reachable from Fall, on top of the P1_Behaviour
/// machine.
/// </summary>
public class P3_Behaviour : P1_Behaviour
{
    protected override void SetUpFSM()
    {
        base.SetUpFSM();

        AddState(new P_GlidingState((long)StateMachine.StateType.Gliding));

        AddTransition((long)StateMachine.StateType.Fall, (long)StateMachine.StateType.Gliding);
    }
}
