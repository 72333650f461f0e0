/*
 * MonoBehaviour singleton for mounts. Rows from the "MountList" table are read in Start, and every
 * lookup takes a 1-based id and reads index id - 1. Unlock state is a comma-separated string in
 * SaveDataManager.RideUnlock, one flag per mount, where "1" means unlocked. UnlockEntry chooses a
 * payment code by unlock type and calls GameFlow.Pay; on success it writes the flag and shows a
 * tip. CreateMount is static and instantiates a model under a given layer.
 */
using GameCommon;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 坐骑资源的管理
/// </summary>
public class MountAssetManager : MonoBehaviour
{
    public static MountAssetManager Instance = null;

    private List<MountData> MountDataList = new List<MountData>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        MountDataList = DataFileManager.Instance.GetData<MountData>("MountList");
    }

    public static GameObject CreateMount(string name, int layer)
    {
        GameObject _mount = null;
        try
        {
            // The "UI_" variant is tried first; if it is missing, instantiating a null asset
            // throws, and the catch loads the plain name instead.
            _mount = Instantiate(AssetLoader.Instance.LoadAsset("UI_" + name, AssetLoader.PetPath)) as GameObject;
        }
        catch (System.Exception)
        {
            _mount = Instantiate(AssetLoader.Instance.LoadAsset(name, AssetLoader.PetPath)) as GameObject;
        }
        _mount.transform.localPosition = new Vector3(0f, 0f, 0f);
        // Resets the position and turns the model 180 degrees around the vertical axis, then
        // applies the layer to the whole hierarchy.
        _mount.transform.eulerAngles = new Vector3(0f, 180f, 0f);
        // 设置坐骑层级
        UIManager.SetLayerRecursively(_mount, layer);
        return _mount;
    }

    /// <summary>
    /// 获取坐骑的星星数量
    /// </summary>
    public int GetMountStar(int id)
    {
        // Id 1 reads row 0; id 0 or an id past the row count throws.
        return MountDataList[id - 1].StarCount;
    }

    /// <summary>
    /// 获取坐骑的名字
    /// </summary>
    /// <returns>The mount name.</returns>
    /// <param name="id">Identifier.</param>
    public string GetMountName(int id)
    {
        return MountDataList[id - 1].Name;
    }

    /// <summary>
    /// 获取坐骑的介绍
    /// </summary>
    /// <returns>The mount details.</returns>
    /// <param name="id">Identifier.</param>
    public string GetMountDetails(int id)
    {
        return MountDataList[id - 1].Details;
    }

    /// <summary>
    /// 获取坐骑模型的预制体名字
    /// </summary>
    /// <returns>The mount model.</returns>
    /// <param name="id">Identifier.</param>
    public string GetMountModel(int id)
    {
        return MountDataList[id - 1].Model;
    }

    /// <summary>
    /// 坐骑是否解锁
    /// </summary>
    /// <returns><c>true</c>, if unlocked was ised, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool IsUnlocked(int id)
    {
        string[] unclokStringArray = SaveDataManager.RideUnlock.Split(',');

        // E.g. "1,0,0" with id 2 reads "0" and returns false.
        if (unclokStringArray[id - 1] == "1")
        {
            return true;
        }

        return false;
    }

    ///修改坐骑解锁状态
    public void ChangeLockState(int id)
    {
        string UnlockState = "1";
        string RideUnlockString = SaveDataManager.RideUnlock;
        //坐骑解锁数组
        string[] UnlockRideString = RideUnlockString.Split(',');
        string RideUnlockString1 = string.Empty;

        // Only the given id's flag changes; "1,0,0" with id 2 is written back as "1,1,0," with a
        // trailing comma.
        UnlockRideString[id - 1] = UnlockState;
        for (int i = 0; i < UnlockRideString.Length; i++)
        {
            RideUnlockString1 = RideUnlockString1 + UnlockRideString[i] + ",";
        }

        SaveDataManager.RideUnlock = RideUnlockString1;

        Debuger.Log(RideUnlockString1);

    }

    /// <summary>
    /// 获取坐骑的技能
    /// </summary>
    /// <returns>The mounts skill.</returns>
    /// <param name="id">Identifier.</param>
    public List<MountData.eMountSkillType> GetMountSkill(int id)
    {
        List<MountData.eMountSkillType> mskill = new List<MountData.eMountSkillType>();
        mskill.Add(MountDataList[id - 1].MountSkillOne);
        mskill.Add(MountDataList[id - 1].MountSkillTwo);
        return mskill;
    }

    /// <summary>
    /// 获取坐骑的解锁方式
    /// </summary>
    public MountData.eMountUnlockType GetUnlockType(int id)
    {
        return MountDataList[id - 1].MountUnlock;
    }

    /// <summary>
    /// 获取坐骑解锁方式的条件
    /// </summary>
    /// <returns>The unlock condition.</returns>
    /// <param name="id">Identifier.</param>
    public string GetUnlockCondition(int id)
    {
        //坐骑解锁条件数字
        int num = MountDataList[id - 1].UnlockCount;
        // The first enum value shows collected chips, Coin and Diamond show the saved balance,
        // e.g. "120/500"; any other type returns null.
        if (GetUnlockType(id) == 0)
        {
            return SaveDataManager.CollectPetchip + "/" + num;
        }
        else if (GetUnlockType(id) == MountData.eMountUnlockType.Coin)
        {
            return SaveDataManager.CoinCount + "/" + num;
        }
        else if (GetUnlockType(id) == MountData.eMountUnlockType.Diamond)
        {
            return SaveDataManager.DiamondCount + "/" + num;
        }
        return null;
    }

    public int GetUnlockCount(int id)
    {
        return MountDataList[id - 1].UnlockCount;
    }

    //解锁任务 请求
    public void UnlockEntry(int id)
    {
        bool isUnlock = false;

        if (GetUnlockType(id) == MountData.eMountUnlockType.Coin)
        {

            // The code passed to GameFlow.Pay depends on the unlock type: 1 for coin, 2 for
            // diamond, 3 for chips; the flag is written only when payment succeeds.
            if (GameFlow.Pay(1, GetUnlockCount(id)))
            {
                ChangeLockState(id);
                isUnlock = true;
            }
        }
        else if (GetUnlockType(id) == MountData.eMountUnlockType.Diamond)
        {
            if (GameFlow.Pay(2, GetUnlockCount(id)))
            {
                ChangeLockState(id);
                isUnlock = true;
            }


        }
        else if (GetUnlockType(id) == MountData.eMountUnlockType.Petchip)
        {
            if (GameFlow.Pay(3, GetUnlockCount(id)))
            {
                ChangeLockState(id);
                isUnlock = true;
            }

        }

        // The tip is shown only on success; a failed payment leaves the state unchanged and shows
        // nothing here.
        if (isUnlock)
        {
            UI_TipFrame.ShowTip("温馨提示", "解锁成功");
        }
    }
}
