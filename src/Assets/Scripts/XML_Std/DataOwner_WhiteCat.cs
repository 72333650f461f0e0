/*
 * Keeps a serialized list of key and path-object pairs, which callers look up by key through a
 * lazily loaded shared instance. Each pair caches the BezierPath and TweenInterpolator found on
 * its object. Those caches are not serialized, so they stay empty until Reload runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WhiteCat;

// 仅保存数据相关的行为，不要包含其它内容，如OnGui等
[Serializable]
public class WCPair
{
    public String key;
    public GameObject path;
	
    [NonSerialized]
    public BezierPath bezierPath;
    [NonSerialized]
    public TweenInterpolator tweenInterpolator;

    public void Reload()
    {
        if (path == null) { return; }
        bezierPath = path.GetComponent<BezierPath>();
        tweenInterpolator = path.GetComponent<TweenInterpolator>();
    }
}

public class DataOwner_WhiteCat : MonoBehaviour
{
    [SerializeField]
    private List<WCPair> data = new List<WCPair>();

    public List<String> Keys
    {
        get
        {
            List<String> rtnList = new List<string>();
            if (data.Count > 0)
            {
                data.ForEach(o => rtnList.Add(o.key));
            }

            return rtnList;
        }
    }


    public void SaveDataInEditor(String key, GameObject sObj)
    {
    }
    public void LoadDataInEditor(String key, GameObject tObj)
    {
    }

    public WCPair this[String key]
    {
        get
        {
            // Returns the first pair whose key matches, or null when none does; the setter below
            // ignores its value.
            WCPair rtn = data.Find(f => f.key == key);
            return rtn;
            
        }
        set
        {
        }
    }

    static DataOwner_WhiteCat _InstanceObj;
    public static DataOwner_WhiteCat InstanceObj
    {
        get
        {
            if (_InstanceObj == null)
            {

                // Loaded from Resources on first access, and again on any later access while the
                // cached value is null.
                _InstanceObj = Resources.Load<GameObject>("WhiteCatData/WhiteCatIndex").GetComponent<DataOwner_WhiteCat>();
            }

            return _InstanceObj;
        }
    }

    #region 清理废路径
    public void ClearNoUse()
    {
    }
    public static T[] GetAtPath<T>(String path)
    {
        return new T[] { };
    }
    #endregion

    void SaveIndex()
    {
    }

}
