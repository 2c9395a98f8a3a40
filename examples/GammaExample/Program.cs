/*
 * Fills the receiver-card singletons that GammaCommon reads, asks it for every source's gamma
 * tables and prints each table sixteen values to a line, stopping with a message when the result
 * is null.
 */
using Common.Params;
using Nova.DMLayer.Object;
using System;
using TBSGamma;

//接收卡读取后的参数
ConstFunctionList.Instance.Low_effect = true;
CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.GrayDepth = 16;
CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.MaxGamma = 65535;
CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.Gamma.RGammaInfo.Value = 2.8;

var gammaTables = GammaCommon.Instance.GetGammaTable();
if (gammaTables == null)
{
    Console.WriteLine("The gamma tables could not be made.");
    return;
}
// Each source holds a list of tables, and each table is keyed by the 22-bit switch.
foreach (var source in gammaTables)
{
    foreach (var tables in source.Value)
    {
        foreach (var table in tables)
        {
            Console.WriteLine($"{source.Key} (22bit: {table.Key}):");
            Console.WriteLine(GainGammaTable.IntArrayToString(table.Value, 16));
        }
    }
}
