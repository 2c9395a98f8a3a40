/*
 * Stand-in for the vendor's native GammaOpt0202 library, which can't be had here.
 * It holds only GammaTable, the one function GainGammaTable calls: a plain gamma curve
 * on the panel's scale, with the parameter checks that GainGammaTable's comments name.
 * Built by src/TBSGamma.csproj into GammaOpt0202.dll.so, the name .NET looks for on Linux.
 */
#include <math.h>

/* matches the marshalled TBSGamma.DataConfig: its bools travel as 4-byte ints */
typedef struct
{
    double gamma;
    int input_source_bit;
    int data_path_bit_depth;
    int panel_bit_depth;
    double lumratio;
    double lowgray_set;
    int low_effect;
    int gamma_max;
    int precision_gray;
    int new_data_path_process;
} DataConfig;

/* 0: the table is made; 1: GammaLUT is null or the parameters are not valid */
int GammaTable(int *GammaLUT, DataConfig *config)
{
    if (GammaLUT == 0)
        return 1;
    if ((config->input_source_bit != 8 && config->input_source_bit != 10)
        || config->gamma <= 0
        || config->lumratio < 0.5 || config->lumratio > 1.5
        || config->lowgray_set < 0 || config->lowgray_set > 1
        || config->gamma_max < 128 || config->gamma_max > 65536
        || config->panel_bit_depth < 1 || config->panel_bit_depth > config->data_path_bit_depth)
        return 1;

    int count = 1 << config->input_source_bit;
    double top = (double)((1 << config->panel_bit_depth) - 1);
    for (int i = 0; i < count; i++)
    {
        double value = round(top * config->lumratio * pow((double)i / (count - 1), config->gamma));
        GammaLUT[i] = (int)(value > top ? top : value);
    }
    return 0;
}
