/*
 * Reads config tables as text from Resources under AssetLoader.ConfigPath and caches each text in
 * a static dictionary keyed by table name. PreloadAsset only empties that cache. LoadFile returns
 * the cached text, or loads the TextAsset and caches it before returning.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 配置表文件的读取
/// 表文件放在 Resources/ConfigFiles/ 下（TextAsset，JSON 文本），按表名读取并缓存文本
/// </summary>
public static class FileAssets
{
    private static Dictionary<string, string> _files = new Dictionary<string, string>();

    /// <summary>
    /// 预加载：清掉上次的缓存，表文件在第一次取用时读入
    /// </summary>
    public static IEnumerator PreloadAsset()
    {
        _files.Clear();
        yield return null;
    }

    /// <summary>
    /// 读取一张表的文本，找不到表文件时抛出异常（GameFlow.LoadFileFunc 捕获后当作空表）
    /// </summary>
    public static string LoadFile(string name)
    {
        string text;
        if (_files.TryGetValue(name, out text))
        {
            return text;
        }

        TextAsset asset = Resources.Load<TextAsset>(AssetLoader.ConfigPath + name);
        // A missing table throws instead of returning null and is not cached, so a later call
        // tries again.
        if (asset == null)
        {
            throw new FileNotFoundException("config file not found: " + AssetLoader.ConfigPath + name);
        }
        text = asset.text;
        _files[name] = text;
        return text;
    }
}
