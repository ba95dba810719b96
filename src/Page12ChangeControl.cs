/*
 * Switches among three tabs. Awake sends clicks on Tab1, Tab2 and Tab3 to OnTabChange, which turns
 * the tab name into a number for ChangeTab. ChangeTab shows only the matching ContentN panel and
 * stores the number for GetShowTab, which returns -1 until a tab is chosen.
 */
using UnityEngine;

public class Page12ChangeControl : MonoBehaviour
{
    private int Index = -1;

    private void Awake()
    {
        UIEventListener.Get(transform.FindChild("Tab1").gameObject).onClick = OnTabChange;
        UIEventListener.Get(transform.FindChild("Tab2").gameObject).onClick = OnTabChange;
        UIEventListener.Get(transform.FindChild("Tab3").gameObject).onClick = OnTabChange;
    }

    public void ChangeTab(int index)
    {
        this.Index = index;
        // An index outside 1 to 3 hides all three panels but is still stored.
        for (int i = 1; i <= 3; i++)
            transform.FindChild("ContentBgSprite/Content" + i).gameObject.SetActive(i == index);
        switch (index)
        {
            case 1:
                break;

            case 2:
                break;

            case 3:
                break;
        }
    }

    public int GetShowTab()
    {
        return this.Index;
    }

    private void OnTabChange(GameObject obj)
    {
        string name = obj.name;
        // Clicks from objects with other names are ignored.
        if (name == "Tab1" || name == "Tab2" || name == "Tab3")
        {
            switch (name)
            {
                case "Tab1":
                    this.ChangeTab(1);
                    break;

                case "Tab2":
                    this.ChangeTab(2);
                    break;

                case "Tab3":
                    this.ChangeTab(3);
                    break;
            }
        }
    }
}
