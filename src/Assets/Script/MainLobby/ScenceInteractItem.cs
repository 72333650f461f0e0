/*
 * Represents a placed interactive scene object and reports contacts with it. Assigning InnerData
 * activates the object and applies worldPos plus the data's rotation and scale. It also loads the
 * model chosen by type and modelId and builds a trigger collider on layer 10, sized from the
 * model's bounds or from the collider parameter; the colliderSize from that step feeds CalcSide.
 * When something enters or hits it in a touch mode, it works out which face was touched and sends
 * OnMeetScenceInteractItem to that object, and OnFarawayScenceInteractItem on trigger exit.
 * ChangeItemType rebuilds the object as another type, and FallToEarth finds ground beneath a
 * point.
 */
using UnityEngine;
using GameCommon;
using System;

public class ScenceInteractItem : MonoBehaviour
{
    public enum TouchSide
    {
        None,
        Up,
        Down,
        Forward,
        Back,
        Right,
        Left
    }

    public TouchSide touchSide = TouchSide.None;

    /// <summary>
    /// Takes the other object's position raised 0.3, in this item's local space, as a unit
    /// direction, and tests it against each axis using a cosine threshold from the collider's
    /// proportions: cos(atan(z/y)) equals y/sqrt(y²+z²). For a 1×1×1 box min1 is about 0.707, so Up
    /// needs the direction within 45 degrees of vertical. The listed monster and block types lower
    /// it by 0.08 to about 0.627, widening Up and Down. Checks run Up, Down, Forward, Back, Right,
    /// Left; if none passes, touchSide keeps its previous value.
    /// </summary>
    private void CalcSide(Transform other)
    {
        Vector3 dir = transform.InverseTransformPoint(other.position + Vector3.up * 0.3f).normalized;
        float min1 = Mathf.Cos(Mathf.Atan(this.colliderSize.z / this.colliderSize.y));
        min1 = (InnerData.type == InteractItemType.SmallMonster || InnerData.type == InteractItemType.RandomBlock || InnerData.type == InteractItemType.ActivityBlock) && min1 > 0.08f ? min1 - 0.08f : min1;
        float min2 = Mathf.Cos(Mathf.Atan(this.colliderSize.y / this.colliderSize.z));
        float min3 = Mathf.Cos(Mathf.Atan(this.colliderSize.x / this.colliderSize.y));
        if (Vector3.Dot(dir, Vector3.up) > min1) touchSide = TouchSide.Up;
        else if (Vector3.Dot(dir, Vector3.down) > min1) touchSide = TouchSide.Down;
        else if (Vector3.Dot(dir, Vector3.forward) > min2) touchSide = TouchSide.Forward;
        else if (Vector3.Dot(dir, Vector3.back) > min2) touchSide = TouchSide.Back;
        else if (Vector3.Dot(dir, Vector3.right) > min3) touchSide = TouchSide.Right;
        else if (Vector3.Dot(dir, Vector3.left) > min3) touchSide = TouchSide.Left;
    }

    /// <summary>
    /// Serialized but hidden, so the data is stored with scenes and prefabs without showing in the
    /// Inspector.
    /// </summary>
    [SerializeField, HideInInspector]
    private InteractItem _data = new InteractItem();

    public InteractItem InnerData
    {
        get
        {
            return _data;
        }
        // worldPos must be set before assigning, since the object is moved to worldPos and not to
        // the data's position; _cachedTransform is also set here, and SetCollider relies on it.
        set
        {
            this.gameObject.SetActive(true);
            _cachedTransform = transform;
            _data = value;
            _cachedTransform.position = worldPos;
            _cachedTransform.localRotation = Quaternion.Euler(_data.rotation);
            _cachedTransform.localScale = _data.scale;

            InteractConfig config = ScenceInteractObjectManager.Instance.GetObjectConfig(_data.type);
            // The resource path comes from the type's config list at modelId; with no config, or
            // with modelId past the end of the list, there is no model and only a model-less
            // collider is tried.
            string resPath = config != null ? _data.modelId < config.resList.Count ? config.resList[_data.modelId] : string.Empty : string.Empty;
            if (!string.IsNullOrEmpty(resPath) && _data.type != InteractItemType.Empty)
            {
                this.modelObj = InteractAssetManager.Instance.CreateItem(resPath, worldPos);
                // If loading returns nothing, no collider is built.
                if (this.modelObj)
                {
                    AssetLoader.AttachObject_Obj(this.modelObj, gameObject);
                    this.SetCollider(this.modelObj);
                }
            }
            else
            {
                this.SetCollider(null, true);
            }
        }
    }

    public Action DoLoad;
    public bool isPooling = false;
    /// <summary>
    /// Local size of the built box collider; CalcSide turns its ratios into face thresholds.
    /// </summary>
    public Vector3 colliderSize = Vector3.one;

    public GameObject modelObj;
    private Transform _cachedTransform;
    public int id;

	public Vector3 worldPos = Vector3.zero;
	 /// <summary>
	/// 将InteractItem强制更改为另一种类型
	/// </summary>
	/// <param name="itemType">新的交互物类型</param>
	/// <param name="modelId">新的模型ID</param>
	public void ChangeItemType(GameCommon.InteractItemType itemType, int modelId = -1)
	{
        // Recycles the current model, then removes every component except this one and the
        // Transform, so colliders and behaviours of the old type are gone before the new data is
        // applied.
        InteractAssetManager.Instance.RecycleItem(this, true);
        Component[] comps = gameObject.GetComponents<Component>();
        foreach (Component c in comps)
        {
            if (c.GetType() != typeof(ScenceInteractItem) && c.GetType() != typeof(Transform))
            {
                DestroyImmediate(c);
            }
        }
        GameCommon.InteractItem ii = new GameCommon.InteractItem();
        ii.type = itemType;
		// -1 keeps the current model id.
		ii.modelId = modelId == -1 ? InnerData.modelId : modelId;
        ii.displayName = "金币";
        ii.position = this.InnerData.position;
        ii.rotation = this.InnerData.rotation;
        ii.scale = this.InnerData.scale;
        // The collider parameter makes SetCollider build a collider for the new type.
        ii.AddParam<GameCommon.IIParam_Collider>();
        InnerData = ii;
	}

    public void SetCollider(GameObject go, bool noModel = false)
    {
        // Returns unless there is a model or noModel is set; with no model the bounds are empty,
        // giving a zero-size collider.
        if (go == null && !noModel) return;
        GameCommon.IIParam_Collider para_Coll = _data.GetParam<GameCommon.IIParam_Collider>();
        // Without a collider parameter no collider is added and the layer is not changed.
        if (para_Coll == null) return;
        Bounds bounds = go != null ? Helper.GetBounds(go) : new Bounds();
        // Default is replaced by the enum member whose value is 1.
        GameCommon.IIParam_Collider.ColliderType type = (GameCommon.IIParam_Collider.ColliderType)(para_Coll.colliderType == GameCommon.IIParam_Collider.ColliderType.Default ? 1 : (int)para_Coll.colliderType);

        if (type == GameCommon.IIParam_Collider.ColliderType.Mesh)
        {
			MeshCollider c = NGUITools.AddMissingComponent<MeshCollider>(gameObject);
			if(!c.enabled)
				c.enabled=true;
			c.isTrigger=true;
        }
        else
        {
            Vector3 center = bounds.center;
            // Bounds are in world space, so the size is divided by lossyScale per axis and the
            // centre is converted into local space; e.g. a world width of 2 at lossyScale 0.5
            // gives a local width of 4.
            Vector3 size = new Vector3(bounds.size.x / _cachedTransform.lossyScale.x, bounds.size.y / _cachedTransform.lossyScale.y, bounds.size.z / _cachedTransform.lossyScale.z);
            center = _cachedTransform.InverseTransformPoint(center);
            if (type == GameCommon.IIParam_Collider.ColliderType.Box)
            {
                BoxCollider c = NGUITools.AddMissingComponent<BoxCollider>(gameObject);
					if(!c.enabled)
						c.enabled=true;
                if (para_Coll.customSize)
                {
                    c.center = para_Coll.center;
                    c.size = para_Coll.size;
                    colliderSize = c.size;
                }
                else
                {
                    c.center = center;
                    c.size = size;

                    // A box thinner than 0.01 on x is widened to 0.5, e.g. the zero-size box built
                    // for a model-less item.
                    if (c.size.x < 0.01f)
                    {
                        c.size = new Vector3(0.5f, c.size.y, c.size.z);
                    }
                    colliderSize = size;
                }
                c.isTrigger = true;
            }
            else if (type == GameCommon.IIParam_Collider.ColliderType.Sphere)
            {
                SphereCollider c = NGUITools.AddMissingComponent<SphereCollider>(gameObject);
					if(!c.enabled)
						c.enabled=true;
                if (para_Coll.customSize)
                {
                    c.center = para_Coll.center;
                    c.radius = para_Coll.radius;
                }
                else
                {
                    c.center = center;
                    // Radius is half the local box diagonal; e.g. size (2, 2, 1) has magnitude 3,
                    // giving radius 1.5. colliderSize is left unchanged for spheres.
                    c.radius = size.magnitude / 2.0f;
                }
                c.isTrigger = true;
            }
        }
        NGUITools.SetLayer(gameObject, 10);
    }

    public void InteractWith(GameObject go)
    {
        if (go != null)
        {
            go.SendMessage("OnMeetScenceInteractItem", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Only items with no data or with a Touch or TouchAndTap mode report contacts; the side is
        // computed first so receivers can read touchSide.
        if(InnerData == null || InnerData.mode == InteractItem.InteractModel.Touch || InnerData.mode == InteractItem.InteractModel.TouchAndTap)
        {
            this.CalcSide(other.transform);
            other.SendMessage("OnMeetScenceInteractItem", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (InnerData == null || InnerData.mode == InteractItem.InteractModel.Touch || InnerData.mode == InteractItem.InteractModel.TouchAndTap)
        {
            other.SendMessage("OnFarawayScenceInteractItem", this, SendMessageOptions.DontRequireReceiver);
        }
    }
	void OnCollisionEnter(Collision other){
        if (InnerData == null || InnerData.mode == InteractItem.InteractModel.Touch || InnerData.mode == InteractItem.InteractModel.TouchAndTap)
        {
            // Solid collisions send the same meet message as triggers, but no leave message
            // follows for collisions.
            this.CalcSide(other.transform);
            other.gameObject.SendMessage("OnMeetScenceInteractItem", this, SendMessageOptions.DontRequireReceiver);
        }
	}
	
    void OnCollisionExit(Collision other)
    {
    }



    /// <summary>
    /// 下落到地上，如果下面有障碍，则停留在障碍上方
    /// </summary>
    /// <param name="pos">射线发射初始位置，如果返回true，则为最后落地位置</param>
    public bool FallToEarth(ref Vector3 pos)
    {
        RaycastHit hitInfo;
        // Casts 50 units down from 3 above pos. If the first hit is this item itself, a second
        // cast from that hit point looks for what lies beneath it; pos changes only when true is
        // returned.
        if (Physics.Raycast(pos + Vector3.up * 3.0f, -Vector3.up, out hitInfo, 50.0f))
        {
            if (hitInfo.transform == _cachedTransform)
            {
                if (Physics.Raycast(hitInfo.point, -Vector3.up, out hitInfo, 50.0f))
                {
                    pos = hitInfo.point;
                    return true;
                }
                return false;
            }
            else
            {
                pos = hitInfo.point;
                return true;
            }
        }
        return false;
    }

    void OnDrawGizmosSelected()
    {
        if (Application.isEditor)
        {
            IIParam_Move param = _data.GetParam<IIParam_Move>();
            if (param != null)
            {
                // Draws the move path in the editor only when it has at least two points and the
                // transform has been cached by setting InnerData.
                if (param.points.Count > 1 && _cachedTransform)
                {
                    iTween.DrawPath(Helper.ToWorldPoints(_cachedTransform, param.points).ToArray(), Color.black);
                }
            }
        }
    }
}
