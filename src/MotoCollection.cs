/*
 * Holds a MotoAttribute per bike index and tracks which bike is selected. The selection is stored
 * in PlayerGameStatusSys. During a test drive the getter resolves the bike from
 * Config.TestDriveMoto instead, and the setter ignores writes. UnLockCount counts the unlocked
 * bikes.
 */
#region


#endregion

public class MotoCollection
{
    private int _count;
    public const int MaxLevel = 5;
    private MotoAttribute[] attrArray;
    private static MotoCollection instance;

    private MotoCollection(int count)
    {
        _count = count;
        attrArray = new MotoAttribute[count];
        for (var i = 0; i < count; i++)
        {
            attrArray[i] = new MotoAttribute(i);
        }
    }

    /// <summary>
    /// Only the first call uses count; later calls return the existing instance.
    /// </summary>
    public static MotoCollection Create(int count)
    {
        if (instance == null)
        {
            instance = new MotoCollection(count);
        }
        return instance;
    }

    public MotoAttribute this[int index]
    {
        get { return attrArray[index]; }
    }

    public int Count
    {
        get { return _count; }
    }
    /// <summary>
    /// Reads bikes through GameConfig.Motos rather than attrArray, looping up to this instance's
    /// Count.
    /// </summary>
    public int UnLockCount
    {
        get {
            var count = 0;
            for (int i = 0; i < Count;i++)
            {
                if (GameConfig.Motos[i].Unlocked)
                {
                    count += 1;
                }
            }
            return count;
        }
    }

    public int CurrentIndex
    {
        get
        {
            // Matches the test-drive name against each bike's NameKey; when none matches, the
            // stored index is used instead.
            if (Config.TestDriveTag == Config.TagStatus.TagByTest)
            {
                for (int i = 0; i < GameConfig.Motos.Count; i++)
                {
                    if (GameConfig.Motos[i].NameKey.Equals(Config.TestDriveMoto))
                    {
                        return i;
                    }
                }
            }

            return PlayerGameStatusSys.GetInt(GameDataKey.CurrentMotoIndex.ToString());
        }
        set
        {
            // Writes during a test drive are dropped, so the saved choice is left as it was.
            if (Config.TestDriveTag == Config.TagStatus.TagByTest)
            {
                return;
            }
            PlayerGameStatusSys.SetInt(GameDataKey.CurrentMotoIndex.ToString(), value);
            PlayerGameStatusSys.Flush();
        }
    }

    public MotoAttribute Current
    {
        get { return attrArray[CurrentIndex]; }
    }
}
