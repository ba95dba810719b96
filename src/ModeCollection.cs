/*
 * Holds one ModeAttribute per mode index, plus a separate shared attribute used for any non-Normal
 * competition type. Create builds the single instance once. Current, CurrentIndex and CurrentType
 * all branch on Config.competitionType. The per-scene mode index is read from and written to
 * GameConfig.Scenes.Current.
 */
#region

#endregion

public class ModeCollection
{
    private static ModeCollection instance = null;
    private int _count;
    private ModeAttribute[] attrArray;
  
    /// <summary>
    /// Returned by Current in every non-Normal competition, in place of an attrArray entry.
    /// </summary>
    private static ModeAttribute maChampion = new ModeAttribute(0);

    private ModeCollection(int count)
    {
        _count = count;
        attrArray = new ModeAttribute[count];
        for (var i = 0; i < count; i++)
        {
            attrArray[i] = new ModeAttribute(i);
        }
    }

    /// <summary>
    /// Only the first call uses count; later calls return the existing instance and just reset the
    /// championship attribute's TimeLimit to 0.
    /// </summary>
    public static ModeCollection Create(int count)
    {
        if (instance == null)
        {
            instance = new ModeCollection(count);
           
        }
        maChampion.TimeLimit = 0;
        return instance;
    }

    public int Count
    {
        get { return _count; }
    }

    public ModeAttribute this[int index]
    {
        get { return attrArray[index]; }
    }

    public ModeAttribute Current
    {
        get { if (Config.competitionType != RaceCategory.Normal)
            return maChampion;
            return attrArray[CurrentIndex];
        }
    }

    public int CurrentIndex
    {
        get {
            if (Config.competitionType != RaceCategory.Normal)
            {
                return 0;
            }
            return GameConfig.Scenes.Current.CurrentModeIndex; }
        // Assigning an index switches the competition type back to Normal, so the getter then
        // reads the stored value.
        set {
            Config.competitionType = RaceCategory.Normal;
            GameConfig.Scenes.Current.CurrentModeIndex = value; }
    }
    public ModeType CurrentType
    {
        get { if (Config.competitionType != RaceCategory.Normal)
            return ModeType.Unknown;
            return Current.ModeType; }
    }
}
