// The frame's part: creates the DTM, hands it a HART channel with one device stand-in and runs the
// jobs in order, printing what comes back.
using System;
using System.Globalization;
using Fdt.Frame;
using MmSoftware.DtmManager.FdtIntegration;
using MmSoftware.DtmManager.Parameter;
using MmSoftware.DtmManager.Parameter.Types;
using ZALVORIO.IP0304.Dtm;
using ZALVORIO.IP0304.Dtm.Shared;

var device = new HartDevice(0);
device.Data[0][1] = Constants.HmID;
device.Data[0][2] = Constants.DeviceTypeCode;
var frame = new FrameApplication(new HartChannel(device));
DeviceModelBase dtm = frame.LoadDtm(typeof(DeviceModel).Assembly).DeviceModel;

PrintFunctionInfo("Started");
PrintParameters("Offline parameters", dtm.OfflineDataset);

void PrintParameters(string title, ParameterModelCore dataset)
{
    Console.WriteLine(title + ":");
    foreach (ParameterBase parameter in dataset.ParameterAccess.AllParameters)
    {
        string value = parameter is EnumerationParameter enumeration && enumeration.SelectedEntry != null
            ? dtm.ResourceProvider.TranslateToken(enumeration.SelectedEntry.Caption)
            : Convert.ToString(parameter.GetValue(), CultureInfo.InvariantCulture);
        Console.WriteLine($"  {dtm.ResourceProvider.TranslateToken(parameter.Label)} = {value} {dtm.ResourceProvider.TranslateToken(parameter.Unit)}");
    }
}

void PrintFunctionInfo(string state)
{
    Console.WriteLine($"{state}: default function {dtm.FunctionInfo.DefaultFunctionId}");
    foreach (var function in dtm.FunctionInfo.FunctionItems)
    {
        Console.WriteLine($"  {function.FunctionId} {function.Label}: {(function.IsEnabled ? "enabled" : "disabled")}");
    }
}
