/*
 * Holds one motorbike's data: speed range, a per-level performance table, purchase type, price and
 * upgrade costs, plus a persisted unlock flag and level. Read loads that pair from
 * PlayerGameStatusSys under DataKey, and the Unlocked and Level setters write it back and flush.
 * Price, top-level cost and upgrade costs are kept XOR-masked with 85 and unmasked by their
 * accessors. Bits in MotoSkill choose which level-scaled bonuses apply.
 */
using UnityEngine;

#region using

#endregion

public class MotoAttribute
{
    private const int levelCount = 5;
    //组数控制
    public int Index;

    //必须设置
    public string DataKey;
    public float MinSpeed;
    public float MaxSpeed;
    /// <summary>
    /// Rows start null; each of the five must be assigned before CurrPerformance reads it.
    /// </summary>
    public int[][] Performance = new int[levelCount][];
    public string BuyType;
    public string NameKey;

    //可选
    public string Ability;
    public int MotoSkill;
    private bool _Unlocked;

    //可选并且可修改
    private int _Level = 1;
    int[] tempUpgradeCost = new int[levelCount];
    private int[] _UpgradeCost = new int[levelCount];
    private int _Price;
    private int _TopLevelCost;

    public MotoAttribute(int index)
    {
        Index = index;
    }

    public void Read()
    {
        // Locked and level 1 are the defaults when nothing is stored under DataKey.
        var tempArr = new object[] { false, 1 };
        var arr = PlayerGameStatusSys.GetArray(DataKey, tempArr);
        _Unlocked = (bool)arr[0];
        _Level = (int)arr[1];
    }

    private void save()
    {
        // A locked bike at level 1 is not written, so Read falls back to the same defaults.
        if (Unlocked || _Level > 1)
        {
            var arr = new object[] { _Unlocked, _Level };
            PlayerGameStatusSys.SetArray(DataKey, arr);
            PlayerGameStatusSys.Flush();
        }
    }

    /// <summary>
    /// Decodes into one reused buffer, so a later call overwrites the array an earlier caller
    /// holds.
    /// </summary>
    public int[] UpgradeCost
    {
        get
        {
            for (int i = 0; i < levelCount; i++)
            {
                tempUpgradeCost[i] = _UpgradeCost[i] ^85;
            }
            return tempUpgradeCost;
        }
    }

    public void SetUpgradeCost(int i, int val)
    {
        _UpgradeCost[i] = val ^85;
    }

    public string Name
    {
        get
        {
            return Localization.Localize(NameKey);
        }
    }

    public int Price
    {
        get { return _Price ^85; }
        set { _Price = value ^85; }
    }
    public int TopLevelCost
    {
        get { return _TopLevelCost ^ 85; }
        set { _TopLevelCost = value ^ 85; }
    }
    public bool Unlocked
    {
        get { return _Unlocked; }
        set
        {
            // Once the flag is true it cannot be cleared; later sets return without saving.
            if (_Unlocked)
            {
                return;
            }
            _Unlocked = value;

            save();
        }
    }
    public int Level
    {
        get { return _Level; }
        set
        {
            _Level = value;
            save();
        }
    }

    /// <summary>
    /// Level is 1-based, so level 3 reads Performance[2]; a level outside 1 to 5 indexes out of
    /// range.
    /// </summary>
    public int[] CurrPerformance
    {
        get { return Performance[Level - 1]; }
    }

    /// <summary>
    /// Uses bit 1 of MotoSkill: at level 3 this gives 4 missiles, and without the bit the result is
    /// 1.
    /// </summary>
    public int MissileNum
    {
        get
        {
            if ((MotoSkill & 1) != 0)
            {
                return Level + 1;
            }

            return 1;
        }
    }

    /// <summary>
    /// Uses bit 2: level 3 gives 13, otherwise 10.
    /// </summary>
    public int NitrogenTime
    {
        get
        {
            if ((MotoSkill & 2) != 0)
            {
                return Level + 10;
            }

            return 10;
        }
    }

    /// <summary>
    /// Uses bit 4: level 3 gives 30, otherwise 0. MotoSkill 5 sets both the missile and gold bits.
    /// </summary>
    public int GoldNum
    {
        get
        {
            if ((MotoSkill & 4) != 0)
            {
                return Level * 10;
            }

            return 0;
        }
    }
}
