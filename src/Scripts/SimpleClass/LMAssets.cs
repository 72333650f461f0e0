/*
 * Builds a new DataOwner_InteractItem for a level-layout file on each call, caching only the raw
 * JSON text per file name under the LevelMaker subfolder. LoadFile decodes the text and takes
 * resName, falling back to the file name when resName is absent or null. It then turns each object
 * in items into a wrapped InteractItem. A missing file or non-object JSON gives null.
 */
using System.Collections;
using System.Collections.Generic;
using GameCommon;
using UnityEngine;

/// <summary>
/// 关卡布局文件（LevelMaker 编辑的 lm_*）的读取
/// 文件放在 Resources/ConfigFiles/LevelMaker/ 下，是一个 JSON 对象：
/// { "resName": 场景名, "items": [ InteractItem 行, ... ] }
/// 每次读取都生成新的 DataOwner_InteractItem，文本按文件名缓存
/// </summary>
public static class LMAssets
{
    public const string LMPath = AssetLoader.ConfigPath + "LevelMaker/";

    private static Dictionary<string, string> _files = new Dictionary<string, string>();

    /// <summary>
    /// 预加载：清掉上次的缓存，布局文件在第一次取用时读入
    /// </summary>
    public static IEnumerator PreloadAsset()
    {
        _files.Clear();
        yield return null;
    }

    /// <summary>
    /// 读取一个布局，找不到或格式错误时返回 null
    /// </summary>
    public static DataOwner_InteractItem LoadFile(string fileName)
    {
        string text;
        if (!_files.TryGetValue(fileName, out text))
        {
            TextAsset asset = Resources.Load<TextAsset>(LMPath + fileName);
            if (asset == null)
            {
                // Nothing is cached for a missing file, so later calls query Resources again.
                return null;
            }
            text = asset.text;
            _files[fileName] = text;
        }

        Hashtable data = MiniJSON_ForGC.JsonDecode(text) as Hashtable;
        if (data == null)
        {
            Debuger.LogError("LMAssets: " + fileName + " is not a json object");
            return null;
        }

        DataOwner_InteractItem owner = new DataOwner_InteractItem();
        owner.resName = data.ContainsKey("resName") && data["resName"] != null ? data["resName"].ToString() : fileName;

        // A missing or non-array items entry leaves the owner's list empty; non-object entries
        // inside it are skipped.
        ArrayList items = data["items"] as ArrayList;
        if (items != null)
        {
            foreach (object o in items)
            {
                Hashtable ht = o as Hashtable;
                if (ht == null)
                {
                    continue;
                }
                InteractItem ii = new InteractItem();
                // Each row object is re-encoded to JSON because InteractItem reads itself only
                // through FromJson.
                ii.FromJson(MiniJSON_ForGC.JsonEncode(ht));
                owner.items.Add(new DataOwner_InteractItem.InteractItemWrapper(ii));
            }
        }
        return owner;
    }
}
