/*
 * Shared UI on the page sibling "Public": the player head pictures (child Head with the sprites
 * Icon0..Icon9, indexed by PlayerInfo.ImageIndex) and a hint line over every page (child Hint
 * with its UILabel child Label). ShowHint shows a text; with autoClose it hides after 2 seconds.
 */
using UnityEngine;

public class UIPublic : MonoBehaviour
{
    public static UISprite[] HeadIcon;
    static UIPublic instance;
    GameObject hint;
    UILabel lbHint;

    void Awake()
    {
        instance = this;
        HeadIcon = new UISprite[10];
        for (int i = 0; i < HeadIcon.Length; i++)
            HeadIcon[i] = transform.FindChild("Head/Icon" + i).GetComponent<UISprite>();
        hint = transform.FindChild("Hint").gameObject;
        lbHint = transform.FindChild("Hint/Label").GetComponent<UILabel>();
    }

    public static void ShowHint(string text, bool autoClose)
    {
        instance.lbHint.text = text;
        instance.hint.SetActive(true);
        instance.CancelInvoke("CloseHint");
        if (autoClose)
            instance.Invoke("CloseHint", 2f);
    }

    void CloseHint()
    {
        hint.SetActive(false);
    }
}
