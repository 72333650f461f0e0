/// <summary>
/// 角色（跑酷主角）状态机的状态编号。P1_Behaviour.SetUpFSM 用它添加状态。
/// </summary>
public static class StateMachine
{
    /// <summary>
    /// PlayerBehaviour casts these values to long for SetState and CurrentState, so each value must
    /// stay unique.
    /// </summary>
    public enum StateType
    {
        /// <summary>
        /// Run is 0, the default of an unset StateType value.
        /// </summary>
        Run = 0,
        Jump_1 = 1,
        Jump_2 = 2,
        Jump_3 = 3,         //PetBehaviour 的三段跳技能用 3 添加 P_Jump_3State
        Fall = 4,
        Slide = 5,
        Stand = 6,
        Idle1 = 7,
        JumpOnMonster = 8,
        SlideRoad = 9,
        DeadFall = 10,
        FallForce = 11,
        Fly = 12,
        JumpFly = 13,
        Gliding = 14,       //P3_Behaviour
        Chaining = 15,
        TravelTime = 16,
        RewardTime = 17,
        ClimbingWall = 18,
        GraspingRope = 19,

        //以下状态只在判断里出现，没有哪个角色添加它们，状态机不会处于这些状态
        Drill = 20,
        Balance = 21,
        CarEnter = 22,
        Transition = 23,
        Magnet = 24,
        Lava = 25,
        Ham = 26,
        NonGrotunidae = 27,
        NonGrotunidaeBurn = 28,
    }
}
