/*
 * Checks 16-character exchange codes against fixed letter and digit layouts. checkAllCode1 to
 * checkAllCode4 each hard-code one layout as a chain of Substring slices, and hand each slice to
 * checkAloneCode, which matches it against an all-letters or all-digits pattern. Each chain stops
 * at the first slice that fails. checkAllCode instead takes the layout as a rule string and
 * compares, position by position, whether each input character is a digit (via isNumber) with
 * whether the rule character is one. No state is kept between calls, so the methods can be called
 * in any order.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class UI_ExchangeCode_Algorithm : MonoBehaviour
{
    /// <summary>
    /// Layout: letters 0-1, digit 2, letters 3-4, digits 5-6, letters 7-9, digits 10-11, letters
    /// 12-13, digit 14, letter 15; for example "AB1CD23EFG45HI6J" passes. Input shorter than 16
    /// characters makes Substring throw ArgumentOutOfRangeException, and characters past index 15
    /// are never read. flag stays false unless every nested check succeeds.
    /// </summary>
    public bool checkAllCode1(string str)
    {
        bool flag = false;
        string temp_str = str.Substring(0, 2);
        if (checkAloneCode(0, temp_str))
        {
            temp_str = str.Substring(2, 1);
            if (checkAloneCode(1, temp_str))
            {
                temp_str = str.Substring(3, 2);

                if (checkAloneCode(0, temp_str))
                {
                    temp_str = str.Substring(5, 2);

                    if (checkAloneCode(1, temp_str))
                    {
                        temp_str = str.Substring(7, 3);
                        if (checkAloneCode(0, temp_str))
                        {
                            temp_str = str.Substring(10, 2);
                            if (checkAloneCode(1, temp_str))
                            {
                                temp_str = str.Substring(12, 2);
                                if (checkAloneCode(0, temp_str))
                                {
                                    temp_str = str.Substring(14, 1);
                                    if (checkAloneCode(1, temp_str))
                                    {
                                        temp_str = str.Substring(15, 1);
                                        if (checkAloneCode(0, temp_str))
                                        {
                                            flag = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }
        return flag;
    }


    /// <summary>
    /// Uses the same slicing scheme as checkAllCode1 with a different layout: letter 0, digits 1-2,
    /// letters 3-5, digit 6, letter 7, digit 8, letter 9, digits 10-11, letters 12-13, digit 14,
    /// letter 15; for example "A12BCD3E4F56GH7I".
    /// </summary>
    public bool checkAllCode2(string str)
    {
        bool flag = false;
        string temp_str = str.Substring(0, 1);
        if (checkAloneCode(0, temp_str))
        {
            temp_str = str.Substring(1, 2);
            if (checkAloneCode(1, temp_str))
            {
                temp_str = str.Substring(3, 3);

                if (checkAloneCode(0, temp_str))
                {
                    temp_str = str.Substring(6, 1);

                    if (checkAloneCode(1, temp_str))
                    {
                        temp_str = str.Substring(7, 1);
                        if (checkAloneCode(0, temp_str))
                        {
                            temp_str = str.Substring(8, 1);
                            if (checkAloneCode(1, temp_str))
                            {
                                temp_str = str.Substring(9, 1);
                                if (checkAloneCode(0, temp_str))
                                {
                                    temp_str = str.Substring(10, 2);

                                    if (checkAloneCode(1, temp_str))
                                    {
                                        temp_str = str.Substring(12, 2);

                                        if (checkAloneCode(0, temp_str))
                                        {
                                            temp_str = str.Substring(14, 1);

                                            if (checkAloneCode(1, temp_str))
                                            {
                                                temp_str = str.Substring(15, 1);

                                                if (checkAloneCode(0, temp_str))
                                                {
                                                    flag = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }
        return flag;
    }

    /// <summary>
    /// Layout: letters 0-1, digits 2-3, letters 4-5, digit 6, letter 7, digit 8, letter 9, digits
    /// 10-11, letters 12-13, digit 14, letter 15; for example "AB12CD3E4F56GH7I".
    /// </summary>
    public bool checkAllCode3(string str)
    {
        bool flag = false;
        string temp_str = str.Substring(0, 2);
        if (checkAloneCode(0, temp_str))
        {

            temp_str = str.Substring(2, 2);
            if (checkAloneCode(1, temp_str))
            {

                temp_str = str.Substring(4, 2);

                if (checkAloneCode(0, temp_str))
                {

                    temp_str = str.Substring(6, 1);
                    if (checkAloneCode(1, temp_str))
                    {
                        temp_str = str.Substring(7, 1);
                        if (checkAloneCode(0, temp_str))
                        {

                            temp_str = str.Substring(8, 1);
                            if (checkAloneCode(1, temp_str))
                            {
                                temp_str = str.Substring(9, 1);

                                if (checkAloneCode(0, temp_str))
                                {
                                    temp_str = str.Substring(10, 2);

                                    if (checkAloneCode(1, temp_str))
                                    {
                                        temp_str = str.Substring(12, 2);

                                        if (checkAloneCode(0, temp_str))
                                        {
                                            temp_str = str.Substring(14, 1);

                                            if (checkAloneCode(1, temp_str))
                                            {
                                                temp_str = str.Substring(15, 1);

                                                if (checkAloneCode(0, temp_str))
                                                {
                                                    flag = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Layout: letters 0-1, digit 2, letter 3, digits 4-5, letters 6-7, digit 8, letter 9, digits
    /// 10-11, letters 12-13, digit 14, letter 15; for example "AB1C23DE4F56GH7I".
    /// </summary>
    public bool checkAllCode4(string str)
    {
        bool flag = false;
        string temp_str = str.Substring(0, 2);
        if (checkAloneCode(0, temp_str))
        {
            temp_str = str.Substring(2, 1);
            if (checkAloneCode(1, temp_str))
            {

                temp_str = str.Substring(3, 1);

                if (checkAloneCode(0, temp_str))
                {
                    temp_str = str.Substring(4, 2);

                    if (checkAloneCode(1, temp_str))
                    {

                        temp_str = str.Substring(6, 2);
                        if (checkAloneCode(0, temp_str))
                        {

                            temp_str = str.Substring(8, 1);
                            if (checkAloneCode(1, temp_str))
                            {
                                temp_str = str.Substring(9, 1);

                                if (checkAloneCode(0, temp_str))
                                {
                                    temp_str = str.Substring(10, 2);

                                    if (checkAloneCode(1, temp_str))
                                    {
                                        temp_str = str.Substring(12, 2);

                                        if (checkAloneCode(0, temp_str))
                                        {
                                            temp_str = str.Substring(14, 1);

                                            if (checkAloneCode(1, temp_str))
                                            {
                                                temp_str = str.Substring(15, 1);

                                                if (checkAloneCode(0, temp_str))
                                                {
                                                    flag = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// A digit in the rule demands a digit at that position, and any other rule character demands a
    /// non-digit, which need not be a letter. mCount counts the positions that agree, and the
    /// result is true only when mCount reaches the rule's length, so with a 16-character rule and
    /// 16-character input every position must agree. Example: rule "88xx88xx88xx88xx" with
    /// "12AB34CD56EF78GH" gives 16 matches and true; changing the final H to 9 gives 15 and false.
    /// </summary>
    public bool checkAllCode(string str, string rule)
    {

        // Trim strips whitespace around the rule so that it does not count toward
        // rule_chars.Length.
        char[] rule_chars = rule.Trim().ToCharArray();
        char[] str_chars = str.ToCharArray(0, str.Length);
        int mCount = 0;//匹配数量

        // The loop runs over the input's length and indexes rule_chars with the same i, so the
        // rule must be at least as long as the input or an IndexOutOfRangeException is thrown.
        for (int i = 0, len = str_chars.Length; i < len; i++)
        {
            if (isNumber(str_chars[i]) == isNumber(rule_chars[i]))
            {
                mCount++;
            }
        }

        return mCount == rule_chars.Length;
    }

    /// <summary>
    /// Treats c as a digit when its one-character string parses with Convert.ToInt32. Any parse
    /// failure, such as a letter or symbol, is swallowed by the catch and yields false, so no
    /// exception leaves this method.
    /// </summary>
    private bool isNumber(char c)
    {
        try
        {
            Convert.ToInt32(c.ToString());
            return true;
        }
        catch (Exception)
        { }

        return false;
    }

    /// <param name="flag">flag=0,为英文字母   flag=1,为数字</param>
    private bool checkAloneCode(int flag, string str)
    {
        // Starts as true, so a flag other than 0 or 1 accepts any string. Both patterns are
        // anchored with ^ and $ and use +, so the whole slice must match and an empty slice fails.
        bool flag2 = true;
        if (flag == 0)
        {
            string pattern = "^[A-Za-z]+$";
            Regex r = new Regex(pattern, RegexOptions.IgnoreCase);
            Match m = r.Match(str);
            if (!m.Success)
            {
                flag2 = false;
            }
        }
        else if (flag == 1)
        {
            // In .NET regex, \d also matches non-ASCII Unicode decimal digits, while the letter
            // class above is ASCII only.
            Regex r = new Regex(@"^\d+$");//非负整数（正整数 + 0） 
            if (!r.IsMatch(str))
            {
                flag2 = false;
            }
        }
        return flag2;
    }
}
