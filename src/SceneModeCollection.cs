/*
 * The player's results for every mode of every scene. Create runs when GameConfig loads, before
 * the scenes and modes are read, so the entries are made by Read once both exist. [mode] is a
 * mode of the current scene, [scene, mode] any entry, Current the mode being played.
 */
public class SceneModeCollection
{
    private static SceneModeCollection instance;
    private SceneModeAttribute[,] attrArray;

    private SceneModeCollection()
    {
    }

    public static SceneModeCollection Create()
    {
        if (instance == null)
        {
            instance = new SceneModeCollection();
        }
        return instance;
    }

    public void Read()
    {
        attrArray = new SceneModeAttribute[GameConfig.Scenes.Count, GameConfig.Modes.Count];
        for (int i = 0; i < GameConfig.Scenes.Count; i++)
        {
            for (int j = 0; j < GameConfig.Modes.Count; j++)
            {
                attrArray[i, j] = new SceneModeAttribute(i, j);
                attrArray[i, j].DataKey = GameConfig.Scenes[i].DataKey + "_" + GameConfig.Modes[j].DataKey;
                attrArray[i, j].Read();
            }
        }
    }

    public SceneModeAttribute this[int mode]
    {
        get { return attrArray[GameConfig.Scenes.CurrentIndex, mode]; }
    }

    public SceneModeAttribute this[int scene, int mode]
    {
        get { return attrArray[scene, mode]; }
    }

    public SceneModeAttribute Current
    {
        get { return this[GameConfig.Modes.CurrentIndex]; }
    }
}
