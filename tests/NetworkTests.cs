/*
 * Tests of the network side of a loaded model: a hardware scan over the simulated HART network,
 * and the address, network data, process data and port the model reports to the frame. Devices
 * come from TestFrame.Device at chosen polling addresses, and the scan is run to its end through
 * Result.
 */
using System.Linq;
using Fdt.Datatypes;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.IO;
using Fdt.Dtm.IO.Hart;
using Fdt.Dtm.Network;
using Fdt.Dtm.Network.Hart;
using Fdt.FdtLibraryExtension.TypeHelpers;
using Fdt.Hart;
using ZALVORIO.IP0304.Dtm.Shared;
using Xunit;

namespace ZALVORIO.IP0304.Dtm.Tests
{
    public class NetworkTests
    {
        [Fact]
        public void HardwareScanFindsEachDeviceThatAnswersCommandZero()
        {
            // The second device sits at polling address 5, with the revision byte and three
            // identity bytes of its Data[0] edited.
            var second = TestFrame.Device(5);
            second.Data[0][5] = 3;
            new byte[] { 0x01, 0x02, 0x03 }.CopyTo(second.Data[0], 9);
            var model = TestFrame.Load(TestFrame.Device(0), second);

            var devices = model.HardwareInformation.BeginHardwareScan(HartBasicInfo.ProtocolId, new DtmOperationCancellationToken()).Result.Devices;

            // Devices come back as 0 then 5. Manufacturer and type match the constants for both,
            // and devices[1] carries the edited bytes. The bytes 01 02 03 form DeviceId 0x010203,
            // most significant first.
            Assert.Equal(new byte[] { 0, 5 }, devices.Select(d => d.PollingAddress));
            Assert.All(devices, d => Assert.Equal(Constants.HmID, d.ManufacturerId));
            Assert.All(devices, d => Assert.Equal(Constants.DeviceTypeCode, d.DeviceType));
            Assert.Equal(3, devices[1].DeviceRevision);
            Assert.Equal(0x010203u, devices[1].DeviceId);
        }

        [Fact]
        public void HardwareScanWithoutDevicesFindsNone()
        {
            var model = TestFrame.Load();

            // A model loaded with no devices gives an empty device list, not an error.
            Assert.Empty(model.HardwareInformation.BeginHardwareScan(HartBasicInfo.ProtocolId, new DtmOperationCancellationToken()).Result.Devices);
        }

        [Fact]
        public void NetworkProcessDataAndPorts()
        {
            var model = TestFrame.Load();

            // Single throws if the model reports no entry or more than one, so each of these
            // queries also checks there is exactly one.
            var address = (DeviceAddress<HartDeviceAddress>)model.NetworkData.GetAddressInfo(Constants.HartBasicFskProtocolId).DeviceAddresses.Single();
            Assert.Equal(0, address.ProtocolSpecificDeviceAddress.PollingAddress);
            Assert.Equal("STag", address.ProtocolSpecificDeviceAddress.Tag);
            var network = (NetworkData<HartNetworkData>)model.NetworkData.GetNetworkDataInfo(HartBasicInfo.ProtocolId).NetworkDataItems.Single();
            Assert.Equal(6, network.ProtocolSpecificNetworkData.HartRevision);
            Assert.Equal(HartNetworkData.PollingAddressRangeSelection.Short, network.ProtocolSpecificNetworkData.PollingAddressRange);

            // One input signal, PV01, of IEC type REAL, assigned to the PV device variable.
            var signal = (IOSignalInfo<HartIOSignalInfo>)model.ProcessData.GetProcessDataInfo(HartBasicInfo.ProtocolId).ProcessDataItems.Single();
            Assert.Equal("PV01", signal.Id);
            Assert.Equal(IECDatatype.REAL, signal.IECDatatype);
            Assert.Equal(SignalType.Input, signal.SignalType);
            Assert.Equal(HartIOSignalInfo.VariableAssignment.PV, signal.ProtocolSpecificInfo.DeviceVariableAssignment);

            Assert.Equal("port_id", model.Ports.ReadPortInfo().Ports.Single().Id);
        }
    }
}
