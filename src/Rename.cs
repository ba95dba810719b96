/*
 * Drives a name-and-icon picker. Awake wires the OK, refresh and icon handlers, and OnEnable fills
 * in a random pool name and a random icon from 0 to 9. OK saves PersonName and PersonIndex and
 * opens the competition select window only after the length, word filter and pattern checks pass.
 * Any failure shows a tip and swaps in a fresh random name.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class Rename : MonoBehaviour
{
    private GameObject ico;
    private int icoIndex;
    private UIInput inputName;
    private GameObject button;

    private void Awake()
    {
        // The button field is reused, so after Awake it refers to BtnRefresh.
        this.button = base.transform.FindChild("BtnOk").gameObject;
        UIEventListener.Get(this.button).onClick = new UIEventListener.VoidDelegate(this.BtnOK);
        this.button = base.transform.FindChild("BtnRefresh").gameObject;
        UIEventListener.Get(this.button).onClick = new UIEventListener.VoidDelegate(this.RefreshName);
        this.inputName = base.transform.FindChild("InputName").GetComponent<UIInput>();
        this.ico = base.transform.FindChild("Ico").gameObject;
        UIEventListener.Get(this.ico).onClick = new UIEventListener.VoidDelegate(this.ChangeIco);
    }

    private void BtnOK(GameObject obj)
    {
        string name = this.inputName.value.Trim();
        if (string.IsNullOrEmpty(name))
        {
            this.RefreshName(null);
        }
        else
        {
            // ASCII encoding gives one byte per character, with non-ASCII characters replaced, so
            // this works as a 12-character limit.
            byte[] bytes = Encoding.ASCII.GetBytes(name);
            if (bytes.Length > 12)
            {
                Page3ShowPage.ShowTip(Localization.Localize("InvalidNameLen"));
                this.RefreshName(null);
            }
            else
            {
                FilterText.InitFilter();
                // The name must come out of the word filter unchanged and also pass CheckName.
                if ((FilterText.FilterData(name) == name) && this.CheckName(name))
                {
                    PlayerGameStatusSys.SetString(GameDataKey.PersonName.ToString(), name);
                    PlayerGameStatusSys.SetInt(GameDataKey.PersonIndex.ToString(), this.icoIndex);
                    GameChampionship.showWindows("Win3CompetitionSelect", true);
                }
                else
                {
                    Page3ShowPage.ShowTip(Localization.Localize("NameErr"));
                    this.RefreshName(null);
                }
            }
        }
    }

    private void ChangeIco(GameObject obj)
    {
        // Wraps from 9 back to 0, giving ten icons.
        if (this.icoIndex == 9)
        {
            this.icoIndex = 0;
        }
        else
        {
            this.icoIndex++;
        }
        Debug.Log(this.icoIndex);
        this.SwitchIco(this.icoIndex);
    }

    private bool CheckName(string name)
    {
        if (name.Contains(" "))
        {
            return false;
        }
        // Accepts 2 to 12 characters, each a common CJK ideograph, an ASCII letter, a digit or an
        // underscore.
        Regex regex = new Regex(@"^[\u4e00-\u9fa5a-zA-Z0-9_]{2,12}$");
        return regex.IsMatch(name);
    }

    private void OnEnable()
    {
        this.inputName.value = RankingControl.GetRandomNames(1)[0].Name;
        this.icoIndex = UnityEngine.Random.Range(0, 10);
        this.SwitchIco(this.icoIndex);
    }

    private void RefreshName(GameObject obj)
    {
        this.inputName.value = RankingControl.GetRandomNames(1)[0].Name;
    }

    private void SwitchIco(int index)
    {
        // Hides every child under the inner Ico object, then shows the one named ico plus index. A
        // missing child makes FindChild return null, and the call throws.
        for (int i = 0; i < this.ico.transform.FindChild("Ico").childCount; i++)
        {
            this.ico.transform.FindChild("Ico").GetChild(i).gameObject.SetActive(false);
        }
        this.ico.transform.FindChild("Ico/ico" + index).gameObject.SetActive(true);
    }
}
