/*
 * Keeps the role table and the role level table, read from data files in Start, and turns the
 * saved level of each of roles 1–4 into upgrade costs and bonus values. Every bonus method gets
 * its level from GetRoleLevel and halves it, rounding odd levels either up as (L + 1) / 2 or down
 * as (L - 1) / 2. Each bonus then adds a per-role step for each halved level to a per-role base.
 * Role ids outside 1–4 read as level 1 and get bonus 0. LevelUp writes the saved level and can
 * raise an achievement event.
 */
using GameCommon;
using System.Collections.Generic;
using UnityEngine;

public class RoleAssetmanager : MonoBehaviour
{
    List<RoleData> RoleMsg = new List<RoleData>();
    Dictionary<string, float> SelrolePro = new Dictionary<string, float>();

    public static RoleAssetmanager Instance = null;
    private void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// 等级数据
    /// </summary>
    List<RoleLevelProData> RoleLevelPro = new List<RoleLevelProData>();

    // Use this for initialization
    void Start()
    {
        RoleMsg = GameCommon.DataFileManager.Instance.GetData<RoleData>("Role");
        RoleLevelPro = GameCommon.DataFileManager.Instance.GetData<RoleLevelProData>("RoleLevelData");
    }
    /// <summary>
    /// 主角被解锁数量（除了初始角色）
    /// </summary>
    /// <returns></returns>
    public int UnlockRoleCount()
    {
        // Starts at 1 and adds one for each of JoeLevel, YeShouLevel and AiJiLevel that is 0, so
        // the result runs from 1 to 4.
        int ia = 1;
        if(SaveDataManager.JoeLevel==0)
        {
            ia++;
        }
        if(SaveDataManager.YeShouLevel==0)
        {
            ia++;
        }
        if(SaveDataManager.AiJiLevel==0)
        {
            ia++;
        }
        return ia;
    }
    public string GetRoleData(int RoleID)
    {
        // Reloads the role table on every call. RoleID is 1-based, so 1 reads row 0, and 0 or a
        // value past the row count throws.
        RoleMsg = GameCommon.DataFileManager.Instance.GetData<RoleData>("Role");
        return RoleMsg[RoleID-1].Model;
    }

    public int GetRoleCount()
    {
        return RoleMsg.Count;
    }
    /// <summary>
    /// 获取等级数量
    /// </summary>
    /// <param name="RoleID"></param>
    /// <returns></returns>
    public int GetLevelUpper(int RoleID)
    {
        // Ignores RoleID and returns the number of rows in the level table, so every role shares
        // one cap.
        return RoleLevelPro.Count;
    }
    public int GetRoleLevel(int RoleID)
    {
        if (RoleID == 1)
        {
            return SaveDataManager.GraceLevel;
        }
        else if (RoleID == 2)
        {
            // For roles 2–4 a saved level of 0 is reported as 1; role 1 returns its saved value as
            // is.
            if (SaveDataManager.JoeLevel == 0)
            {
                return SaveDataManager.JoeLevel + 1;
            }
            else
                return SaveDataManager.JoeLevel;
        }
        else if (RoleID == 3)
        {
            if (SaveDataManager.AiJiLevel == 0)
            {
                return SaveDataManager.AiJiLevel + 1;
            }
            else
                return SaveDataManager.AiJiLevel;
        }
        else if (RoleID == 4)
        {
            if (SaveDataManager.YeShouLevel == 0)
            {
                return SaveDataManager.YeShouLevel + 1;
            }
            else
                return SaveDataManager.YeShouLevel;
        }
        else
        return 1;
    }
    public void LevelUp(int RoleID)
    {
        int currentLevel = 0;
        // No upper bound is applied, and the saved level always increments. An id outside 1–4
        // leaves currentLevel at 0, so the achievement fires only if the level table is empty.
        int max= GetLevelUpper(RoleID);
        if (RoleID == 1)
        {
            int temp = SaveDataManager.GraceLevel + 1;
            SaveDataManager.GraceLevel = temp;
            currentLevel = temp;
        }
        if (RoleID == 2)
        {
            // Raising a saved 0 to 1 does not change what GetRoleLevel returns for roles 2–4,
            // since 0 already reads as 1.
            int temp = SaveDataManager.JoeLevel + 1;
            SaveDataManager.JoeLevel = temp;
            currentLevel = temp;
        }
        if (RoleID == 3)
        {
            int temp = SaveDataManager.AiJiLevel + 1;
            SaveDataManager.AiJiLevel = temp;
            currentLevel = temp;
        }
        if (RoleID == 4)
        {
            int temp = SaveDataManager.YeShouLevel + 1;
            SaveDataManager.YeShouLevel = temp;
            currentLevel = temp;
        }

        if (currentLevel >= max)//角色等级达到上限触发成就
        {
            GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.RoleLevelcapCount, 1);
        }
    }

    /// <summary>
    /// 角色带来的金币数量加成
    /// </summary>
    public float RoleCoinAddition(int roleid = 0)
    {
        float value = 0;
        int currentLevel = GetRoleLevel(roleid);

        // Rounds half the level up. Level 5 gives 3, so role 2 gets 0.13, role 3 gets 0.2 + 0.06 =
        // 0.26 and role 4 gets 0.23.
        if (currentLevel % 2 != 0)
            currentLevel = (currentLevel + 1) / 2;
        else
            currentLevel = currentLevel / 2;
        if (roleid == 1) // 的福
        {
            value = 0;
        }
        else if (roleid == 2) // 乔伊
        {
            value = 0.1f + (float)(currentLevel * 0.01);
        }
        else if (roleid == 3) // 爱吉
        {
            value = 0.2f + (float)(currentLevel * 0.02);
        }
        else if (roleid == 4) // 夜兽
        {
            value = 0.2f + (float)(currentLevel * 0.01);
        }

        return value;
    }

    /// <summary>
    /// 角色带来的分数数量加成
    /// </summary>
    public float RoleScoreAddition(int roleid = 0)
    {
        float value = 0;
        int currentLevel = GetRoleLevel(roleid);

        // Rounds half the level down for roles 3 and 4, so level 5 gives 2 and role 4 gets 0.2 +
        // 0.04 = 0.24. Role 1 recomputes with rounding up, so level 5 gives 3 and a value of 0.13.
        if (currentLevel % 2 != 0)
            currentLevel = (currentLevel - 1) / 2;
        else
            currentLevel = currentLevel / 2;
        if (roleid == 1) // 的福
        {
            currentLevel = GetRoleLevel(roleid);

            if (currentLevel % 2 != 0)
                currentLevel = (currentLevel + 1) / 2;
            else
                currentLevel = currentLevel / 2;
            value = 0.1f + (float)(currentLevel * 0.01);
        }
        else if (roleid == 2) // 乔伊
        {
            value = 0;
        }
        else if (roleid == 3) // 爱吉
        {
            value = 0.1f + (float)(currentLevel * 0.01);
        }
        else if (roleid == 4) // 夜兽
        {
            value = 0.2f + (float)(currentLevel * 0.02);
        }

        return value;
    }

    /// <summary>
    /// 角色点击可碰撞的物体几率提升
    /// </summary>
    public float GetTouchCoinPro(int roleid = 0)
    {
        float value = 0;

        int currentLevel = GetRoleLevel(roleid);

        if (currentLevel % 2 != 0)
            currentLevel = (currentLevel + 1) / 2;
        else
            currentLevel = currentLevel / 2;

        if (roleid == 1)
        {
            return value;
        }
        else if (roleid == 2)
        {
            return value;
        }
        else if (roleid == 3)
        {
            // Only role 3 gets a nonzero value: 3 plus 0.1 per rounded-up half level.
            value = 3f + (float)(currentLevel * 0.1);
        }
        else if (roleid == 4)
        {
            return value;
        }
        return value;
    }
    /// <summary>
    /// 角色自带的吸铁石几率提升：
    /// </summary>
    public float GetMagneticPro(int roleid = 0)
    {
        float value = 0;

        int currentLevel = GetRoleLevel(roleid);

        if (currentLevel % 2 != 0)
            currentLevel = (currentLevel + 1) / 2;
        else
            currentLevel = currentLevel / 2;

        if (roleid == 1)
        {
            value = 1f + (float)(currentLevel * 0.1);
        }
        else if (roleid == 2)
        {
            return value;
        }
        else if (roleid == 3)
        {
            // Role 3 re-reads its level and rounds half down, so level 5 gives 2 and a value of
            // 2.4. Role 1 uses the rounded-up half from above, so level 5 gives 3 and a value of
            // 1.3.
            currentLevel = GetRoleLevel(roleid);

            if (currentLevel % 2 != 0)
                currentLevel = (currentLevel - 1) / 2;
            else
                currentLevel = currentLevel / 2;
            value = 2f + (float)(currentLevel * 0.2);
        }
        else if (roleid == 4)
        {
            return value;
        }

        return value;
    }
    /// <summary>
    /// 角色带来的幽灵药剂持续时间改变
    /// </summary>
    public float GetGhostDrugPro(int roleid = 0)
    {
        float value = 0;
        int currentLevel = GetRoleLevel(roleid);

        // Halves the level rounding down. Level 5 gives 2, so role 1 gets 1.2, role 2 gets 2.4 and
        // role 4 gets 2.2, while role 3 stays 0.
        if (currentLevel % 2 != 0)
            currentLevel = (currentLevel - 1) / 2;
        else
            currentLevel = currentLevel / 2;
        if (roleid == 1)
        {
            value = 1f + (float)(currentLevel * 0.1);
        }
        else if (roleid == 2)
        {
            value = 2f + (float)(currentLevel * 0.2);
        }
        else if (roleid == 3)
        {
            return value;
        }
        else if (roleid == 4)
        {
            value = 2f + (float)(currentLevel * 0.1);
        }

        return value;
    }
    /// <summary>
    /// 角色带来的护盾持续时间改变
    /// </summary>
    public float GetProtectionPro(int roleid = 0)
    {
        float value = 0;
        int currentLevel = GetRoleLevel(roleid);

        // Halves the level rounding down, and only roles 1 and 2 get a value. Level 4 gives 2, so
        // role 1 gets 1.4 and role 2 gets 1.2.
        if (currentLevel % 2 != 0)
            currentLevel = (currentLevel - 1) / 2;
        else
            currentLevel = currentLevel / 2;
        if (roleid == 1)
        {
            value = 1f + (float)(currentLevel * 0.2);
        }
        else if (roleid == 2)
        {
            value = 1f + (float)(currentLevel * 0.1);
        }
        else if (roleid == 3)
        {
            return value;
        }
        else if (roleid == 4)
        {
            return value;
        }
        return value;
    }
    /// <summary>
    /// 角色带来的开始冲刺加成和初始加速度  value 占比数 
    /// </summary>
    //加速度不包括突破倍数
    public float GetStartAndSpeedPro(int roleid = 0)
    {
        float value = 0;

        int currentLevel = GetRoleLevel(roleid);

        // Halves the level rounding up, and only roles 2 and 4 get a value. Level 3 gives 2, so
        // role 2 gets 1.6 and role 4 gets 4.
        if (currentLevel % 2 != 0)
            currentLevel = (currentLevel + 1) / 2;
        else
            currentLevel = currentLevel / 2;

        if (roleid == 1)
        {
            return value;
        }
        else if (roleid == 2)
        {
            value = 1f + (float)(currentLevel * 0.3);
        }
        else if (roleid == 3)
        {
            return value;
        }
        else if (roleid == 4)
        {
            value = 3f + (float)(currentLevel * 0.5);
        }
        return value;
    }
    /// <summary>
    /// 获取专属角色升级所需要的金币数量
    /// </summary>
    public int GetLevelUpCoin(int roleid)
    {
        int currentLevel = GetRoleLevel(roleid);

        int lup=0;

        // Returns 0 once the next level would pass the level table's row count. Otherwise it uses
        // the row whose RoleLevel equals current + 1, always skipping row 0, so level 3 looks for
        // RoleLevel 4. If no row matches, it returns 0.
        if (currentLevel + 1 <= GetLevelUpper(roleid))
        {
            for (int i = 0; i < RoleLevelPro.Count; i++)
            {
                if (i != 0 && currentLevel + 1 == RoleLevelPro[i].RoleLevel)
                {
                    lup = RoleLevelPro[i].LevelUpNum;
                    break;
                }
            }
        }
        return lup;
    }
    /// <summary>
    /// 获取专属角色升级的付费方式
    /// </summary>
    public int GetLevelupPaytype(int roleid)
    {
        int currentLevel = GetRoleLevel(roleid);

        int lup = 0;

        // Uses the same lookup as GetLevelUpCoin but returns the row's LevelUpType instead of its
        // cost, with 0 in the same edge cases.
        if (currentLevel + 1 <= GetLevelUpper(roleid))
        {
            for (int i = 0; i < RoleLevelPro.Count; i++)
            {
                if (i != 0 && currentLevel + 1 == RoleLevelPro[i].RoleLevel)
                {
                    lup = RoleLevelPro[i].LevelUpType;
                    break;
                }
            }
        }
        return lup;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
