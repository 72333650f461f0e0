using UnityEngine;
using GameCommon;

/// <summary>
/// State with no behaviour of its own. Each override only passes the call through to FSMState.
/// </summary>
public class G_StartState : FSMState<GameFlow>
{	
    /**
	 * @brief construct function of G_Start
	 */
	public G_StartState(long id) : base(id) 
	{
	}

    /**
	 * @brief called when G_Start enter
	 * @param owner the GameFlow instance
	 */
    public override void Enter(GameFlow owner)
    {
        base.Enter(owner);

    }
    /**
    * @brief called when G_Start start running
    * @param owner the GameFlow instance
    */
    public override void Run(GameFlow owner)
    {
        base.Run(owner);
        
    }
    /**
    * @brief called when G_Start exit
    * @param owner the GameFlow instance
    */
    public override void Exit(GameFlow owner)
    {
        base.Exit(owner);
    }
}
