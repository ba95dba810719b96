/*
 * Base of the pages and windows that answer the back key (Escape). A page hooks itself while it is
 * shown (OnEnable) and unhooks when hidden (OnDisable); the hooked pages form a stack. A press of
 * Escape goes to the newest hooked page; when its OnBack answers false the key goes on to the one
 * hooked before it. UISwitcher, always shown, polls the key once a frame and hands it to
 * OnBackKey (a page's own Update cannot: pages that declare an Update would hide it).
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPageBase : MonoBehaviour
{
    static List<UIPageBase> hookedPages = new List<UIPageBase>();

    protected virtual bool OnBack()
    {
        return false;
    }

    protected void hookBackKey()
    {
        hookedPages.Remove(this);
        hookedPages.Add(this);
    }

    protected void unhookBackKey()
    {
        hookedPages.Remove(this);
    }

    public static void OnBackKey()
    {
        for (int i = hookedPages.Count - 1; i >= 0; i--)
        {
            if (hookedPages[i].OnBack())
                return;
        }
    }
}
