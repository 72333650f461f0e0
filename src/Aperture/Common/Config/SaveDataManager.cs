/*
 * Maps the game's persistent settings, currencies, unlocks, pet data, guide and task progress onto
 * a key-value store reached through SaveDataHelper, exposing each entry as a static property or a
 * get/set method pair. Most accessors pass a fixed key constant and a default that the store
 * returns for an unset entry. Per-item entries append an ID, slot or level number to a prefix, so
 * one constant covers many saved values. A few setters do more than write: coin, diamond and blood
 * changes raise achievement events through GlobalEvent, the five prop counts are capped at 99, and
 * task progress and best stars only ever increase. Pet names and the endless-mode player name are
 * URL-escaped on write and unescaped on read, and the clothes flags live in one delimited string
 * that three methods parse and rebuild. SetPetSkill consults PetDataInit, so that flag has to be
 * set before first skill levels can be recorded.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using GameCommon;
/// <summary>
/// Holds no instance state; every member is static and persisted values live in the store behind
/// SaveDataHelper, so any two accessors that build the same key string read and write the same
/// entry.
/// </summary>
public class SaveDataManager
{
    /// <summary>
    /// Each constant's string value, not its identifier, is what reaches the store, so renaming a
    /// constant keeps existing saves readable, while editing the string makes values saved under
    /// the old string unreachable.
    /// </summary>
    private const string Key_LastLoginDate = "Key_LastLoginDate";


    private const string Key_IsRefreshed = "Key_IsRefreshed";


    /// <summary>
    /// Backs the CGFlag property rather than a property of the same name.
    /// </summary>
    private const string Key_IsFirstGame = "Key_IsFirstGame";

    private const string Key_HighScore = "Key_HighScore";

    private const string Key_StarCount = "Key_StarCount";

    private const string Key_LuckyCoinCount = "Key_LuckyCoinCount";

    private const string Key_CoinCount = "Key_CoinCount";

    private const string Key_MaxDistance = "Key_MaxDistance";
    private const string Key_QualityLevel = "Key_QualityLevel";

    private const string Key_PlayGameTimes = "Key_PlayGameTimes";
    /// <summary>
    /// This prefix and the next get the achievement ID appended, giving one entry per achievement.
    /// </summary>
    private const string Key_AchieveProgress = "Key_AchieveProgress";
    private const string Key_AchieveType = "Key_AchieveType";

    private const string Key_CurrentMainID = "Key_CurrentMainID";
    private const string Key_TmpPara = "Key_TmpPara";
    private const string Key_TempData = "Key_TempData";
    private const string Key_TempDataMax = "Key_TempDataMax";

    private const string Key_SettlementPoint = "Key_SettlementPoint";
    private const string Key_LevelMode = "Key_LevelMode";
    private const string Key_GlobalAdvance = "Key_GlobalAdvance";
    private const string Key_CurrentLevel = "Key_CurrentLevel";
    private const string Key_CurrentRoleID = "Key_CurrentRoleID";
    private const string Key_ContinuousLogin = "Key_ContinuousLogin";
    private const string Key_UnLockPet = "Key_UnLockPet";
    private const string Key_FinishDailyCount = "Key_FinishDailyCount";
    private const string Key_FinishTimeCount = "Key_FinishTimeCount";
    private const string Key_MainTaskProgress = "Key_MainTaskProgress";

    private const string Key_OpenNewArea = "Key_OpenNewArea";
    private const string Key_ExtractPet = "Key_ExtractPet";

    private const string Key_DeathTimes = "Key_DeathTimes";
    private const string Key_ReviveTimes = "Key_ReviveTimes";

    private const string Key_JumpTimes = "Key_JumpTimes";
    private const string Key_DoubleJumpTimes = "Key_DoubleJumpTimes";
    private const string Key_SlumpTimes = "Key_SlumpTimes";
    private const string Key_IntoSuperMode = "Key_IntoSuperMode";
    private const string Key_IntoTravelMode = "Key_IntoTravelMode";

    private const string Key_FirstTimeRecharge = "Key_FirstTimeRecharge";
    private const string Key_CurrentRideID = "Key_CurrentRideID";
    private const string Key_RideUnlock = "Key_RideUnlock";

    private const string Key_DiamondCount = "Key_DiamondCount";
    private const string Key_BloodCount = "Key_BloodCount";
    private const string Key_ExpendBoold = "Key_ExpendBoold";
    private const string Key_GraceLevel = "Key_GraceLevel";
    private const string Key_JoeLevel = "Key_JoeLevel";
    private const string Key_YeShouLevel = "Key_YeShouLevel";
    private const string Key_AiJiLevel = "Key_AijiLevel";
    private const string Key_CurrentPos = "Key_CurrentPos";
    private const string Key_CurrentMap = "Key_CurrentMap";

    private const string Key_CurUseClothers = "Key_CurUseClothers";
    private const string Key_LevelCurRoleID = "Key_LevelCurRoleID";
    private const string Key_IshasClothers = "Key_IshasClothers";

    private const string Key_LastLogtime = "Key_LastLogtime";
    private const string Key_RewarDays = "Key_RewarDays";

    private const string Key_EverydayLogBtn = "Key_EverydayLogBtn";

    private const string Key_IsRecReward = "Key_IsRecReward";

    private const string Key_IsBuyExperienceGift = "Key_IsBuyExperienceGift";

    private const string Key_IsBuyBigGift = "Key_IsBuyBigGift";

    private const string Key_IsBuyTreasure = "Key_IsBuyTreasure";


    private const string Key_Lasttime = "Key_Lasttime";

    /// <summary>
    /// 解锁小型游戏
    /// </summary>
    private const string Key_UnlockSelmode = "Key_UnlockSelmode";

    /// <summary>
    /// 记录duck宠物系统的数据初始化
    /// </summary>
    private const string Key_PetDataInit = "Key_PetDataInit";

    /// <summary>
    /// 记录宠物属性通过495,489,483,301等级推导出来的等级关系的2,1,3,4
    /// </summary>
    private const string Key_PetLevel = "Key_PetLevel";

    // PET DUCK
    private const string Key_PetChosenID = "Key_PetChosenID";
    private const string Key_PetChosenButton = "Key_PetChosenButton";
    private const string Key_PetBoxEntranceID = "Key_PetBoxEntranceID";
    private const string Key_PetDraw_EggID = "Key_PetDraw_EggID";
    private const string Key_PetDraw_PetID = "Key_PetDraw_PetID";

    /// <summary>
    /// Used by SetPetLevel and GetPetLevel; it is separate from Key_PetLevel, which backs the
    /// lowercase setPetLevel and getPetLevel pair, so a level written through one pair is not seen
    /// by the other.
    /// </summary>
    private const string Key_PetLevelID = "Key_PetLevelID";
    /// <summary>
    /// Prefix shared by pet skill slots, skill first levels and evolve state; each of those methods
    /// appends different numbers to it.
    /// </summary>
    private const string Key_PetSkillID = "Key_PetSkillID";
    private const string Key_PetNameID = "Key_PetNameID";
    private const string Key_PetIntimateID = "Key_PetIntimateID";
    private const string Key_PetExpID = "Key_PetExpID";
    private const string Key_PetFoodID = "Key_PetFoodID";
    private const string Key_PetDesiredFoodID = "Key_PetDesiredFoodID";

    private const string Key_PetPosID = "Key_PetPosID";
    private const string Key_PetIDInLevel = "Key_PetIDInLevel";

    private const string Key_GuideProgress = "Key_GuideProgress";
    /// <summary>
    /// Appended after the guide number, not before it.
    /// </summary>
    private const string Key_GuideProgress_Step = "Key_GuideProgress_Step";

    private const string Key_StoryProgress = "Key_StoryProgress";

    private const string Key_FingerGuid_Slide = "Key_FingerGuid_Slide";
    private const string Key_FingerGuid_Jump = "Key_FingerGuid_Jump";
    private const string Key_FingerGuid_Task = "Key_FingerGuid_Task";

    private const string Key_RunOverMeter = "Key_RunOverMeter";

    private const string Key_ProtectionProCount = "Key_ProtectionProCount";
    private const string Key_MagentProoCount = "Key_MagentProoCount";
    private const string Key_StartAddSpeedProCount = "Key_StartAddSpeedProCount";
    private const string Key_RolerelayProCount = "Key_RolerelayProCount";
    private const string Key_GhostDrugProCount = "Key_GhostDrugProCount";
    private const string Key_RandomProp = "Key_RandomProp";

    private const string Key_UseStartSprint = "Key_UseStartSprint";
    private const string Key_UseRelayProp = "Key_UseRelayProp";
    private const string Key_UseGhostDrug = "Key_UseGhostDrug";

    private const string Key_CollectUnbeatableProps = "Key_CollectUnbeatableProps";
    private const string Key_CollectChangeCoinProps = "Key_CollectChangeCoinProps";
    private const string Key_CollectFlyProps = "Key_CollectFlyProps";
    private const string Key_CollectMagneticProps = "Key_CollectMagneticProps";
    private const string Key_CollectCopperCoin = "Key_CollectCopperCoin";
    private const string Key_CollectSilverCoin = "Key_CollectSilverCoin";
    private const string Key_CollectGoldCoin = "Key_CollectGoldCoin";
    private const string Key_CollectPetchip = "Key_CollectPetchip";

    private const string Key_WipeBricks = "Key_WipeBricks";
    private const string Key_WipeCrab = "Key_WipeCrab";
    private const string Key_WipeFlybomb = "Key_WipeFlybomb";
    private const string Key_WipeSmallMonster = "Key_WipeSmallMonster";

    /// <summary>
    /// The one public key constant; DateDay stores under it.
    /// </summary>
    public const string Key_Date = "Key_Date";

    private const string Key_HistoryHighestRank = "Key_HistoryHighestRank";

    private const string Key_EndlessMode_PlayerName = "Key_EndlessMode_PlayerName";

    /// <summary>
    /// Appended as a suffix to a pet-and-skill key to mark that skill's first recorded level.
    /// </summary>
    private const string Key_FirstLevel = "Key_FirstLevel";

    private const string EvolvePetState = "EvolvePetState";

    private const string Key_MainTaskState = "Key_MainTaskState";

    // 主线关卡内星级
    private const string Key_LevelModeStar = "Key_LevelModeStar";
    // 关卡进度管理
    private const string Key_LevelProgress = "Key_LevelProgress";
    //是否全部通关
    private const string Key_LevelIsClear = "Key_LevelIsClear";
    //是否第一次进入主线关卡界面
    private const string Key_FirstEnterLevel = "Key_FirstEnterLevel";
    //是否出现过台标
    private const string Key_LogoFlag = "Key_LogoFlag";
    //是否第一次点击开始
    private const string Key_FirstGoFlag = "Key_FirstGoFlag";

    private const string Key_FirstLevelMode = "Key_FirstLevelMode";

    private const string Key_FirstQuitLevel = "Key_FirstQuitLevel";

    private const string Key_FirstEndlessDie = "Key_FirstEndlessDie";

    private const string Key_QualityChecked = "Key_QualityChecked";

    /// <summary>
    /// This and the following purchase and reward flags are ints that read 0 until written; nothing
    /// here restricts them to 0 or 1.
    /// </summary>
    public static int IsBuyTreasure
    {
        get { return SaveDataHelper.GetInt(Key_IsBuyTreasure,0); }
        set { SaveDataHelper.SetInt(Key_IsBuyTreasure, value); }
    }

    public static int IsBuyExperienceGift
    {
        get { return SaveDataHelper.GetInt(Key_IsBuyExperienceGift, 0); }
        set { SaveDataHelper.SetInt(Key_IsBuyExperienceGift, value); }
    }

    /// <summary>
    /// Stores under Key_IsBuyBigGift.
    /// </summary>
    public static int IsBuyBiyGift
    {
        get { return SaveDataHelper.GetInt(Key_IsBuyBigGift, 0); }
        set { SaveDataHelper.SetInt(Key_IsBuyBigGift, value); }
    }

    public static int IsRefreshed
    {
        get { return SaveDataHelper.GetInt(Key_IsRefreshed, 0); }
        set { SaveDataHelper.SetInt(Key_IsRefreshed, value); }
    }

    public static int IsRecReward
    {
        get { return SaveDataHelper.GetInt(Key_IsRecReward, 0); }
        set { SaveDataHelper.SetInt(Key_IsRecReward, value); }
    }

    public static string EverydayLogBtn
    {
        // Reads null when nothing has been stored.
        get { return SaveDataHelper.GetString(Key_EverydayLogBtn, null); }
        set { SaveDataHelper.SetString(Key_EverydayLogBtn, value); }
    }

    public static string LastLoginDate
    {
        get { return SaveDataHelper.GetString(Key_LastLoginDate, null); }
        set { SaveDataHelper.SetString(Key_LastLoginDate, value); }
    }

    public static int CGFlag
    {
        get { return SaveDataHelper.GetInt(Key_IsFirstGame, 0); }
        set { SaveDataHelper.SetInt(Key_IsFirstGame, value); }
    }

    public static int QualityLevel
    {
        // An unset entry reads as 2.
        get { return SaveDataHelper.GetInt(Key_QualityLevel, 2); }
        set { SaveDataHelper.SetInt(Key_QualityLevel, value); }
    }

    /// <summary>
    /// 最高分于引导关中
    /// </summary>
    public static int HighScore
    {
        get { return SaveDataHelper.GetInt(Key_HighScore, 0); }
        set { SaveDataHelper.SetInt(Key_HighScore, value); }
    }

    /// <summary>
    /// 主模式中的最高分
    /// </summary>
    public static int HighScoreInEndless
    {
        // Uses a literal key instead of a constant, so the exact string must stay unchanged for
        // existing saves to load.
        get { return SaveDataHelper.GetInt("Key_HighScoreInEndless", 0); }
        set { SaveDataHelper.SetInt("Key_HighScoreInEndless", value); }
    }

    /// <summary>
    /// 已拥有星星数量
    /// </summary>
    public static int StarCount
    {
        get { return SaveDataHelper.GetInt(Key_StarCount, 0); }
        set { SaveDataHelper.SetInt(Key_StarCount, value); }
    }

    /// <summary>
    /// 已拥有金币数量
    /// </summary>
    public static int CoinCount
    {
        // Unset reads as 1500, so a fresh save starts with that many coins.
        get { return SaveDataHelper.GetInt(Key_CoinCount, 1500); }
        set
        {
            // Only an increase is reported; the getter is read before the write, so the difference
            // is the gain. Example: with 1500 stored, assigning 1800 raises GetCoin with 300 and
            // then stores 1800, while assigning 1200 stores silently.
            if (value > CoinCount)
            {
                GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.GetCoin, value - CoinCount);
            }

            SaveDataHelper.SetInt(Key_CoinCount, value);
        }
    }

    /// <summary>
    /// 已拥有金币数量
    /// </summary>
    public static int LuckyCoinCount
    {
        get { return SaveDataHelper.GetInt(Key_LuckyCoinCount, 0); }
        set { SaveDataHelper.SetInt(Key_LuckyCoinCount, value); }
    }

    /// <summary>
    /// 最高积分
    /// </summary>
    public static int MaxDistance
    {
        get { return SaveDataHelper.GetInt(Key_MaxDistance, 0); }
        set { SaveDataHelper.SetInt(Key_MaxDistance, value); }
    }

    public static int GetAchieveType(int ID)
    {
        // The key is the prefix plus the ID, so ID 12 reads Key_AchieveType12; an unset type reads
        // as 1.
        return SaveDataHelper.GetInt(Key_AchieveType + ID.ToString(), 1);
    }

    public static void SetAchieveType(int ID, int Type)
    {
        SaveDataHelper.SetInt(Key_AchieveType + ID.ToString(), Type);
    }

    public static float GetAchieveProgress(int ID)
    {
        // No default is passed, so an unset progress reads as whatever SaveDataHelper.GetFloat
        // returns for a missing key.
        return SaveDataHelper.GetFloat(Key_AchieveProgress + ID.ToString());
    }

    public static void SetAchieveProgress(int ID, float Progress)
    {
        SaveDataHelper.SetFloat(Key_AchieveProgress + ID.ToString(), Progress);
    }

    /// <summary>
    /// 当前主线关卡id
    /// </summary>
    public static int CurrentMainID
    {
        // No default is passed, unlike CurrentRoleID below.
        get { return SaveDataHelper.GetInt(Key_CurrentMainID); }
        set { SaveDataHelper.SetInt(Key_CurrentMainID, value); }
    }

    // 当前使用角色ID 1,2,3,4
    public static int CurrentRoleID
    {
        get { return SaveDataHelper.GetInt(Key_CurrentRoleID, 1); }
        set { SaveDataHelper.SetInt(Key_CurrentRoleID, value); }
    }

    // 关卡模式下使用角色ID 1,2,3,4
    public static int LevelCurRoleID
    {
        // Falls back to CurrentRoleID on every read until this key is written, so while it is
        // unset, changing CurrentRoleID changes this value too.
        get { return SaveDataHelper.GetInt(Key_LevelCurRoleID, CurrentRoleID); }
        set { SaveDataHelper.SetInt(Key_LevelCurRoleID, value); }
    }

    // 汉斯等级
    public static int GraceLevel
    {
        // This role's level is the only one of the four that reads 1 when unset; the other three
        // read 0.
        get { return SaveDataHelper.GetInt(Key_GraceLevel, 1); }
        set { SaveDataHelper.SetInt(Key_GraceLevel, value); }
    }

    // 乔伊等级
    public static int JoeLevel
    {
        get { return SaveDataHelper.GetInt(Key_JoeLevel, 0); }
        set { SaveDataHelper.SetInt(Key_JoeLevel, value); }
    }

    // 野兽等级
    public static int YeShouLevel
    {
        get { return SaveDataHelper.GetInt(Key_YeShouLevel, 0); }
        set { SaveDataHelper.SetInt(Key_YeShouLevel, value); }
    }

    // 艾吉等级
    public static int AiJiLevel
    {
        get { return SaveDataHelper.GetInt(Key_AiJiLevel, 0); }
        set { SaveDataHelper.SetInt(Key_AiJiLevel, value); }
    }

    // 当前使用装备ID
    public static int CurUseClothers
    {
        get { return SaveDataHelper.GetInt(Key_CurUseClothers, 0); }
        set { SaveDataHelper.SetInt(Key_CurUseClothers, value); }
    }

    // 各角色是否有扮演
    public static string IshasClothers
    {
        // The format is role,flag pairs each ending in ';'; SetHasClothers, SetDelClothers and
        // GethasClothers parse and rewrite this string.
        get { return SaveDataHelper.GetString(Key_IshasClothers, "5,0;8,0;11,0;14,0;"); }
        set { SaveDataHelper.SetString(Key_IshasClothers, value); }
    }

    public static string CurrentPos
    {
        // Kept as a comma-separated string; unset reads as -160,-131,0.
        get { return SaveDataHelper.GetString(Key_CurrentPos, "-160,-131,0"); }
        set { SaveDataHelper.SetString(Key_CurrentPos, value); }
    }

    /// <summary>
    /// 已拥有钻石数量
    /// </summary>
    public static int DiamondCount
    {
        // Unset reads as 20.
        get { return SaveDataHelper.GetInt(Key_DiamondCount, 20); }
        set
        {
            // As with CoinCount, only an increase is reported, and GetDiamond receives the gain.
            if (value > DiamondCount)
            {
                GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.GetDiamond, value - DiamondCount);
            }
            SaveDataHelper.SetInt(Key_DiamondCount, value);
        }
    }

    /// <summary>
    /// 已拥有鲜血数量
    /// </summary>
    public static int BloodCount
    {
        get { return SaveDataHelper.GetInt(Key_BloodCount, 8); }
        set
        {
            // Any decrease reports ExpendBlood with 1 regardless of how much was spent: going from
            // 8 to 5 reports 1, not 3. Increases are stored without a notification.
            if (value < BloodCount)
            {
                GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.ExpendBlood, 1);
            }

            SaveDataHelper.SetInt(Key_BloodCount, value);
        }
    }

    /// <summary>
    /// 已拥有宠物碎片数量
    /// </summary>
    public static int CollectPetchip
    {
        get { return SaveDataHelper.GetInt(Key_CollectPetchip, 0); }
        set { SaveDataHelper.SetInt(Key_CollectPetchip, value); }
    }

    /// <summary>
    /// 是否首充
    /// </summary>
    public static int FirstTimeRecharge
    {
        get { return SaveDataHelper.GetInt(Key_FirstTimeRecharge, 0); }
        set { SaveDataHelper.SetInt(Key_FirstTimeRecharge, value); }
    }

    public static int CurrentRideID
    {
        get { return SaveDataHelper.GetInt(Key_CurrentRideID, 1); }
        set { SaveDataHelper.SetInt(Key_CurrentRideID, value); }
    }

    public static string RideUnlock
    {
        get { return SaveDataHelper.GetString(Key_RideUnlock, "1,0"); }
        set { SaveDataHelper.SetString(Key_RideUnlock, value); }
    }

    public static int PetDataInit
    {
        // SetPetSkill records a skill's first level only while this reads 1, so it must be set
        // before skills whose first level should be kept are stored.
        get { return SaveDataHelper.GetInt(Key_PetDataInit, 0); }
        set { SaveDataHelper.SetInt(Key_PetDataInit, value); }
    }


    /// <summary>
    /// This field and the next are plain static fields that are never written to the store, so
    /// their values exist only in memory for the current run.
    /// </summary>
    public static int PetLevel = 0;

    public static int PetIDInPos;

    /// <summary>
    /// 根据id设置宠物的等级
    /// </summary>
    /// <param name="PetID">id</param>
    /// <param name="Level">等级</param>
    public static void setPetLevel(int PetID, int Level)
    {
        // The key is Key_PetLevel plus the pet ID; getPetLevel reads it back with 1 as the unset
        // value.
        SaveDataHelper.SetInt(Key_PetLevel + PetID.ToString(), Level);
    }

    /// <summary>
    /// 根据id读取宠物的等级
    /// </summary>
    /// <param name="PetID">id</param>
    /// <returns>等级</returns>
    public static int getPetLevel(int PetID)
    {
        return SaveDataHelper.GetInt(Key_PetLevel + PetID.ToString(), 1);
    }

    /// <summary>
    /// 顺序设置出战宠物ID
    /// </summary>
    /// <param name="positionID">位置ID</param>
    /// <param name="petID">宠物ID</param>
    public static void setPetIDInPos(int positionID, int petID)
    {
        // Writes under Key_PetChosenID plus the position, an entry distinct from SetPetInPos,
        // which uses Key_PetPosID.
        SaveDataHelper.SetInt(Key_PetChosenID + positionID.ToString(), petID);
    }

    /// <summary>
    /// 根据位置信息获取出战宠物ID
    /// </summary>
    public static int getPetIDInPos(int positionID)
    {
        return SaveDataHelper.GetInt(Key_PetChosenID + positionID.ToString());
    }

    public static int CurrentChoseButton
    {
        get { return SaveDataHelper.GetInt(Key_PetChosenButton); }
        set { SaveDataHelper.SetInt(Key_PetChosenButton, value); }
    }

    public static int PetBoxEntranceID
    {
        get { return SaveDataHelper.GetInt(Key_PetBoxEntranceID); }
        set { SaveDataHelper.SetInt(Key_PetBoxEntranceID, value); }
    }

    public static int PetDrawEggID
    {
        get { return SaveDataHelper.GetInt(Key_PetDraw_EggID); }
        set { SaveDataHelper.SetInt(Key_PetDraw_EggID, value); }
    }

    public static int PetDrawPetID
    {
        get { return SaveDataHelper.GetInt(Key_PetDraw_PetID); }
        set { SaveDataHelper.SetInt(Key_PetDraw_PetID, value); }
    }

    // 宠物等级
    public static void SetPetLevel(int ID, int Level)
    {
        SaveDataHelper.SetInt(Key_PetLevelID + ID.ToString(), Level);
    }

    public static int GetPetLevel(int ID)
    {
        // No default is passed, unlike getPetLevel, which returns 1 when unset.
        return SaveDataHelper.GetInt(Key_PetLevelID + ID.ToString());
    }

    public static void SetPetSkill(int ID, int GID, int SkillID, int Level = 0)
    {
        // Stores the skill in slot GID of pet ID; pet 2, slot 1 writes Key_PetSkillID21.
        SaveDataHelper.SetInt(Key_PetSkillID + ID.ToString() + GID.ToString(), SkillID);
        // The first level is written at most once while it reads 0 and PetDataInit is 1; a later
        // call sees the nonzero value and leaves it, unless Level 0 was stored, which leaves the
        // entry open for the next call.
        if (GetSkillFirstLevel(ID, SkillID) == 0 && PetDataInit == 1)
        {
            SaveDataHelper.SetInt(Key_PetSkillID + ID.ToString() + SkillID.ToString() + Key_FirstLevel, Level);
        }
    }

    public static int GetPetSkill(int ID, int GID)
    {
        return SaveDataHelper.GetInt(Key_PetSkillID + ID.ToString() + GID.ToString());
    }

    public static int GetSkillFirstLevel(int ID, int SkillID)
    {
        // The key is prefix, pet ID, skill ID, then Key_FirstLevel, so pet 2 with skill 30 reads
        // Key_PetSkillID230Key_FirstLevel.
        return SaveDataHelper.GetInt(Key_PetSkillID + ID.ToString() + SkillID.ToString() + Key_FirstLevel);
    }

    public static int GetEvolveState(int ID)//  //进化状态
    {
        // Uses the bare prefix plus the pet ID with no further suffix.
        return SaveDataHelper.GetInt(Key_PetSkillID + ID.ToString());
    }

    public static void SetEvolveState(int ID, int Value)
    {
        SaveDataHelper.SetInt(Key_PetSkillID + ID.ToString(), Value);
    }

    public static void SetPetName(int ID, string Name)
    {
        // The name is URL-escaped before storage and GetPetName unescapes it, so anything writing
        // this key directly must store the escaped form.
        SaveDataHelper.SetString(Key_PetNameID + ID.ToString(), WWW.EscapeURL(Name));
    }

    public static string GetPetName(int ID)
    {
        // An unset name reads as an empty string.
        return WWW.UnEscapeURL(SaveDataHelper.GetString(Key_PetNameID + ID.ToString(), string.Empty));
    }

    public static void SetPetIntimate(int ID, float Param)
    {
        // Values above 100 are dropped and the previous value is kept; there is no lower bound.
        // Example: 120 is ignored, while 100 and -5 are written.
        if (Param <= 100f)
        {
            SaveDataHelper.SetFloat(Key_PetIntimateID + ID.ToString(), Param);
        }
    }

    public static float GetPetIntimate(int ID)
    {
        return SaveDataHelper.GetFloat(Key_PetIntimateID + ID.ToString());
    }

    public static void FoodKeyDelete(int ID, int FID)
    {
        // Removes the entry rather than writing 0, so IsExistKey on the same composed key reports
        // false afterward.
        SaveDataHelper.DeleteKey(Key_PetDesiredFoodID + ID.ToString() + FID.ToString());
    }

    public static void SetDesiredFood(int ID, int FID, int Count)
    {
        // The key is prefix, pet ID, then food ID: pet 3 with food 7 gives Key_PetDesiredFoodID37.
        SaveDataHelper.SetInt(Key_PetDesiredFoodID + ID.ToString() + FID.ToString(), Count);
    }

    public static int GetDesiredFood(int ID, int FID)
    {
        return SaveDataHelper.GetInt(Key_PetDesiredFoodID + ID.ToString() + FID.ToString());
    }

    // 食物数量
    public static void SetFoodCount(int Type, int Param)
    {
        SaveDataHelper.SetInt(Key_PetFoodID + Type.ToString(), Param);
    }

    public static int GetFoodCount(int Type)
    {
        return SaveDataHelper.GetInt(Key_PetFoodID + Type.ToString());
    }

    public static void SetPetInPos(int ID, int PetID)
    {
        SaveDataHelper.SetInt(Key_PetPosID + ID.ToString(), PetID);
    }

    public static int GetPetInPos(int ID)
    {
        return SaveDataHelper.GetInt(Key_PetPosID + ID.ToString());
    }

    public static int PetIDInLevel
    {
        get { return SaveDataHelper.GetInt(Key_PetIDInLevel); }
        set { SaveDataHelper.SetInt(Key_PetIDInLevel, value); }
    }

    // 引导
    public static int GuideProgress
    {
        get { return SaveDataHelper.GetInt(Key_GuideProgress); }
        set { SaveDataHelper.SetInt(Key_GuideProgress, value); }
    }

    public static int GetGuideProgress_Step(int Guide)
    {
        // The int comes first in the concatenation, so guide 3 uses the key
        // 3Key_GuideProgress_Step.
        return SaveDataHelper.GetInt(Guide + Key_GuideProgress_Step);
    }

    public static void SetGuideProgress_Step(int Guide, int Step)
    {
        SaveDataHelper.SetInt(Guide + Key_GuideProgress_Step, Step);
    }

    // 故事节点
    public static int StoryProgress
    {
        get { return SaveDataHelper.GetInt(Key_StoryProgress); }
        set { SaveDataHelper.SetInt(Key_StoryProgress, value); }
    }

    // 手指按壮提示 关闭大厅界面滑动提示
    public static int FingerGuide_SlideStatus
    {
        get { return SaveDataHelper.GetInt(Key_FingerGuid_Slide); }
        set { SaveDataHelper.SetInt(Key_FingerGuid_Slide, value); }
    }

    public static int FingerGuide_JumpStatus
    {
        get { return SaveDataHelper.GetInt(Key_FingerGuid_Jump); }
        set { SaveDataHelper.SetInt(Key_FingerGuid_Jump, value); }
    }

    public static int FingerGuide_TaskStatus
    {
        get { return SaveDataHelper.GetInt(Key_FingerGuid_Task); }
        set { SaveDataHelper.SetInt(Key_FingerGuid_Task, value); }
    }

    // 服务器
    public static int LastLogtime
    {
        get { return SaveDataHelper.GetInt(Key_LastLogtime); }
        set { SaveDataHelper.SetInt(Key_LastLogtime, value); }
    }

    public static string Lasttime
    {
        // An unset value reads as the current time formatted by DateTime.ToString in the current
        // culture, so it differs on each read until a value is stored.
        get { return SaveDataHelper.GetString(Key_Lasttime, DateTime.Now.ToString()); }
        set { SaveDataHelper.SetString(Key_Lasttime, value); }
    }

    //解锁小型游戏
    public static int UnlockSelmode
    {
        get { return SaveDataHelper.GetInt(Key_UnlockSelmode); }
        set { SaveDataHelper.SetInt(Key_UnlockSelmode, value); }
    }

    #region UnlockStatus

    public static int GetUnlockStatus(string Key)
    {
        // The key is used exactly as given with no prefix, so any string, including one of this
        // class's constant values, addresses the same store as the typed accessors.
        return SaveDataHelper.GetInt(Key);
    }

    public static void SetUnlockStatus(string Key, int Status)
    {
        SaveDataHelper.SetInt(Key, Status);
    }
    #endregion
    /// <summary>
    /// 玩家在无尽模式中玩家存储的名字
    /// </summary>
    public static string EndLessModePlayerName
    {
        get
        {
            // The setter stores the URL-escaped form, so reading here unescapes it; null is the
            // unset value passed to GetString.
            string res = SaveDataHelper.GetString(Key_EndlessMode_PlayerName, null);
            return WWW.UnEscapeURL(res);
        }
        set { SaveDataHelper.SetString(Key_EndlessMode_PlayerName, WWW.EscapeURL(value)); }
    }

    /// <summary>
    /// 历史最高名次
    /// </summary>
    public static int HistoryHighestRank
    {
        get
        {
            // Loads the Rank table on every read to compute the default.
            List<Rank> ranks = DataFileManager.Instance.GetData<Rank>("Rank");
            // Unset reads as one past the table's row count, below every listed place; with 50
            // rows it returns 51.
            return SaveDataHelper.GetInt(Key_HistoryHighestRank, ranks.Count + 1);
        }
        set { SaveDataHelper.SetInt(Key_HistoryHighestRank, value); }
    }

    // 连续登陆天数（未补领的）
    public static int RewarDays
    {
        // Unset reads as 1.
        get { return SaveDataHelper.GetInt(Key_RewarDays, 1); }
        set { SaveDataHelper.SetInt(Key_RewarDays, value); }
    }

    public static int ReviveTimes {
        get{return SaveDataHelper.GetInt(Key_ReviveTimes,0);}
        set{SaveDataHelper.SetInt(Key_ReviveTimes,value);}
    }

    public static float DateDay {
        // Stored as a float; unset reads as today's day of the month, 1 to 31, taken at the moment
        // of the read.
        get{return SaveDataHelper.GetFloat(Key_Date,DateTime.Now.Day);}
        set{SaveDataHelper.SetFloat(Key_Date,value);}
    }

    public static bool IsExistKey(string key)
    {
        return SaveDataHelper.HasKey(key);
    }

    /// <summary>
    /// 跑完一轮玩pet pet小游戏的次数
    /// </summary>
    public static int PlayGameTimes
    {
        get { return SaveDataHelper.GetInt(Key_PlayGameTimes, 0); }
        set { SaveDataHelper.SetInt(Key_PlayGameTimes, value); }
    }

    public static int SettlementPoint
    {
        get { return SaveDataHelper.GetInt(Key_SettlementPoint, 0); }
        set { SaveDataHelper.SetInt(Key_SettlementPoint, value); }
    }

    // 死亡次数
    public static int DeathTimes
    {
        get { return SaveDataHelper.GetInt(Key_DeathTimes, 0); }
        set { SaveDataHelper.SetInt(Key_DeathTimes, value); }
    }

    // 是否解锁Area
    public static int OpenNewArea
    {
        get { return SaveDataHelper.GetInt(Key_OpenNewArea, 0); }
        set { SaveDataHelper.SetInt(Key_OpenNewArea, value); }
    }

    #region 统计数据save
    /// <summary>
    /// The helpers in this region take the full key from the caller and add no prefix.
    /// </summary>
    public static void SaveData(string key, string value)
    {
        SaveDataHelper.SetString(key, value);
    }

    /// <summary>
    /// After a delete, a typed getter on the same key returns its own default again; for example,
    /// CoinCount would read 1500.
    /// </summary>
    public static void DeleteKey(string key)
    {
        SaveDataHelper.DeleteKey(key);
       
    }

    public static string GetData(string key)
    {
        return SaveDataHelper.GetString(key);
    }
    #endregion

    #region 主线任务
    public static bool GetMainTaskState(int taskId)
    {
        // Only a stored 1 counts as done; 0, an unset entry or any other number returns false.
        if (SaveDataHelper.GetInt(Key_MainTaskState + taskId.ToString(), 0) == 1)
        {
            return true;
        }
        return false;
    }

    public static void SetMainTaskState(int taskId, bool state)
    {
        // false is ignored, so once a task is marked done no call here clears it.
        if (state)
        {
            SaveDataHelper.SetInt(Key_MainTaskState + taskId.ToString(), 1);
        }
    }

    public static int GetMainTaskProgress(int levelId, int conditionType)
    {
        // The key is prefix, level ID, then condition type: level 4 with condition 2 gives
        // Key_MainTaskProgress42.
        return SaveDataHelper.GetInt(Key_MainTaskProgress + levelId.ToString() + conditionType.ToString(), 0);
    }

    public static void SetMainTaskProgress(int levelId, int conditionType, int value)
    {
        // Keeps the maximum: a value not above the stored one is dropped. With 5 stored, 3 is
        // ignored and 8 is written.
        if (GetMainTaskProgress(levelId, conditionType) < value)
        {
            SaveDataHelper.SetInt(Key_MainTaskProgress + levelId.ToString() + conditionType.ToString(), value);
        }
    }
    public static void SetLevelModeStar(int levelId, int starCount)
    {
        // The best star count only rises; SetLevelModeLastStar records the latest result
        // separately.
        if (GetLevelModeStar(levelId) < starCount)
        {
            SaveDataHelper.SetInt(Key_LevelModeStar + levelId.ToString(), starCount);
        }
    }

    public static int GetLevelModeStar(int levelId)
    {
        return SaveDataHelper.GetInt(Key_LevelModeStar + levelId.ToString(), 0);
    }


    public static void SetLevelModeLastStar(int levelId, int starCount)
    {
        // Overwrites unconditionally under the LastKey_LevelModeStar prefix, which is separate
        // from the best-star entry.
        SaveDataHelper.SetInt("LastKey_LevelModeStar" + levelId.ToString(), starCount);

    }

    public static int GetLevelModeLastStar(int levelId)
    {
        return SaveDataHelper.GetInt("LastKey_LevelModeStar" + levelId.ToString(), 0);
    }
    #endregion

    public static string CurrentMap
    {
        // Unset reads as UI_Ready_One.
        get { return SaveDataHelper.GetString(Key_CurrentMap, "UI_Ready_One"); }
        set { SaveDataHelper.SetString(Key_CurrentMap, value); }
    }

    // 更新皮肤扮演
    public static void SetHasClothers(int roleId)
    {

        // Every entry ends with ';', so Split yields an empty final element, and the loop stops at
        // Length - 1 to skip it.
        string[] tStrings = IshasClothers.Split(';');
        string strTemp = string.Empty;
        for (int i = 0; i < tStrings.Length - 1; ++i)
        {
            string actString = tStrings[i];
            string[] has = actString.Split(',');
            // Entries match on the role number as text, so role 1 does not match the entry for 14.
            if (has[0].Equals(roleId.ToString()))
            {
                // Only a matching entry is replaced, and a role absent from the list is not
                // appended. With the default string, roleId 8 gives 5,0;8,1;11,0;14,0;.
                tStrings[i] = roleId + ",1";
            }
            // Each entry is re-terminated with ';' so the rebuilt string keeps the format that all
            // three methods expect.
            strTemp += tStrings[i] + ';';
        }

        IshasClothers = strTemp;
    }

    // 还原皮肤扮演
    public static void SetDelClothers(int roleId)
    {

        string[] tStrings = IshasClothers.Split(';');
        string strTemp = string.Empty;
        for (int i = 0; i < tStrings.Length - 1; ++i)
        {
            string[] has = tStrings[i].Split(',');
            if (has[0].Equals(roleId.ToString()))
            {
                // Same rebuild as SetHasClothers, but the flag is reset to 0.
                tStrings[i] = roleId + ",0";
            }
            strTemp += tStrings[i] + ';';
        }

        IshasClothers = strTemp;
    }
    // 判断皮肤是否存在
    public static bool GethasClothers(int roleId)
    {
        bool hasClothers = false;
        string[] tStrings = IshasClothers.Split(';');
        for (int i = 0; i < tStrings.Length - 1; ++i)
        {

            string[] has = tStrings[i].Split(',');
            if (has[0].Equals(roleId.ToString()))
            {
                // int.Parse needs the matched entry to have a numeric second field, and any
                // nonzero value counts as owned; if a role appears twice, the later entry decides.
                if (int.Parse(has[1]) == 0)
                {
                    hasClothers = false;
                }
                else
                {
                    hasClothers = true;
                }
            }
            // Role 0 reports true whenever at least one entry is looped over, even though it is
            // not in the default list; with an empty string the loop never runs and false is
            // returned.
            if (roleId == 0)
            {
                hasClothers = true;
            }

        }
        // A nonzero role that is not listed returns false.
        return hasClothers;
    }




    public static int ProtectionProCount
    {
        get { return SaveDataHelper.GetInt(Key_ProtectionProCount, 0); }
        set
        {
            // Caps at 99 on write; the getter does not clamp and negatives are stored as given, so
            // assigning 150 stores 99.
            if (value >= 99)
            {
                value = 99;
            }
            SaveDataHelper.SetInt(Key_ProtectionProCount, value);
        }
    }

    public static int StartAddSpeedProCount
    {
        // Unlike the other four capped counts, this one reads 1 when unset.
        get { return SaveDataHelper.GetInt(Key_StartAddSpeedProCount, 1); }
        set
        {
            if (value >= 99)
            {
                value = 99;
            }
            SaveDataHelper.SetInt(Key_StartAddSpeedProCount, value);
        }
    }

    public static int MagentProoCount
    {
        get { return SaveDataHelper.GetInt(Key_MagentProoCount, 0); }
        set
        {
            if (value >= 99)
            {
                value = 99;
            }
            SaveDataHelper.SetInt(Key_MagentProoCount, value);
        }
    }

    public static int RolerelayProCount
    {
        get { return SaveDataHelper.GetInt(Key_RolerelayProCount, 0); }
        set
        {
            if (value >= 99)
            {
                value = 99;
            }
            SaveDataHelper.SetInt(Key_RolerelayProCount, value);
        }
    }

    public static int GhostDrugProCount
    {
        get { return SaveDataHelper.GetInt(Key_GhostDrugProCount, 0); }
        set
        {
            if (value >= 99)
            {
                value = 99;
            }
            SaveDataHelper.SetInt(Key_GhostDrugProCount, value);
        }
    }

    public static int RandomProp
    {
        // Not capped, unlike the counts above.
        get { return SaveDataHelper.GetInt(Key_RandomProp, 0); }
        set { SaveDataHelper.SetInt(Key_RandomProp, value); }
    }

    public static int UseStartSprint
    {
        get { return SaveDataHelper.GetInt(Key_UseStartSprint, 0); }
        set { SaveDataHelper.SetInt(Key_UseStartSprint, value); }
    }

    public static int UseRelayProp
    {
        get { return SaveDataHelper.GetInt(Key_UseRelayProp, 0); }
        set { SaveDataHelper.SetInt(Key_UseRelayProp, value); }
    }


    public static int UseGhostDrug
    {
        get { return SaveDataHelper.GetInt(Key_UseGhostDrug, 0); }
        set { SaveDataHelper.SetInt(Key_UseGhostDrug, value); }
    }

    public static void SetSaveData(string key, int count)
    {
        // Adds count to the stored value rather than replacing it: with 4 stored, SetSaveData(key,
        // 3) stores 7, and a negative count subtracts.
        SaveDataHelper.SetInt(key, count + GetSavaData(key));
    }

    public static int GetSavaData(string key)
    {
        return SaveDataHelper.GetInt(key);
    }

    public static int LevelProgress
    {
        get { return SaveDataHelper.GetInt(Key_LevelProgress); }
        set { SaveDataHelper.SetInt(Key_LevelProgress, value); }
    }

    public static bool LevelIsClear
    {
        get
        {
            int data = SaveDataHelper.GetInt(Key_LevelIsClear);
            // Any nonzero stored number reads as true, while the setter only ever writes 0 or 1.
            return data == 0 ? false : true;
        }
        set
        {
            if (value)
                SaveDataHelper.SetInt(Key_LevelIsClear, 1);
            else
                SaveDataHelper.SetInt(Key_LevelIsClear, 0);
        }
    }

    public static int FirstEnterLevel
    {
        get { return SaveDataHelper.GetInt(Key_FirstEnterLevel); }
        set { SaveDataHelper.SetInt(Key_FirstEnterLevel, value); }
    }

    public static int LogoFlag
    {
        get { return SaveDataHelper.GetInt(Key_LogoFlag); }
        set { SaveDataHelper.SetInt(Key_LogoFlag, value); }
    }

    public static int FirstGoFlag
    {
        get { return SaveDataHelper.GetInt(Key_FirstGoFlag); }
        set { SaveDataHelper.SetInt(Key_FirstGoFlag, value); }
    }

    public static int FirstLevelMode
    {
        get { return SaveDataHelper.GetInt(Key_FirstLevelMode); }
        set { SaveDataHelper.SetInt(Key_FirstLevelMode, value); }
    }

    public static int FirstQuitLevel
    {
        get { return SaveDataHelper.GetInt(Key_FirstQuitLevel); }
        set { SaveDataHelper.SetInt(Key_FirstQuitLevel, value); }
    }

    public static int FirstEndlessDie
    {
        get { return SaveDataHelper.GetInt(Key_FirstEndlessDie); }
        set { SaveDataHelper.SetInt(Key_FirstEndlessDie, value); }
    }

    public static bool QualityChecked
    {
        get
        {
            int data = SaveDataHelper.GetInt(Key_QualityChecked);
            // Decoded the same way as LevelIsClear: any nonzero number reads as true.
            return data == 0 ? false : true;
        }
        set
        {
            if (value)
                SaveDataHelper.SetInt(Key_QualityChecked, 1);
            else
                SaveDataHelper.SetInt(Key_QualityChecked, 0);
        }
    }
}
