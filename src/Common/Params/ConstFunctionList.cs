namespace Common.Params
{
    /// <summary>
    /// 接收卡功能开关，由控制系统读取接收卡后设置
    /// </summary>
    public class ConstFunctionList
    {
        /// <summary>
        /// This single shared instance steers every later GetGammaTable call, where Low_effect true
        /// is passed on as low_effect 0.
        /// </summary>
        public static readonly ConstFunctionList Instance = new ConstFunctionList();

        private ConstFunctionList()
        {

        }

        /// <summary>
        /// 多模式高位Gamma
        /// </summary>
        public bool IsMultiModeHighBitGamma { get; set; }

        /// <summary>
        /// 支持18bit Gamma
        /// </summary>
        public bool IsSupport18BitGamma { get; set; }

        /// <summary>
        /// 低灰优化处理
        /// </summary>
        public bool Low_effect { get; set; }
    }
}
