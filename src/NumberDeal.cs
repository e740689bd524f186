/*
 * Formats counts: under 10000 as plain digits, else in units of 10000 with one decimal, so 12345
 * gives 1.2万.
 */
using UnityEngine;
/// <summary>
/// 数字处理类.
/// </summary>
public class NumberDeal : SingletonBase<NumberDeal>
{
    public string GetNumberFormat(int number)
    {
        if (number >= 10000)
        {
            return string.Format("{0:N1}", (float)number / 10000f) + "万";
        }
        else
        {
            return number.ToString();
        }
    }
} 
