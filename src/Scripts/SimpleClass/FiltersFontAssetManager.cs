/*
 * Checks a nickname against a word list and for spaces, returning true when either is found. The
 * list is copied from the "Filtersfont" data table in Start, so before Start the word check always
 * answers false and only spaces are caught.
 */
using System.Collections.Generic;
using UnityEngine;

//脏词检测通用类
public class FiltersFontAssetManager : MonoBehaviour
{
    /// <summary>
    /// One entry per data row; entries may be null and are skipped during matching.
    /// </summary>
    private string[] fliters;

    public static FiltersFontAssetManager Instance = null;

    private List<GameCommon.FiltersFontData> Filtersfont = new List<GameCommon.FiltersFontData>();

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        Filtersfont = GameCommon.DataFileManager.Instance.GetData<GameCommon.FiltersFontData>("Filtersfont");
        fliters = new string[Filtersfont.Count];

        for (int i = 0; i < Filtersfont.Count; i++)
        {
            fliters[i] = Filtersfont[i].Filtersfont;
        }
    }

    /// <summary>
    /// True when the input contains a listed word or any space; the word check runs first.
    /// </summary>
    public bool IsHasFiltersfont(string Inputvalue)
    {
        bool isFilter = false;

        if (IshasFiltersfont(Inputvalue))
        {
            isFilter = true;
        }

        else if (IshasSpace(Inputvalue))
        {
            isFilter = true;
        }
        return isFilter;
    }
    #region 判定输入昵称里是否含有空格
    /// <summary>
    /// 判定输入昵称里是否含有空格
    /// </summary>
    /// <param name="Inputvalue">Inputvalue.</param>
    private bool IshasSpace(string Inputvalue)
    {
        bool IsEqualspace = false;
        char[] array = Inputvalue.ToCharArray();
        for (int i = 0; i < array.Length; i++)
        {
            // Checks both the full-width space (U+3000) and the ASCII space; tabs and other
            // whitespace are not checked.
            if (array[i] == '　')  //全角空格 unicode
            {
                IsEqualspace = true;
                break;
            }
            else if (array[i] == ' ')   //半角空格
            {
                IsEqualspace = true;
                break;
            }

        }
        return IsEqualspace;
    }
    #endregion

    #region 判断是否包含脏词
    /// <summary>
    /// 判定输入昵称里是否含有脏词
    /// </summary>
    /// <param name="q">Q.</param>
    private bool IshasFiltersfont(string q)
    {
        bool IsEqualFiltersfont = false;

        string Filtersfontvalue = null;

        char[] value = q.ToCharArray();
        // Null until Start has run, in which case no word can match.
        if (fliters != null)
        {

            for (int p = 0; p < fliters.Length; p++)
            {

                // For each word, the input characters that occur anywhere in that word are
                // collected in input order, and the result is then searched for the word. So
                // letters with other text between them still match: for the word "ab" the input
                // "xaxb" collects "ab" and is flagged.
                for (int i = 0; i < value.Length; i++)
                {

                    if (fliters[p] != null)
                    {
                        if (fliters[p].Contains(value[i].ToString()))
                        {
                            Filtersfontvalue += value[i];
                        }
                    }

                }
                // The collected text stays null when no character matched; otherwise it is reset
                // before the next word is checked.
                if (Filtersfontvalue != null)
                {
                    if (Filtersfontvalue.Contains(fliters[p]))
                    {
                        IsEqualFiltersfont = true;
                        return IsEqualFiltersfont;
                    }
                    else
                    {
                        Filtersfontvalue = null;
                    }
                }
            }
        }
        return IsEqualFiltersfont;
    }
    #endregion

}
