/// <summary>
/// 宠物状态机的状态编号（PetBehaviour.SetUpFSM 添加）。
/// Pet_FallState 落地后回到跑动，Pet_Jump2State 结束后下落。
/// </summary>
public enum EPetState
{
    PET_Run = 0,
    PET_Jump1 = 1,
    PET_Jump2 = 2,
    PET_Jump3 = 3,
    PET_Fall = 4,
    PET_Stand = 6,

    //只在 P_BaseState 的判断里出现，宠物状态机不添加
    PET_Slew = 7,
    PET_Collide = 8,
}
