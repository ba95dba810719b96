/*
 * One player of a ranking list: name, score, whether it is the player himself, and the index of
 * the head icon shown beside the name (picked at random for others). For the player himself the
 * name and icon are the ones chosen on the rename page (PersonName, PersonIndex) once set.
 * Lists sort highest score first; two entries are the same player when their names match.
 */
using System;

public class PlayerInfo : IComparable<PlayerInfo>
{
    private static Random random = new Random();
    internal string name;
    internal int imageIndex = random.Next(0, 10);

    public float Score;
    public bool IsMyself;

    public PlayerInfo()
    {
    }

    public PlayerInfo(string name)
    {
        this.name = name;
    }

    public string Name
    {
        get
        {
            if (IsMyself)
            {
                string personName = PlayerGameStatusSys.GetString(GameDataKey.PersonName.ToString());
                if (!string.IsNullOrEmpty(personName))
                    return personName;
            }
            return name;
        }
        set { name = value; }
    }

    public int ImageIndex
    {
        get
        {
            if (IsMyself)
                return PlayerGameStatusSys.GetInt(GameDataKey.PersonIndex.ToString(), imageIndex);
            return imageIndex;
        }
        set { imageIndex = value; }
    }

    public int CompareTo(PlayerInfo other)
    {
        return other.Score.CompareTo(Score);
    }

    public override bool Equals(object obj)
    {
        PlayerInfo other = obj as PlayerInfo;
        return other != null && other.Name == Name;
    }

    public override int GetHashCode()
    {
        return Name == null ? 0 : Name.GetHashCode();
    }
}
