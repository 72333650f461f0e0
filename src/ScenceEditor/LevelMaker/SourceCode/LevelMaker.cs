/*
 * Keeps the list of LevelItem objects under one root object, plus the configs and scene list that
 * items and tools read. Items are created under the root, registered, removed and destroyed here.
 * InnerList turns the whole level into InteractItem records and back. Awake publishes the
 * component as the static InstanceObj, which LevelItem uses to find configs and the download
 * helper.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCommon;

public class LevelMaker : MonoBehaviour {
    public DownloadHelper downloadHelper;

    public GameObject _root;
    public List<LevelItem> _scenceInteractList = new List<LevelItem>();

    public List<InteractConfig> _Configs = new List<InteractConfig>();

    public List<SceneData> _Scenes = new List<SceneData>();

    private List<string> _sceneNames = new List<string>();
    public List<string> sceneNames
    {
        get
        {
            // The same list instance is cleared and refilled on every read, skipping background
            // scenes.
            _sceneNames.Clear();
            _Scenes.ForEach(s =>
            {
                if (s.type != SceneData.SceneType.Background)
                    _sceneNames.Add(s.name);
            });
            return _sceneNames;
        }
    }
    public int lastScene = -1;
    public int currentScene = -1;
    public int currentId = -1;

    public List<InteractItem> InnerList
    {
        get
        {
            // Reading each item's InnerData first syncs its fields into its record.
            List<InteractItem> rtnList = new List<InteractItem>();
            _scenceInteractList.ForEach(o => 
            {
                rtnList.Add(o.InnerData);
            });
            return rtnList;
        }
        set
        {
            // Assigning adds one new item per record on top of the current ones. Without a root,
            // nothing happens.
            if (_root != null)
            {
                value.ForEach(o =>
                {
                    AddInteract().InnerData = o;
                });
            }
        }
    }

    public string configFileName = string.Empty;

    public static LevelMaker InstanceObj = null;

    void Awake()
    {
        InstanceObj = this;
        DontDestroyOnLoad(this);
    }
    public LevelItem AddInteract()
    {
        // Callers get null when no root exists.
        if (_root == null)
        {
            Debuger.LogError("Not find interact root!");
            return null;
        }
        GameObject obj = new GameObject("[New]");
        obj.transform.parent = _root.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
        var script = obj.AddComponent<LevelItem>();

        _scenceInteractList.Add(script);
        return script;
    }
   public void AddInteract(LevelItem sii)
    {
        if (!_scenceInteractList.Contains(sii))
        {
            _scenceInteractList.Add(sii);
            // An item registered this way adopts its first child as its model.
            if (sii.transform.childCount > 0)
                sii.child = sii.transform.GetChild(0).gameObject;
        }
    }
    public void RemoveInteract(int idx)
    {
        // Out-of-range indexes are ignored.
        if (idx < _scenceInteractList.Count)
        {
            RemoveInteract(_scenceInteractList[idx]);
        }
    }
    public void RemoveInteract(LevelItem item)
    {
        // Only an item found in the list is destroyed.
        if (_scenceInteractList.Remove(item))
        {
            Destroy(item.gameObject);
        }
    }
    
    public void ClearNull()
    {
        _scenceInteractList.RemoveAll(delegate(LevelItem o) { return o == null; });
    }

    public void ClearAll()
    {
        Destroy(_root);
        _root = new GameObject("_LevelItemRoot");
        // The new root is placed under the scene's SceneRoot with zero local offset and rotation,
        // and the item list is emptied.
        _root.transform.parent = FindObjectOfType<SceneRoot>().transform;
        _root.transform.localPosition = Vector3.zero;
        _root.transform.localRotation = Quaternion.identity;
        _scenceInteractList.Clear();
    }

    public void OnSceneLoaded()
    {
        _root = new GameObject("_LevelItemRoot");
        _root.transform.parent = FindObjectOfType<SceneRoot>().transform;
        _root.transform.localPosition = Vector3.zero;
        _root.transform.localRotation = Quaternion.identity;
        _scenceInteractList.Clear();
    }
}
