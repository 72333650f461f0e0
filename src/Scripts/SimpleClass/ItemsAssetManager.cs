/*
 * MonoBehaviour singleton for power-up items. Item rows are read from the "ItemsData" table in
 * Start, and lookups convert between the item type's enum name and its integer value. Owned counts
 * live in SaveDataManager properties chosen by a type string; AddItemsCount increments one and
 * reports a purchase event through JavaCommunication.OnTDEvent. Static bonus multipliers for coins
 * and score are reset by Clearbonus.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 道具资源的管理
/// </summary>
public class ItemsAssetManageer : MonoBehaviour
{
    public static ItemsAssetManageer Instance = null;
    //金币的加成
    public static float Coinbonus;
    //积分的加成
    public static float Integralbonus;

    /// <summary>
    /// Empty until Start loads the table, so lookups before then find nothing.
    /// </summary>
    private List<GameCommon.ItemsData> Itemsdata = new List<GameCommon.ItemsData>();

    void Awake()
    {
        Instance = this;
    }
    //背包显示的
    public List<GameCommon.ItemsData> GetItems()
    {
        return Itemsdata;
    }

    public int GetItemsID(string type)
    {
        // Matches by the enum's name, e.g. "MagentPro" returns that entry's integer value; no
        // match returns 0.
        int id = 0;
        for (int i = 0; i < Itemsdata.Count; i++)
        {
            if (Itemsdata[i].Protype.ToString() == type)
            {
                id = (int)Itemsdata[i].Protype;
                break;
            }
        }
        return id;
    }

    public string GetItemsIDName(int type)
    {
        // The reverse lookup returns the enum name for an integer, or an empty string when no row
        // matches.
        string id = string.Empty;
        for (int i = 0; i < Itemsdata.Count; i++)
        {
            if ((int)Itemsdata[i].Protype == type)
            {
                id = Itemsdata[i].Protype.ToString();
                break;
            }
        }
        return id;
    }

    public int GetItemsCount()
    {
        return Itemsdata.Count;
    }

    public int GetItemsCount(string type)
    {
        int count = 0;
        switch (type)
        {
            // "RadomPro" and any unknown type both count as 0.
            case "RadomPro":
                return count;
            case "ProtectionPro":
                count = SaveDataManager.ProtectionProCount;
                break;
            case "StartAddSpeedPro":
                count = SaveDataManager.StartAddSpeedProCount;
                break;
            case "MagentPro":
                count = SaveDataManager.MagentProoCount;
                break;
            case "RolerelayPro":
                count = SaveDataManager.RolerelayProCount;
                break;
            case "GhostDrugPro":
                count = SaveDataManager.GhostDrugProCount;
                break;
        }
        return count;
    }

    public void AddItemsCount(string type)
    {
        // Each known type adds exactly one to its saved count and sends its own event label;
        // "RadomPro" and unknown strings change nothing.
        switch (type)
        {
            case "RadomPro":
                break;
            case "ProtectionPro":
                SaveDataManager.ProtectionProCount += 1;
                JavaCommunication.Instance.OnTDEvent("购买“护盾”次数", string.Empty);
                break;
            case "StartAddSpeedPro":
                SaveDataManager.StartAddSpeedProCount += 1;
                JavaCommunication.Instance.OnTDEvent("购买“开局加速”次数", string.Empty);
                break;
            case "MagentPro":
                SaveDataManager.MagentProoCount += 1;
                JavaCommunication.Instance.OnTDEvent("购买“吸铁石”次数", string.Empty);
                break;
            case "RolerelayPro":
                SaveDataManager.RolerelayProCount += 1;
                JavaCommunication.Instance.OnTDEvent("购买“角色接力”次数", string.Empty);
                break;
            case "GhostDrugPro":
                SaveDataManager.GhostDrugProCount += 1;
                JavaCommunication.Instance.OnTDEvent("购买“幽灵药剂”次数", string.Empty);
                break;
        }
    }
    //初始化道具数据
    void Start()
    {
        Itemsdata = GameCommon.DataFileManager.Instance.GetData<GameCommon.ItemsData>("ItemsData");
        // Logs the number of rows loaded.
        Debuger.Log(Itemsdata.Count);
    }

    //初始化加成
    public void Clearbonus()
    {
        // Both bonuses go back to 0 and are shared through static fields.
        Coinbonus = 0;
        Integralbonus = 0;
    }
}
