/*
 * Tests of the online path against a simulated HART device. Connecting checks the device's
 * identity and switches the functions. A communication job moves values between the device's
 * command data and the online dataset. Each test first edits the bytes or response codes of the
 * simulated device, then loads and connects a model, runs reads or writes through Run, and asserts
 * on the online parameters or on the device's bytes. xUnit creates a new instance for each test,
 * so the _device field starts fresh every time and one test's edits never reach another.
 */
using System;
using System.Linq;
using Fdt.Communication.Hart;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.Network.Hart;
using Fdt.Frame;
using MmSoftware.DtmManager.Communication;
using MmSoftware.DtmManager.FdtIntegration;
using MmSoftware.DtmManager.Parameter;
using MmSoftware.DtmManager.Parameter.Interfaces.Base;
using MmSoftware.DtmManager.Parameter.Types;
using ZALVORIO.IP0304.Dtm.Shared;
using Xunit;

namespace ZALVORIO.IP0304.Dtm.Tests
{
    public class CommunicationTests
    {
        /// <summary>
        /// Built once per test instance. Tests change its Data and ResponseCodes before connecting,
        /// so the model talks to the edited device.
        /// </summary>
        private readonly HartDevice _device = TestFrame.Device();

        /// <summary>
        /// Runs one blocking communication job on a new working copy of the online dataset, adding
        /// all read requests before the write requests. EndExecute on the result of BeginExecute
        /// makes the call wait until the job ends, so the assertions that follow see its effects. A
        /// null writes argument means reads only.
        /// </summary>
        private static void Run(DeviceModelBase model, string[] reads, string[] writes = null)
        {
            var workingCopy = model.OnlineDataset.CreateWorkingCopy();
            var job = new CommunicationJob(model, workingCopy, DtmOperationExecutionType.Blocking, null);
            foreach (string id in reads)
            {
                job.AddReadRequest(new ParameterReadRequest { ParameterId = id });
            }

            foreach (string id in writes ?? new string[0])
            {
                job.AddWriteRequest(new ParameterWriteRequest { ParameterId = id });
            }

            job.EndExecute(job.BeginExecute(null, null, null));
        }

        /// <summary>
        /// Casts to ParameterBase so the tests can reach GetValue, SetValue, IsValid and
        /// ErrorInformation. A non-null result of another type would throw InvalidCastException
        /// here.
        /// </summary>
        private static ParameterBase Online(DeviceModelBase model, string id)
        {
            return (ParameterBase)model.OnlineDataset.ParameterAccess.GetParameter(id);
        }

        /// <summary>
        /// Fails the test at once unless Connect answers Ok, so every test built on this starts
        /// online.
        /// </summary>
        private DeviceModelBase Connected()
        {
            var model = TestFrame.Load(_device);
            Assert.Equal(DeviceTypeCheckResult.Ok, model.CommunicationProvider.Connect());
            return model;
        }

        [Fact]
        public void ConnectToTheRightDeviceGoesOnline()
        {
            // Connecting enables function item 1 and makes 6 the default function. Disconnecting
            // reverses both, with 5 as the default again.
            var model = Connected();

            Assert.True(model.CommunicationProvider.IsDtmOnline());
            Assert.True(model.FunctionInfo.FunctionItems[1].IsEnabled);
            Assert.Equal(6, model.FunctionInfo.DefaultFunctionId);

            model.CommunicationProvider.Disconnect();
            Assert.False(model.FunctionInfo.FunctionItems[1].IsEnabled);
            Assert.Equal(5, model.FunctionInfo.DefaultFunctionId);
        }

        [Fact]
        public void ConnectToAnotherDeviceTypeStaysOffline()
        {
            // Byte 2 of Data[0] is set one above Constants.DeviceTypeCode. That one difference is
            // enough for Connect to answer DeviceIdentityMissmatch and leave the model offline
            // with function item 1 disabled.
            _device.Data[0][2] = (byte)(Constants.DeviceTypeCode + 1);
            var model = TestFrame.Load(_device);

            Assert.Equal(DeviceTypeCheckResult.DeviceIdentityMissmatch, model.CommunicationProvider.Connect());
            Assert.False(model.CommunicationProvider.IsDtmOnline());
            Assert.False(model.FunctionInfo.FunctionItems[1].IsEnabled);
        }

        [Fact]
        public void ConnectUsesTheAddressTheFrameSet()
        {
            // The device sits at polling address 5, while a freshly loaded model reports address 0
            // (see NetworkTests). The Ok result below therefore checks that Connect follows the
            // address set on the next lines.
            var moved = TestFrame.Device(5);
            var model = TestFrame.Load(moved);
            var protocolId = Constants.HartBasicFskProtocolId;
            var address = new HartDeviceAddress(5, "STag", "Long Tag", HartDeviceAddress.AddressingModeSelection.Polling, new HartLongAddress());
            model.NetworkData.SetDeviceAddress(protocolId, new DeviceAddress<HartDeviceAddress>(0, address));

            Assert.Equal(DeviceTypeCheckResult.Ok, model.CommunicationProvider.Connect());
        }

        [Fact]
        public void ReadDecodesEachCommandIntoTheOnlineParameters()
        {
            _device.Data[0][7] = 0x98; // hardware revision 19 in the top 5 bits
            new byte[] { 0x50, 0x11, 0xF1, 0x82, 0x08, 0x20 }.CopyTo(_device.Data[13], 0); // "TAG1    "
            // Written as is; pv_units is expected back as the same number 32.
            _device.Data[15][2] = 32;
            new byte[] { 0x44, 0x96, 0, 0 }.CopyTo(_device.Data[15], 3); // URV 1200
            _device.Data[48][6] = 0x01; // maintenance required
            _device.Data[31][3] = 0x89; // TC type K
            // The model connects only after all the edits, so the job reads the edited bytes.
            var model = Connected();

            Run(model, new[] { "hardware_revision", "tag", "descriptor", "date", "pv_urv", "pv_units", "maintenance_required", "device_variable_alert", "probe_type" });

            Assert.Equal((byte)19, Online(model, "hardware_revision").GetValue());
            Assert.Equal("TAG1    ", Online(model, "tag").GetValue());
            Assert.Equal(new DateTime(2016, 8, 31), Online(model, "date").GetValue());
            Assert.Equal(1200f, Online(model, "pv_urv").GetValue());
            Assert.Equal(32, Online(model, "pv_units").GetValue());
            Assert.Equal(true, Online(model, "maintenance_required").GetValue());
            Assert.Equal(false, Online(model, "device_variable_alert").GetValue());
            // 0x89 read as a signed byte is -119, which is the value asserted next, and the decode
            // leaves no error information.
            Assert.Null(Online(model, "probe_type").ErrorInformation);
            Assert.Equal(-119, Online(model, "probe_type").GetValue());
            Assert.True(Online(model, "descriptor").IsValid);
            // pv_lsl was not in the read list, so it stays invalid; only what the job read becomes
            // valid.
            Assert.False(Online(model, "pv_lsl").IsValid);
        }

        [Fact]
        public void WriteSendsTheEncodedValues()
        {
            var model = Connected();
            Online(model, "pv_damping_value").SetValue(2.5f);
            Online(model, "tag").SetValue("TAG1");
            Online(model, "probe_type").SetValue(-119);
            Online(model, "sensor_connection").SetValue(3);

            // All four values are set before Run, which creates its working copy only afterwards.
            Run(model, new string[0], new[] { "pv_damping_value", "tag", "probe_type", "sensor_connection" });

            Assert.Equal(new byte[] { 0x40, 0x20, 0, 0 }, _device.Data[15].Skip(11).Take(4));
            // Data[13] gets the same six bytes that the read test sets for "TAG1    ", so the
            // four-letter tag goes out padded to that form.
            Assert.Equal(new byte[] { 0x50, 0x11, 0xF1, 0x82, 0x08, 0x20 }, _device.Data[13].Take(6));
            // The whole Data[31] buffer is compared. probe_type -119 goes out as 0x89 at index 3
            // and sensor_connection 3 at index 4, and a change to any other byte would fail the
            // test.
            Assert.Equal(new byte[] { 4, 1, 0, 0x89, 3 }, _device.Data[31]);
            // A successfully written parameter is not left insecure; compare the last test, where
            // there is no write command.
            Assert.False(((IOnlineProperties)Online(model, "tag")).IsInsecure);
        }

        [Fact]
        public void ErrorResponseCodeMarksTheCommandsParametersInvalid()
        {
            // Only entry 14 answers with the nonzero response code 5. pv_usl is read through it,
            // and pv_urv is not.
            _device.ResponseCodes[14] = 5;
            var model = Connected();

            Run(model, new[] { "pv_usl", "pv_urv" });

            Assert.False(Online(model, "pv_usl").IsValid);
            // pv_minimum_span was never requested, yet the error reaches it too, while pv_urv
            // keeps its valid value.
            Assert.False(Online(model, "pv_minimum_span").IsValid);
            Assert.StartsWith("CommError device reported", Online(model, "pv_usl").ErrorInformation);
            Assert.True(Online(model, "pv_urv").IsValid);
        }

        [Fact]
        public void InsecureCompanionsOfAWriteAreReadFirst()
        {
            new byte[] { 0x50, 0x11, 0xF1, 0x82, 0x08, 0x20 }.CopyTo(_device.Data[13], 6); // descriptor starts "TAG1    "
            var model = Connected();
            // Only tag is written, but the device's descriptor bytes and date bytes must survive
            // the write.
            Online(model, "tag").SetValue("NEW");

            Run(model, new string[0], new[] { "tag" });

            // The descriptor bytes are unchanged and the bytes from index 18 still hold the
            // device's date, so the job read these companions before sending the command that
            // carries the tag. The date also appears in the online dataset.
            Assert.Equal(new byte[] { 0x50, 0x11, 0xF1, 0x82, 0x08, 0x20 }, _device.Data[13].Skip(6).Take(6));
            Assert.Equal(new byte[] { 31, 8, 116 }, _device.Data[13].Skip(18));
            Assert.Equal(new DateTime(2016, 8, 31), Online(model, "date").GetValue());
        }

        [Fact]
        public void ParameterWithoutWriteCommandIsMarkedInsecure()
        {
            var model = Connected();
            // The insecure flag is cleared first, so the assertion below can only pass if the
            // write job sets it.
            Online(model, "pv_lsl").SetProperty((ushort)ParameterPropertyIds.InsecureId, false);

            Run(model, new string[0], new[] { "pv_lsl" });

            Assert.True(((IOnlineProperties)Online(model, "pv_lsl")).IsInsecure);
            Assert.Equal("Missing corresponding parameter mapping", Online(model, "pv_lsl").ErrorInformation);
        }
    }
}
