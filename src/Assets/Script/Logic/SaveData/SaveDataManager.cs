using System.Collections;
using System.IO;

using UnityEngine;
using System.Text;

/// <summary>
/// 缓存助手，缓存的数据最终以json的形式保存在文件中
/// </summary>
public static class SaveDataHelper
{
    /// <summary>
    /// 缓存数据的PlayerPrefs key
    /// </summary>
    const string Key_DataCache = "Key_DataCache";
    /// <summary>
    /// 缓存数据的hashtable
    /// </summary>
    private static Hashtable _cache = new Hashtable();

    /// <summary>
    /// 保存InT数据
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void SetInt(string key, int value)
    {
        // Every value is stored as a string. GetInt parses it back and throws FormatException if
        // the stored text is not an integer.
        _cache[key] = value.ToString();
    }

    /// <summary>
    /// 保存Float数据
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void SetFloat(string key, float value)
    {
        // ToString and float.Parse both use the current culture, so the value reads back the same
        // only under the same culture.
        _cache[key] = value.ToString();
    }

    /// <summary>
    /// 保存String数据
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void SetString(string key, string value)
    {
        // A null value throws here.
        _cache[key] = value.ToString();
    }

    /// <summary>
    /// 获取Int数据
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value">不存在key的时候返回的值</param>
    /// <returns></returns>
    public static int GetInt(string key, int value = 0)
    {
        if (_cache.ContainsKey(key))
            return int.Parse(_cache[key].ToString());
        return value;
    }

    /// <summary>
    /// 获取Float数据
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value">不存在key的时候返回的值</param>
    /// <returns></returns>
    public static float GetFloat(string key, float value = 0)
    {
        if (_cache.ContainsKey(key))
            return float.Parse(_cache[key].ToString());
        return value;
    }

    /// <summary>
    /// 获取String数据
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value">不存在key的时候返回的值</param>
    /// <returns></returns>
    public static string GetString(string key, string value = "")
    {
        if (_cache.ContainsKey(key))
            return _cache[key].ToString();
        return value;
    }

    /// <summary>
    /// 删除一个key
    /// </summary>
    /// <param name="key"></param>
    public static void DeleteKey(string key)
    {
        if (_cache.ContainsKey(key))
        {
            _cache.Remove(key);
        }
    }

    /// <summary>
    /// 是否存在一个key
    /// </summary>
    /// <param name="key"></param>
    public static bool HasKey(string key)
    {
        return _cache.ContainsKey(key);
    }

    /// <summary>
    /// Save and Load both pass through Compress and DeCompress. Changing one requires the matching
    /// change in the other, or existing files will not decode.
    /// </summary>
    public static string Compress(string data)
    {
        return data;
    }

    public static string DeCompress(string data)
    {
        return data;
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public static void Save()
    {
        // Rewrites the whole file from the cache. Set calls are kept only in memory until this
        // runs.
        var json = MiniJSON_ForGC.JsonEncode(_cache);
        string path = Application.persistentDataPath + "/SaveData";
        File.WriteAllText(path, Compress(json), Encoding.UTF8);

    }

    /// <summary>
    /// 载入数据
    /// </summary>
    public static void Load()
    {
        string path = Application.persistentDataPath + "/SaveData";
        if (!File.Exists(path))
        {
            // A missing file is created empty. Any text that does not decode to a Hashtable leaves
            // an empty cache.
            File.WriteAllText(path, string.Empty, Encoding.UTF8);
        }

        string fileData = File.ReadAllText(path);

        // Replaces the in-memory cache, so unsaved Set calls are lost.
        _cache = MiniJSON_ForGC.JsonDecode(DeCompress(fileData)) as Hashtable;
        if (_cache == null)
            _cache = new Hashtable();
    }

    /// <summary>
    /// 上传数据
    /// </summary>
    public static void Upload()
    {
        var json = MiniJSON_ForGC.JsonEncode(_cache);
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    public static void Clear()
    {
        string path = Application.persistentDataPath + "/SaveData";
        // File.Delete does not throw for a missing file. DeleteAll wipes every PlayerPrefs key,
        // not only this helper's.
        File.Delete(path);
        PlayerPrefs.DeleteAll();
        _cache.Clear();
    }
}
