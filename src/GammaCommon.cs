/*
 * Builds the gamma lookup tables used at initialization for 8-bit, 10-bit and 10-bit HDR sources.
 * GetGammaTable fills one GammaParameter from the receiver card's capability and display settings,
 * then calls GetGammaArr once for each source and precision mode. GetGammaArr sets the data-path
 * flags from the shared ConstFunctionList state, may replace the depths through
 * GetGrayScaleByGclkNumPerRef, and hands a DataConfig to GainGammaTable. Each result is a
 * one-entry dictionary keyed by the precision flag, and a single failed table makes the whole set
 * null.
 */
using Common.Params;
using Nova.DMLayer.Object;
using System.Collections.Generic;

namespace TBSGamma
{
    /// <summary>
    /// Keys of the map returned by GetGammaTable, which adds only Bit8, Bit10 and Bit10HDR.
    /// </summary>
    public enum GammaSource
    {
        Bit8,
        Bit10,
        Bit10HDR,
        unkown
    }

    public class GammaCommon
    {
        private Dictionary<GammaSource, List<Dictionary<bool, int[]>>> gammaTable = new Dictionary<GammaSource, List<Dictionary<bool, int[]>>>();

        public static readonly GammaCommon Instance = new GammaCommon();

        private GammaCommon()
        {

        }

        public Dictionary<bool, int[]> GetGammaArr(out bool issucceed, GammaParameter gammaParameters, int videoSource, int Is22BitOpen, int gammaDataDepth, int grayDepth)
        {
            int IsNewNonLinearProceOpen = 0;
            // The new non-linear path is on only when multi-mode high-bit gamma is supported and
            // 18-bit gamma is not.
            if (ConstFunctionList.Instance.IsMultiModeHighBitGamma && !ConstFunctionList.Instance.IsSupport18BitGamma)
            {
                IsNewNonLinearProceOpen = 1;
            }

            //2019725 修改  点校功能不开启20/22新算法
            if (IsNewNonLinearProceOpen == 0 && Is22BitOpen == 0 && gammaParameters.low_effect == 0)
            {
                // When the new path and 22-bit precision are both off and low_effect is 0, both
                // depths are replaced by one derived from gamma_max, overriding the caller's
                // values. For example, gamma_max 5000 gives 13.
                grayDepth = GetGrayScaleByGclkNumPerRef(gammaParameters.gamma_max);
                gammaDataDepth = grayDepth;
            }

            GainGammaTable gain_gamma_table = new GainGammaTable();
            // The source bit width, depths and path flags come from the arguments and not from the
            // matching GammaParameter fields.
            DataConfig dataconfig = new DataConfig
            {
                gamma = gammaParameters.gammaValue,
                input_source_bit = videoSource,
                data_path_bit_depth = gammaDataDepth,
                panel_bit_depth = grayDepth,
                lumratio = gammaParameters.lumratio,
                lowgray_set = gammaParameters.lowgray_set,
                gamma_max = gammaParameters.gamma_max,
                precision_gray = Is22BitOpen == 1,
                low_effect = gammaParameters.low_effect == 0,
                new_data_path_process = IsNewNonLinearProceOpen == 1
            };
            int[] gamma_table_tmp;

            issucceed = gain_gamma_table.GetGammaTable(out gamma_table_tmp, ref dataconfig);

            Dictionary<bool, int[]> dicGamma = new Dictionary<bool, int[]>();
            // The single entry is keyed by the precision flag, which separates the 22-bit table
            // from the other. Its value is null when generation failed, so issucceed must be
            // checked first.
            dicGamma.Add(dataconfig.precision_gray, gamma_table_tmp);

            return dicGamma;
        }

        //用于初始化
        public Dictionary<GammaSource, List<Dictionary<bool, int[]>>> GetGammaTable(double lowgray_set = 0.0625, int gammaComp = 0)
        {
            Dictionary<GammaSource, List<Dictionary<bool, int[]>>> dicGammaAll16Bit = new Dictionary<GammaSource, List<Dictionary<bool, int[]>>>();
            List<Dictionary<bool, int[]>> gammalist = new List<Dictionary<bool, int[]>>();

            bool success;
            // The struct is declared without initialisation, so C# requires every field to be
            // assigned below before it is passed by value to GetGammaArr.
            GammaParameter inputGammaParam;

            //每一帧的gamma 生成是固定的，需要进行查表处理
            int[] gamma_depth = new int[2];

            // Index 0 is the receiver card's panel gray depth, used for the non-precision tables.
            // Index 1 is the fixed 18 used for the precision tables.
            gamma_depth[0] = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.GrayDepth;
            gamma_depth[1] = 18;

            inputGammaParam.IsXBit = true;

            // 优化的低灰阶处理方法，假设客户是通过从软件实时，需要设置为0默认为1
            inputGammaParam.low_effect = ConstFunctionList.Instance.Low_effect ? 0 : 1;

            inputGammaParam.gamma_max = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.MaxGamma; //当前gamma能表示的最大数值
            inputGammaParam.GrayScale = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.GrayDepth; //面板灰阶位深
            inputGammaParam.lowgray_set = lowgray_set;
            inputGammaParam.gammaValue = CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.Gamma.RGammaInfo.Value;  //Gamma值;

            //gamma_comp指的是gamma补偿
            inputGammaParam.data_path_bit_depth = inputGammaParam.GrayScale;
            inputGammaParam.gamma_comp = gammaComp;
            inputGammaParam.lumratio = 1.0;
            // GetGammaArr reads none of input_source_bit, precision_gray or new_data_path_process,
            // so the values set here don't reach the native call.
            inputGammaParam.input_source_bit = -1;

            //芯片20bit和22bit，20bit亮色度1/3  22BIT亮色度为原始色度
            inputGammaParam.panel_bit_depth = CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.GrayDepth;
            inputGammaParam.precision_gray = ConstFunctionList.Instance.IsSupport18BitGamma ? 1 : 0;
            inputGammaParam.new_data_path_process = 1;

            //创建表格8bit， 20bit
            gammalist.Add(GetGammaArr(out success, inputGammaParam, 8, 1, 24, gamma_depth[1]));
            // Each list holds the precision table first and the panel-depth table second. A
            // failure at any step abandons everything built so far and returns null.
            if (!success)
            {
                return null;
            }
            gammalist.Add(GetGammaArr(out success, inputGammaParam, 8, 0, 24, gamma_depth[0]));
            if (!success)
            {
                return null;
            }
            dicGammaAll16Bit.Add(GammaSource.Bit8, gammalist);

            //创建表格10bit， 20bit
            gammalist = new List<Dictionary<bool, int[]>>();
            gammalist.Add(GetGammaArr(out success, inputGammaParam, 10, 1, 24, gamma_depth[1]));
            if (!success)
            {
                return null;
            }
            gammalist.Add(GetGammaArr(out success, inputGammaParam, 10, 0, 24, gamma_depth[0]));
            if (!success)
            {
                return null;
            }
            dicGammaAll16Bit.Add(GammaSource.Bit10, gammalist);

            //创建表格10bit， 20bit
            gammalist = new List<Dictionary<bool, int[]>>();
            // HDR gets only the precision table, built with the same arguments as the first 10-bit
            // entry.
            gammalist.Add(GetGammaArr(out success, inputGammaParam, 10, 1, 24, gamma_depth[1]));
            if (!success)
            {
                return null;
            }
            dicGammaAll16Bit.Add(GammaSource.Bit10HDR, gammalist);

            return dicGammaAll16Bit;
        }

        //根据最大的有效的G值最高位索引确定实际使用面板的gray
        //将最大gamma值按所有bit位从低到高，开始查找从低到高的有效位数，将其作为灰阶位深度返回
        public byte GetGrayScaleByGclkNumPerRef(int maxGamma)
        {
            // The depth is chosen by range: below 2048 gives 11, each doubling adds one, and 32768
            // through 65536 gives 16. Values above 65536 match no branch and keep the starting 12,
            // so 70000 returns 12.
            byte grayScale = 12;
            if (maxGamma < 2048)
            {
                grayScale = 11;
            }
            else if (maxGamma >= 2048 && maxGamma < 4096)
            {
                grayScale = 12;
            }
            else if (maxGamma >= 4096 && maxGamma < 8192)
            {
                grayScale = 13;
            }
            else if (maxGamma >= 8192 && maxGamma < 16384)
            {
                grayScale = 14;
            }
            else if (maxGamma >= 16384 && maxGamma < 32768)
            {
                grayScale = 15;
            }
            else if (maxGamma >= 32768 && maxGamma <= 65536)
            {
                grayScale = 16;
            }

            return grayScale;
        }
    }

}
