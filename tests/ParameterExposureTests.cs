/*
 * Covers how the DTM exposes parameters. InstanceData reads and writes the offline dataset by
 * parameter id, DeviceData reads the device through the online dataset, and Reporting writes HTML
 * reports to a temporary folder. Each test loads its own DTM through TestFrame.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Fdt;
using Fdt.Dtm.DataAccess;
using MmSoftware.DtmManager.Parameter;
using Xunit;

namespace ZALVORIO.IP0304.Dtm.Tests
{
    public class ParameterExposureTests
    {
        [Fact]
        public void InstanceDataReadsAndWritesTheOfflineDatasetById()
        {
            var model = TestFrame.Load();

            Assert.Contains(model.InstanceData.GetDataInfo().Items, item => item.Id == "pv_urv" && item.DataType == "Single");
            // Writing probe_type -119 runs the offline rule that sets pv_usl to 1300, which the
            // following read returns.
            var written = model.InstanceData.Write(new FdtList<WriteRequest>(new WriteRequest { Id = "probe_type", Value = -119 }));
            var read = model.InstanceData.Read(new FdtList<ReadRequest>(new ReadRequest { Id = "pv_usl" }, new ReadRequest { Id = "nothing" }));

            Assert.Null(written.Single().ErrorInfo);
            Assert.Equal(1300f, read[0].Value);
            Assert.Null(read[0].ErrorInfo);
            // An unknown id gives an entry with ErrorInfo rather than an exception, and the
            // responses keep the order of the requests.
            Assert.NotNull(read[1].ErrorInfo);
        }

        [Fact]
        public void DeviceDataReadsTheDeviceThroughTheOnlineDataset()
        {
            var device = TestFrame.Device();
            var model = TestFrame.Load(device);
            model.CommunicationProvider.Connect();
            var request = new FdtList<ReadRequest>(new ReadRequest { Id = "pv_damping_value" });
            Assert.Equal(0f, model.DeviceData.Read(request).Single().Value);

            // Only the device bytes change between the two reads, so the second read returning 1.5
            // shows DeviceData reads the device each time instead of returning a kept value.
            new byte[] { 0x3F, 0xC0, 0, 0 }.CopyTo(device.Data[15], 11);

            var response = model.DeviceData.Read(request).Single();
            Assert.Equal(1.5f, response.Value);
            Assert.Null(response.ErrorInfo);
        }

        [Fact]
        public void ReportsShowTheLayoutWithTheValuesAsTheyAreWhenMade()
        {
            var model = TestFrame.Load();
            model.CurrentCulture = CultureInfo.GetCultureInfo("en");
            string folder = Directory.CreateTempSubdirectory().FullName;
            model.OfflineDataset.ParameterAccess.GetParameter("pv_damping_value").SetProperty((ushort)ParameterPropertyIds.ValueId, 7.5f);

            // Report 1 is built from the offline dataset, so it shows the 7.5 just set; report 2
            // is the one with the online groups.
            string offline = File.ReadAllText(model.Reporting.GenerateReport(1, new Uri(folder)));
            string online = File.ReadAllText(model.Reporting.GenerateReport(2, new Uri(folder)));

            Assert.Contains("<tr><th>Parameter</th><th>Value</th><th>Unit</th></tr>", offline);
            Assert.Contains("<tr><td>Damping</td><td>7.5</td><td>s</td></tr>", offline);
            Assert.True(offline.IndexOf("<h3>Information</h3>") < offline.IndexOf("<h3>Parameters</h3>"));
            // Sensor type has no unit, so its unit cell is empty.
            Assert.Contains("<tr><td>Sensor type</td><td>RTD Pt100 (α=0.00385)</td><td></td></tr>", offline);
            Assert.All(new[] { "Online", "Information", "Status", "Measurement", "Parameters", "Output signal" }, group => Assert.Contains(">" + group + "</h", online));
            Assert.Contains("<td>Minimum span</td>", online);
        }
    }
}
