using System;
using System.Collections;
using System.Collections.Generic;

namespace GameCommon
{
    /// <summary>
    /// 任务数据
    /// </summary>
    [Serializable]
    public class TaskData : IDataCell
    {
        /// <summary>
        /// 任务类型
        /// </summary>
        public enum eTaskType
        {
            /// <summary>
            /// 主线任务
            /// </summary>
            Main = 0,
            /// <summary>
            /// 日常任务
            /// </summary>
            Daily = 1,
            /// <summary>
            /// 期限任务
            /// </summary>
            Time = 2,
            /// <summary>
            /// 进阶任务
            /// </summary>
            Advance = 3,

            /// <summary>
            /// 255 lies outside the named task types.
            /// </summary>
            All = 255,
        }

        /// <summary>
        /// 任务达成条件类型
        /// </summary>
        public enum eTaskConditionType
        {
            /// <summary>
            /// 单局游戏
            /// </summary>
            GameOneShot = 0,
            /// <summary>
            /// 跑酷米数
            /// </summary>
            RunOverMeter = 1,
            /// <summary>
            /// 获得金币
            /// </summary>
            GetCoin = 2,
            /// <summary>
            /// 进入过载模式
            /// </summary>
            IntoTravelMode = 3,
            /// <summary>
            /// 进入无敌模式
            /// </summary>
            IntoSuperMode = 4,
            /// <summary>
            /// 获得分数
            /// </summary>
            GetPoints = 5,
            /// <summary>
            /// 跳跃次数
            /// </summary>
            JumpTimes = 6,
            /// <summary>
            /// 二段跳次数
            /// </summary>
            DoubleJumpTimes = 7,
            /// <summary>
            /// 滑铲次数
            /// </summary>
            SlumpTimes = 8,
            /// <summary>
            /// 收集磁铁道具
            /// </summary>
            CollectMagneticProps = 9,
            /// <summary>
            /// 收集无敌道具
            /// </summary>
            CollectUnbeatableProps = 10,
            /// <summary>
            /// 收集双倍金币道具
            /// </summary>
            CollectChangeCoinProps = 11,
            /// <summary>
            /// 收集飞行道具
            /// </summary>
            CollectFlyProps = 12,
            /// <summary>
            /// 复活次数
            /// </summary>
            Revive = 13,
            /// <summary>
            /// 摧毁飞行炸弹
            /// </summary>
            WipeFlybomb = 14,
            /// <summary>
            /// 摧毁螃蟹
            /// </summary>
            WipeCrab = 15,
            /// <summary>
            /// 摧毁小怪物
            /// </summary>
            WipeSmallMonster = 16,
            /// <summary>
            /// 摧毁砖块
            /// </summary>
            WipeBricks = 17,
            /// <summary>
            /// 金盖压熄灭怪物
            /// </summary>
            StampMonster = 18,
            /// <summary>
            /// 使用一段突进
            /// </summary>
            UseStartSprint = 19,
            /// <summary>
            /// 使用交接棒
            /// </summary>
            UseRelay = 20,
            /// <summary>
            /// 使用无敌幽灵
            /// </summary>
            UseGhost = 21,
            /// <summary>
            /// 收集宝石
            /// </summary>
            CollectGem = 22,
            /// <summary>
            /// Enum.Parse also accepts numeric strings, so renumbering these changes what stored
            /// numbers mean.
            /// </summary>
            CollectItem = 23,
            RunOverMeterByBoy = 24,
        }
        /// <summary>
        /// 任务达成其它条件类型
        /// </summary>
        public enum eTaskConditionType_Other
        {
            /// <summary>
            /// 选择角色
            /// </summary>
            RoleSelected,
            /// <summary>
            /// 选择忠仆
            /// </summary>
            PetSelected,
            /// <summary>
            /// X累积升级
            /// </summary>
            LevelUp,
            /// <summary>
            /// 累计登陆
            /// </summary>
            ContinuousLogin,
            /// <summary>
            /// 解锁X个宠物
            /// </summary>
            UnLockPet,
            /// <summary>
            /// X每日任务
            /// </summary>
            FinishDailyTask,
            /// <summary>
            /// X获得钻石
            /// </summary>
            GetDiamond,
            /// <summary>
            /// X拼合宠物碎片
            /// </summary>
            CollectPetChip,
            /// <summary>
            /// x随机抽取道具
            /// </summary>
            BuyRandomItem,
            /// <summary>
            ///x胜过所有好友
            /// </summary>
            SurpassSelf,
            /// <summary>
            /// x累计跑酷距
            /// </summary>
            SettlementPoint,
            /// <summary>
            /// 次数游戏
            /// </summary>
            PlayGameTimes,
            /// <summary>
            /// x进入三个关卡模式游戏
            /// </summary>
            LevelMode,
            /// <summary>
            /// X点击喂食按钮
            /// </summary>
            PetFeed,
            /// <summary>
            /// 幸运转盘
            /// </summary>
            LuckyDraw,
            /// <summary>
            /// 突破历史最高距离
            /// </summary>
            RunOverHighscore,
            /// <summary>
            /// 突破历史x米
            /// </summary>
            RunOverHighmeter,
            /// <summary>
            /// 指定关卡完成目标
            /// </summary>
            PlayInLevelMode = 18,
            /// <summary>
            /// 使用指定副道具达到分数
            /// </summary>
            ReachPointwithSpecViceTool,
        }


        /// <summary>
        /// Starts at 1, so default(eDirection) is 0 and matches no named member.
        /// </summary>
        public enum eDirection
        {
            /// <summary>
            /// 常规跑
            /// </summary>
            Normal = 1,
            /// <summary>
            /// 闯关模式
            /// </summary>
            Level = 2,
            /// <summary>
            /// 获取角色
            /// </summary>
            Role = 3,
            /// <summary>
            /// 获取宠物
            /// </summary>
            Pet = 4,
            /// <summary>
            /// None is kept when Direction is absent, while an empty value gives 0.
            /// </summary>
            None = 5,
            All = 255
        }

        /// <summary>
        /// 任务ID
        /// </summary>
        public int ID;
        /// <summary>
        /// 任务类型
        /// </summary>
        public eTaskType TaskType;

        /// <summary>
        /// 任务名字
        /// </summary>
        public string Name = string.Empty;

        /// <summary>
        /// 任务详情
        /// </summary>
        public List<string> Details = new List<string>();

        /// <summary>
        /// 任务介绍
        /// </summary>
        public string Description = string.Empty;

        /// <summary>
        /// 任务方向
        /// </summary>
        public eDirection Direction = eDirection.None;

        /// <summary>
        /// 任务奖励ID
        /// </summary>
        public int RewardID;

        /// <summary>
        /// 关卡ID
        /// </summary>
        public int LevelModeID;

        /// <summary>
        /// RunToEnd==1跑完当前局后检查任务完成情况
        /// fly-x 玩家跑酷飞行X米后重置   TargetCount
        /// pet-x 玩家飞行宠物跑酷X米后重置  TargetCount
        /// NBMs-x 满足一局结束后无碰撞x米后重置   TargetCount
        /// </summary>
        public int RunToEnd;

        /// <summary>
        /// RunToEnd==1 且TaskType==Time
        /// 任务失效时间
        /// </summary>
        public string FailTime = string.Empty;

        /// <summary>
        /// 任务完成目标数量
        /// </summary>
        public int TargetCount;

        /// <summary>
        /// Key 任务条件类型  Value 任务完成数量
        /// </summary>
        public Dictionary<eTaskConditionType, int> Condition = new Dictionary<eTaskConditionType, int>();
        /// <summary>
        /// 完成任务的其它条件
        /// </summary>
        public Dictionary<eTaskConditionType_Other, int> Condition_Other = new Dictionary<eTaskConditionType_Other, int>();
        /// <summary>
        /// 序列化成为Hashtable
        /// </summary>
        public override Hashtable SerializeTable()
        {
            // TaskType and Direction are stored as enum values, not as strings like
            // SceneData.type.
            Hashtable ht = new Hashtable();

            ht["ID"] = ID;
            ht["TaskType"] = TaskType;
            ht["Name"] = Name;

            ht["RewardID"] = RewardID;
            ht["FailTime"] = FailTime;
            ht["Description"] = Description;
            ht["Direction"] = Direction;
            ht["LevelModeID"] = LevelModeID;
            ht["RunToEnd"] = RunToEnd;
            ht["TargetCount"] = TargetCount;

            return ht;
        }

        protected override IDataCell Deserialize(string json)
        {
            // Absent keys leave fields unchanged.
            Hashtable ht = MiniJSON_ForGC.JsonDecode(json) as Hashtable;

            //ID
            if (ht.ContainsKey("ID"))
            {
                ID = Utility.StringToInt32(ht["ID"].ToString(), 0);
            }
            //TaskType
            if (ht.ContainsKey("TaskType"))
            {
                TaskType = Utility.StringToEnum<eTaskType>(ht["TaskType"].ToString(), eTaskType.Main);
            }

            //Name
            if (ht.ContainsKey("Name") && ht["Name"] != null)
            {
                Name = Utility.StringToString(ht["Name"].ToString(), string.Empty);
            }
            //Details
            if (ht.ContainsKey("Details"))
            {
                // Entries are appended and never cleared, so deserializing into the same instance
                // twice repeats them. "a;b;" gives "a", "b" and an empty entry.
                object objD = ht["Details"];
                if (objD != null)
                {

                    if (objD.ToString().Contains(";"))
                    {
                        string[] arrDetails = objD.ToString().Split(';');

                        foreach (var item in arrDetails)
                        {
                            Details.Add(item);
                        }
                    }
                    else
                    {
                        Details.Add(objD.ToString());
                    }

                }
            }

            //Condition
            if (ht.ContainsKey("ConditionID") && ht.ContainsKey("ConditionParam"))
            {
                // Both lists are read by index. ConditionParam needs at least as many items as
                // ConditionID, and each param must parse as an int. E.g. ["GetCoin","JumpTimes"]
                // with [500, 10] gives GetCoin→500 and JumpTimes→10.
                if (ht["ConditionID"] != null)
                {
                    ArrayList arrType = ht["ConditionID"] as ArrayList;
                    ArrayList arrParam = ht["ConditionParam"] as ArrayList;

                    for (int i = 0; i < arrType.Count; i++)
                    {
                        // An empty entry maps to GameOneShot, and an unknown name throws.
                        eTaskConditionType conditionType = Utility.StringToEnum<eTaskConditionType>(arrType[i].ToString(), eTaskConditionType.GameOneShot);
                        int param = int.Parse(arrParam[i].ToString());

                        // A repeated condition type throws, because Dictionary.Add rejects
                        // duplicate keys.
                        Condition.Add(conditionType, param);
                    }
                }
            }

            //RewardID
            if (ht.ContainsKey("RewardID"))
            {
                RewardID = Utility.StringToInt32(ht["RewardID"].ToString(), 0);
            }
            if (ht.ContainsKey("FailTime"))
            {
                FailTime = Utility.StringToString(ht["FailTime"].ToString(), string.Empty);
            }
            //RunToEnd
            if (ht.ContainsKey("RunToEnd"))
            {
                RunToEnd = Utility.StringToInt32(ht["RunToEnd"].ToString(), 0);
            }

            //Description
            if (ht.ContainsKey("Description") && ht["Description"] != null)
            {
                Description = Utility.StringToString(ht["Description"].ToString(), string.Empty);
            }
            //Direction
            if (ht.ContainsKey("Direction") && ht["Direction"] != null)
            {
                // An empty value gives 0; an absent key keeps None.
                Direction = Utility.StringToEnum<eDirection>(ht["Direction"].ToString(), default(eDirection));
            }

            //LevelMode
            if (ht.ContainsKey("LevelModeID"))
            {
                LevelModeID = Utility.StringToInt32(ht["LevelModeID"].ToString(), 0);
            }


            //Condition_Other
            if (ht.ContainsKey("Condition_OtherID") && ht.ContainsKey("Condition_OtherParam"))
            {
                // Same pairing rules as Condition: index-aligned lists, int params and no repeated
                // types.
                if (ht["Condition_OtherID"] != null)
                {
                    ArrayList arrType = ht["Condition_OtherID"] as ArrayList;
                    ArrayList arrParam = ht["Condition_OtherParam"] as ArrayList;

                    for (int i = 0; i < arrType.Count; i++)
                    {
                        // Members count up from 0 except PlayInLevelMode = 18, which leaves 17
                        // unnamed and makes ReachPointwithSpecViceTool 19. Empty entries map to
                        // RoleSelected.
                        eTaskConditionType_Other conditionType = Utility.StringToEnum<eTaskConditionType_Other>(arrType[i].ToString(), eTaskConditionType_Other.RoleSelected);
                        int param = int.Parse(arrParam[i].ToString());

                        Condition_Other.Add(conditionType, param);
                    }
                }
            }

            //TargetCount
            if (ht.ContainsKey("TargetCount"))
            {
                TargetCount = Utility.StringToInt32(ht["TargetCount"].ToString(), 0);
            }
            return this;
        }
    }
}
