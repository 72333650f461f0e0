/*
 * Routes logging through Unity's Debug class. Logs and warnings print only while the static
 * EnableLog flag is true; errors print regardless of the flag.
 */
using UnityEngine;

/// <summary>
/// 日志输出的统一入口，包装 UnityEngine.Debug
/// EnableLog 由 LogManager 设置：编辑器下打开，发布版关闭普通日志与警告，错误始终输出
/// </summary>
public static class Debuger
{
    /// <summary>
    /// 是否输出普通日志与警告
    /// </summary>
    public static bool EnableLog = true;

    public static void Log(object message)
    {
        if (EnableLog)
        {
            Debug.Log(message);
        }
    }

    public static void LogWarning(object message)
    {
        if (EnableLog)
        {
            Debug.LogWarning(message);
        }
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}
