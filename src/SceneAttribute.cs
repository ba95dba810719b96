/*
 * One race scene: its keys, the gold price that unlocks it and the cup count shown beside the
 * price. Whether it is unlocked and the mode last chosen in it are saved together under DataKey.
 * The first scene is always open, and an unlocked scene stays unlocked.
 */
public class SceneAttribute
{
    public int Index;
    public string DataKey;
    public string NameKey;
    public int Price;
    public int UnLockCupCount;

    private bool _Unlocked;
    private int _CurrentModeIndex;

    public SceneAttribute(int index)
    {
        Index = index;
    }

    public void Read()
    {
        var tempArr = new object[] { false, 0 };
        var arr = PlayerGameStatusSys.GetArray(DataKey, tempArr);
        _Unlocked = (bool)arr[0];
        _CurrentModeIndex = (int)arr[1];
    }

    private void save()
    {
        var arr = new object[] { _Unlocked, _CurrentModeIndex };
        PlayerGameStatusSys.SetArray(DataKey, arr);
        PlayerGameStatusSys.Flush();
    }

    public bool Unlocked
    {
        get { return Index == 0 || _Unlocked; }
        set
        {
            if (_Unlocked)
            {
                return;
            }
            _Unlocked = value;
            save();
        }
    }

    public int CurrentModeIndex
    {
        get { return _CurrentModeIndex; }
        set
        {
            _CurrentModeIndex = value;
            save();
        }
    }
}
