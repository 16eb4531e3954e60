/*
 * Masks blocked words loaded from the Resources text asset FilterTxt, one word per line.
 * InitFilter must run before FilterData, which walks the loaded list.
 */
using System.Collections.Generic;
using UnityEngine;

public class FilterText
{
    private static List<string> filterTxtList;

    public FilterText()
    {
    }

    /// <summary>
    /// 初始化屏蔽词
    /// </summary>
    public static void InitFilter()
    {
        TextAsset txtAsset = Resources.Load("FilterTxt", typeof(TextAsset)) as TextAsset;
        // Split on '\n' and then Trim, so a trailing '\r' and blank lines are dropped.
        string[] txt = txtAsset.text.Split('\n');
        // Only the first call fills the list; later calls load and split the asset but keep the
        // existing words.
        if (filterTxtList == null) {
            filterTxtList = new List<string>();
            foreach (string str in txt) {
                string word = str.Trim();
                if (!string.IsNullOrEmpty(word)) {
                    filterTxtList.Add(word);
                }
            }
        }
    }

    /// <summary>
    /// 过滤数据
    /// </summary>
    /// <param name="checkTxt">要过滤的内容</param>
    public static string FilterData(string checkTxt)
    {
        // At each position, every word whose first character matches and that still fits is
        // compared. On a match, every occurrence of the word becomes a single '*' and the array
        // and length are rebuilt. For example, "abcxabc" with the word "abc" gives "*x*".
        char[] chartxts = checkTxt.ToCharArray();
        int nmcharlong = chartxts.Length;

        for (int i = 0; i < nmcharlong; i++) {
            foreach (string filterdate in filterTxtList) {
                if (chartxts[i].ToString().Equals(filterdate.Substring(0, 1))) {
                    if (nmcharlong - filterdate.Length >= i) {
                        if (checkTxt.Substring(i, filterdate.Length).Equals(filterdate)) {
                            checkTxt = checkTxt.Replace(checkTxt.Substring(i, filterdate.Length), "*");
                            chartxts = checkTxt.ToCharArray();
                            nmcharlong = chartxts.Length;
                        }///end if
                    }///end if
                }///end if
            }///end foreach
        }///end for

        return checkTxt;
    }
}
