/*
 * Checks the DTM's online operations against a test HART device. The constructor writes known
 * values into the device's data blocks, loads the DTM with English culture and connects. Tests
 * then upload, download or cancel. They compare the device bytes, offline dataset, the frame's
 * saved dataset, audit trail and logged errors. A failed or cancelled upload is expected to leave
 * pv_urv at its default 600 and to save no dataset.
 */
using System;
using System.Globalization;
using System.Linq;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Exceptions.DtmOperations;
using Fdt.Frame;
using MmSoftware.DtmManager.FdtIntegration;
using MmSoftware.DtmManager.Parameter;
using Xunit;

namespace ZALVORIO.IP0304.Dtm.Tests
{
    public class OnlineOperationTests
    {
        /// <summary>
        /// The field initializer runs before the constructor, so the device exists when the
        /// constructor patches its data.
        /// </summary>
        private readonly HartDevice _device = TestFrame.Device();
        private readonly FrameApplication _frame;
        private readonly DeviceModelBase _model;

        public OnlineOperationTests()
        {
            new byte[] { 0x50, 0x11, 0xF1, 0x82, 0x08, 0x20 }.CopyTo(_device.Data[13], 0); // tag "TAG1    "
            new byte[] { 0x44, 0x96, 0, 0 }.CopyTo(_device.Data[15], 3); // URV 1200
            _device.Data[31][3] = 0x89; // TC type K
            _frame = TestFrame.Frame(_device);
            _model = TestFrame.Load(_frame);
            // English culture fixes how numbers are formatted, such as "2.5" in the audit trail
            // entry.
            _model.CurrentCulture = CultureInfo.GetCultureInfo("en");
            _model.CommunicationProvider.Connect();
        }

        private object Offline(string id)
        {
            return _model.OfflineDataset.ParameterAccess.GetParameter(id).GetProperty((ushort)ParameterPropertyIds.ValueId);
        }

        [Fact]
        public void UploadCopiesTheDevicesValuesIntoTheSavedOfflineDataset()
        {
            _model.OnlineOperations.Upload();

            Assert.Equal("TAG1    ", Offline("tag"));
            Assert.Equal(1200f, Offline("pv_urv"));
            Assert.Equal(-119, Offline("probe_type"));
            Assert.Equal(1200f, _frame.SavedDataset["pv_urv"]);
            Assert.Empty(_model.DtmComponent.Logger.Errors);
        }

        [Fact]
        public void UploadFailsAtAnInvalidValueAndSavesNothing()
        {
            // A response code of 5 at index 20 makes the upload fail; the logged error names
            // long_tag, pv_urv keeps its default 600 although the device holds 1200, and
            // SavedDataset stays null.
            _device.ResponseCodes[20] = 5;

            Assert.Throws<InvalidOperationException>(() => _model.OnlineOperations.Upload());
            Assert.Contains(_model.DtmComponent.Logger.Errors, error => error.Contains("long_tag"));
            Assert.Equal("TAG1    ", Offline("tag"));
            Assert.Equal(600f, Offline("pv_urv"));
            Assert.Null(_frame.SavedDataset);
        }

        [Fact]
        public void DownloadWritesTheOfflineValuesWithTheirOriginalsToTheAuditTrail()
        {
            _model.OnlineOperations.Upload();
            // Uploading first makes the offline dataset match the device, so damping is the edited
            // value and its audit entry records the device's 0 as original.
            _model.OfflineDataset.ParameterAccess.GetParameter("pv_damping_value").SetProperty((ushort)ParameterPropertyIds.ValueId, 2.5f);

            _model.OnlineOperations.Download();

            // Bytes 11 to 14 of block 15 are where the device holds damping, as
            // DeviceDataReadsTheDeviceThroughTheOnlineDataset also shows.
            Assert.Equal(new byte[] { 0x40, 0x20, 0, 0 }, _device.Data[15].Skip(11).Take(4));
            var entry = _frame.AuditTrail.Single(e => e.NewValue.Id == "pv_damping_value");
            Assert.Equal("0", entry.OriginalValue.Value);
            Assert.Equal("2.5", entry.NewValue.Value);
            Assert.Equal("s", entry.NewValue.Unit);
        }

        [Fact]
        public void CancelledUploadFailsAndCopiesNothing()
        {
            var token = new DtmOperationCancellationToken();
            // The token is cancelled before BeginUpload starts, and Wait is expected to surface
            // DtmOperationCanceledException itself; nothing is copied or saved.
            token.Cancel();

            Assert.Throws<DtmOperationCanceledException>(() => _model.OnlineOperations.BeginUpload(token).Wait());
            Assert.Equal(600f, Offline("pv_urv"));
            Assert.Null(_frame.SavedDataset);
        }

        [Fact]
        public void DeviceStatusAndSupportedTransfers()
        {
            // No status flags are set in the device data, so the status is None; upload and
            // download are the transfers offered.
            Assert.Equal(StatusFlag.None, _model.OnlineOperations.GetDeviceStatus().Status);
            Assert.Equal(SupportedTransfer.Upload | SupportedTransfer.Download, _model.OnlineOperations.SupportedTransfers);
        }
    }
}
