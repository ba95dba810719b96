/*
 * Describes one game mode: localized name and description, rank thresholds, gold-box thresholds
 * and a finish target, which Rank, GoldBox and FinishCondation scale by the current scene. Those
 * three read GameConfig.Scenes.CurrentIndex on every access, so their values follow whichever
 * scene is current at call time. Test mode or a nonzero TimeLimit swaps in other rules for some of
 * them. The initial finish condition is held XOR-masked with 85 and unmasked through
 * InitFinishCondation.
 */
using UnityEngine;

public class ModeAttribute
{

    //组数控制
    public int Index; // 模式索引值

    //必须设置
    public string DataKey;
    public string NameKey;
    public string DescKey;
    public ModeType ModeType;
    public int[] InitRank = new int[4];
    /// <summary>
    /// Jagged: the constructor gives rows of lengths 3, 2 and 1, and GoldBox builds its copy with
    /// the same shape.
    /// </summary>
    public int[][] InitGoldBox = new int[3][];
    

    //可选设置
    public int TimeLimit = 0;
    private int _InitFinishCondation; // XOR编码后的初始条件数，用于防止做档

    //可选修改
    public int NewResult; // Ready 界面上显示的新纪录
    /// <summary>
    /// Per-scene step added to each rank threshold and also to the finish condition.
    /// </summary>
    public int NextSenceRatio; //每一关卡间递进
    public int GoldBoxRatio; //每一关卡间递进


    public ModeAttribute(int index)  // 构造函数
    {
        Index = index;
        for (int i = 0; i < InitGoldBox.Length; i++)
        {
            InitGoldBox[i] = new int[3 - i];
        }
    }
    public string Name
    {
        get { return Localization.Localize(NameKey); }
    }
    public string Desc
    {
        get { return Localization.Localize(DescKey); }
    }
    /// <summary>
    /// Test mode returns fixed tables for the six listed types, and any other type falls through to
    /// the normal path. With a nonzero TimeLimit the InitRank array itself is returned, so writes
    /// to the result change the mode. Otherwise each entry grows with the scene: InitRank
    /// {100,80,60,40}, scene index 2 and NextSenceRatio 10 give {120,100,80,60}.
    /// </summary>
    public int[] Rank
    {
        get 
        {
            if (Config.isTestMode)
            {
                switch (ModeType)
                {
                   
                    case ModeType.Distance:
                        return new int[] { 200, 160, 130, 100 };
                    case ModeType.OverCar:
                        return new int[] { 7, 5, 3, 1 };
                    case ModeType.Score:
                        return new int[] { 10, 15, 20, 25 };
                    case ModeType.PerfectOverCar:
                        return new int[] { 4, 3, 2, 1 };
                    case ModeType.Gold:
                        return new int[] { 10, 15, 20, 25 };
                    case ModeType.Boss:
                        return new int[] { 4, 3, 2, 1 };
                }
            }
            if (TimeLimit != 0)
            {
                return InitRank;
            }
            int[] arr = new int[4];
            for (int i = 0; i < InitRank.Length; i++)
            {
                arr[i] = InitRank[i] + GameConfig.Scenes.CurrentIndex * NextSenceRatio;
            }
            return arr;
           
        }
    }
    /// <summary>
    /// Builds a fresh array on every call, so InitGoldBox stays unchanged. Each cell adds
    /// CurrentIndex * GoldBoxRatio: base 30, scene 3 and ratio 5 give 45. Unlike Rank, a time limit
    /// does not stop this scaling.
    /// </summary>
    public int[][] GoldBox
    {
        get
        {
            int[][] box = new int[3][];
            for (int i = 0; i < InitGoldBox.Length; i++)
            {
                box[i] = new int[3 - i];
                for (int j = 0; j < InitGoldBox[i].Length; j++)
                {
                    box[i][j] = InitGoldBox[i][j] + GameConfig.Scenes.CurrentIndex * GoldBoxRatio;
                }
            }
            return box;
        }
    }
    /// <summary>
    /// Outside test mode the decoded base gets the same scene step as Rank: base 50, scene index 2
    /// and NextSenceRatio 10 give 70.
    /// </summary>
    public int FinishCondation
    {
        get { 
            if(Config.isTestMode)
            {
                switch (ModeType)
                {
                   
                    case ModeType.Distance:                        
                        return 100;
                    case ModeType.OverCar:
                        return 1;
                    case ModeType.Score:
                        return 1000;
                    case ModeType.PerfectOverCar:
                        return 1;
                    case ModeType.Gold:
                        return 10;
                    case ModeType.Boss:
                        return 1;

                }
            }
            return InitFinishCondation + GameConfig.Scenes.CurrentIndex * NextSenceRatio; }
    }
    /// <summary>
    /// The same XOR is applied both ways, so a set followed by a get returns the value written.
    /// </summary>
    public int InitFinishCondation  // XOR解码
    {
        get{return _InitFinishCondation ^85;}
        set{_InitFinishCondation = value ^85;}
    }
}
