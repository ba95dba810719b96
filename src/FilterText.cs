using System.Collections.Generic;
using UnityEngine;

public class FilterText
{
    private static List<string> filterTxtList;

    public static string FilterData(string checkTxt)
    {
        char[] array = checkTxt.ToCharArray();
        int num = array.Length;
        for (int i = 0; i < num; i++)
        {
            foreach (string current in FilterText.filterTxtList)
            {
                if (array[i].ToString().Equals(current.Substring(0, 1).ToString()) && num - current.Length >= i && checkTxt.Substring(i, current.Length).Equals(current))
                {
                    checkTxt = checkTxt.Replace(checkTxt.Substring(i, current.Length), "*");
                    array = checkTxt.ToCharArray();
                    num = array.Length;
                }
            }
        }
        return checkTxt;
    }

    public static void InitFilter()
    {
        TextAsset textAsset = Resources.Load("FilterTxt", typeof(TextAsset)) as TextAsset;
        string[] array = textAsset.text.Split(new char[]
        {
            '\n'
        });
        if (FilterText.filterTxtList == null)
        {
            FilterText.filterTxtList = new List<string>();
            string[] array2 = array;
            for (int i = 0; i < array2.Length; i++)
            {
                string str = array2[i].Trim();
                if (!string.IsNullOrEmpty(str))
                {
                    FilterText.filterTxtList.Add(str);
                }
            }
        }
    }
}
