/// <summary>
/// Player variant that adds a third jump stage: Jump_3 is registered and can follow Jump_2 or Fall,
/// matching the JumpingFlag 2 case in P1_Behaviour's touch handling.
/// </summary>
public class P4_Behaviour : P1_Behaviour
{
    protected override void SetUpFSM()
    {
        base.SetUpFSM();

        AddState(new P_Jump_3State((long)StateMachine.StateType.Jump_3));

        AddTransition((long)StateMachine.StateType.Jump_2, (long)StateMachine.StateType.Jump_3);
        AddTransition((long)StateMachine.StateType.Fall, (long)StateMachine.StateType.Jump_3);
    }
}
