/*
 * Holds the receiver-card values as one process-wide object graph. The static Instance owns a
 * single ReceiverCard, which owns its constant capability data and its variable display data, down
 * to the red gamma value. Each nested object is created once along with its parent and exposed
 * get-only, so callers set leaf properties in place and never replace branches.
 */
namespace Nova.DMLayer.Object
{
    /// <summary>
    /// 公共常量值，由控制系统读取接收卡后设置
    /// </summary>
    public class CommonConstValue
    {
        public static readonly CommonConstValue Instance = new CommonConstValue();

        /// <summary>
        /// With the constructor private, Instance is the only object, so values written through it
        /// are seen by every reader in the process.
        /// </summary>
        private CommonConstValue()
        {

        }

        public ReceiverCard ReceiverCardInstance { get; } = new ReceiverCard();
    }

    public class ReceiverCard
    {
        public ConstData ConstData { get; } = new ConstData();

        public VarData VarData { get; } = new VarData();
    }

    public class ConstData
    {
        public CapabilityParam CapabilityParam { get; } = new CapabilityParam();
    }

    public class CapabilityParam
    {
        /// <summary>
        /// 面板灰阶位深
        /// </summary>
        public int GrayDepth { get; set; }

        /// <summary>
        /// 最大Gamma值
        /// </summary>
        public int MaxGamma { get; set; }
    }

    public class VarData
    {
        public DisplayParam DisplayParam { get; } = new DisplayParam();
    }

    public class DisplayParam
    {
        public GammaParam Gamma { get; } = new GammaParam();
    }

    public class GammaParam
    {
        public GammaInfo RGammaInfo { get; } = new GammaInfo();
    }

    public class GammaInfo
    {
        /// <summary>
        /// Gamma值
        /// </summary>
        public double Value { get; set; }
    }
}
