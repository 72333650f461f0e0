/*
 * Runs the game-flow state behaviour shared by the play modes, mostly by reacting to collisions
 * between pb and scene items. Enter and Exit start the transition coroutines on the GameFlow
 * owner, and Run does nothing here. The public handlers OnGetPoint, OnMeetTrap,
 * OnTriggerSomething, OnGetItem and OutTriggerSomething branch on the item's InnerData.type to
 * credit the round data, play sounds and effects, add control components to pb, change pb's state
 * and notify tasks and achievements. The handlers share pb and the invincibility counter, and pb
 * must be assigned by a subclass before any handler runs.
 */
using UnityEngine;
using System;
using System.Collections;

public class G_BaseMode : FSMState<GameFlow>
{
    /// <summary>
    /// Nothing in this class assigns pb. OnMeetTrap and OnTriggerSomething return early while it is
    /// null, but OnGetPoint, OnGetItem and the private tread handlers use it without checking, so
    /// it must be set before those are called.
    /// </summary>
    protected PlayerBehaviour pb;
    /// <summary>
    /// Cleared to Vector3.zero by Reset and exposed through StartPosition.
    /// </summary>
    protected Vector3 startPos = Vector3.zero;
    public Vector3 StartPosition { get { return startPos; } set { startPos = value; } }

    /// <summary>
    /// totalDistance and overrunDistance are only written by Reset in this class, which sets both
    /// to zero.
    /// </summary>
    protected float totalDistance;
    protected float overrunDistance;

    /// <summary>
    /// Counts the open requests for invincibility, so overlapping sources can nest. For example, if
    /// two sources each set invincible to true and one of them later sets it to false, the counter
    /// is 1 and invincible still reads true.
    /// </summary>
    protected int invincibleCounter = 0;
    /// <summary>
    /// Reading gives true while at least one request is open. Writing true adds a request and
    /// writing false removes one.
    /// </summary>
    public bool invincible
    {
        get
        {
            if (invincibleCounter > 0)
            {
                return true;
            }
            return false;
        }
        set
        {
            // Setting false while the counter is already 0 is ignored, so the counter can never go
            // below zero.
            if (value)
            {
                invincibleCounter++;
            }
            else if (invincibleCounter > 0)
            {
                invincibleCounter--;
            }
        }
    }

    /// <summary>
    /// Reset is virtual and is called from the base constructor, so a subclass override of Reset
    /// runs before that subclass's own constructor body and field initialisers in that body have
    /// not run yet.
    /// </summary>
    public G_BaseMode(long id)
        : base(id)
    {
        Reset();
    }

    /// <summary>
    /// Returns the run values and the invincibility counter to their starting state. A subclass
    /// that overrides this should call the base version so these fields are still cleared.
    /// </summary>
    public virtual void Reset()
    {
        startPos = Vector3.zero;
        totalDistance = 0;
        overrunDistance = 0;
        invincibleCounter = 0;
    }

    /// <summary>
    /// Enter returns at once. The enter transition runs as a coroutine on the owner over the
    /// following frames.
    /// </summary>
    public override void Enter(GameFlow owner)
    {
        owner.StartCoroutine(OnEnterTransition(owner));
    }

    /// <summary>
    /// Run does no per-frame work at this level.
    /// </summary>
    public override void Run(GameFlow owner)
    {

    }

    /// <summary>
    /// Like Enter, this does not wait. The exit coroutine keeps running on the owner after the flow
    /// has already switched to the next state.
    /// </summary>
    public override void Exit(GameFlow owner)
    {
        owner.StartCoroutine(OnExitTransition(owner));
    }

    ///<summary>进入动画</summary>
    public virtual IEnumerator OnEnterTransition(GameFlow owner)
    {
        // The default transition just waits one frame. Subclasses override this to play their
        // animation.
        yield return null;
    }

    ///<summary>退出动画</summary>
    public virtual IEnumerator OnExitTransition(GameFlow owner)
    {
        yield return null;
    }

    #region 事件响应
    /// <summary>
    /// Chooses what to credit from the item type. The three coin kinds each add their own point
    /// type, play their own sound and raise the GetCoin task plus a coin-specific achievement.
    /// BigCoin adds points silently with no events. Diamond, Feather and LabattCoin bump their own
    /// counters. Any unmatched type only plays the generic pickup sound.
    /// </summary>
    public void OnGetPoint(ScenceInteractItem item)
    {
        //积分，金钱
        if (item.InnerData.type == GameCommon.InteractItemType.CopperCoin)
        {
            GameFlow.Instance.OneTurnData.AddCoinVaue(SettlementData.PointType.CopperCoin);
            AudioController.Instance.Play(GameCommon.SoundID.EatCopperCoin, false, 5);
            GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.GetCoin, 1);
            GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.GetCopperCoin, 1);
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.SilverCoin)
        {
            GameFlow.Instance.OneTurnData.AddCoinVaue(SettlementData.PointType.SilverCoin);
            AudioController.Instance.Play(GameCommon.SoundID.EatSilverCoin, false, 5);
            GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.GetCoin, 1);
            GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.GetSilverCoin, 1);
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.Coin)
        {
            GameFlow.Instance.OneTurnData.AddCoinVaue(SettlementData.PointType.Coin);
            AudioController.Instance.Play(GameCommon.SoundID.EatCoin, false, 5);
            GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.GetCoin, 1);
            GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.GetGoldCoin, 1);
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.BigCoin)
        {
            // BigCoin credits points only, with no sound, task or achievement.
            GameFlow.Instance.OneTurnData.AddCoinVaue(SettlementData.PointType.BigCoin);
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.Diamond)
        {
            // Diamonds are counted directly on the round data instead of through AddCoinVaue.
            GameFlow.Instance.OneTurnData.diamonds++;
            AudioController.Instance.Play(GameCommon.SoundID.EatGem, false, 5);
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.Feather)
        {
            GameFlow.Instance.OneTurnData.petDebris++;
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.Gem)
        {
            // Gem is credited with the BigCoin point type, and it also raises the CollectGem task.
            GameFlow.Instance.OneTurnData.AddCoinVaue(SettlementData.PointType.BigCoin);
            AudioController.Instance.Play(GameCommon.SoundID.EatGem, false, 5);
            GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.CollectGem, 1);

        }
        else if (item.InnerData.type == GameCommon.InteractItemType.LabattCoin)
        {
            GameFlow.Instance.OneTurnData.luckyCoins++;
        }
        else
        {
            // Fallback for any type that is not listed above.
            AudioController.Instance.Play(GameCommon.SoundID.EatItem, false, 5);
        }

        // Runs after the branch for every item type, including the unmatched ones.
        pb.EatCoin(item);
    }

    /// <summary>
    /// The touch side is checked before invincibility, so a hit from above is always a stomp with a
    /// bounce, even when invincibled is true. A side hit knocks the monster away only when
    /// invincibled is true, and otherwise it kills pb.
    /// </summary>
    private void OnTreadMonster(ScenceInteractItem item, bool invincibled)
    {
        // Shows the shield bounce effect only while pb carries a StartSprintControl. The effect is
        // destroyed 0.2 s after it is created.
        if (pb.GetComponent<StartSprintControl>())
        {
            EffectAssetManager.Instance.CreateEffect("hudun_tanguai", pb.gameObject.transform, (o) =>
            {
                EffectAssetManager.Instance.DestroyEffect(o, 0.2f);
            });
        }

        if (item.touchSide == ScenceInteractItem.TouchSide.Up)
        {
            (pb.GetState((long)StateMachine.StateType.JumpOnMonster) as P_Jump_MonsterState).SetParam(true);
            // The JumpOnMonster state is given its parameter (true here) on the line above, before
            // the state is entered, so it starts with that value.
            pb.SetState((long)StateMachine.StateType.JumpOnMonster);
            // The monster count goes up only on the stomp path, not when the monster is knocked
            // away.
            GameFlow.Instance.OneTurnData.monsters++;

            PathMoveControl.FlyOff(item.gameObject, false, true);

            // Spawns a gold coin at the monster's position, which then flies to pb over 0.1 s.
            ScenceInteractItem coinInt = ScenceInteractObjectManager.Instance.CreatItem(GameCommon.InteractItemType.Coin, item.gameObject.transform.position, -1);
            coinInt.gameObject.AddComponent<FlyObjControl>().FlyCoinMove(pb.gameObject.transform, 0.1f);

            OnTreadMonsterReward();
        }
        else if (invincibled)
        {
            // Hit effect placed 0.47 units above pb's position.
            EffectAssetManager.Instance.CreateEffect("Hero_daji", pb.transform.position + Vector3.up * 0.47f, (o) =>
            {
                EffectAssetManager.Instance.DestroyEffect(o, 1);
            });

            // Uses different FlyOff flags from the stomp path (true, false instead of false,
            // true).
            PathMoveControl.FlyOff(item.gameObject, true, false);

            OnTreadMonsterReward();
        }
        else
        {
            pb.Dead();
        }
    }

    /// <summary>
    /// The score is read once and then used both for the on-screen points and for the GetPoints
    /// task, so the two always match.
    /// </summary>
    private void OnTreadMonsterReward()
    {
        int score = RewardAssetManager.Instance.CurrentScore();
        UIManager.UIEventNotify(UIEventType.ShowPoints, score);

        GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.WipeSmallMonster, 1);
        GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.StampMonster, 1);
        GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.WipeMonsterCount, 1);
        GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.GetPoints, score);
    }

    /// <summary>
    /// Always spawns random coins, counts the brick for tasks and achievements and flies the block
    /// off. Only the bounce depends on the side that was touched.
    /// </summary>
    private void OnTreadBlock(ScenceInteractItem item)
    {
        BlockControl.MakeCoinByRandom(item.worldPos);

        AudioController.Instance.Play(GameCommon.SoundID.TreadMonster, false, 3);
        if (pb.GetComponent<StartSprintControl>())
        {
            EffectAssetManager.Instance.CreateEffect("hudun_tanguai", pb.gameObject.transform, (o) =>
            {
                EffectAssetManager.Instance.DestroyEffect(o, 0.2f);
            });
        }

        // A hit from below sends pb into FallForce with the effect raised 0.3 units. Any other
        // side bounces pb with JumpOnMonster set to false.
        if (item.touchSide == ScenceInteractItem.TouchSide.Down)
        {
            EffectAssetManager.Instance.CreateEffect("zhuankuai_xiaoshi", item.transform.position + Vector3.up * 0.3f, (o) =>
            {
                EffectAssetManager.Instance.DestroyEffect(o, 1);
            });
            pb.SetState((long)StateMachine.StateType.FallForce);
        }
        else
        {
            EffectAssetManager.Instance.CreateEffect("zhuankuai_xiaoshi", item.transform.position, (o) =>
            {
                EffectAssetManager.Instance.DestroyEffect(o, 1);
            });
            (pb.GetState((long)StateMachine.StateType.JumpOnMonster) as P_Jump_MonsterState).SetParam(false);
            // The parameter is false here, unlike a monster stomp, which passes true.
            pb.SetState((long)StateMachine.StateType.JumpOnMonster);
        }


        GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.WipeBricks, 1);
        GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.WipeBricks, 1);


        // The block is removed after its coins, effects and state change have been handled.
        PathMoveControl.FlyOff(item.gameObject, false, true);
    }

    /// <summary>
    /// Uses the same side rule as OnTreadBlock, but it spawns a random item instead of coins and
    /// raises no task or achievement events.
    /// </summary>
    private void OnTreadRandomBlock(ScenceInteractItem item)
    {
        EffectAssetManager.Instance.CreateEffect("organ_03_tanhuang_effect", pb.transform.position + Vector3.up * 0.1f,
            (o) =>
            {
                EffectAssetManager.Instance.DestroyEffect(o, 1);
            });

        if (item.touchSide == ScenceInteractItem.TouchSide.Down)
        {
            pb.SetState((long)StateMachine.StateType.FallForce);
        }
        else
        {
            (pb.GetState((long)StateMachine.StateType.JumpOnMonster) as P_Jump_MonsterState).SetParam(false);
            pb.SetState((long)StateMachine.StateType.JumpOnMonster);
        }

        RandomBlockControl.MakeRandomItem(item);

        PathMoveControl.FlyOff(item.gameObject, false, true);
    }
    /// <summary>
    /// Only OnMeetTrap's invincible branch calls this. Without invincibility a missile falls
    /// through to the final else there, and pb dies.
    /// </summary>
    private void OnTreadMissile(ScenceInteractItem item)
    {
        EffectAssetManager.Instance.CreateEffect("Hero_daji", pb.transform.position + Vector3.up * 0.47f,
               (o) =>
               {
                   EffectAssetManager.Instance.DestroyEffect(o, 1);
               });

        PathMoveControl.FlyOff(item.gameObject, false, true);

        GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.WipeFlybomb, 1);
    }

    /// <summary>
    /// 碰到敌人和障碍物
    /// </summary>
    public void OnMeetTrap(ScenceInteractItem item)
    {
        // OnMeetTrap ignores the collision while pb is null.
        if (!pb)
            return;

        if (invincible)
        {
            // Abyss kills pb even while invincible, and it returns before any sound or effect.
            if (item.InnerData.type == GameCommon.InteractItemType.Abyss)
            {
                pb.Dead();
                return;
            }

            // Plays the collide sound for every invincible hit except Abyss.
            AudioController.Instance.Play(GameCommon.SoundID.CollideMonster, false, 4);

            if (item.InnerData.type == GameCommon.InteractItemType.SmallMonster)
            {
                OnTreadMonster(item, true);
            }
            else if (item.InnerData.type == GameCommon.InteractItemType.Block)
            {
                OnTreadBlock(item);
            }
            else if (item.InnerData.type == GameCommon.InteractItemType.RandomBlock)
            {
                OnTreadRandomBlock(item);
            }
            else if (item.InnerData.type == GameCommon.InteractItemType.Missile)
            {
                OnTreadMissile(item);
            }
            else
            {
                // Any other trap type is knocked away with the hit effect, but no reward or task
                // is given.
                EffectAssetManager.Instance.CreateEffect("Hero_daji", pb.transform.position + Vector3.up * 0.47f, (o) =>
                {
                    EffectAssetManager.Instance.DestroyEffect(o, 1);
                });

                PathMoveControl.FlyOff(item.gameObject, true, false);
            }
        }
        else
        {
            // Every non-invincible hit plays the tread sound first, including the ones that end in
            // death.
            AudioController.Instance.Play(GameCommon.SoundID.TreadMonster, false, 3);


            if (item.InnerData.type == GameCommon.InteractItemType.SmallMonster)
            {
                OnTreadMonster(item, false);
            }
            else if (item.InnerData.type == GameCommon.InteractItemType.BigMonster)
            {
                // BigMonster kills pb whenever it is not invincible. There is no stomp case for it
                // here.
                pb.Dead();
            }
            else if (item.InnerData.type == GameCommon.InteractItemType.Block)
            {
                OnTreadBlock(item);
            }
            else if (item.InnerData.type == GameCommon.InteractItemType.RandomBlock)
            {
                OnTreadRandomBlock(item);
            }
            else
            {
                // Every type not listed above kills pb, including Missile and Abyss.
                pb.Dead();
            }
        }
    }

    /// <summary>
    /// 玩家触碰一些物体，包括蘑菇，鸭子，黑洞，绳子旋转，滑轨等等
    /// </summary>
    public void OnTriggerSomething(ScenceInteractItem item)
    {
        if (!pb)
            return;
        // While pb is in the Fly state, every trigger is ignored, so flight cannot be interrupted
        // by scene items.
        if (pb.CurrentState == (long)StateMachine.StateType.Fly)
        {
            return;
        }

        if (item.InnerData.type == GameCommon.InteractItemType.Mushroom)
        {
            EffectAssetManager.Instance.CreateEffect("organ_03_tanhuang_effect", pb.transform.position,
                (o) =>
                {
                    // The spring effect is turned to match the mushroom's rotation once it has
                    // been created.
                    o.transform.rotation = item.transform.rotation;
                    EffectAssetManager.Instance.DestroyEffect(o, 1);
                });

            // Random.Range with int arguments excludes the max, so rr is between 0 and 100. The
            // value rr <= 10 gives 11 out of 101 outcomes, about a 10.9% chance of the role's jump
            // voice.
            int rr = UnityEngine.Random.Range(0, 101);
            if (rr <= 10)
            {
                AudioController.Instance.Play(GameCommon.SoundID.JumpHigh, SaveDataManager.CurrentRoleID, false, 2);
            }

            Animation anim = Helper.GetComponentInChildren<Animation>(item.gameObject, false);
            if (anim)
            {
                anim.Play();
            }

            // If the mushroom has a move path, pb flies along it in JumpFly and falls when the
            // path ends. Otherwise pb does a plain Jump_1.
            GameCommon.IIParam_Move move = item.InnerData.GetParam<GameCommon.IIParam_Move>();
            if (move != null)
            {
                (pb.GetState((long)StateMachine.StateType.JumpFly) as P_JumpFlyState).SetParam(item.InnerData.simpleData2, move.costTime, true);
                // JumpFly is given simpleData2, the path's costTime and true before the state is
                // entered.
                pb.SetState((long)StateMachine.StateType.JumpFly);

                if (move.moveMode == GameCommon.IIParam_Move.MoveModel.WhiteCat)
                {
                    // When the WhiteCat path finishes, pb is switched to Fall.
                    pb.gameObject.AddComponent<PathMoveControl>().WhiteCatMove(move.whiteCatKey, () =>
                    {
                        pb.SetState((long)StateMachine.StateType.Fall);
                    }, false, item.transform);
                }
                else
                {
                    // The default speed is 22 in level or guide mode and 7 otherwise. A non-empty
                    // simpleData replaces it. For example, "15" gives 15 in either mode.
                    // float.Parse throws if the text is not a number.
                    float sp = GameFlow.Instance.CurrentState == (long)GameFlowState.E_Level || GameFlow.Instance.CurrentState == (long)GameFlowState.E_GuideMode ? 22 : 7;
                    string tempsp = item.InnerData.simpleData;
                    if (!string.IsNullOrEmpty(tempsp))
                    {
                        sp = float.Parse(tempsp);
                    }

                    // The path points are stored relative to the item and are turned into world
                    // positions through item.transform.
                    pb.gameObject.AddComponent<PathMoveControl>().MoveWorldBySpeed(sp, Helper.ToWorldPoints(item.transform, move.points), () =>
                    {
                        pb.SetState((long)StateMachine.StateType.Fall);
                    },false);
                }
            }
            else
            {
                pb.SetState((long)StateMachine.StateType.Jump_1);
                // Sets JumpingFlag to 1 along with the Jump_1 state.
                pb.JumpingFlag = 1;
            }

            // The Pudding sound plays for every mushroom, with or without a path.
            AudioController.Instance.Play(GameCommon.SoundID.Pudding, false, 3);
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.Fly)
        {
            AudioController.Instance.Play(GameCommon.SoundID.Fly, false, 3);

            pb.SetState((long)StateMachine.StateType.Fly);
            // Adds one invincibility request. Both path-end callbacks below remove it again when
            // pb switches to Fall.
            invincible = true;//飞行器模式，保持无敌

            GameCommon.IIParam_Move move = item.InnerData.GetParam<GameCommon.IIParam_Move>();
            if (move != null)
            {
                if (move.moveMode == GameCommon.IIParam_Move.MoveModel.WhiteCat)
                {
                    pb.gameObject.AddComponent<PathMoveControl>().WhiteCatMove(move.whiteCatKey, () =>
                    {
                        pb.SetState((long)StateMachine.StateType.Fall);
                        invincible = false;
                    }, true, item.transform);
                }
                else
                {
                    pb.gameObject.AddComponent<PathMoveControl>().MoveInWorldSpace(move.costTime, Helper.ToWorldPoints(item.transform, move.points), () =>
                    {
                        pb.SetState((long)StateMachine.StateType.Fall);
                        invincible = false;
                    },false);
                }
            }

            // The item is recycled only after its transform has been used to build the world path
            // points.
            InteractAssetManager.Instance.RecycleItem(item);

            GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.CollectFlyProps, 1);
            GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.CollectItem, 1);
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.FlyChannel)
        {

        }
        else if (item.InnerData.type == GameCommon.InteractItemType.ClimbingWall)
        {
            // A new ClimbingWallControl is added on every trigger. BlackHole and Chain first check
            // for an existing control, but this one does not.
            ClimbingWallControl wall = pb.gameObject.AddComponent<ClimbingWallControl>();
            wall.Begin(item);
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.BlackHole)
        {
            // While a BlackHoleControl is already on pb, another black-hole trigger does nothing.
            if (pb.gameObject.GetComponent<BlackHoleControl>() == null)
            {
                BlackHoleControl bh = pb.gameObject.AddComponent<BlackHoleControl>();
                bh.Begin(item);
            }
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.Chain)
        {
            // A chain starts only when the item has move data and pb has no ChainControl yet. The
            // looping slide sound plays in every case.
            GameCommon.IIParam_Move moveData = item.InnerData.GetParam<GameCommon.IIParam_Move>();
            if (moveData != null)
            {
                if (pb.gameObject.GetComponent<ChainControl>() == null)
                {
                    ChainControl cc = pb.gameObject.AddComponent<ChainControl>();
                    cc.Begin(Helper.ToWorldPoints(item.transform, moveData.points), item.InnerData.simpleData);
                }
            }

            AudioController.Instance.Play(GameCommon.SoundID.SlideLine, true, 4);
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.Transport)
        {
            AudioController.Instance.Play(GameCommon.SoundID.IntoTravel, false, 3);

            // The item's own TransportControl handles the transport. GetComponent is used without
            // a null check.
            item.GetComponent<TransportControl>().InitTransport();
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.RewardTransport)
        {
            AudioController.Instance.Play(GameCommon.SoundID.IntoTravel, false, 3);

            // The portal is recycled before the check, so it disappears even when the reward mode
            // is not entered.
            InteractAssetManager.Instance.RecycleItem(item);

            if (pb.RelayOrGhostState)
            {
                return;
            }
            // Switching GameFlow to E_Reward causes this state's Exit to run.
            GameFlow.Instance.SetState((long)GameFlowState.E_Reward);//进入惊喜奖励状态

            GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.IntoSuperMode, 1); //进入超级模式 遇到奖励传送门
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.SceneStartPoint)
        {

        }
        else if (item.InnerData.type == GameCommon.InteractItemType.Watercart)
        {
            // Stepping on the cart is paired with OutStepCart in OutTriggerSomething.
            if (item.GetComponent<WatercartControl>())
            {
                item.GetComponent<WatercartControl>().OnStepCart();
            }
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.SlideRoad)
        {
            // With SlideFlag at 0, pb simply enters the SlideRoad state. Otherwise the slide
            // controller is set up or refreshed.
            if (pb.SlideFlag == 0)
            {
                pb.SetState((long)StateMachine.StateType.SlideRoad);
            }
            else
            {
                string sp = item.InnerData.simpleData;
                if (!string.IsNullOrEmpty(sp))
                {
                    // SlideRoadSpeed is static, so the new value applies to every
                    // SlideRoadController. int.Parse throws if the text is not a whole number.
                    SlideRoadController.SlideRoadSpeed = int.Parse(sp.ToString());
                }

                // An existing controller is refreshed instead of adding a second one.
                if (pb.gameObject.GetComponent<SlideRoadController>() != null)
                {
                    pb.gameObject.GetComponent<SlideRoadController>().SetControl();
                }
                else
                {
                    pb.gameObject.AddComponent<SlideRoadController>();
                }
                
            }
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.Ponding)
        {
            // Stepping in the water is paired with OutStepWater when pb leaves.
            if (item.GetComponent<PondingControl>())
            {
                item.GetComponent<PondingControl>().OnStepWater();
            }
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.Rope)
        {
            if (item.GetComponent<RopeNodeControl>())
            {
                item.GetComponent<RopeNodeControl>().IntoRope(item);
            }
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.CameraAnimation)
        {
            // A new CameraControl is added to the follow-camera object on each trigger. The exit
            // side is handled in OutTriggerSomething.
            RuntimeGlobalValue.FollowCameraObj.AddComponent<CameraControl>().Begin(item);

        }
        else if (item.InnerData.type == GameCommon.InteractItemType.BrickDisintegrate)
        {
            if (item.GetComponent<BrickDisintegrateControl>() != null)
            {
                item.GetComponent<BrickDisintegrateControl>().SetBrick();
            }
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.Stalactite)
        {
            // Both branches play the break animation once and recycle the stalactite. The only
            // difference is that without invincibility pb dies afterwards.
            Animation anim = item.GetComponentInChildren<Animation>();
            if (invincible)
            {
                if (anim != null)
                {
                    // The wrap mode is set to Once so the break animation does not loop.
                    anim["zhongrushi_posui"].wrapMode = WrapMode.Once;
                    anim.Play("zhongrushi_posui");
                }
                InteractAssetManager.Instance.RecycleItem(item);
            }
            else
            {
                if (anim != null)
                {

                    anim["zhongrushi_posui"].wrapMode = WrapMode.Once;
                    anim.Play("zhongrushi_posui");
                }
                InteractAssetManager.Instance.RecycleItem(item);
                pb.Dead();
            }
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.TrvalAddSpeed)
        {

        }
        else if (item.InnerData.type == GameCommon.InteractItemType.Slide)
        {
            // A new SlideControl is added on every Slide trigger.
            pb.gameObject.AddComponent<SlideControl>().Begin(item);
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.EndPoint)
        {
            // Endless mode has no end point, so reaching one there does nothing. In other modes
            // the level ends through the E_Level state object, whichever mode is running.
            if (GameFlow.Instance.mode == GameFlow.GameMode.Endless)
            {
                return;
            }

            (GameFlow.Instance.GetState((long)GameFlowState.E_Level) as G_LevelMode).EndLevelGame(true, G_GuideMode.EnterMode.AfterLevel);
            GlobalEvent.NotyfyTaskChangedOther(GameCommon.TaskData.eTaskConditionType_Other.PlayInLevelMode, 1);
        }
    }

    /// <summary>
    /// 玩家拾取道具一定是拾取
    /// </summary>
    public void OnGetItem(ScenceInteractItem item)
    {
        // The pickup effect is created for every item, even for types that none of the branches
        // below handle.
        EffectAssetManager.Instance.CreateEffect("paoku_eat_daoju_effect_01", item.transform.position, (o) =>
        {
            EffectAssetManager.Instance.DestroyEffect(o, 1);
        });

        if (item.InnerData.type == GameCommon.InteractItemType.Magnet)
        {
            AudioController.Instance.Play(GameCommon.SoundID.EatItem, false, 3);
            // Adds a MagnetControl to pb and recycles the item, then raises the magnet tasks and
            // achievement.
            pb.gameObject.AddComponent<MagnetControl>();
            InteractAssetManager.Instance.RecycleItem(item);

            GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.CollectMagneticProps, 1);
            GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.CollectItem, 1);
            GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.GetMagneticProp, 1);


        }
        else if (item.InnerData.type == GameCommon.InteractItemType.Shield)
        {
            AudioController.Instance.Play(GameCommon.SoundID.EatItem, false, 3);
            // An existing shield is replaced only when less than 6 s remain. For example, with 3 s
            // left it is destroyed and a new one is added, and with 8 s left it is kept and the
            // pickup only counts toward tasks.
            if (pb.gameObject.GetComponent<ShieldControl>())
            {
                if (pb.gameObject.GetComponent<ShieldControl>().RemainTime < 6)
                {
                    // Object.Destroy takes effect at the end of the frame, so the old and new
                    // ShieldControl both exist until then.
                    UnityEngine.Object.Destroy(pb.gameObject.GetComponent<ShieldControl>());
                    pb.gameObject.AddComponent<ShieldControl>();
                }
            }
            else
            {
                pb.gameObject.AddComponent<ShieldControl>();
            }
            InteractAssetManager.Instance.RecycleItem(item);

            GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.CollectItem, 1);
            GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.CollectUnbeatableProps, 1);
            GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.GetUnbeatableProp, 1);
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.Invincible) //站立直接加无敌
        {
            // Adds another ShieldControl without checking for an existing one, and plays no pickup
            // sound.
            pb.gameObject.AddComponent<ShieldControl>();
            GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.CollectUnbeatableProps, 1);
            InteractAssetManager.Instance.RecycleItem(item);
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.SpeedUp) //加速
        {
            AudioController.Instance.Play(GameCommon.SoundID.Sprint, false, 3);
            InteractAssetManager.Instance.RecycleItem(item);
            if (pb.CurrentState == (long)StateMachine.StateType.TravelTime)
            {
                // In the TravelTime state, the raw simpleData text is handed to SpeedupControl.
                pb.gameObject.AddComponent<SpeedupControl>().Begin(item.InnerData.simpleData);
            }
            else if (!item.InnerData.simpleData.Equals(string.Empty))
            {
                // Outside TravelTime, a non-empty simpleData is parsed as a speed, with 0 replaced
                // by 4. For example, "0" gives 4 and "6" gives 6. An empty simpleData does nothing
                // beyond the sound and recycling.
                float start_sp = float.Parse(item.InnerData.simpleData.ToString());
                start_sp = start_sp == 0 ? 4f : start_sp;
                pb.PawnContorl.MoveDefault(start_sp);
                if (GameFlow.Instance.mode == GameFlow.GameMode.Endless)
                {
                    // The speed-up banner appears only in Endless mode.
                    UIManager.UIEventNotify(UIEventType.ShowLogoEffect, "加速前进");
                }
            }
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.SpeedDown) //减速
        {
            InteractAssetManager.Instance.RecycleItem(item);
            // The speed drops by 2 and a 4-second timer adds the 2 back. Overlapping pickups
            // stack: two pickups within 4 s lower the speed by 4, and it is restored in two steps.
            pb.PawnContorl.moveSpeed -= 2;
            CustomerUpdateMono.Instance.SetTimer(4f, () =>
            {
                pb.PawnContorl.moveSpeed += 2;
            });
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.FullScreenCoin) //全屏金币
        {
            // Adds a FullScreenCoinControl to pb and recycles the item, then raises only the
            // CollectItem task.
            pb.gameObject.AddComponent<FullScreenCoinControl>();
            InteractAssetManager.Instance.RecycleItem(item);
            GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.CollectItem, 1);

        }
        else if (item.InnerData.type == GameCommon.InteractItemType.GoldConverter) //一键拾取
        {
            AudioController.Instance.Play(GameCommon.SoundID.EatItem, false, 3);
            // Adds a GoldConverterControl to pb and recycles the item, then raises the change-coin
            // tasks and achievement.
            pb.gameObject.AddComponent<GoldConverterControl>();
            InteractAssetManager.Instance.RecycleItem(item);

            GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.CollectChangeCoinProps, 1);
            GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.CollectItem, 1);
            GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.GetChangeCoinProp, 1);
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.Key)
        {
            // A key is only recycled here, with no sound or event.
            InteractAssetManager.Instance.RecycleItem(item);
        }
    }


    /// <summary>
    /// pb 玩家 离开 当前相关的点 
    /// </summary>
    /// <param name="item"></param>
    public void OutTriggerSomething(ScenceInteractItem item)
    {
        // OutTriggerSomething has no pb check and handles only three types. Watercart and Ponding
        // undo their step-on calls.
        if (item.InnerData.type == GameCommon.InteractItemType.Watercart)
        {
            if (item.GetComponent<WatercartControl>())
            {
                item.GetComponent<WatercartControl>().OutStepCart();
            }
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.Ponding)
        {
            if (item.GetComponent<PondingControl>())
            {
                item.GetComponent<PondingControl>().OutStepWater();
            }
        }
        else if (item.InnerData.type == GameCommon.InteractItemType.CameraAnimation)
        {
            // Only the AlwaysFollow camera mode needs undoing when pb leaves the area.
            GameCommon.IIParam_Camera camera = item.InnerData.GetParam<GameCommon.IIParam_Camera>();
            if (camera != null)
            {
                if (camera.cameraMode == GameCommon.IIParam_Camera.CameraMode.AlwaysFollow)
                {
                    // fn is null when the follow camera is not a FollowCamera_Normal, and in that
                    // case nothing is changed.
                    FollowCamera_Normal fn = RuntimeGlobalValue.FollowCamera as FollowCamera_Normal;
                    if (fn)
                    {
                        fn.ForceSmoothY = false;
                    }
                }
            }

        }
    }
    #endregion
}
