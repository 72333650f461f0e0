using System;
using System.Collections.Generic;
using UnityEngine;

public class UtilsScript
{
    /// <summary>
    /// Returns an array with the specified number of random elements withOUT repeat.
    /// Example: 50,6 => [4,23,49,12,35,2]
    /// </summary>
    /// <param name="arrayCount"></param>
    /// <param name="catchCount"></param>
    /// <returns></returns>
    public static int[] Array_RandomNoRepeatElement(int arrayCount, int catchCount)
    {
        //USE FISHER YATES SHUFFLE => http://en.wikipedia.org/wiki/Fisher%E2%80%93Yates_shuffle

        //check we don' try to catch more elements than there is in the array!
        if (catchCount > arrayCount)
        {
            Debuger.LogError("The Array count can't less than catchCount.");
            return null;
        }

        //shuffle array, initialized in the order you want yet (00, 01, 02,... )
        int[] arrayInput = new int[catchCount];
        // Holds 0..arrayCount-1. Picked values are swapped to the end so they cannot be drawn
        // again.
        int[] arrayOutput = new int[arrayCount];

        for (int i = 0; i < arrayCount; i++)
        {
            arrayOutput[i] = i;
        }

        int random = 0;
        int arrayCountCache = arrayCount;
        int arrayVar = 0;

        // Partial Fisher-Yates. With 5 and 2: drawing index 1 gives 1 and swaps it with 4 to make
        // [0,4,2,3,1]. The next draw then only covers the first four slots.
        for (int i = 0; i < catchCount; i++)
        {
            // The integer Range excludes its max, so random always lands in the unpicked prefix.
            random = UnityEngine.Random.Range(0, arrayCountCache);
            arrayInput[i] = arrayOutput[random];

            if (random != arrayCountCache - 1)
            {
                arrayVar = arrayOutput[random];
                arrayOutput[random] = arrayOutput[arrayCountCache - 1];
                arrayOutput[arrayCountCache - 1] = arrayVar;
            }
            arrayCountCache--;
        }
        return arrayInput;
    }
    /// <summary>
    /// 從字符串中截取數值出來，如果沒有數值，返回空字符串
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string GetIntFromString(string str)
    {
        // Returns only the first run of digits, e.g. "ab12cd34" gives "12". Signs are not part of
        // the run.
        string value = str;
        int intStart = -1, intEnd = 0;
        for (int i = 0; i < value.Length; i++)
        {
            int num;
            string strChar = value.Substring(i, 1);
            //如果能被轉換爲整型
            if (int.TryParse(strChar, out num))
            {
                if (intStart == -1)
                    intStart = i;
            }
            else if (intStart != -1 && intEnd == 0)
                intEnd = i - intStart;//計算長度
        }
        if (intStart == -1)
            return string.Empty;
        // intEnd stores the run length. 0 means the digits ran to the end, e.g. "lv12" gives "12".
        if (intEnd == 0)
            value = value.Substring(intStart);
        else
            value = value.Substring(intStart, intEnd);
        return value;
    }

    /// <summary>
    /// 將字符串列表中的整型數據替換爲 {0}，作爲String.Format的參數用
    /// </summary>
    /// <param name="strList"></param>
    /// <returns></returns>
    public static List<string> ReplaceIntForFormat(List<string> strList)
    {
        List<string> formatList = new List<string>();
        foreach (var item in strList)
        {
            var num = GetIntFromString(item);
            var format = item;
            if (num != string.Empty)
            {
                // Replace hits every occurrence of the digit text, e.g. "15 of 15" becomes "{0} of
                // {0}". "15 of 5" becomes "{0} of 5".
                format = item.Replace(num, "{0}");
            }
            formatList.Add(format);
        }
        return formatList;
    }
}
