/*
 * Static singleton that loads sound assets from the audio folder through AssetLoader's deferred
 * queue, and offers a coroutine that requests every sound listed in the "SoundList" data table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 对背景音乐 、 音效的资源管理
/// 提供静态的非mono单例
/// </summary>
public class AudioAssetManager : AssetBufferBase
{
    static AudioAssetManager() { Instance = new AudioAssetManager(); }

    public static AudioAssetManager Instance { get; private set; }

    /// <summary>
    /// The wrapper only forwards the loaded object, which is null when the asset was not found.
    /// </summary>
    protected override void LoadAsset(string name, Action<UnityEngine.Object> callback = null, bool isUrgent = false, bool insertTop = false)
    {
        AssetLoader.Instance.LoadAssetAsy(name, AssetLoader.AudioPath, (o)=>
        {
            if (callback != null)
                callback(o);
        });
    }

    /// <summary>
    /// 做一个低消耗的均分加载方式 避免卡顿问题
    /// </summary>
    /// <returns></returns>
    public IEnumerator PreLoadAsset()
    {
        //list遍历len计算
        List<GameCommon.SoundData> sounds = GameCommon.DataFileManager.Instance.GetData<GameCommon.SoundData>("SoundList");

        // Waits one frame before issuing the requests.
        yield return null;

        int len = sounds.Count;
        // Requests are made without callbacks; the loads themselves run later on AssetLoader's
        // queue coroutine.
        for (int i = 0; i < len; i++)
            GetAsset(sounds[i].ResName);

        yield return null;

    }
}
