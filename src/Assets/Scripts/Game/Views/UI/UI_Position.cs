/*
 * Places a 3D player or pet model at a scene UI node and applies a transform preset. When mIsPet
 * is set, ShowModel looks up the pet in the slot given by mPetType; otherwise it creates the
 * current role. Either way, SetConfig picks an mPropertys entry by a zero-based index taken from
 * the evolve level or the role id, then applies position, rotation and scale. DestoryModel removes
 * the first child or, for a non-local node, finds the pet model by name in the scene, the same
 * lookup IsExistModel4Pet uses.
 */
using GameCommon;
using System;
using UnityEngine;

/// <summary>
/// Scene下UI上的节点 
/// </summary>
public class UI_Position : MonoBehaviour
{
    /// <summary>
    /// One transform preset. Pets use evolve level minus one as the index into mPropertys, players
    /// use role id minus one.
    /// </summary>
    [Serializable]
    public class Property
    {
        /// <summary>
        /// 角色在场景中的位置
        /// </summary>
        public Vector3 mChildPosition = Vector3.zero;

        /// <summary>
        /// 角色在场景中的角度
        /// </summary>
        public Vector3 mChildRotation = Vector3.zero;

        /// <summary>
        /// 角色在场景中的大小
        /// </summary>
        public Vector3 mChildScale = Vector3.one;
    }

    /// <summary>
    /// Static fields rather than constants; 5 is Unity's built-in UI layer.
    /// </summary>
    public static int LAYER_UI = 5;

    public static int LAYER_DEFAULT = 16;

    /// <summary>
    /// Suffix Unity adds to the name of an instantiated copy, used here to find pet models by name.
    /// </summary>
    private const string KEY_CLONE = "(Clone)";

    /// <summary>
    /// 表示是否宠物，如果不是宠物表示是人物
    /// </summary>
    public bool mIsPet = false;

    // 是宠物时相关标示
    [HeavyDutyInspector.HideConditional("mIsPet", true)]
    public PetType mPetType = PetType.Mount;

    /// <summary>
    /// 是否是全局模式，指的是位置数据
    /// </summary>
    public bool mIsLocal = false;

    /// <summary>
    /// 不同作用位置不接矩阵参数
    /// </summary>
    public Property[] mPropertys;

    #region public

    public void ShowModel(int layer)
    {
        // With no presets nothing is created, since SetConfig indexes into mPropertys.
        if ( mPropertys != null && mPropertys.Length > 0)
        {
            if (mIsPet)
            {
                SetPets(layer);
            }
            else
            {
                SetPlayer(layer);
            }
        }
    }

    public void DestoryModel()
    {
        // Only the first child is destroyed. With no children, a non-local node falls back to a
        // name search, because SetConfig parents the model here only when mIsLocal is set.
        if (transform.childCount > 0)
            DestroyImmediate(transform.GetChild(0).gameObject);
        else
        {
            if (!mIsLocal)
            {
                DestoryModel4Pet();
            }
        }
    }

    /// <summary>
    /// 存在 Pet Model
    /// </summary>
    /// <returns></returns>
    public bool IsExistModel4Pet()
    {
        // The slot id is the PetType cast to int; an id of 0 or less means the slot is empty and
        // the result is false.
        int id = PetAssetManager.Instance.GetPetIDInPos((int)mPetType);
        if (id > 0)
        {
            string model_name = PetAssetManager.Instance.GetModel(id) + KEY_CLONE;
            GameObject obj = GameObject.Find(model_name);
            if (obj != null)
                return true;
            else
            {
                // A second search tries the same name with a "ui_" prefix.
                obj = GameObject.Find("ui_" + model_name);
                if (obj != null)
                    return true;
            }
        }
        return false;
    }

    #endregion public

    #region private

    private void SetPlayer(int layer)
    {
        int role_id = PlayerAssetManager.Instance.GetRoleId();
        GameObject obj = PlayerAssetManager.Instance.CreatroleForUI(layer);
        Animation anim = obj.GetComponent<Animation>();
        if(anim !=null)
        {
            anim.wrapMode = WrapMode.Loop;
            anim.Play("run");
        }
        // Role id 1 selects preset 0; an id that lands outside mPropertys falls back to preset 0
        // in SetConfig.
        SetConfig(obj, role_id - 1);
    }

    private void SetPets(int layer)
    {
        int id = PetAssetManager.Instance.GetPetIDInPos((int)mPetType);
        if (id > 0)
        {
            string model = PetAssetManager.Instance.GetModel(id);
            GameObject obj = PetAssetManager.CreatPet(model, layer, false);
            Animation anim = obj.GetComponent<Animation>();
            if (anim != null)
            {
                anim.wrapMode = WrapMode.Loop;
                anim.Play("stand");
            }
            // Evolve level 1 selects preset 0 and level 3 preset 2.
            SetConfig(obj, PetAssetManager.Instance.GetEvolveLevel(id) - 1);
        }
    }

    private void SetConfig(GameObject model, int index)
    {
        PetFaceControl control = model.GetComponent<PetFaceControl>();
        if (control != null)
        {
            control.enabled = false;
        }
        // Only local nodes adopt the model as a child; otherwise the local values below are
        // relative to whatever parent the model already has.
        if (mIsLocal)
        {
            model.transform.parent = gameObject.transform;
        }
        model.transform.localPosition = Vector3.zero;
        //source 不存在
        if (index < 0 || index >= mPropertys.Length)
        {
            index = 0;
        }
        model.transform.localPosition = mPropertys[index].mChildPosition;
        model.transform.localRotation = Quaternion.Euler(mPropertys[index].mChildRotation);
        model.transform.localScale = mPropertys[index].mChildScale;
    }

    /// <summary>
    /// Same lookup as IsExistModel4Pet, but it destroys the first match, trying the plain name
    /// before the "ui_" name.
    /// </summary>
    private void DestoryModel4Pet()
    {
        int id = PetAssetManager.Instance.GetPetIDInPos((int)mPetType);
        if (id > 0)
        {
            string model_name = PetAssetManager.Instance.GetModel(id) + KEY_CLONE;
            GameObject obj = GameObject.Find(model_name);
            if (obj != null)
                DestroyImmediate(obj);
            else
            {
                obj = GameObject.Find("ui_" + model_name);
                if (obj != null)
                    DestroyImmediate(obj);
            }
        }
    }

    #endregion private
}
