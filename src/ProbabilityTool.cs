/*
 * Picks keys at random from a table of int keys and float weights. GetSingleRandNum draws one key
 * with odds proportional to its weight. GetRandArray repeats that draw on its own copy of the
 * table and removes each pick, so it returns up to num distinct keys.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
public class ProbabilityTool : SingletonBase<ProbabilityTool>
{
    public List<int> GetRandArray(Dictionary<int, float> dic, int num)
    {
        Dictionary<int, float> copyDic = new Dictionary<int, float>();
        foreach (var item in dic.Keys)
        {
            copyDic.Add(item, dic[item]);
        }
        List<int> result = new List<int>();
        for (int i = 0; i < num; i++)
        {
            if (copyDic.Count <= 0)
            {
                break;
            }
            int targetItem = GetSingleRandNum(copyDic);
            copyDic.Remove(targetItem);
            result.Add(targetItem);
        }
        return result;
    }

    public int GetSingleRandNum(Dictionary<int, float> dic)
    {
        float randNum = 0;
        foreach (var item in dic.Keys)
        {
            randNum += dic[item];
        }
        // Example: with weights {1:1, 2:3} the total is 4, so a roll of 0.5 scales to 2.0. Key 1
        // brings the running sum to 1 and is passed; key 2 brings it to 4 and is returned.
        float tmpValue = UnityEngine.Random.value * randNum;
        float tmpRandNum = 0;
        foreach (var item in dic.Keys)
        {
            tmpRandNum += dic[item];
            if (tmpRandNum > tmpValue)
            {
                return item;
            }
        }
        // A roll equal to the total, or all-zero weights, never passes the strict > test and lands
        // here on the last enumerated key. An empty table throws.
        return dic.Keys.Last();
    }
}
