/*
 * Builds player character objects from prefabs under "Prefabs/Players/" and decides which role or
 * outfit id is in use. The static constructor creates one shared instance. LoadAsset loads
 * asynchronously and hands the loaded object to the callback when one is given. CreatroleForUI
 * chains GetRoleId, the role table's model name and CreatRole. CreatePlayer instead places the
 * role prefab into an instance of a cached base-node prefab.
 */
using UnityEngine;
/// <summary>
/// 主角保存在von中的非及其相关组件
/// </summary>
public class PlayerAssetManager : AssetBufferBase
{
    public PlayerAssetManager()
    {
    }
    static PlayerAssetManager()
    {
        PlayerAssetManager.Instance = new PlayerAssetManager();
    }
    public static PlayerAssetManager Instance { get; private set; }
    protected override void LoadAsset(string name, System.Action<Object> callback, bool isUrgent, bool insertTop)
    {
        AssetLoader.Instance.LoadAssetAsy(name, "Prefabs/Players/", delegate(Object o)
        {
            if (null != callback)
                callback(o);
        });
    }
    public static GameObject CreatRole(string name, int layer)
    {
        GameObject obj = null;
        try
        {
            // The "UI_"-prefixed prefab is tried first; if loading or instantiating it throws, the
            // catch retries with the plain name.
            obj = Object.Instantiate(AssetLoader.Instance.LoadAsset("UI_" + name, "Prefabs/Players/")) as GameObject;
        }
        catch (System.Exception)
        {
            obj = Object.Instantiate(AssetLoader.Instance.LoadAsset(name, "Prefabs/Players/")) as GameObject;
        }
        obj.transform.localPosition = new Vector3(0f, 0f, 0f);
        // The new object is put at the local origin with a 180° turn about Y, tagged "Player", and
        // moved to the given layer together with all its children.
        obj.transform.eulerAngles = new Vector3(0f, 180f, 0f);
        obj.tag = "Player";
        UIManager.SetLayerRecursively(obj, layer);

        return obj;
    }
    public static GameObject CreatePlayer(string name, int layer)
    {
        // 角色父节点
        if (null == RuntimeGlobalValue.CharacterBaseNodeObj)
        {
            // The base-node prefab is loaded once and kept in RuntimeGlobalValue, so later calls
            // reuse it.
            RuntimeGlobalValue.CharacterBaseNodeObj =
            AssetLoader.Instance.LoadAsset("CharacterBaseNode", "Prefabs/") as GameObject;
        }
        var player = Object.Instantiate(RuntimeGlobalValue.CharacterBaseNodeObj) as GameObject;
        player.name = name;
       
        GameObject role = null;
        role = AssetLoader.Instance.LoadAsset(name, "Prefabs/Players/") as GameObject;
        AssetLoader.AttachObject(role, player, true);
        UIManager.SetLayerRecursively(player, layer);
        return player;
    }
    public GameObject CreatroleForUI(int rolelayer)
    {
        GameObject player = null;
        // The id may be an outfit id. It is passed as is to GetRoleData, which reads the role
        // table at id - 1, so outfit 9 reads row 8.
        int roleID = GetRoleId();
        player = CreatRole(RoleAssetmanager.Instance.GetRoleData(roleID), rolelayer);
        return player;
    }
    public int GetRoleId()
    {        
        int roleID = 1;
        // In Endless mode the outfit id wins when it matches the current role; any other mode uses
        // the level-mode role id.
        if (GameFlow.Instance.mode == GameFlow.GameMode.Endless) // 休闲模式
        {
            if (IsClothType())
            {
                roleID = SaveDataManager.CurUseClothers;
            }
            else
            {
                roleID = SaveDataManager.CurrentRoleID;
            }
        }
        else // 闯关模式
        {
            roleID = SaveDataManager.LevelCurRoleID;
        }
        return roleID;
    }
    private bool IsClothType()
    {
        // Outfits 1–7 belong to role 1, 8–10 to role 2, 11–13 to role 3 and 14–16 to role 4. For
        // example, outfit 9 with role 2 counts, outfit 9 with role 1 does not, and outfit 0 never
        // counts.
        if (((SaveDataManager.CurUseClothers != 0 && SaveDataManager.CurUseClothers <= 7)
             && SaveDataManager.CurrentRoleID == 1)
             || ((SaveDataManager.CurUseClothers > 7 && SaveDataManager.CurUseClothers <= 10)
                 && SaveDataManager.CurrentRoleID == 2)
                || ((SaveDataManager.CurUseClothers > 10 && SaveDataManager.CurUseClothers <= 13)
                    && SaveDataManager.CurrentRoleID == 3)
                    || ((SaveDataManager.CurUseClothers > 13 && SaveDataManager.CurUseClothers <= 16)
                        && SaveDataManager.CurrentRoleID == 4))
        {
            return true;
        }

        return false;
    }
}
