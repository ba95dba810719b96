/*
 * Masks listed words in a string with '*'. InitFilter loads newline-separated words from a
 * Resources text asset, and FilterData checks every position of the input against each word.
 * InitFilter must run first, because FilterData reads the list it fills.
 */
using System.Collections.Generic;
using UnityEngine;

public class FilterText
{
    private static List<string> filterTxtList;

    public static string FilterData(string checkTxt)
    {
        char[] chars = checkTxt.ToCharArray();
        int length = chars.Length;
        for (int i = 0; i < length; i++)
        {
            foreach (string current in FilterText.filterTxtList)
            {
                // A match needs the same first character, enough characters left from i, and the
                // whole substring equal to the word.
                if (chars[i].ToString().Equals(current.Substring(0, 1)) && length - current.Length >= i && checkTxt.Substring(i, current.Length).Equals(current))
                {
                    // Replace changes every occurrence in the string to a single '*', so the text
                    // shrinks: "abcXabc" with "abc" becomes "*X*". The array and length are
                    // refreshed to match.
                    checkTxt = checkTxt.Replace(checkTxt.Substring(i, current.Length), "*");
                    chars = checkTxt.ToCharArray();
                    length = chars.Length;
                }
            }
        }
        return checkTxt;
    }

    public static void InitFilter()
    {
        TextAsset textAsset = Resources.Load("FilterTxt", typeof(TextAsset)) as TextAsset;
        string[] lines = textAsset.text.Split(new char[]
        {
            '\n'
        });
        // The list is built only once; later calls load the asset again but ignore it.
        if (FilterText.filterTxtList == null)
        {
            FilterText.filterTxtList = new List<string>();
            for (int i = 0; i < lines.Length; i++)
            {
                // Trim strips the '\r' left by CRLF line endings, and blank lines are skipped.
                string word = lines[i].Trim();
                if (!string.IsNullOrEmpty(word))
                {
                    FilterText.filterTxtList.Add(word);
                }
            }
        }
    }
}
