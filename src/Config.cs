/*
 * Holds the game's shared settings and per-run state as static members, so any script can read and
 * write them without an instance. Nested types hold asset paths, reward status codes with their
 * labels, and a channel tag enum. Several counters and marketing tables are stored XOR-masked with
 * 0x55 and are unmasked only through their properties, which return fresh values or arrays. Reset
 * must run before a new race to clear per-run counters. ResetForSaveme only pauses play and stops
 * the bike, so a revived run keeps its totals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Config
{
    /// <summary>
    /// Slash-separated asset paths without file extensions; motoRoot and soundPath end in a slash
    /// so a file name can be appended directly.
    /// </summary>
    public class ResourcePath
    {
        public const string road1 = "Roads_V2/ROAD1_XueShan";
        public const string road2 = "Roads_V2/ROAD2_Town";
        public const string road3 = "Roads_V2/ROAD3_Park";
        public const string road4 = "Roads_V2/ROAD4_MoRi";
        public const string road5 = "Roads_V2/ROAD5_Gold";

        public const string motoRoot = "Moto_V2/";

        public const string soundPath = "Sound/";
        public const string CloseCarPath = "CarObject/ClosedCar";
        public const string FireTruckCarPath = "CarObject/FireTruck";
        public const string FreightCarPath = "CarObject/FreightCar";
        public const string PickUpCarPath = "CarObject/PickUpCar";
        public const string SchoolBusPath = "CarObject/SchoolBus";
        public const string PikaCarPath = "CarObject/PikaCar";
        public const string Boss1Path = "CarObject/Boss1";
        public const string Boss2Path = "CarObject/Boss2";
        public const string Boss3Path = "CarObject/Boss3";
        public const string Boss4Path = "CarObject/Boss4";

        public const string invincibleGift = "Props/PropsGIft/dunpai";
        public const string nitrogenGift = "Props/PropsGIft/danqi";
        public const string jiasudaiGift = "Props/PropsGIft/jiasudai";
        public const string Paodan = "Props/PropsGIft/fireball";
        public const string baoxiangGift = "Props/PropsGIft/baoxiang";
        public const string emeraldGift = "Props/PropsGIft/baoshi";
        public const string daodan = "Props/PropsGIft/TianLei";
        public const string invincible = "Props/dunpai";
        public const string GoldGift = "Props/PropsGIft/biggold";
        public const string magnetGift = "Props/PropsGIft/xitieshi";
    }

    #region 修改赠送礼物比例
    /// <summary>
    /// Status codes 0 to 3 pair by name with the four ...Str labels below, so a code can be turned
    /// into its label.
    /// </summary>
    public class RewardDataConfig
    {
        public const string ReceivedMsg = "恭喜你获得";
        public const int NoReceive = 0;
        public const int CanReceive = 1;
        public const int HasReceived = 2;
        public const int HasEnded = 3;
        public const string NoReceiveStr = "未完成";
        public const string CanReceiveStr = "可领取";
        public const string HasReceivedStr = "已领取";
        public const string HasEndedStr = "已结束";
        public const string Network1 = "您的网络不可用 \n\n\n 请开启网络获取超多奖励活动";
        public const string Network2 = "暂无在线活动";
        public static bool _isOnlineXmlParseCompleted = false;
        public static bool isOnlineXmlParseCompleted = false;
    }

    #endregion 修改赠送礼物比例

    #region 通道类型
    /// <summary>
    /// Values are fixed explicitly at 0, 1 and 2; TestDriveTag starts at TagByNormal.
    /// </summary>
    public enum TagStatus
    {
        TagByNormal = 0,
        TagByTest = 1,
        TagByPurchase = 2
    }

    #endregion 通道类型

    #region 游戏基本参数配置
    /// <summary>
    /// Starting balances depend on the channel: 3 emerald and 3 gold for M360, otherwise 1 and
    /// 1000. Reset later restores 1 and 1000 without checking the channel.
    /// </summary>
    private static int _currentEmerald = Config.channelId == ChannelID.M360 ? 3 : 1;
    private static int _currentGold = Config.channelId == ChannelID.M360 ? 3 : 1000;

    public static int currentEmerald
    {
        get { return _currentEmerald; }
        set { _currentEmerald = value; }
    }

    public static int currentGold
    {
        get { return _currentGold; }
        set { _currentGold = value; }
    }

    public static float startPosForGoldRoad = 200;
    public static float endPosForGoldRoad = 100000;
    public static bool isEnterGoldRoad = false;

    public static GameMode CurrentMode = GameMode.None;

    public static bool isEnter = false;
    public static bool isChangeScene = false;

    /// <summary>
    /// Stored as XOR 0x55, so writing 1 keeps 84 in the field, and reading XORs again to return 1.
    /// Both reads and writes must go through this property, because the field alone holds the
    /// masked value.
    /// </summary>
    public static int GoldByPlaying
    {
        get { return _GoldByPlaying ^ 0x55; }
        set { _GoldByPlaying = value ^ 0x55; }
    }

    /// <summary>
    /// The default raw value of 0 unmasks to 0x55 (85), so GoldByPlaying reads 85 until Reset or
    /// another write sets it.
    /// </summary>
    private static int _GoldByPlaying;
    public static float accidentOccurTime;
    public static float accidentOccurPosition;

    public static bool isAwards = false;

    public static int finishStatus;

    public static int prevCamera;

    public static DateTime CompetitionPKStartTime = DateTime.MinValue;

    public static bool
        isCameraHorizontal = false;

    public static bool isJoystick = false;
    public static bool isScoreRanking = false;

    public static string AppID = "81";

    public static bool isTestMode = false;

    public static bool isTestDrive = false;

    public static float saveMeTotlaTime = 0;

    public static bool isPlayPaused;

    public static float playStartTime;

    /// <summary>
    /// Uses the same 0x55 masking as GoldByPlaying. Reset writes 0 through these properties, which
    /// leaves 0x55 in the raw fields.
    /// </summary>
    public static int currentPlayOverCar
    {
        get { return _currentPlayOverCar ^ 0x55; }
        set { _currentPlayOverCar = value ^ 0x55; }
    }

    public static int currentProfectOverCar
    {
        get { return _currentProfectOverCar ^ 0x55; }
        set { _currentProfectOverCar = value ^ 0x55; }
    }

    /// <summary>
    /// Like _GoldByPlaying, these start at raw 0 and so read as 85 before Reset.
    /// </summary>
    private static int _currentPlayOverCar;
    private static int _currentProfectOverCar;
    #endregion 游戏基本参数配置

    #region 开关控制
    public static GameComeType comeType = GameComeType.Gold;

    public static bool isShake = true;

    public static bool showQuit = false;

    public static bool isUseItem = false;

    /// <summary>
    /// One shared mutable list; nothing in this class replaces the instance, so all callers see the
    /// same contents.
    /// </summary>
    public static List<PropType> useItemTypeList = new List<PropType>();

    public static bool isUseItemAndPublicByInvincible = false;

    public static bool isUseItemAndPublicByTime = false;

    public static bool isUseItemAndPublicByNitrogen = false;

    public static bool isUseItemAndPublicByLodestone = false;

    public static bool isRefresh = false;
    
    public static bool isSetting = false;

    private static bool _isPlaySound = true;

    /// <summary>
    /// Setting this also mutes or unmutes all audio through AudioListener.volume (0 or 1). The
    /// initial true on the backing field does not touch the listener, so its volume is unchanged
    /// until the first assignment.
    /// </summary>
    public static bool isPlaySound
    {
        get { return _isPlaySound; }
        set
        {
            _isPlaySound = value;
            AudioListener.volume = (!_isPlaySound) ? 0 : 1;
        }
    }

    public static RaceCategory competitionType = RaceCategory.Normal;

    public static bool isGameOver = false;

    public static bool isCrash = false;

    public static bool isBack = true;

    public static bool isSaveMe = false;

    public static AwardType CurrentAwardType = AwardType.First;

    public static bool successBuyMoto = false;

    public static int successBuyMotoIndex = -1;

    public static int[] gameAwardEmerald = { 50, 20, 10 };

    public static int[] gameAwardGold = { 30000, 10000, 5000 };

    public static float GamePlayTotalTime = 0;
    #endregion 开关控制

    #region 机车基本信息
    public static bool isMotoStarted = false;

    /// <summary>
    /// Fetches the device identifier from SystemInfo on first use and caches it; while the cache is
    /// null or empty, each read fetches it again.
    /// </summary>
    public static string DevicesID
    {
        get
        {
            if (string.IsNullOrEmpty(_DevicesID))
            {
                _DevicesID = SystemInfo.deviceUniqueIdentifier;
            }
            return _DevicesID;
        }
    }
    private static string _DevicesID = null;

    public static Config.TagStatus TestDriveTag = Config.TagStatus.TagByNormal;
    public static string TestDriveMoto = "MotoName5";
    #endregion 机车基本信息

    #region 棋盘游戏参数
    public static float goldAddTime = 8f;

    public const float nitorgenSpeedRatio = 1.3f;
    public static float nitrogenMaxSpeed = 0;

    public const float nitrogenDuration = 10;
    public const float nitrogenGuangDuration = 3;
    public const float invincibleDuration = 12;
    public const float invincibleGuangDuration = 3f;
    public const float lodestoneDuration = 18;

    /// <summary>
    /// Daodan multiplies the current bike's top speed, converted to metres per second, by this
    /// value to get its flight speed.
    /// </summary>
    public const float missileSpeedRatio = 2.5f;

    public static int ComboLoginTimes = 0;
    public const int MaxMotoLevel = 5;

    public static int currentCupType;

    public static float currentPlayScore = 0;

    public static float currentPlayDistance = 0;

    /// <summary>
    /// 当前一共的游戏时间
    /// </summary>
    public static float currentPlayTime = 0;

    /// <summary>
    /// boss伤害
    /// </summary>
    public static float currentBossDamage = 0;

    public static int OverCarCount = 0;

    public static int PerfectOverCarCount = 0;

    /// <summary>
    /// 金道关卡时间计时起始时间
    /// </summary>
    public static System.DateTime[] GoldPlayStartTime;

    public static int RateStarCount = 0;

    /// <summary>
    /// Clears per-run state before a race: it pauses play, stops the bike, restores the starting
    /// emerald and gold, and zeroes time, distance, score, both overtake counters, played gold and
    /// boss damage. currentCupType becomes 4 when the current mode's TimeLimit is 0 or less, and 0
    /// otherwise, so a limit of 0 gives 4 and a limit of 90 gives 0. currentSavemeCount is not
    /// reset here.
    /// </summary>
    public static void Reset()
    {
        saveMeTotlaTime = 0f;
        isPlayPaused = true;
        isMotoStarted = false;

        Config.currentEmerald = 1;
        Config.currentGold = 1000;
        currentPlayTime = 0;
        currentPlayDistance = 0;
        currentPlayScore = 0;
        currentPlayOverCar = 0;
        currentProfectOverCar = 0;

        currentCupType = GameConfig.Modes.Current.TimeLimit <= 0 ? 4 : 0;
        GoldByPlaying = 0;
        currentBossDamage = 0;
    }

    /// <summary>
    /// Prepares a revive by flagging isSaveMe and pausing play, without touching score, distance or
    /// counters.
    /// </summary>
    public static void ResetForSaveme()
    {
        isSaveMe = true;
        isPlayPaused = true;
        isMotoStarted = false;
    }

    #endregion 棋盘游戏参数

    #region 游戏分享链接

    public static string shareUrl = string.Empty;

    #endregion 游戏分享链接

    #region 游戏复活

    public static int currentSavemeCount = 0;

    public static string[] savemeCustomCounts = null;

    #endregion 游戏复活

    public const float WaitSeconds = 2f;

    #region 游戏营销老虎机启动/不启动

    /// <summary>
    /// Masked values; the newbiePackage getter XORs each with 0x55 into a new array, so callers can
    /// change the copy without altering the stored numbers.
    /// </summary>
    private static int[] _newbiePackage = { 17925, 80, 80, 86 };

    /// <summary>
    /// 游戏营销组合数值
    /// </summary>
    public static int[] newbiePackage
    {
        get
        {
            return new[] { _newbiePackage[0] ^ 0x55, _newbiePackage[1] ^ 0x55, _newbiePackage[2] ^ 0x55, _newbiePackage[3] ^ 0x55 };
        }
    }

    /// <summary>
    /// Masked like _newbiePackage; its seven entries line up by index with the seven names that
    /// GoldType returns.
    /// </summary>
    private static int[] _GoldList = { 957, 95, 3053, 80, 5085, 83, 6925 };

    /// <summary>
    /// 游戏营销老虎机奖励数值
    /// </summary>
    public static int[] GoldList
    {
        get
        {
            return new[] { _GoldList[0] ^ 0x55, _GoldList[1] ^ 0x55, _GoldList[2] ^ 0x55, _GoldList[3] ^ 0x55, _GoldList[4] ^ 0x55, _GoldList[5] ^ 0x55, _GoldList[6] ^ 0x55 };
        }
    }

    /// <summary>
    /// 游戏营销老虎机奖励ID
    /// </summary>
    public static string[] GoldType
    {
        // Builds a new array on each read; entry i pairs with GoldList[i].
        get
        {
            return new[] { "Gold", "Missile", "Gold", "Invincible", "Gold", "Nitrogen", "Gold" };
        }
    }

    /// <summary>
    /// Three keys, the same count as the rows of Stageproperty.
    /// </summary>
    public static string[] StageKey
    {
        get
        {
            return new[] { "MissileKey", "NitrogenKey", "InvincibleKey" };
        }
    }

    /// <summary>
    /// Three rows of two masked values; the getter unmasks every cell into a new 3x2 array on each
    /// read.
    /// </summary>
    private static int[,] _Stageproperty = { { 90, 3053 }, { 86, 3053 }, { 80, 3053 } };

    /// <summary>
    /// 营销购买格子消耗属性
    /// </summary>
    public static int[,] Stageproperty
    {
        get
        {
            return new[,] { { _Stageproperty[0, 0] ^ 0x55, _Stageproperty[0, 1] ^ 0x55 }, { _Stageproperty[1, 0] ^ 0x55, _Stageproperty[1, 1] ^ 0x55 }, { _Stageproperty[2, 0] ^ 0x55, _Stageproperty[2, 1] ^ 0x55 } };
        }
    }

    #region 营销引导宝箱展示频率及道具概率与刷新次数

    /// <summary>
    /// 宝箱展示概率
    /// </summary>
    public const int showGiftPercentage = 50;

    /// <summary>
    /// 宝箱展示时间
    /// </summary>
    public static float showBoxTime = 3f;

    /// <summary>
    /// 宝箱展示道具概率
    /// </summary>
    public static int[] showGiftsRatio = new[] { 25, 25, 25, 25 };

    #endregion 营销引导宝箱展示频率及道具概率与刷新次数

    /// <summary>
    /// 展示的摩托车index
    /// </summary>
    public static int showMotoIndex = 0;

    /// <summary>
    /// Returns a new array on each read, so changes a caller makes are not kept.
    /// </summary>
    public static int[] AwardList
    {
        get
        {
            return new[] { 3, 5, 15 };
        }
    }

    /// <summary>
    /// Turns each entry into a flag and joins the flags with '#': exactly "0" gives 0, and anything
    /// else, including an empty string or a null element, gives 1. For example, {"0","5","x"} gives
    /// "0#1#1". An empty array gives an empty string, and a null array throws when its Length is
    /// read.
    /// </summary>
    public static string AwardRefresh(string[] awardList)
    {
        string result = string.Empty;
        for (int i = 0; i < awardList.Length; i++)
        {
            if (i == 0)
            {
                if (awardList[i] == "0")
                {
                    result += "0";
                }
                else
                {
                    result += "1";
                }
            }
            else
            {
                if (awardList[i] == "0")
                {
                    result += "#0";
                }
                else
                {
                    result += "#1";
                }
            }
        }
        return result;
    }

    #endregion 游戏营销老虎机启动/不启动

    /// <summary>
    /// Replaces Unknown with XIAOMI on first read and stores it, so later reads return the stored
    /// channel.
    /// </summary>
    public static ChannelID channelId
    {
        get
        {
            if (androidChannelId == ChannelID.Unknown)
            {
                androidChannelId = ChannelID.XIAOMI;
            }

            return androidChannelId;
        }
    }

    private static ChannelID androidChannelId = ChannelID.Unknown;

    #region 所有关于金道关卡的常量

    public const int EmeraldToGold = 500;
    public const int NitrogenToGold = 1000;
    public const int InvincibleToGold = 600;
    public const int MissileToGold = 200;

    #endregion

    /// <summary>
    /// 摩托车出现的相对位置
    /// </summary>
    public static Vector3 motoPositionInMain = new Vector3(0, 0, 6);

    public static float intervalBoss = 40f;

    public static float intervalEmerald = 300f;

    public static float intervalProps = 20f;

    public static float goldInvetalDistance = 2.5f;

    public static float goldDestoryDuration = 12f;

    public static int maxGold = 15;
    public static int minGold = 10;

    public static int currentLevelPlayCount = 0;

    public static int girlIndex = 1;

    public static bool isLeftHandMode = false;

    public static string telNumber1 = "010";
    public static string telNumber2 = "55501234";
    public static string appVersion = string.Empty;
}
