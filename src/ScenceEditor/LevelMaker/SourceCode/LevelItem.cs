/*
 * Edits one level object in the scene and converts between its inspector fields and an
 * InteractItem record. WriteParams copies the transform and whichever collider, move and camera
 * settings are enabled into the record's parameter list. ReadParams does the reverse: it also
 * loads the model chosen by the type config and modelId, and rebuilds or removes the collider. The
 * InnerData getter always writes first and the setter always reads after storing, so the record
 * and the object stay matched. Configs and model prefabs come through LevelMaker.InstanceObj, and
 * gizmos preview the move path and some item-specific distances.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameCommon;
using WhiteCat;

[SelectionBase]
public class LevelItem : MonoBehaviour
{
    /// <summary>
    /// Shared by every item. The missile preview divides by it, while the small-monster preview
    /// uses the same 3.5 as a literal.
    /// </summary>
    public static float playerSpeed = 3.5f;

    private void Awake()
    {
        // Fills the record from the transform and serialized fields as soon as the object wakes,
        // so the record is current before anything reads it.
        WriteParams();
    }

    #region BasicSetting
    public bool enableDrawLine = false;
    #endregion

    #region ItemSetting
    [SerializeField]
    private IIParam_Collider.ColliderType colliderType;
    [SerializeField]
    private bool customSize;
    [SerializeField]
    private bool enableMove;
    [SerializeField]
    private IIParam_Move.MoveModel moveMode;
    [SerializeField]
    private bool enableCamera;
    [SerializeField]
    private IIParam_Camera.CameraMode cameraMode;
    [SerializeField]
    private IIParam_Camera.TweenMethod cameraMethod;
    [SerializeField]
    private float delay;
    [SerializeField]
    private float duration;
    [SerializeField]
    private float fadeTime;
    [SerializeField]
    private float revertTime;
    [SerializeField]
    private float zoomDis;
    #endregion

    ///读取时自动赋值。
    [HideInInspector]
    public GameObject child;

    /// <summary>
    /// The record this component mirrors. Its parameters list is rebuilt from scratch on each
    /// WriteParams.
    /// </summary>
    [SerializeField]
    private InteractItem _data = new InteractItem();
    //通用碰撞体设置

    [SerializeField]
    private bool enableCollider = true;

    [SerializeField]
    private float radius = 1;

    [SerializeField]
    private Vector3 center = Vector3.zero;

    [SerializeField]
    private Vector3 size = Vector3.one;

    //移动设置
    [SerializeField]
    private string whiteCatKey = string.Empty;

    [SerializeField]
    private float costTime = 1;

    /// <summary>
    /// Path points in the item's local space. LocalPoints and SetLocalPoint convert them to and
    /// from world space.
    /// </summary>
    [SerializeField]
    public List<Vector3> points = new List<Vector3>();

    private Color pathColor = new Color32(0, 255, 255, 255);

    [SerializeField]
    private Vector3 targetPos = Vector3.zero;

    [SerializeField]
    private Vector3 targetRot = Vector3.zero;


    public IIParam_Move.MoveModel MoveMode { get { return moveMode; } }
    public bool pathVisible { get { return enableMove; } }

    /// <summary>
    /// Reading syncs the fields into the record before returning it. Assigning replaces the record
    /// and applies it to the object, which can load a model and change colliders.
    /// </summary>
    public InteractItem InnerData
    {
        get
        {
            WriteParams();
            return this._data;
        }
        set
        {
            this._data = value;
            ReadParams();
        }
    }

    private void WriteParams()
    {
        _data.position = transform.position;
        _data.rotation = transform.localRotation.eulerAngles;
        _data.scale = transform.localScale;

        // Clearing first means that a section switched off in the inspector has no parameter entry
        // at all.
        _data.parameters.Clear();
        //写入碰撞体参数
        if (enableCollider)
        {
            var p = new IIParam_Collider();
            p.colliderType = colliderType;
            p.center = center;
            // The Default collider type never carries a custom size, whatever the inspector flag
            // says.
            p.customSize = colliderType == IIParam_Collider.ColliderType.Default ? false : customSize;
            p.size = size;
            p.radius = radius;

            _data.parameters.Add(p);
        }
        //写入移动参数
        if (enableMove)
        {
            var p = new IIParam_Move();
            p.moveMode = moveMode;
            if (moveMode == IIParam_Move.MoveModel.WhiteCat)
            {
                // An empty key gets a fresh GUID, but only the parameter holds it. The field picks
                // the key up when ReadParams next runs, as it does in UpdateData.
                p.whiteCatKey = whiteCatKey == string.Empty ? Guid.NewGuid().ToString() : whiteCatKey;
                DataOwner_WhiteCat.InstanceObj.SaveDataInEditor(p.whiteCatKey, gameObject);
            }
            else
            {
                p.costTime = costTime;
                // Copies each point into a new list, so later edits of points do not alter the
                // stored parameter.
                p.points = new List<Vector3>();
                points.ForEach(pos =>
                {
                    p.points.Add(pos);
                });
            }
            _data.parameters.Add(p);
        }
        //写入摄像机参数
        if (enableCamera)
        {
            var p = new IIParam_Camera();
            p.cameraMode = cameraMode;
            p.delay = delay;
            p.duration = duration;
            p.fadeTime = fadeTime;
            p.revertTime = revertTime;

            p.method = cameraMethod;

            // Only the target field that the chosen mode uses is copied. The other target fields
            // are left as the new parameter has them.
            if (cameraMode == IIParam_Camera.CameraMode.ZoomIn || cameraMode == IIParam_Camera.CameraMode.ZoomOut)
            {
                p.zoomDis = zoomDis;
            }
            else if (cameraMode == IIParam_Camera.CameraMode.ChangePostion)
            {
                p.targetPos = targetPos;
            }
            else if (cameraMode == IIParam_Camera.CameraMode.ChangeAngle)
            {
                p.targetRot = targetRot;
            }
            _data.parameters.Add(p);
        }
    }
    private void ReadParams()
    {
        transform.position = _data.position;
        transform.localRotation = Quaternion.Euler(_data.rotation);
        transform.localScale = _data.scale;
        // A valid modelId loads that model. Otherwise any current model child is removed.
        if (resName != string.Empty)
        {
            LoadItem(resName);
        }
        else if (child)
        {
            DestroyImmediate(child);
        }

        var conf = GetConfig(_data.type);
        if (conf != null)
        {
            // An empty display name falls back to the config name, and the object is renamed to
            // match.
            _data.displayName = _data.displayName == string.Empty ? conf.name : _data.displayName;
            this.gameObject.name = _data.displayName;
        }

        // The flags start off, so a parameter missing from the record disables that section.
        enableCollider = false;
        enableMove = false;
        enableCamera = false;
        foreach (var p in _data.parameters)
        {
            if (p is IIParam_Collider)
            {
                var param = p as IIParam_Collider;
                customSize = param.customSize;
                colliderType = param.colliderType;
                center = param.center;
                size = param.size;
                radius = param.radius;
                // Without a custom size, or with the Default type, the object's collider is
                // removed. Otherwise the collider is switched to the requested shape and given the
                // stored center and size or radius.
                if (!customSize || colliderType == IIParam_Collider.ColliderType.Default)
                {
                    Destroy(gameObject.GetComponent<Collider>());
                }
                else if(colliderType == IIParam_Collider.ColliderType.Box)
                {
                    var coll = GetCollder<BoxCollider>();
                    coll.center = center;
                    coll.size = size;
                }
                else if(colliderType == IIParam_Collider.ColliderType.Sphere)
                {
                    var coll = GetCollder<SphereCollider>();
                    coll.center = center;
                    coll.radius = radius;
                }
                else if (colliderType == IIParam_Collider.ColliderType.Mesh)
                {
                    var coll = GetCollder<MeshCollider>();
                }
                enableCollider = true;
            }
            else if (p is IIParam_Move)
            {
                var param = p as IIParam_Move;
                moveMode = param.moveMode;
                if (param.moveMode == IIParam_Move.MoveModel.WhiteCat)
                {
                    whiteCatKey = param.whiteCatKey;
                    // WhiteCat path data is restored onto this object from DataOwner_WhiteCat by
                    // key.
                    DataOwner_WhiteCat.InstanceObj.LoadDataInEditor(whiteCatKey, gameObject);
                }
                else
                {
                    costTime = param.costTime;
                    // Points are replaced, not merged.
                    points.Clear();
                    param.points.ForEach(pos =>
                    {
                        points.Add(pos);
                    });
                }
                enableMove = true;
            }
            else if (p is IIParam_Camera)
            {
                var param = p as IIParam_Camera;
                cameraMode = param.cameraMode;
                delay = param.delay;
                duration = param.duration;
                fadeTime = param.fadeTime;
                revertTime = param.revertTime;
                targetPos = param.targetPos;
                targetRot = param.targetRot;
                zoomDis = param.zoomDis;
                cameraMethod = param.method;

                enableCamera = true;
            }
        }
    }
    /// <summary>
    /// Returns a collider of type T on the object. It adds one when none exists and replaces a
    /// collider of another type.
    /// </summary>
    private T GetCollder<T>() where T : Collider
    {
        var coll = gameObject.GetComponent<Collider>();
        if (this.collider == null)
        {
            coll = gameObject.AddComponent<T>();
        }
        else
        {
            if (coll.GetType() != typeof(T))
            {
                Destroy(this.collider);
                coll = gameObject.AddComponent<T>();
            }
        }
        return coll as T;
    }
    /// <summary>
    /// Writes the fields into the record, then assigns it back so that ReadParams applies it. This
    /// refreshes the model, the collider and the WhiteCat key field.
    /// </summary>
    public void UpdateData()
    {
        WriteParams();
        InnerData = this._data;
    }

    public string resName
    {
        get
        {
            // modelId must be an index into the config's resource list. -1 or any out-of-range
            // value yields an empty name.
            if (resList.Count > 0 && _data.modelId > -1 && _data.modelId < resList.Count)
            {
                return resList[_data.modelId];
            }
            else
            {
                return string.Empty;
            }
        }
    }

    public List<string> resList
    {
        get
        {
            // Builds a new list on each call. It is empty when no config matches or LevelMaker is
            // absent.
            List<string> list = new List<string>();
            var conf = GetConfig(_data.type);
            if (conf != null)
            {
                list.AddRange(conf.resList);
            }
            return list;
        }
    }
    public void LoadItem(string name)
    {
        if (!LevelMaker.InstanceObj)
            return;

        // The name None is treated the same as no model.
        if (string.IsNullOrEmpty(name) || name == "None")
            return;
        LevelMaker.InstanceObj.downloadHelper.LoadItem(name, (prefab) =>
        {
            // Any previous model is removed when the load answers, even if the answer is null.
            if (child)
            {
                DestroyImmediate(child);
            }
            if (prefab == null)
                return;
            var obj = Instantiate(prefab) as GameObject;
            // The model sits at the item's origin but keeps the prefab's own scale and rotation.
            obj.transform.parent = transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = prefab.transform.localScale;
            obj.transform.localRotation = prefab.transform.localRotation;

            child = obj;
        });
    }

    public InteractConfig GetConfig(InteractItemType type)
    {
        if (LevelMaker.InstanceObj)
        {
            // Returns the first config with this type, or null.
            return LevelMaker.InstanceObj._Configs.Find(obj => { return obj.type == type; });
        }
        return null;
    }

    #region 坐标系转换
    //全局坐标
    public Vector3[] LocalPoints
    {
        get
        {
            // Despite the name, this returns the world-space positions of the local points.
            Vector3[] lps = new Vector3[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                lps[i] = transform.TransformPoint(points[i]);
            }
            return lps;
        }
        set
        {
            // An array of a different length is ignored, so this can move points but never add or
            // remove them.
            if (value.Length == points.Count)
            {
                for (int i = 0; i < value.Length; i++)
                {
                    points[i] = transform.InverseTransformPoint(value[i]);
                }
            }
        }
    }

    public void SetLocalPoint(int idx, Vector3 v3)
    {
        // idx is a point index. The given world position is stored in local space.
        if (idx < points.Count)
        {
            points[idx] = transform.InverseTransformPoint(v3);
        }
    }
    #endregion

    void OnDrawGizmosSelected()
    {
        if (pathVisible)
        {
            // A path needs at least two points to draw.
            if (points.Count > 1)
                iTween.DrawPath(LocalPoints, pathColor);

            // The BezierPath and TweenInterpolator components are removed outside WhiteCat mode,
            // and also whenever movement is off.
            if (moveMode != IIParam_Move.MoveModel.WhiteCat)
            {
                Destroy(gameObject.GetComponent<BezierPath>());
                Destroy(gameObject.GetComponent<TweenInterpolator>());
            }
        }
        else
        {
            Destroy(gameObject.GetComponent<BezierPath>());
            Destroy(gameObject.GetComponent<TweenInterpolator>());
        }
        {
            var boxCollider = this.collider as BoxCollider;


            // Box colliders get a translucent cube drawn in the item's local space.
            if (boxCollider != null)
            {
                Gizmos.color = new Color(0, 0, 0, 0.3f);
                Gizmos.matrix = transform.localToWorldMatrix;
                Gizmos.DrawCube(boxCollider.center, boxCollider.size);

            }
        }
        OnItemDraw(_data);
    }

    private void OnItemDraw(InteractItem data)
    {
        // Item previews are opt-in through enableDrawLine.
        if (!enableDrawLine) return;
        if (data.type == InteractItemType.Missile)
        {
            if (data.rotation.x == 0)
            {
                //data => exptSpeed = 2 default data.simpleData = 5 default
                //localPos(x,y,0) -> worldPos(x*scale.x,y*scale.y,0 + transform.z)
                Gizmos.color = Color.black;
                Gizmos.matrix = transform.localToWorldMatrix;
                // With the default length 5 and playerSpeed 3.5, the line runs 2/5.5*5≈1.82 along
                // local z.
                float length = !string.IsNullOrEmpty(InnerData.simpleData) ? Convert.ToSingle(InnerData.simpleData) : 5f;
                //from 0,0,transform.z to 0,0,(2/(2+3.5)) * length + transform.z
                Gizmos.DrawLine(new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, ((float)2 / (2 + playerSpeed) * length)));
            }
            else
            {
                //data => exptSpeed = 2 default data.simpleData = 5 default
                //localPos(x,y,0) -> worldPos(x*scale.x,y*scale.y,0 + transform.z)
                Gizmos.color = Color.black;
                Gizmos.matrix = transform.localToWorldMatrix;
                float length = !string.IsNullOrEmpty(InnerData.simpleData) ? Convert.ToSingle(InnerData.simpleData) : 5f;
                // Here the length is scaled by 2/playerSpeed instead, so a length of 5 gives about
                // 2.86.
                Gizmos.DrawLine(new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, length / playerSpeed * 2));
            }
        }

        if (data.type == InteractItemType.SmallMonster)
        {
            // Needs a move parameter with at least two points, because the second point's z gives
            // the travel distance.
            if (InnerData.GetParam<IIParam_Move>() == null)
            {
                return;
            }
            if (InnerData.GetParam<IIParam_Move>().points.Count <= 1)
            {
                return;
            }
            Gizmos.color = Color.red;
            Gizmos.matrix = transform.localToWorldMatrix;
            float speed = !string.IsNullOrEmpty(InnerData.simpleData) ? Convert.ToSingle(InnerData.simpleData) : 1f;
            float movetime = (InnerData.GetParam<IIParam_Move>().costTime != 0) ?  InnerData.GetParam<IIParam_Move>().costTime : 0 ;
            float movedistance = Mathf.Abs((InnerData.GetParam<IIParam_Move>().points[1]).z);
            // Example: a second point at z -6, costTime 2 and the default speed 1 give monspeed 3
            // and a line of -(1/6.5)*3≈-0.46 along z.
            float monspeed = movedistance / (movetime);
            Gizmos.DrawLine(new Vector3(0f,0f,0f), new Vector3(0f,0f,-(speed / (monspeed + 3.5f)) * monspeed));
        }
    }

}
