// Stand-in for NGUI's UILocalize: shows Localization.Get(key) on the label of its object when it
// starts, when it is enabled again and when its key is set; `value` puts a text on the label.
// With no key, the label's own text is the key, as in NGUI.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    string mKey;
    bool mStarted;

    public string key
    {
        get { return mKey; }
        set
        {
            mKey = value;
            if (mStarted) OnLocalize();
        }
    }

    public string value
    {
        set
        {
            UILabel label = GetComponent<UILabel>();
            if (label != null) label.text = value;
        }
    }

    void OnEnable()
    {
        if (mStarted) OnLocalize();
    }

    void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    void OnLocalize()
    {
        if (string.IsNullOrEmpty(mKey))
        {
            UILabel label = GetComponent<UILabel>();
            if (label != null) mKey = label.text;
        }
        if (!string.IsNullOrEmpty(mKey)) value = Localization.Get(mKey);
    }
}
