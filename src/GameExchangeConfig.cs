    /// <summary>
    /// 游戏兑换配置
    /// </summary>
    public class GameExchangeConfig
    {
        /// <summary>
        /// 兑换码长度
        /// </summary>
        public const int ExchangeCodeLength = 16;

        /// <summary>
        /// 金币
        /// </summary>
        public const string GoodsGoldKey = "gold";
        /// <summary>
        /// 钻石
        /// </summary>
        public const string GoodsEmeraldKey = "emerald";
        /// <summary>
        /// 氮气
        /// </summary>
        public const string GoodsNitrogenKey = "nitrogen";
        /// <summary>
        /// 无敌
        /// </summary>
        public const string GoodsInvincibleKey = "invincible";
        /// <summary>
        /// 火箭
        /// </summary>
        public const string GoodsMissileKey = "missile";
        /// <summary>
        /// 响应错误
        /// </summary>
        public const string ResponseError = "ERROR";
    }
