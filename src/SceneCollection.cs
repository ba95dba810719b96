/*
 * The race scenes of the static config, one SceneAttribute each, made by Create and filled by
 * GameConfig. CurrentIndex, the scene being played, is saved. GoldCupCount counts the gold cups
 * (ranking 0) won over the modes of every scene.
 */
public class SceneCollection
{
    private const string currentIndexKey = "CurrentSceneIndex";
    private int _count;
    private SceneAttribute[] attrArray;
    private static SceneCollection instance;

    private SceneCollection(int count)
    {
        _count = count;
        attrArray = new SceneAttribute[count];
        for (var i = 0; i < count; i++)
        {
            attrArray[i] = new SceneAttribute(i);
        }
    }

    public static SceneCollection Create(int count)
    {
        if (instance == null)
        {
            instance = new SceneCollection(count);
        }
        return instance;
    }

    public SceneAttribute this[int index]
    {
        get { return attrArray[index]; }
    }

    public int Count
    {
        get { return _count; }
    }

    public int CurrentIndex
    {
        get { return PlayerGameStatusSys.GetInt(currentIndexKey); }
        set
        {
            PlayerGameStatusSys.SetInt(currentIndexKey, value);
            PlayerGameStatusSys.Flush();
        }
    }

    public SceneAttribute Current
    {
        get { return attrArray[CurrentIndex]; }
    }

    public int GoldCupCount
    {
        get
        {
            var count = 0;
            for (int i = 0; i < Count; i++)
            {
                for (int j = 0; j < GameConfig.Modes.Count; j++)
                {
                    if (GameConfig.SceneMode[i, j].Ranking == 0)
                    {
                        count += 1;
                    }
                }
            }
            return count;
        }
    }
}
