/*
 * Keeps a static list of pages that want the back key, with the newest first. Back gives the key
 * to the front page's OnBack. A false result or an empty list lets the caller handle it, and pages
 * join with hookBackKey and leave with unhookBackKey.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPageBase : MonoBehaviour
{
    private static List<UIPageBase> listPage = new List<UIPageBase>();
    protected void hookBackKey()
    {
        if (listPage.Contains(this))
        {
            listPage.Remove(this);
        }
        // A page that hooks again moves to the front instead of appearing twice.
        listPage.Insert(0, this);
    }

    protected void unhookBackKey()
    {
        if (listPage.Contains(this))
        {
            listPage.Remove(this);
        }
    }

    public static bool Back()
    {
        if (listPage.Count > 0)
        {
            UIPageBase page = listPage[0];

            return page.OnBack();
        }
        return false;
    }

    protected virtual bool OnBack()
    {
        return false;
    }
}
