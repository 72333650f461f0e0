/*
 * Loads the pet, food, level and evolve tables from DataFileManager and answers questions about
 * pets by combining those rows with per-pet progress kept in SaveDataManager. Start fills the four
 * lists and then seeds the save slots once, so lookups made before Start find nothing. Stat reads
 * such as cool-down, duration and score bonus start from a PetData base value, adjust it by level
 * and intimacy, and round through FloatAmend. Evolution picks are saved per pet as group-to-skill
 * pairs; GetPetEvolved lists them and GetEvolveSkills folds them into one bonus per skill.
 * Upgrade, Feed, Evolve and the intimacy setters write progress back and raise achievement or
 * analytics events.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameCommon;

/// <summary>
/// Reached through the static Instance, which Awake sets, so callers depend on this component
/// having woken first.
/// </summary>
public class PetAssetManager : MonoBehaviour
{
    /// <summary>
    /// GetSystemNameByID casts an ID straight to this enum, so an ID outside 1 to 3 gives an
    /// unnamed value rather than an error.
    /// </summary>
    public enum PetSystemName
    {
        Penguin = 1,
        Wolf = 2,
        Cat = 3,
    };

    /// <summary>
    /// 宠物进化阶段，与 GetEvolveLevel 的返回值一致（从 1 开始）
    /// </summary>
    public enum EvolveLevel
    {
        Pet_born = 1,
        Pet_Baby = 2,
        Pet_Adolescence = 3,
        Pet_Adult = 4,
        Pet_large = 5,
    }

    /// <summary>
    /// Each list starts empty and is replaced in Start; until then every Find on it returns null.
    /// </summary>
    private List<PetData> PetDataList = new List<PetData>();
    private List<PetFoodData> PetFoodDataList = new List<PetFoodData>();
    private List<PetLevelProData> PetLevelDataList = new List<PetLevelProData>();
    private List<PetEvolveData> PetEvolveDataList = new List<PetEvolveData>();

    /// <summary>
    /// Awake assigns this, so if several instances exist the last one to wake is the one used.
    /// </summary>
    public static PetAssetManager Instance = null;
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {

        PetDataList = DataFileManager.Instance.GetData<PetData>("Pet");
        PetFoodDataList = DataFileManager.Instance.GetData<PetFoodData>("PetFoodList");
        PetLevelDataList = DataFileManager.Instance.GetData<PetLevelProData>("PetLevelList");
        PetEvolveDataList = DataFileManager.Instance.GetData<PetEvolveData>("PetEvolveList");
        // Must run after the lists are loaded, because its loops are sized by the list counts.
        PetDataInitialize();
    }

    /// <summary>
    /// 宠物数据初始化---对应上层界面元素的默认设置
    /// </summary>
    public void PetDataInitialize(bool forceInit = false)
    {
        // Runs once per save, guarded by the PetDataInit flag, unless forceInit asks for a reset;
        // the flag is written only after every slot has been cleared.
        if (SaveDataManager.PetDataInit == 0 || forceInit)
        {
            //读取同类型的宠物(多段喂养),方便起见,只记录一个最后一次喂养的宠物,上限值为一个
            //摄影师的宠物槽默认为0
            for (int i = 1; i < 4; i++)
            {
                SaveDataManager.SetPetInPos(i, 0);
            }

            // The loop index is used as the pet ID, so pet IDs are taken to run from 1 to
            // PetDataList.Count.
            for (int i = 1; i < PetDataList.Count + 1; i++)
            {

                //宠物在默认情况下,为不解锁状态
                SaveDataManager.SetPetLevel(i, 0);


                //与解锁等级相关的升级喂养道具----按照喂食道具的所有种类来进行
                for (int j = 1; j < PetLevelDataList.Count + 1; j++)
                {
                    // These slot indexes run up to the level table's row count; the same
                    // food-count slots are cleared again for every pet.
                    SaveDataManager.SetFoodCount(j, 0);
                    SaveDataManager.SetDesiredFood(i, j, 0);
                }

                for (int j = 1; j < PetEvolveDataList.Count + 1; j++)
                {
                    // Clears the skill pick for each evolve group; GetPetEvolved treats a stored 0
                    // as no pick for that group.
                    SaveDataManager.SetPetSkill(i, j, 0, 0);
                }
            }

            SaveDataManager.PetDataInit = 1;
        }
    }

    public PetSystemName GetSystemNameByID(int ID)
    {
        // A plain cast with no range check.
        return (PetSystemName)ID;
    }

    //最终的表现属性加成
    public float GetScoreAddtion()
    {
        // Slot 3 holds the property-addition pet. The result is that pet's own bonus plus any
        // evolved E_ScoreAddtion, for example 0.05 plus 0.02 gives 0.07.
        int PosID = GetPetIDInPos(3);

        float DragPetAddtion = GetScoreAddtion(PosID);
        float EvolveAddtion = 0;
        // Each GetEvolveSkills call rebuilds its dictionary from save data, so the lookup here is
        // computed twice.
        if (GetEvolveSkills(PosID).ContainsKey(PetEvolveData.EvolveSkill.E_ScoreAddtion))
        {
            EvolveAddtion = GetEvolveSkills(PosID)[PetEvolveData.EvolveSkill.E_ScoreAddtion];
        }
        return DragPetAddtion + EvolveAddtion;
    }
    public float GetCoinAddtion()
    {
        // Unlike the score bonus, the coin bonus comes only from the slot-3 pet's evolved
        // E_CoinAddtion, and is 0 if that skill was never chosen.
        int PosID = GetPetIDInPos(3);
        float EvolveAddtion = 0;
        if (GetEvolveSkills(PosID).ContainsKey(PetEvolveData.EvolveSkill.E_CoinAddtion))
        {
            EvolveAddtion = GetEvolveSkills(PosID)[PetEvolveData.EvolveSkill.E_CoinAddtion];
        }
        return EvolveAddtion;
    }
    /// <summary>
    /// 获取宠物主数据
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public List<int> GetDataIDS(PetType PetType)
    {
        // Returns the IDs of every table row of the given type, in table order, and an empty list
        // when none match.
        List<int> a = new List<int>();
        List<PetData> b = PetDataList.FindAll(c => c.PType == PetType);
        foreach (var i in b)
        {
            a.Add(i.ID);
        }
        return a;
    }
    public PetData GetData(int ID)
    {
        // ID 0 marks an empty slot and gets a default PetData so the property getters below do not
        // throw; any other unknown ID gets null from Find.
        if (ID == 0) return new PetData();
        return PetDataList.Find(c => c.ID == ID);
    }
    /// <summary>
    /// 获取食物主数据
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public PetFoodData GetFoodData(int ID)
    {
        // Matches on the food's FType cast to int, not on a row index, and returns the first
        // matching row or null.
        return PetFoodDataList.Find(c => (int)c.FType == ID);
    }

    /// <summary>
    /// 获取宠物各类等级数据
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public PetLevelProData GetPetLevelData(int ID, int Level)
    {
        // Returns null when the table has no row for that pet and level.
        return PetLevelDataList.Find(c => c.PetID == ID && c.PetLevel == Level);
    }
    /// <summary>
    /// 在只按照ID查找时,默认寻找当前等级
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public PetLevelProData GetPetLevelData(int ID)
    {
        // The current level comes from GetPetLevel, so a nonzero VirtualPetLevel changes which row
        // is found.
        return PetLevelDataList.Find(c => c.PetID == ID && c.PetLevel == GetPetLevel(ID));
    }

    //目前只定义一个宠物的一种状态的状态群,下一等级为加入,上一等级为清除
    public PetEvolveData GetEvolveData(int ID, string Relate = "0")
    {
        // Rows are chained by RelateID: the default "0" matches a first-tier row, and later rows
        // use the "group,skill" key built by GetLastEvolved, for example "2,5".
        return PetEvolveDataList.Find(c => c.PetID == ID && c.RelateID == Relate);
    }
    //查找所有系
    public PetEvolveData GetEvolveData(int ID, int GroupID)
    {
        // Looks up a row by its group ID, the same number used as the key of the save skill slots.
        return PetEvolveDataList.Find(c => c.PetID == ID && c.ID == GroupID);
    }

    public string GetName(int ID)
    {
        // The name comes from save data, not from the pet table.
        return SaveDataManager.GetPetName(ID);
    }
    public int GetMaxLevel(int ID)
    {
        return GetData(ID).MaxLevel;
    }
    public string GetDescription(int ID)
    {
        return GetData(ID).PetDesc;
    }
    public PetType GetPetType(int ID)
    {
        return GetData(ID).PType;
    }
    public PetSkillType GetSkillType(int ID)
    {
        return GetData(ID).SkillType;
    }
    public KeyValuePair<PetFoodData.CostType, int> GetCostPrice(int ID)
    {
        // Cost type and price come from the pet's own table row, not from the food table.
        PetFoodData.CostType a = GetData(ID).CType;
        int b = GetData(ID).Price;
        return new KeyValuePair<PetFoodData.CostType, int>(a, b);
    }
    //获得该技能的基础值,可能会由多方面获得
    public float GetSkillData(int ID)
    {
        // Only the base value from the table is returned.
        float ret = 0;
        float BaseData = GetData(ID).SkillBaseData;
        return ret + BaseData;
    }
    //获得该技能的冷却时间
    public float GetSkillCoolDown(int ID)
    {
        // A table cool-down of 0 means the skill has none, and every modifier is skipped.
        float CoolDown = GetData(ID).SkillCoolDown;
        if (CoolDown == 0) return 0;
        //亲密度
        CoolDown += (GetPetLevel(ID) - 1) * (-1);
        float t = (SaveDataManager.GetPetIntimate(ID) / 10) * 0.01f;
        CoolDown -= CoolDown * t;
        return FloatAmend(CoolDown);
    }
    //获得该技能的持续时间
    public float GetSkillDuration(int ID)
    {
        // A table duration of 0 means no duration, and the level and intimacy bonuses are skipped.
        float Duration = GetData(ID).SkillDuration;
        if (Duration == 0) return 0;
        //亲密度
        if (GetPetType(ID) == PetType.Mount)
        {
            // Mounts gain 0.2 s per level above 1 and other pets 0.1 s; intimacy then adds a
            // percentage. Example: a mount with base 5 at level 6 gets 6.0, and with a stored
            // intimacy of 100 it gets 6.6.
            Duration += (GetPetLevel(ID) - 1) * 0.2f;
        }
        else
        {
            Duration += (GetPetLevel(ID) - 1) * 0.1f;
        }
        float t = (SaveDataManager.GetPetIntimate(ID) / 10) * 0.01f;
        Duration += Duration * t;
        return FloatAmend(Duration);
    }

    //获得表现加成的值
    public float GetScoreAddtion(int ID)
    {
        // Only PropertyAddtion pets have this bonus; every other type returns 0.
        if (GetPetType(ID) == PetType.PropertyAddtion)
        {
            float b = GetSkillData(ID);
            // Adds 0.005 per level above 1, then the intimacy percentage, and rounds to 2 places.
            // Example: base 0.05 at level 5 gives 0.07, intimacy 100 gives 0.077, and FloatAmend
            // keeps 0.077 because it rounds to 0 as a whole number.
            b += (GetPetLevel(ID) - 1) * 0.005f;
            float addtion = SaveDataManager.GetPetIntimate(ID) / 10 * 0.01f;
            b += b * addtion;
            return FloatAmend(b, 2);
        }
        return 0;
    }
    //浮点型修订
    private float FloatAmend(float value, int floats = 1)
    {
        // Rounds through decimal parsed from the float's string to avoid binary noise. A value
        // that rounds to 0 as a whole number keeps one extra place, so with floats = 1, 0.1234
        // becomes 0.12 while 3.46 becomes 3.5. decimal.Round rounds exact midpoints to even.
        if (
            decimal.Round(decimal.Parse(value.ToString())) == 0)
            return (float)decimal.Round(decimal.Parse(value.ToString()), floats + 1);
        else
            return (float)decimal.Round(decimal.Parse(value.ToString()), floats);
    }
    //获得该宠物的技能列表
    public List<string> GetSkillList(int ID)
    {
        // Builds the display lines for the skill panel. A Skill pet always yields one entry, a
        // Mount always two, and other pets one entry per bonus they hold.
        Dictionary<PetEvolveData.EvolveSkill, float> allskills = GetEvolveSkills(ID);

        List<KeyValuePair<PetEvolveData.EvolveSkill, float>> items = new List<KeyValuePair<PetEvolveData.EvolveSkill, float>>();
        foreach (KeyValuePair<PetEvolveData.EvolveSkill, float> item in allskills)
        {
            items.Add(item);
        }
        List<string> list = new List<string>();

        List<PetEvolveData.EvolveSkill> baseSkills = new List<PetEvolveData.EvolveSkill>()
        {   
            PetEvolveData.EvolveSkill.E_Duration,
            PetEvolveData.EvolveSkill.E_CoolDown,
            PetEvolveData.EvolveSkill.E_CollectGem,
            PetEvolveData.EvolveSkill.E_StartEnergyFull,
            PetEvolveData.EvolveSkill.E_StartEnergyFullAndRealeyes,
        };

        string temp = string.Empty;
        if (GetPetType(ID) == PetType.Skill)
        {
            if (GetSkillType(ID) == PetSkillType.FullScreenClearMonster)
            {
                temp += "冰破星辰";
                if (!allskills.ContainsKey(PetEvolveData.EvolveSkill.E_CoolDown))
                {
                    // With no evolved cool-down the base value is shown; otherwise
                    // GetSkillDescription shows the base cool-down minus the evolved amount.
                    temp += "\n\n" + GetBaseSkillCoolDownDesc(ID);
                }
                else
                {
                    // The numbers 1, 2, 4 and 10 are cast to EvolveSkill inside
                    // GetSkillDescription, so each must equal the enum value of the key read on
                    // the same line.
                    temp += "\n" + GetSkillDescription(1, allskills[PetEvolveData.EvolveSkill.E_CoolDown], ID);
                }
                if (!allskills.ContainsKey(PetEvolveData.EvolveSkill.E_Duration))
                {
                    temp += "\n" + GetBaseSkillDurationDesc(ID);
                }
                else
                {
                    temp += "\n" + GetSkillDescription(2, allskills[PetEvolveData.EvolveSkill.E_Duration], ID);
                }
                if (allskills.ContainsKey(PetEvolveData.EvolveSkill.E_CollectGem))
                {
                    temp += "\n" + GetSkillDescription(4, allskills[PetEvolveData.EvolveSkill.E_CollectGem], ID);
                }
                if (allskills.ContainsKey(PetEvolveData.EvolveSkill.E_StartEnergyFull))
                {
                    temp += "\n" + GetSkillDescription(10, allskills[PetEvolveData.EvolveSkill.E_StartEnergyFull], ID);
                }
            }
            // Added even when empty, for example when the skill type is not
            // FullScreenClearMonster, so Skill pets keep exactly one entry.
            list.Add(temp);
            temp = string.Empty;
        }
        else if (GetPetType(ID) == PetType.Mount)
        {

            // The sprint block is written only once E_RideAndSprint has been chosen; otherwise the
            // first entry stays empty.
            if (allskills.ContainsKey(PetEvolveData.EvolveSkill.E_RideAndSprint))
            {
                temp += "神风闪电";
                if (!allskills.ContainsKey(PetEvolveData.EvolveSkill.E_CoolDown))
                {
                    temp += "\n\n" + GetBaseSkillCoolDownDesc(ID);
                }
                else
                {
                    temp += "\n\n" + GetSkillDescription(1, allskills[PetEvolveData.EvolveSkill.E_CoolDown], ID);
                }
                if (!allskills.ContainsKey(PetEvolveData.EvolveSkill.E_Duration))
                {
                    temp += "\n" + GetBaseSkillDurationDesc(ID);
                }
                else
                {
                    temp += "\n" + GetSkillDescription(2, allskills[PetEvolveData.EvolveSkill.E_Duration], ID);
                }
                if (allskills.ContainsKey(PetEvolveData.EvolveSkill.E_CollectGem))
                {
                    temp += "\n" + GetSkillDescription(4, allskills[PetEvolveData.EvolveSkill.E_CollectGem], ID);
                }
                if (allskills.ContainsKey(PetEvolveData.EvolveSkill.E_StartEnergyFullAndRealeyes))
                {
                    temp += "\n开局能量槽满";
                }
            }
            // Both mount entries are always added; the second holds text only after
            // E_StartEnergyFullAndRealeyes has been chosen.
            list.Add(temp);
            temp = string.Empty;
            if (allskills.ContainsKey(PetEvolveData.EvolveSkill.E_StartEnergyFullAndRealeyes))
            {
                temp += "真实之眼";
            }
            list.Add(temp);
            temp = string.Empty;
        }
        else
        {
            if (GetSkillType(ID) == PetSkillType.ScoreAddtion)
            {
                if (!allskills.ContainsKey(PetEvolveData.EvolveSkill.E_ScoreAddtion))
                {
                    // The fraction is shown as a percentage, so 0.08 is shown as 8.
                    temp = "表现加成" + GetScoreAddtion(ID) * 100 + "%";
                    list.Add(temp);
                }
                else
                {
                    // The evolved bonus and the pet's own bonus are added before scaling to a
                    // percentage.
                    temp = "表现加成" + (allskills[PetEvolveData.EvolveSkill.E_ScoreAddtion] + GetScoreAddtion(ID)) * 100 + "%";
                    list.Add(temp);
                }
            }
            if (allskills.ContainsKey(PetEvolveData.EvolveSkill.E_CoinAddtion))
            {
                temp = "金币加成" + allskills[PetEvolveData.EvolveSkill.E_CoinAddtion] * 100 + "%";
                list.Add(temp);
            }
            if (allskills.ContainsKey(PetEvolveData.EvolveSkill.E_CollectGemAddtion))
            {
                temp = "宝石增加量" + allskills[PetEvolveData.EvolveSkill.E_CollectGemAddtion];
                list.Add(temp);
            }
            if (allskills.ContainsKey(PetEvolveData.EvolveSkill.E_AddJump3))
            {
                temp = "三段跳";
                list.Add(temp);
            }
            temp = string.Empty;
        }

        return list;
    }
    private string GetBaseSkillDurationDesc(int ID)
    {
        return string.Format("持续时间{0}秒", GetSkillDuration(ID));
    }
    private string GetBaseSkillCoolDownDesc(int ID)
    {
        return string.Format("技能回复{0}秒", GetSkillCoolDown(ID));
    }
    public string GetSkillName(int ID)
    {
        return GetData(ID).SkillName;
    }
    public string GetModel(int ID)
    {
        int _level = GetPetLevel(ID);
        int _max = GetMaxLevel(ID);
        // At or above the maximum level the row for max - 1 is used, so with a max of 40 a
        // level-40 pet takes the level-39 model; a locked pet below level 1 uses the base model.
        if (_level >= _max) return GetPetLevelData(ID, _max - 1).Model;
        if (_level < 1) return GetData(ID).Model;
        return GetPetLevelData(ID, _level).Model;
    }
    public string GetSpriteModel(int ID)
    {
        return GetData(ID).Model;
    }
    /// <summary>
    /// 等级数据相关--需求
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public int GetUpgradeFoodsCount(int ID)
    {
        int count = 0;
        // Sums every quantity in the current level row's UpgradeFoods, and gives 0 when that row
        // is missing.
        if (GetPetLevelData(ID, GetPetLevel(ID)) != null)
        {
            foreach (var item in GetPetLevelData(ID, GetPetLevel(ID)).UpgradeFoods)
            {
                count += item.Value;
            }
        }
        return count;
    }
    public Dictionary<PetFoodData.FoodType, int> GetUpgradeFoods(int ID)
    {

        if (GetPetLevelData(ID, GetPetLevel(ID)) != null)
        {
            return GetPetLevelData(ID, GetPetLevel(ID)).UpgradeFoods;
        }
        return null;
    }
    public Dictionary<PetFoodData.FoodType, int> GetDesiredFoods(int ID)
    {
        Dictionary<PetFoodData.FoodType, int> desiredFoods = new Dictionary<PetFoodData.FoodType, int>();
        // Returns null when there is no current level row; otherwise the same food keys mapped to
        // the counts still owed from save data.
        if (GetUpgradeFoods(ID) == null) return null;
        foreach (var item in GetUpgradeFoods(ID))
        {
            desiredFoods.Add(item.Key, SaveDataManager.GetDesiredFood(ID, (int)item.Key));
        }
        return desiredFoods;
    }
    /// <summary>
    /// 等级升级对话框中,进度条显示的进度
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public float GetLevelProgress(int ID)
    {

        // The bar is 1 minus owed over total, rounded to 2 places through a string. Example: 10
        // foods needed with 3 still owed gives 0.7. A total of 0 gives 0 and avoids dividing by
        // zero.
        int num = GetUpgradeFoodsCount(ID);
        if (num == 0) return 0.00f;
        int numdesired = 0;
        // Reads food slots 1 to PetFoodDataList.Count, the same range that Upgrade clears and
        // refills.
        for (int i = 1; i < PetFoodDataList.Count + 1; i++)
        {

            if (SaveDataManager.GetDesiredFood(ID, i) != 0)
            {
                numdesired += SaveDataManager.GetDesiredFood(ID, i);
            }
        }
        float number = 1 - (float)numdesired / (float)num;
        string provalue = number.ToString("F2");
        return float.Parse(provalue);
    }
    /// <summary>
    /// 宠物食物的数据获取
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public PetFoodData.CostType GetFoodCostType(int ID)
    {
        return GetFoodData(ID).CType;
    }
    public int GetFoodPrice(int ID)
    {
        return GetFoodData(ID).Price;
    }
    public string GetFoodName(int ID)
    {
        return GetFoodData(ID).Name;
    }
    public string GetFoodDescription(int ID)
    {
        return GetFoodData(ID).Description;
    }
    public int GetFoodCount(int ID)
    {
        return SaveDataManager.GetFoodCount(ID);
    }

    /// <summary>
    /// 喂养相关
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public int VirtualPetLevel = 0;
    public int GetPetLevel(int ID)
    {
        // A nonzero VirtualPetLevel overrides the level of every pet in every calculation here,
        // including the increment done by Upgrade.
        if (VirtualPetLevel != 0)
        {
            return VirtualPetLevel;
        }
        return SaveDataManager.GetPetLevel(ID);
    }
    public float GetPetIntimate(int ID)
    {
        // The stored value is scaled by 1/100, rounded, and capped at 1, so 45 gives 0.45 and 130
        // gives 1.
        float value = SaveDataManager.GetPetIntimate(ID) / 100;
        float ret = FloatAmend(value);
        if (ret >= 1) return 1;
        else return ret;
    }
    public float GetEvolveParam(int ID, int GroupID, int SkillID, bool Addtion = false)
    {
        // Throws if the group row is missing or if its EvolveSkills has no entry for the skill.
        PetEvolveData d = GetEvolveData(ID, GroupID);

        float f = d.EvolveSkills[(PetEvolveData.EvolveSkill)SkillID];

        return f;
    }
    //在喂食之前的技能分支
    //等级解锁时直接获取
    public List<KeyValuePair<int, int>> GetPetEvolved(int ID)
    {
        List<KeyValuePair<int, int>> my = new List<KeyValuePair<int, int>>();
        // Save skill slots run from group 1 to the evolve table's row count, and each holds the
        // chosen skill ID or 0; the result is ordered by group.
        for (int i = 1; i < PetEvolveDataList.Count + 1; i++)
        {
            int Ret = SaveDataManager.GetPetSkill(ID, i);
            if (Ret != 0)
            {
                my.Add(new KeyValuePair<int, int>(i, Ret));
            }
        }
        my.Sort((a, b) =>
        {
            return a.Key.CompareTo(b.Key);
        });
        return my;

    }
    public string GetLastEvolved(int ID)
    {
        List<KeyValuePair<int, int>> list = GetPetEvolved(ID);
        // "0" matches the default RelateID, so a pet with no picks is led to its first-tier evolve
        // rows.
        if (list.Count == 0) return "0";
        //选最后的一个,因为是有序的,所以为双层相同系所需要拥有的技能,正常使用
        KeyValuePair<int, int> pair = list[list.Count - 1];
        // The highest group is taken as the latest pick; for example group 3 with skill 7 gives
        // "3,7".
        string ret = pair.Key.ToString() + "," + pair.Value.ToString();

        return ret;
    }
    public Dictionary<PetEvolveData.EvolveSkill, int> GetEvolvingSkills(int ID)
    {
        Dictionary<PetEvolveData.EvolveSkill, int> ret = new Dictionary<PetEvolveData.EvolveSkill, int>();
        string lastPath = GetLastEvolved(ID);
        // Maps each skill offered by the next evolve row, the one whose RelateID equals the latest
        // pick, to that row's group ID; if no such row exists the null row throws.
        foreach (KeyValuePair<PetEvolveData.EvolveSkill, float> kv in GetEvolveData(ID, lastPath).EvolveSkills)
        {
            ret.Add(kv.Key, GetEvolveData(ID, lastPath).ID);
        }
        return ret;
    }
    public string GetSkillDescriptionForEvolve(int ID, int GID, int SkillID, bool Addtion = false)
    {
        // Shows the raw table value with no level or intimacy scaling, unlike GetEvolveSkills.
        float _val = GetEvolveParam(ID, GID, SkillID, Addtion);

        string desc = string.Empty;

        switch ((PetEvolveData.EvolveSkill)SkillID)
        {
            case PetEvolveData.EvolveSkill.E_AddJump3:
                desc = "三段跳技能";
                break;

            case PetEvolveData.EvolveSkill.E_CoinAddtion:
                desc = "金币加成{0}%";
                break;

            case PetEvolveData.EvolveSkill.E_CollectGem:
                desc = "宝石回复技能{0}秒";
                break;

            case PetEvolveData.EvolveSkill.E_CollectGemAddtion:
                desc = "增加积攒宝石增长量{0}秒";
                break;

            case PetEvolveData.EvolveSkill.E_CoolDown:
                desc = "技能冷却缩短{0}秒";
                break;

            case PetEvolveData.EvolveSkill.E_Duration:
                desc = "技能持续时间{0}秒";
                break;

            case PetEvolveData.EvolveSkill.E_RideAndSprint:
                desc = "冲刺技能";
                break;

            case PetEvolveData.EvolveSkill.E_ScoreAddtion:
                desc = "表现加成{0}%";
                break;

            case PetEvolveData.EvolveSkill.E_StartEnergyFull:
                desc = "开局释放技能";
                break;
            case PetEvolveData.EvolveSkill.E_StartEnergyFullAndRealeyes:
                desc = "开局释放技能与真实之眼";
                break;
            default:
                desc = string.Empty;
                break;
        }

        // Only templates that contain a placeholder are formatted, and templates with a percent
        // sign get the fraction multiplied by 100.
        if (desc.Contains("{"))
        {
            if (desc.Contains("%"))
            {
                return string.Format(desc, _val * 100);
            }
            else
            {
                return string.Format(desc, _val);
            }
        }
        else
        {
            return desc;
        }

    }
    /// <summary>
    /// Unlike the evolve preview, the cool-down and duration cases show final totals: the base
    /// cool-down minus the bonus and the base duration plus it. For example, 16.2 s with a bonus of
    /// 2 shows 14.2.
    /// </summary>
    public string GetSkillDescription(int SkillID, float Param, int ID = 0)
    {
        string _desc = string.Empty;
        switch ((PetEvolveData.EvolveSkill)SkillID)
        {
            case PetEvolveData.EvolveSkill.E_AddJump3:
                return "三段跳技能";

            case PetEvolveData.EvolveSkill.E_CoinAddtion:
                return string.Format("金币加成{0}%", Param * 100);

            case PetEvolveData.EvolveSkill.E_CollectGem:
                return string.Format("宝石回复技能{0}秒", Param);

            case PetEvolveData.EvolveSkill.E_CollectGemAddtion:
                return string.Format("增加宝石增长量{0}", Param);
            case PetEvolveData.EvolveSkill.E_CoolDown:
                return string.Format("技能回复{0}秒", GetSkillCoolDown(ID) - Param);

            case PetEvolveData.EvolveSkill.E_Duration:
                return string.Format("持续时间{0}秒", GetSkillDuration(ID) + Param);

            case PetEvolveData.EvolveSkill.E_RideAndSprint:
                return "冲刺技能";

            case PetEvolveData.EvolveSkill.E_ScoreAddtion:
                return string.Format("表现加成{0}%", Param * 100);

            case PetEvolveData.EvolveSkill.E_StartEnergyFull:
                return "开局释放技能";

            case PetEvolveData.EvolveSkill.E_StartEnergyFullAndRealeyes:
                return "开局释放技能";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Merges every saved pick into one value per skill. The first pick of a skill goes into Data
    /// and is scaled by level and intimacy, then rounded. Later picks of the same skill collect raw
    /// in evolvingSkills and are added at the end with no scaling or rounding.
    /// </summary>
    public Dictionary<PetEvolveData.EvolveSkill, float> GetEvolveSkills(int ID)
    {
        Dictionary<PetEvolveData.EvolveSkill, float> ret = new Dictionary<PetEvolveData.EvolveSkill, float>();
        Dictionary<PetEvolveData.EvolveSkill, float> evolvingSkills = new Dictionary<PetEvolveData.EvolveSkill, float>();

        List<KeyValuePair<int, int>> my = new List<KeyValuePair<int, int>>();
        my = GetPetEvolved(ID);
        //存档丢失处理
        if (my == null) return new Dictionary<PetEvolveData.EvolveSkill, float>();

        Dictionary<PetEvolveData.EvolveSkill, float> Data = new Dictionary<PetEvolveData.EvolveSkill, float>();
        //Data保存满足的所有技能组
        foreach (KeyValuePair<int, int> _my in my)
        {
            int _SkillGroupID = _my.Key;
            int _SkillID = _my.Value;

            float _val = GetEvolveParam(ID, _SkillGroupID, _SkillID);
            if (Data.ContainsKey((PetEvolveData.EvolveSkill)_SkillID))
            {
                if (evolvingSkills.ContainsKey((PetEvolveData.EvolveSkill)_SkillID))
                {
                    evolvingSkills[(PetEvolveData.EvolveSkill)_SkillID] = evolvingSkills[(PetEvolveData.EvolveSkill)_SkillID] + _val;
                }
                else
                {
                    evolvingSkills.Add((PetEvolveData.EvolveSkill)_SkillID, _val);
                }

            }
            else
            {
                Data.Add((PetEvolveData.EvolveSkill)_SkillID, _val);
            }
        }
        // Keys are copied first because assigning Data values while enumerating Data.Keys would
        // throw.
        List<PetEvolveData.EvolveSkill> Skills = new List<PetEvolveData.EvolveSkill>(Data.Keys);

        foreach (PetEvolveData.EvolveSkill _skill in Skills)
        {
            int _level = GetPetLevel(ID);
            PetType _type = GetPetType(ID);

            // The same intimacy factor as the base stats, so a stored intimacy of 100 adds 10
            // percent.
            float addtion = SaveDataManager.GetPetIntimate(ID) / 10 * 0.01f;
            switch (_skill)
            {
                case PetEvolveData.EvolveSkill.E_CoolDown:
                    Data[_skill] = Data[_skill] + Data[_skill] * addtion;
                    break;
                case PetEvolveData.EvolveSkill.E_Duration:
                    Data[_skill] = Data[_skill] + Data[_skill] * addtion;
                    break;
                case PetEvolveData.EvolveSkill.E_RideAndSprint:
                    break;
                case PetEvolveData.EvolveSkill.E_CollectGem:
                    Data[_skill] = Data[_skill] + Data[_skill] * addtion;
                    break;
                case PetEvolveData.EvolveSkill.E_StartEnergyFullAndRealeyes:
                    break;
                case PetEvolveData.EvolveSkill.E_ScoreAddtion:
                    // Skipped when the pet's own skill type is ScoreAddtion, which leaves the
                    // table value unscaled.
                    if (GetData(ID).SkillType != PetSkillType.ScoreAddtion)
                    {
                        // Level gain is counted from the level saved when the skill was first
                        // taken. Example: coin 0.02 taken at level 5, now at level 9, gives 0.04;
                        // intimacy 100 gives 0.044, which is then rounded to 0.04.
                        int addLevel = _level - SaveDataManager.GetSkillFirstLevel(ID, (int)_skill);
                        Data[_skill] += addLevel * 0.005f;
                        Data[_skill] = Data[_skill] + Data[_skill] * addtion;
                    }
                    break;
                case PetEvolveData.EvolveSkill.E_CoinAddtion:

                    int __addLevel = _level - SaveDataManager.GetSkillFirstLevel(ID, (int)_skill);
                    Data[_skill] += __addLevel * 0.005f;
                    Data[_skill] = Data[_skill] + Data[_skill] * addtion;
                    break;
                case PetEvolveData.EvolveSkill.E_CollectGemAddtion:

                    int ___addLevel = _level - SaveDataManager.GetSkillFirstLevel(ID, (int)_skill);
                    // Gem addition grows ten times faster per level than the score and coin
                    // bonuses.
                    Data[_skill] += ___addLevel * 0.05f;
                    Data[_skill] = Data[_skill] + Data[_skill] * addtion;

                    break;
                case PetEvolveData.EvolveSkill.E_AddJump3:

                    break;
                case PetEvolveData.EvolveSkill.E_StartEnergyFull:

                    break;
            }
        }
        foreach (PetEvolveData.EvolveSkill _skill in Skills)
        {
            Data[_skill] = FloatAmend(Data[_skill]);
        }
        foreach (KeyValuePair<PetEvolveData.EvolveSkill, float> Info in Data)
        {
            // ret is empty when this loop starts, so Data is copied as it is; only the
            // evolvingSkills merge below actually adds to existing keys.
            if (ret.ContainsKey(Info.Key))
            {
                ret[Info.Key] += Info.Value;
                continue;
            }
            ret.Add(Info.Key, Info.Value);
        }
        foreach (KeyValuePair<PetEvolveData.EvolveSkill, float> Info in evolvingSkills)
        {
            if (ret.ContainsKey(Info.Key))
            {
                ret[Info.Key] += Info.Value;
                continue;
            }
            ret.Add(Info.Key, Info.Value);
        }
        return ret;
    }

    public int GetPetIDInPos(int PosID)
    {
        // Returns the pet ID stored in the slot, or 0 when the slot is empty.
        return SaveDataManager.GetPetInPos(PosID);
    }
    public int GetPetInPos(PetType type)
    {
        int ret = 0;
        // Fixed mapping from pet type to slot; any other type returns 0.
        switch (type)
        {
            case PetType.Mount:
                ret = SaveDataManager.GetPetInPos(1);
                break;
            case PetType.Skill:
                ret = SaveDataManager.GetPetInPos(2);
                break;
            case PetType.PropertyAddtion:
                ret = SaveDataManager.GetPetInPos(3);
                break;
        }
        return ret;
    }
    /// <summary>
    /// 宠物出阵相关
    /// </summary>
    /// <param name="PetID"></param>
    /// <returns></returns>
    public bool GetPetState(int PosID, int PetID)
    {
        // True only when the slot is occupied and holds this pet; here _PosID is the stored pet
        // ID, not a position.
        int _PosID = GetPetIDInPos(PosID);
        if (_PosID != 0)
        {
            if (_PosID == PetID)
            {
                return true;
            }
            return false;
        }
        else
            return false;
        ;
    }
    /// <summary>
    /// 宠物是否会落地
    /// </summary>
    /// <param name="PetID"></param>
    /// <returns></returns>
    public bool IsGround(int PetID)
    {
        // ID 0 is an empty slot; otherwise any nonzero IsGround value counts as true.
        if (PetID == 0) return false;
        int ret = GetData(PetID).IsGround;
        if (ret == 0)
        {
            return false;
        }
        else
            return true;
        ;
    }
    /// <summary>
    /// 对相应的
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public bool CanEvolve(int ID)
    {
        // False at the maximum level, when the current level row carries no evolve step, or when
        // the saved evolve state is 0. Upgrade sets that state and Evolve clears it.
        if (GetPetLevel(ID) >= GetMaxLevel(ID)) return false;
        int need = GetPetLevelData(ID).Evolve;

        if (need == 0) return false;
        if (SaveDataManager.GetEvolveState(ID) == 0) return false;
        return true;
    }
    public int EvolveChoosen(int ID)
    {
        return SaveDataManager.GetEvolveState(ID);
    }

    public int GetEvolveLevel(int ID)
    {
        int lev = 1;
        // Counts this pet's level rows at or below its current level that carry an evolve step,
        // plus 1. With evolve rows at levels 10 and 20, a level-15 pet is at stage 2.
        PetLevelDataList.ForEach(pet =>
        {
            if (pet.PetID == ID && pet.PetLevel <= GetPetLevel(ID) && pet.Evolve >= 1)
            {
                lev++;
            }
        });
        return lev;
    }

    /// <summary>
    /// 获取已经开启的宠物数量
    /// </summary>
    public int GetCurrentPetCount
    {
        get
        {
            // A pet counts as open once its level is above 0, the state PetDataInitialize leaves
            // locked pets in.
            int a = 0;
            foreach (var i in PetDataList)
            {
                if (GetPetLevel(i.ID) > 0)
                    a++;
            }
            return a;
        }
    }

    /// <summary>
    /// 设置宠物的名字
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="Name"></param>
    public void NameSetting(int ID, string Name)
    {
        // Written straight to save data; GetName reads it back.
        SaveDataManager.SetPetName(ID, Name);
    }

    public void SetPetIntimate(int ID, int Type)
    {
        // Type 1, feeding, adds 0.33, type 2 adds 0, type 3 adds 0.25, and any other type adds 1.
        float param = 1;
        switch (Type)
        {
            case 1:
                param = 0.33f;
                break;
            case 2:
                param = 0f;
                break;
            case 3:
                param = 0.25f;
                break;
        }
        float a = SaveDataManager.GetPetIntimate(ID);
        SaveDataManager.SetPetIntimate(ID, param + a);
        // Compared with the scaled, rounded and capped value from GetPetIntimate, so each event
        // fires only when that value exactly equals 0.3, 0.5 or 1.
        if (GetPetIntimate(ID) == 0.3f)
        {
            GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.GetIntimatePetByParam, 30);
        }
        else if (GetPetIntimate(ID) == 0.5f)
        {
            GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.GetIntimatePetByParam, 50);
        }
        else if (GetPetIntimate(ID) == 1)
        {
            GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.GetIntimatePetByParam, 100);
        }
    }
    public void SetPetIntimate()
    {
        // Gives every unlocked pet the type-3 increase.
        foreach (PetData item in PetDataList)
        {
            if (GetPetLevel(item.ID) > 0)
            {
                SetPetIntimate(item.ID, 3);
            }
        }
    }

    /// <summary>
    /// 升级
    /// </summary>
    /// <param name="ID">升级的宠物</param>
    /// <param name="Level">是不是需要设置新的等级?----默认为-1</param>
    public void Upgrade(int ID, int Level = -1)
    {
        // Has two modes: an explicit Level sets the level directly and reports an unlock, while -1
        // raises the level by one step up to the maximum.
        if (Level != -1)
        {
            SaveDataManager.SetPetLevel(ID, Level);
            GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.UnLockPet, 1);

            int _pets = 0;
            foreach (var item in PetDataList)
            {
                if (GetPetLevel(item.ID) != 0)
                {
                    _pets++;
                }
            }
            // Reported only when the unlocked count is exactly 2 or 3 after this change.
            if (_pets == 2)
            {
                JavaCommunication.Instance.OnTDEvent("拥有2只宠物的玩家", string.Empty);
            }
            else if (_pets == 3)
            {
                JavaCommunication.Instance.OnTDEvent("拥有3只宠物的玩家", string.Empty);
            }

        }
        else
        {
            int curr_level = GetPetLevel(ID);

            // Already at the maximum, the method returns with no change.
            if (curr_level + 1 <= GetMaxLevel(ID))
            {
                SaveDataManager.SetPetLevel(ID, curr_level + 1);
                int _curr_level = GetPetLevel(ID);
                switch (_curr_level)
                {
                    case 2:
                        JavaCommunication.Instance.OnTDEvent("任意宠物达到2级的玩家", string.Empty);
                        break;
                    case 5:
                        JavaCommunication.Instance.OnTDEvent("任意宠物达到5级的玩家", string.Empty);
                        break;
                    case 10:
                        JavaCommunication.Instance.OnTDEvent("任意宠物达到10级的玩家", string.Empty);
                        break;
                    case 15:
                        JavaCommunication.Instance.OnTDEvent("任意宠物达到15级的玩家", string.Empty);
                        break;
                    case 20:
                        JavaCommunication.Instance.OnTDEvent("任意宠物达到20级的玩家", string.Empty);
                        break;
                    case 25:
                        JavaCommunication.Instance.OnTDEvent("任意宠物达到25级的玩家", string.Empty);
                        break;
                    case 30:
                        JavaCommunication.Instance.OnTDEvent("任意宠物达到30级的玩家", string.Empty);
                        break;
                    case 35:
                        JavaCommunication.Instance.OnTDEvent("任意宠物达到35级的玩家", string.Empty);
                        break;
                    case 40:
                        JavaCommunication.Instance.OnTDEvent("任意宠物达到40级的玩家", string.Empty);
                        break;

                    default:
                        break;
                }

                int _30level = 0;
                int _40level = 0;
                foreach (PetData pet in PetDataList)
                {
                    if (GetPetLevel(pet.ID) == 30)
                    {
                        _30level++;
                    }
                    else if (GetPetLevel(pet.ID) == 40)
                    {
                        _40level++;
                    }
                }
                // The else-if chain reports only the first count that matches, so the 30-level
                // checks take priority over the 40-level ones.
                if (_30level == 2)
                {
                    JavaCommunication.Instance.OnTDEvent("拥有2只30级宠物的玩家", string.Empty);
                }
                else if (_30level == 3)
                {
                    JavaCommunication.Instance.OnTDEvent("拥有3只30级宠物的玩家", string.Empty);
                }
                else if (_40level == 2)
                {
                    JavaCommunication.Instance.OnTDEvent("拥有2只40级宠物的玩家", string.Empty);
                }
                else if (_40level == 3)
                {
                    JavaCommunication.Instance.OnTDEvent("拥有3只40级宠物的玩家", string.Empty);
                }
                // Reaching the maximum level reports the cap and returns early, so the food list
                // and evolve state below are not reset for that level.
                if (curr_level + 1 >= GetMaxLevel(ID))
                {
                    GlobalEvent.NotifyAchieveChanged(AchieveData.eAchieveConditionType.PetLevelcapCount, 1);
                    return;
                }
            }
            else
            {
                return;
            }
            if (curr_level != 0)
            {
                // Type 2 adds 0 intimacy, so this call changes nothing stored and only re-runs the
                // threshold checks.
                SetPetIntimate(ID, 2);
            }
        }
        //当前等级升级完毕,需要设置当前的喂食单,要求移除所有的
        if (GetUpgradeFoods(ID) != null)
        {
            // Clears every owed-food slot first, so foods from the previous level that are not
            // needed again do not linger.
            for (int i = 1; i < PetFoodDataList.Count + 1; i++)
            {
                SaveDataManager.FoodKeyDelete(ID, i);
            }//先前一项项的全部清理掉
            foreach (KeyValuePair<PetFoodData.FoodType, int> pair in GetUpgradeFoods(ID))
            {
                SaveDataManager.SetDesiredFood(ID, (int)pair.Key, pair.Value);
            }
        }
        // Copies the new level row's evolve step into save data, the value that CanEvolve and
        // EvolveChoosen read.
        SaveDataManager.SetEvolveState(ID, GetPetLevelData(ID).Evolve);
    }

    public void Feed(int ID, PetFoodData.FoodType Type, int Count)
    {
        int currentCount = SaveDataManager.GetDesiredFood(ID, (int)Type);
        // Reduces the owed count and stops at 0, for example 3 owed with 5 fed leaves 0. The owned
        // count kept by SetFoodCount is not changed here.
        int num = currentCount - Count;
        if (num < 0) num = 0;
        SaveDataManager.SetDesiredFood(ID, (int)Type, num);
        SetPetIntimate(ID, 1);
    }

    //系-技能-等级
    //具体技能增加参数
    //变-固有状态变化
    //先以系统序号查询其具有那些技能,再将技能号与技能控制脚本的主index同步查询,需要时调用变值.

    /// <summary>
    /// 需要对外提供整合后的数据,如持续时间,表现力,CD时间
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="Type"></param>
    /// <param name="Count"></param>
    public void Evolve(int ID, int GID, int SkillID, bool Ignore = false)
    {
        //参数 1:spID:宠物的ID,   2:s_Type:技能所属的系,3:v_Type:技能变化参数,最终获得应该生成或第一次应该生成的技能等级

        if (!Ignore)
        {
            // Saves the chosen skill for the group together with the current level. With Ignore
            // set, nothing is saved, but the evolve state is still cleared, so CanEvolve returns
            // false either way.
            SaveDataManager.SetPetSkill(ID, GID, SkillID, GetPetLevel(ID));
        }
        //保存正式的技能数据
        SaveDataManager.SetEvolveState(ID, 0);
    }
    public void FoodCountChanged(PetFoodData.FoodType ID, int Count, bool Change = false)
    {
        // Adds Count to the owned amount by default; with Change set, Count replaces the amount
        // instead.
        if (!Change)
            SaveDataManager.SetFoodCount((int)ID, GetFoodCount((int)ID) + Count);
        else
            SaveDataManager.SetFoodCount((int)ID, Count);
    }
    public void ChangePet(int PosID, int PetID)
    {
        // Writes only when the slot does not already hold this pet; the pet's type is not checked
        // against the slot.
        if (!GetPetState(PosID, PetID))
        {
            SaveDataManager.SetPetInPos(PosID, PetID);
        }
    }

    /// <summary>
    /// 宠物创建实例
    /// </summary>
    /// <param name="name">预制名</param>
    /// <param name="layer">图层UILayer</param>
    /// <param name="useInGame">是不是由游戏中的宠物在运行时预制管理表读取</param>
    /// <returns></returns>
    public static GameObject CreatPet(string name, int layer, bool useInGame = false)
    {
        GameObject pet;
        UnityEngine.Object prefab = null;
        // UI pets load the prefab with a "ui_" prefix and in-game pets load it by the bare name,
        // both from the same folder.
        if (!useInGame)
            prefab = AssetLoader.Instance.LoadAsset("ui_" + name, "Prefabs/Pets/");
        else
            prefab = AssetLoader.Instance.LoadAsset(name, "Prefabs/Pets/");
        if (prefab == null)
        {
            // A missing prefab yields an empty placeholder object, so callers always get a
            // GameObject.
            return new GameObject("EmptyPet");
        }
        pet = Instantiate(prefab) as GameObject;
        pet.transform.localPosition = new Vector3(0, 0, 0);
        // Placed at the local origin and turned 180 degrees about Y, then moved to the requested
        // layer along with all its children.
        pet.transform.eulerAngles = new Vector3(0, 180, 0);
        UIManager.SetLayerRecursively(pet, layer);
        return pet;
    }
}
