// The frame's part: creates the DTM, hands it a HART channel with one device stand-in and runs the
// jobs in order, printing what comes back.
using System;
using Fdt.Frame;
using MmSoftware.DtmManager.FdtIntegration;
using ZALVORIO.IP0304.Dtm;
using ZALVORIO.IP0304.Dtm.Shared;

var device = new HartDevice(0);
device.Data[0][1] = Constants.HmID;
device.Data[0][2] = Constants.DeviceTypeCode;
var frame = new FrameApplication(new HartChannel(device));
DeviceModelBase dtm = frame.LoadDtm(typeof(DeviceModel).Assembly).DeviceModel;

PrintFunctionInfo("Started");

void PrintFunctionInfo(string state)
{
    Console.WriteLine($"{state}: default function {dtm.FunctionInfo.DefaultFunctionId}");
    foreach (var function in dtm.FunctionInfo.FunctionItems)
    {
        Console.WriteLine($"  {function.FunctionId} {function.Label}: {(function.IsEnabled ? "enabled" : "disabled")}");
    }
}
