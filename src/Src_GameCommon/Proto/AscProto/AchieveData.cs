using System;
using System.Collections;
using System.Collections.Generic;

namespace GameCommon
{
    /// <summary>
    /// 成就表
    /// 每行一个成就，分几个等级（存档 Key_AchieveType 记当前等级，从 1 开始），
    /// 每个等级有自己的目标数量和奖励ID
    /// </summary>
    [Serializable]
    public class AchieveData : IDataCell
    {
        /// <summary>
        /// 成就达成条件类型
        /// </summary>
        public enum eAchieveConditionType
        {
            /// <summary>
            /// 跑酷米数
            /// </summary>
            RunOverMeter,
            /// <summary>
            /// 获得分数
            /// </summary>
            GetScore,
            /// <summary>
            /// 获得金币
            /// </summary>
            GetCoin,
            /// <summary>
            /// 获得金币（金）
            /// </summary>
            GetGoldCoin,
            /// <summary>
            /// 获得银币
            /// </summary>
            GetSilverCoin,
            /// <summary>
            /// 获得铜币
            /// </summary>
            GetCopperCoin,
            /// <summary>
            /// 获得钻石
            /// </summary>
            GetDiamond,
            /// <summary>
            /// 跳跃次数
            /// </summary>
            JumpTimes,
            /// <summary>
            /// 二段跳次数
            /// </summary>
            DoubleJumpTimes,
            /// <summary>
            /// 滑翔次数
            /// </summary>
            GlideTimes,
            /// <summary>
            /// 进入穿越模式
            /// </summary>
            IntoTravelMode,
            /// <summary>
            /// 收集磁铁道具
            /// </summary>
            GetMagneticProp,
            /// <summary>
            /// 收集无敌道具
            /// </summary>
            GetUnbeatableProp,
            /// <summary>
            /// 收集点金道具
            /// </summary>
            GetChangeCoinProp,
            /// <summary>
            /// 摧毁怪物
            /// </summary>
            WipeMonsterCount,
            /// <summary>
            /// 摧毁砖块
            /// </summary>
            WipeBricks,
            /// <summary>
            /// 死亡次数
            /// </summary>
            Death,
            /// <summary>
            /// 复活次数
            /// </summary>
            Revive,
            /// <summary>
            /// 消耗体力
            /// </summary>
            ExpendBlood,
            /// <summary>
            /// 购买随机道具
            /// </summary>
            BuyRandomProp,
            /// <summary>
            /// 购买开局冲刺
            /// </summary>
            BuyStartSpeedProp,
            /// <summary>
            /// 购买角色接力
            /// </summary>
            BuyRolerelayProp,
            /// <summary>
            /// 购买幽灵药剂
            /// </summary>
            BuyGhostProp,
            /// <summary>
            /// 完成主线任务
            /// </summary>
            FinishMainCount,
            /// <summary>
            /// 完成每日任务
            /// </summary>
            FinishDailyCount,
            /// <summary>
            /// 完成限时任务
            /// </summary>
            FinishTimeCount,
            /// <summary>
            /// 登录天数
            /// </summary>
            LoginDays,
            /// <summary>
            /// 解锁角色
            /// </summary>
            UnLockRole,
            /// <summary>
            /// 角色满级数量
            /// </summary>
            RoleLevelcapCount,
            /// <summary>
            /// 拥有服装数量
            /// </summary>
            GetSuitCount,
            /// <summary>
            /// 解锁宠物
            /// </summary>
            UnLockPet,
            /// <summary>
            /// 宠物满级数量
            /// </summary>
            PetLevelcapCount,
            /// <summary>
            /// 宠物最终形态
            /// </summary>
            GetFinalShapePet,
            /// <summary>
            /// 宠物亲密度达到参数值
            /// </summary>
            GetIntimatePetByParam,
        }

        /// <summary>
        /// 成就ID
        /// </summary>
        public int ID;

        /// <summary>
        /// 成就名字
        /// </summary>
        public string Name = string.Empty;

        /// <summary>
        /// 成就详情，{0} 为当前等级的目标数量
        /// </summary>
        public string Details = string.Empty;

        /// <summary>
        /// 达成条件
        /// </summary>
        public eAchieveConditionType ConditionType;

        /// <summary>
        /// 各等级的目标数量
        /// </summary>
        public List<int> TargetCounts = new List<int>();

        /// <summary>
        /// 各等级的奖励ID
        /// </summary>
        public List<int> RewardIDs = new List<int>();

        public override Hashtable SerializeTable()
        {
            Hashtable ht = new Hashtable();

            ht["ID"] = ID;
            ht["Name"] = Name;
            ht["Details"] = Details;
            ht["ConditionType"] = ConditionType.ToString();
            ht["TargetCount"] = new ArrayList(TargetCounts);
            ht["RewardID"] = new ArrayList(RewardIDs);

            return ht;
        }

        protected override IDataCell Deserialize(string json)
        {
            Hashtable ht = MiniJSON_ForGC.JsonDecode(json) as Hashtable;

            if (ht.ContainsKey("ID"))
            {
                ID = Utility.StringToInt32(ht["ID"].ToString(), 0);
            }
            if (ht.ContainsKey("Name"))
            {
                Name = Utility.StringToString(ht["Name"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("Details"))
            {
                Details = Utility.StringToString(ht["Details"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("ConditionType"))
            {
                ConditionType = Utility.StringToEnum<eAchieveConditionType>(ht["ConditionType"].ToString(), eAchieveConditionType.RunOverMeter);
            }
            if (ht.ContainsKey("TargetCount"))
            {
                ArrayList list = ht["TargetCount"] as ArrayList;
                if (list != null)
                {
                    foreach (object item in list)
                    {
                        TargetCounts.Add(Utility.StringToInt32(item.ToString(), 0));
                    }
                }
            }
            if (ht.ContainsKey("RewardID"))
            {
                ArrayList list = ht["RewardID"] as ArrayList;
                if (list != null)
                {
                    foreach (object item in list)
                    {
                        RewardIDs.Add(Utility.StringToInt32(item.ToString(), 0));
                    }
                }
            }

            return this;
        }
    }
}
