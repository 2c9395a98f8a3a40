/*
 * Wraps a native gamma lookup-table generator. DataConfig carries the settings passed by reference
 * to the native GammaTable export. GetGammaTable sizes a managed array from the source bit width,
 * pins it so the native code can write into it, and reports the outcome as a bool. GammaParameter
 * is a looser parameter set that callers translate into DataConfig, and IntArrayToString renders a
 * finished table as text rows.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace TBSGamma
{
    /// <summary>
    /// 配置参数结构
    /// </summary>
    public struct DataConfig
    {
        /// <summary>
        /// 振幅Gamma值
        /// </summary>
        public double gamma;
        /// <summary>
        /// 输出位段数（8,10）
        /// </summary>
        public int input_source_bit;
        /// <summary>
        /// 数据位深（24）
        /// </summary>
        public int data_path_bit_depth;
        /// <summary>
        /// 面板位深（12,13,14）
        /// </summary>
        public int panel_bit_depth;
        /// <summary>
        /// 亮色度比例（0.5~1.5）
        /// </summary>
        public double lumratio;
        /// <summary>
        /// 低灰像素调节比例（0~1）
        /// </summary>
        public double lowgray_set;
        /// <summary>
        /// 低灰像素是否进行处理优化
        /// </summary>
        public bool low_effect;
        /// <summary>
        /// 配置文件中的最大振幅Gamma值（128~65536）
        /// </summary>
        public int gamma_max;
        /// <summary>
        /// 数据通路是否升级
        /// </summary>
        public bool precision_gray;
        /// <summary>
        /// 新非线性拼接功能开关
        /// </summary>
        public bool new_data_path_process;
    }

    //GammaParameter
    public struct GammaParameter
    {
        public double gammaValue;
        public double lowgray_set;
        public int input_source_bit;
        public int GrayScale;
        /// <summary>
        /// GammaCommon.GetGammaArr inverts this field: 0 turns DataConfig.low_effect on, and any
        /// other value turns it off.
        /// </summary>
        public int low_effect;    // 优化的低灰阶处理方法，假设客户是通过从软件实时，需要设置为0默认为1
        public bool IsXBit;
        public int data_path_bit_depth;
        public int panel_bit_depth;
        /// <summary>
        /// Also used to derive the panel gray depth through GetGrayScaleByGclkNumPerRef when the
        /// newer data paths are off.
        /// </summary>
        public int gamma_max;//当前gamma能表示的最大数值
        public double lumratio;
        public int gamma_comp;// DOT V1版本没有为0
        public int precision_gray;  //芯片20bit和22bit的色彩还原度不一样
        public int new_data_path_process; //通路配置参数，该芯片不需要 传入默认为0 bit_16_10bit
    }

    /// <summary>
    /// Holds no state; an instance exists only to reach GetGammaTable.
    /// </summary>
    public class GainGammaTable
    {
        /// <summary>
        /// 生成gamma校正表
        /// </summary>
        /// <param name="GammaLUT">Gamma表指针，输出数据，若为null时，配置不生效，且始终返回值为1</param>
        /// <param name="dataConfig">配置结构体指针</param>
        /// <returns>
        ///     0表示可以生成gamma表，0记录当前是哪种表，7：最高7bit数据抛弃处理。
        ///     1表示不可以生成gamma表，即参数不正确
        /// </returns>
        [DllImport("GammaOpt0202.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern int GammaTable(int* GammaLUT, ref DataConfig dataConfig);

        /// <summary>
        /// 获取优化算法DLL版本信息
        /// </summary>
        /// <returns>
        /// 返回DLL对应的版本信息
        /// </returns>
        [DllImport("GammaOpt0202.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetModelDLLVersion();

        /// <summary>
        /// 生成Gamma校正表时配置参数数据，用来解析
        /// </summary>
        /// <param name="gammaTable">返回的查询表</param>
        /// <param name="dataConfig">传入配置参数</param>
        /// <returns>返回数据表生成状态</returns>
        public unsafe bool GetGammaTable(out int[] gammaTable, ref DataConfig dataConfig)
        {
            //初始化默认值
            gammaTable = null;
            try
            {
                //每帧的Gamma值固定,对查询表进行规整
                gammaTable = new int[1 << dataConfig.input_source_bit];
                // The table holds one entry per input code, 1 << input_source_bit, so 8 gives 256
                // entries and 10 gives 1024. Pinning the first element keeps the array from moving
                // while the native function writes through the pointer.
                fixed (int* gamma_array = &gammaTable[0])
                {
                    // Only a native return of 0 counts as success; any other value drops the
                    // table, so callers don't receive a partly filled array on this path.
                    if (0 == GammaTable(gamma_array, ref dataConfig))
                    {
                        return true;
                    }
                    else
                    {
                        gammaTable = null;
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, such as failure to load the native library or to allocate the
                // array, is reported as false instead of being rethrown.
                return false;
            }
        }

        /// <summary>
        /// 将查询表转成String模式方便解析
        /// </summary>
        /// <param name="data">查询表数值</param>
        /// <param name="length">换行间隔位</param>
        /// <returns></returns>
        public static string IntArrayToString(int[] data, int length)
        {
            // Values are separated by a space, with a newline after every length-th value, and the
            // last value is appended alone so there is no trailing separator. For {1,2,3,4,5} with
            // length 2 the result is "1 2\n3 4\n5". An empty array throws on the final index of
            // -1, and a length of 0 throws on the modulo once the array has two or more values.
            int Index = 0;
            StringBuilder sb = new StringBuilder();
            while (Index < data.Length - 1)
            {
                sb.Append(Convert.ToString(data[Index++]));
                if (Index % length == 0)
                {
                    sb.Append('\n');
                }
                else
                {
                    sb.Append(' ');
                }
            }
            sb.Append(Convert.ToString(data[data.Length - 1]));
            return sb.ToString();
        }
    }
}
