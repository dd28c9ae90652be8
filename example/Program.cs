// The frame's part: creates the DTM, hands it a HART channel with one device stand-in and runs the
// jobs in order, printing what comes back.
using System;
using System.Buffers.Binary;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Fdt.Frame;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Hart;
using MmSoftware.DtmManager.Communication;
using MmSoftware.DtmManager.FdtIntegration;
using MmSoftware.DtmManager.Gui.ViewModel;
using MmSoftware.DtmManager.Parameter;
using MmSoftware.DtmManager.Parameter.Types;
using ZALVORIO.IP0304.Dtm;
using ZALVORIO.IP0304.Dtm.Gui.OfflineUi;
using ZALVORIO.IP0304.Dtm.Gui.OnlineUi;
using ZALVORIO.IP0304.Dtm.Shared;

// Data takes two indexes, an entry and a byte offset in it. The lines below fill bytes the DTM
// reads later: the range and damping floats sit in entry 15, and entry 0 gets the identity codes
// taken from the DTM's own Constants.
var device = new HartDevice(0);
device.Data[0][1] = Constants.HmID;
device.Data[0][2] = Constants.DeviceTypeCode;
new byte[] { 31, 8, 116 }.CopyTo(device.Data[13], 18); // date 2016-08-31
// Entry 15 holds big-endian floats. The damping at offset 11 of the same entry is read back
// further down with ReadSingleBigEndian.
new byte[] { 0x44, 0x96, 0, 0 }.CopyTo(device.Data[15], 3); // upper range value 1200
device.Data[31][3] = 0x89; // probe type: TC type K
device.Data[48][6] = 0x01; // status: maintenance required
// "ZALVORIO IP 0304" has 16 characters, and PadRight adds 16 spaces to make 32. Latin1 gives one
// byte per character, so exactly 32 bytes fill offsets 0 to 31 of entry 20.
Encoding.Latin1.GetBytes("ZALVORIO IP 0304".PadRight(32)).CopyTo(device.Data[20], 0); // long tag
var frame = new FrameApplication(new HartChannel(device));
DeviceModelBase dtm = frame.LoadDtm(typeof(DeviceModel).Assembly).DeviceModel;

// Function info is printed before and after Connect, so the two listings show which UI functions
// change their enabled state once a device is online.
PrintFunctionInfo("Started");
PrintParameters("Offline parameters", dtm.OfflineDataset);

Console.WriteLine($"Connect: {dtm.CommunicationProvider.Connect()}");
PrintFunctionInfo("Online");
// The job reads into a working copy of the online dataset and runs blocking. The printout after it
// lists OnlineDataset itself, not that copy.
var readJob = new CommunicationJob(dtm, dtm.OnlineDataset.CreateWorkingCopy(), DtmOperationExecutionType.Blocking, null);
foreach (var parameter in dtm.OnlineDataset.ParameterAccess.AllParameters)
{
    readJob.AddReadRequest(new ParameterReadRequest { ParameterId = parameter.Id });
}
// BeginExecute and EndExecute follow the asynchronous pattern, with no callback or state.
// EndExecute waits until every queued read has finished.
readJob.EndExecute(readJob.BeginExecute(null, null, null));
PrintParameters("Online parameters read from the device", dtm.OnlineDataset);

foreach (string argument in args)
{
    // Each argument is "id=value". Splitting into at most 2 parts keeps any later '=' in the
    // value: "pv_damping_value=2.5" gives the id "pv_damping_value" and the value "2.5". An
    // argument without '=' yields one part, and pair[1] then throws IndexOutOfRangeException.
    string[] pair = argument.Split('=', 2);
    ((ParameterBase)dtm.OfflineDataset.ParameterAccess.GetParameter(pair[0])).SetValue(pair[1]);
}
dtm.OnlineOperations.Download();
// This decodes the damping float that Download wrote into the device bytes.
Console.WriteLine($"Download: damping in the device {BinaryPrimitives.ReadSingleBigEndian(device.Data[15].AsSpan(11))}");
// The device bytes are changed behind the DTM's back, so the Upload below meets a damping
// different from the one just downloaded.
new byte[] { 0x3F, 0xC0, 0, 0 }.CopyTo(device.Data[15], 11); // damping 1.5 set in the device
dtm.OnlineOperations.Upload();
Console.WriteLine($"Device status: {dtm.OnlineOperations.GetDeviceStatus().Status}, transfers: {dtm.OnlineOperations.SupportedTransfers}");
PrintParameters("Offline parameters after upload", dtm.OfflineDataset);
Console.WriteLine("Audit trail:");
foreach (var entry in frame.AuditTrail)
{
    Console.WriteLine($"  {entry.NewValue.Descriptor}: {entry.OriginalValue.Value} -> {entry.NewValue.Value} {entry.NewValue.Unit}");
}

// The token is new and never cancelled, and Result blocks until the scan completes.
var scan = dtm.HardwareInformation.BeginHardwareScan(HartBasicInfo.ProtocolId, new DtmOperationCancellationToken()).Result;
foreach (var found in scan.Devices)
{
    // X2 prints a byte as two upper-case hex digits, so a manufacturer id of 10 shows as "0A".
    Console.WriteLine($"Scan: polling address {found.PollingAddress}, manufacturer {found.ManufacturerId:X2}, device type {found.DeviceType:X2}, revision {found.DeviceRevision}, id {found.DeviceId}");
}

// CreateTempSubdirectory makes a new uniquely named folder on each run, so reports from earlier
// runs are not overwritten.
string reportFolder = Directory.CreateTempSubdirectory("reports").FullName;
Console.WriteLine($"Report 1: {dtm.Reporting.GenerateReport(1, new Uri(reportFolder))}");
Console.WriteLine($"Report 2: {dtm.Reporting.GenerateReport(2, new Uri(reportFolder))}");

var offlineUi = frame.OpenUiFunction(dtm.DtmComponent, typeof(OfflineParameterUiFunction).Assembly, 5);
// The view model is read from the private field "_viewModel" by reflection. If that field is
// renamed, GetField returns null and GetValue throws NullReferenceException.
var offlineViewModel = (DtmUiViewModel)offlineUi.GetType().GetField("_viewModel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(offlineUi);
PrintUi("Function 5", offlineViewModel, "Parametrs");
frame.CloseUiFunction(dtm.DtmComponent, offlineUi);

var onlineUi = frame.OpenUiFunction(dtm.DtmComponent, typeof(OnlineParameterUiFunction).Assembly, 6);
var onlineViewModel = (DtmUiViewModel)onlineUi.GetType().GetField("_viewModel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(onlineUi);
PrintUi("Function 6", onlineViewModel, "Status");
frame.CloseUiFunction(dtm.DtmComponent, onlineUi);

void PrintUi(string title, DtmUiViewModel viewModel, string pageId)
{
    Console.WriteLine(title + " pages:");
    foreach (var node in viewModel.PageSelector.AllNodes)
    {
        Console.WriteLine($"  {node.Id}: {node.Text}");
    }
    // Single throws unless exactly one node carries the given id. PageControlLoaded is then called
    // by hand, as PageView does on its WPF Loaded event, so the page loads its values without a
    // window.
    var page = viewModel.PageSelector.AllNodes.Single(node => node.Id == pageId).Page;
    page.PageControlLoaded();
    Console.WriteLine($"{title} page {pageId}:");
    foreach (ParameterControlViewModel control in page.ControlData)
    {
        // For a combo box, Single throws if no entry, or more than one entry, has the selected
        // key. Control types other than these three print an empty value.
        string value = control switch
        {
            TextBoxControlViewModel textBox => textBox.Text,
            ComboBoxControlViewModel comboBox => comboBox.Entries.Single(entry => entry.Key == comboBox.SelectedValue).Value,
            CheckBoxControlViewModel checkBox => checkBox.IsChecked.ToString(),
            _ => string.Empty
        };
        Console.WriteLine($"  {control.Label} = {value} {control.Unit}");
    }
    page.PageControlUnloaded();
}

void PrintParameters(string title, ParameterModelCore dataset)
{
    Console.WriteLine(title + ":");
    foreach (ParameterBase parameter in dataset.ParameterAccess.AllParameters)
    {
        // Enumerations show their translated caption. Other values use the invariant culture, so
        // 1.5 prints as "1.5" even under a Russian culture.
        string value = parameter is EnumerationParameter enumeration && enumeration.SelectedEntry != null
            ? dtm.ResourceProvider.TranslateToken(enumeration.SelectedEntry.Caption)
            : Convert.ToString(parameter.GetValue(), CultureInfo.InvariantCulture);
        // Only the first line of the error text is kept. If ErrorInformation is null, the ?. chain
        // yields null and the text reads "(invalid: )".
        string state = parameter.IsValid ? string.Empty : $" (invalid: {parameter.ErrorInformation?.Split('\n')[0].Trim()})";
        Console.WriteLine($"  {dtm.ResourceProvider.TranslateToken(parameter.Label)} = {value} {dtm.ResourceProvider.TranslateToken(parameter.Unit)}{state}");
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
