/*
 * Handles drag-and-drop feeding on the pet screen. SelCollider stores the pet ID and, once an
 * instance exists, points the drop handler of each collider in UI_Pets.petcollider at OnDropFood.
 * Start repeats this, so an ID set before Awake still takes effect. A dropped object's name is
 * checked against fruit. A match is passed to UI_Pets.Eatfood, which reports success through the
 * shared Isenoughfood flag. Any other name puts the displayed pet's emotion into its confusion
 * state.
 */
using UnityEngine;

/// <summary>
/// 宠物界面拖放喂食：挂在2D UI相机上。
/// 把食物(以食物类型命名的拖拽物)拖到宠物的碰撞区(UI_Pets.petcollider)上松开即喂食，
/// 宠物想吃的食物交给UI_Pets.Eatfood结算，不想吃的宠物表示疑惑。
/// </summary>
public class PeteatFood : MonoBehaviour
{
    /// <summary>
    /// 当前宠物想吃的食物(升级需要的食物类型名)
    /// </summary>
    public static string[] fruit = new string[] { string.Empty, string.Empty, string.Empty };

    /// <summary>
    /// 界面上展示的宠物模型
    /// </summary>
    public static GameObject Curpet;

    /// <summary>
    /// 当前宠物ID
    /// </summary>
    public static int PetID;

    /// <summary>
    /// UI_Pets喂食时食物足够(已扣除食物)
    /// </summary>
    public static bool Isenoughfood;

    /// <summary>
    /// 最近一次喂成功的食物
    /// </summary>
    public string savefood;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy only if it still points at this component, so the
    /// static methods can tell whether a live handler exists.
    /// </summary>
    private static PeteatFood instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        SelCollider(PetID);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// 切换宠物：宠物碰撞区接收食物
    /// </summary>
    public static void SelCollider(int ID)
    {
        // Stored even when no instance exists yet, so Start can apply it later.
        PetID = ID;
        if (instance == null)
        {
            return;
        }
        UI_Pets pets = UIManager.Instance.GetUI("UI_Pets") as UI_Pets;
        if (pets == null || pets.petcollider == null)
        {
            return;
        }
        for (int i = 0; i < pets.petcollider.Length; i++)
        {
            if (pets.petcollider[i] != null)
            {
                // Assignment replaces any earlier onDrop handler on that collider instead of
                // adding a second one.
                UIEventListener.Get(pets.petcollider[i]).onDrop = instance.OnDropFood;
            }
        }
    }

    /// <summary>
    /// 食物放到宠物身上
    /// </summary>
    void OnDropFood(GameObject petCollider, GameObject food)
    {
        if (food == null)
        {
            return;
        }
        // The drag object's name is the food key matched against fruit and passed to Eatfood.
        string foodName = food.name;

        if (!IsDesiredFood(foodName))
        {
            //不想吃的食物
            PetEmotionController emotion = Curpet != null ? Curpet.GetComponentInChildren<PetEmotionController>() : null;
            if (emotion != null)
            {
                emotion.SetState(emotion.mStateConfusion);
            }
            return;
        }

        UI_Pets pets = UIManager.Instance.GetUI("UI_Pets") as UI_Pets;
        if (pets == null)
        {
            return;
        }
        // Cleared before Eatfood so only a true set during this call counts as a successful feed;
        // it is cleared again afterwards.
        Isenoughfood = false;
        pets.Eatfood(foodName);
        if (Isenoughfood)
        {
            savefood = foodName;
            Isenoughfood = false;
            Debuger.Log("Pet " + PetID + " eat " + foodName);
        }
    }

    bool IsDesiredFood(string foodName)
    {
        // Rejecting empty names means the empty slots fruit starts with never match.
        if (fruit == null || string.IsNullOrEmpty(foodName))
        {
            return false;
        }
        for (int i = 0; i < fruit.Length; i++)
        {
            if (fruit[i] == foodName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 清除上次喂食的记录
    /// </summary>
    public void Delsavefood()
    {
        savefood = null;
    }

    /// <summary>
    /// 升级需要的食物都喂够了，宠物不再饥饿
    /// </summary>
    public static void FinishEmotion()
    {
        if (Curpet == null)
        {
            return;
        }
        PetEmotionTrigger trigger = Curpet.GetComponentInChildren<PetEmotionTrigger>();
        if (trigger != null)
        {
            trigger.Finish();
        }
    }
}
