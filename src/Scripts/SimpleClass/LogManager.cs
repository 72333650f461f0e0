/*
 * Turns Debuger output on in the editor and off in builds, and offers static methods that append
 * messages, tagged by kind, to one shared list.
 */
using System.Collections.Generic;
using UnityEngine;

//日志管理器
public class LogManager : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance and scene shares one list; e.g. Log("x") stores "[Log:]x".
    /// </summary>
    private static List<string> messageList = new List<string>();

    public bool debugIsOn;

    Vector2 scrollPos = Vector2.zero;


    void Awake()
    {
        // Logging depends only on whether the game runs in the editor.
        if (Application.isEditor)
            Debuger.EnableLog = true;
        else
            Debuger.EnableLog = false;
    }

    public static void Log(string newString)
    {
        messageList.Add("[Log:]" + newString);
    }

    public static void Error(string newString)
    {
        messageList.Add("[Error:]" + newString);
    }

    public static void Warning(string newString)
    {
        messageList.Add("[Warning:]" + newString);
    }

    public static void Exception(string newString)
    {
        messageList.Add("[Exception:]" + newString);
    }
}
