/*
 * The player's result in one mode of one scene, saved under DataKey: whether the mode is open
 * (the first mode of each scene always is), the best score and the best ranking, 0 being the
 * gold cup, 1 to 3 the lesser cups, 4 played without a cup and 5 never played. Winning a cup
 * opens the next mode of the same scene.
 */
public class SceneModeAttribute
{
    private const int neverPlayed = 5;
    public int SceneIndex;
    public int ModeIndex;
    public string DataKey;

    private bool _IsUnlocked;
    private int _Score;
    private int _Ranking = neverPlayed;

    public SceneModeAttribute(int sceneIndex, int modeIndex)
    {
        SceneIndex = sceneIndex;
        ModeIndex = modeIndex;
    }

    public void Read()
    {
        var tempArr = new object[] { false, 0, neverPlayed };
        var arr = PlayerGameStatusSys.GetArray(DataKey, tempArr);
        _IsUnlocked = (bool)arr[0];
        _Score = (int)arr[1];
        _Ranking = (int)arr[2];
    }

    private void save()
    {
        var arr = new object[] { _IsUnlocked, _Score, _Ranking };
        PlayerGameStatusSys.SetArray(DataKey, arr);
        PlayerGameStatusSys.Flush();
    }

    public bool IsUnlocked
    {
        get { return ModeIndex == 0 || _IsUnlocked; }
        set
        {
            _IsUnlocked = value;
            save();
        }
    }

    public int Score
    {
        get { return _Score; }
        set
        {
            _Score = value;
            save();
        }
    }

    public int Ranking
    {
        get { return _Ranking; }
        set
        {
            _Ranking = value;
            save();
            if (value <= 3 && ModeIndex + 1 < GameConfig.Modes.Count && !GameConfig.SceneMode[SceneIndex, ModeIndex + 1].IsUnlocked)
            {
                GameConfig.SceneMode[SceneIndex, ModeIndex + 1].IsUnlocked = true;
            }
        }
    }
}
