/*
 * Uploads device parameters into the offline dataset and downloads offline values to the device,
 * both through a CommunicationJob run on a working copy of the online dataset. Each direction
 * starts a job and stores it and its async result in fields, so the matching cancel call can reach
 * it. Each finishes in a completion callback that ends the job, reports the outcome through the
 * ManualDtmOperation and clears the fields. Upload also copies the read online values into the
 * offline dataset and saves it before signalling completion. Device status is reported as no flags
 * without contacting the device.
 */
using System;
using System.Linq;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Frame.AuditTrail;
using MmSoftware.DtmManager.Communication;
using MmSoftware.DtmManager.DtmUiMessages;
using MmSoftware.DtmManager.FdtIntegration;
using MmSoftware.DtmManager.Parameter;
using MmSoftware.DtmManager.Parameter.Interfaces.Base;
using MmSoftware.DtmManager.Parameter.Types;

namespace ZALVORIO.IP0304.Dtm.Communication
{
    /// <summary>
    /// Online operations.
    /// </summary>
    internal class OnlineOperation : OnlineOperationBase
    {
        /// <summary>
        /// Only one job per direction is tracked: a second call before the first completes
        /// overwrites these fields. Both are set back to null on start-up failure or after
        /// completion.
        /// </summary>
        private CommunicationJob _uploadCommunicationJob;
        private CommunicationJob _downloadCommunicationJob;
        private IAsyncResult _uploadAsyncResult;
        private IAsyncResult _downloadAsyncResult;

        public OnlineOperation(DeviceModelBase deviceModel) : base(deviceModel, DtmOperationExecutionType.Blocking)
        {
            _uploadCommunicationJob = null;
            _downloadCommunicationJob = null;
        }

        #region Read Process Data

        protected override void ReadDataFromDevice(ManualDtmOperation operation, DtmOperationCancellationToken token, ProgressCallback progressCallback)
        {
            // A null operation is thrown directly because there is no operation to report the
            // error through.
            if (operation == null)
                throw new ArgumentNullException("operation");

            try
            {
                var workingCopy = DeviceModel.OnlineDataset.CreateWorkingCopy();
                _uploadCommunicationJob = new CommunicationJob(DeviceModel, workingCopy, DtmOperationExecutionType.Blocking, C("UploadParameters"));

                var onlineParameterAccess = DeviceModel.OnlineDataset.ParameterAccess;
                var offlineParameterAccess = DeviceModel.OfflineDataset.ParameterAccess;

                foreach (var onlineParameter in onlineParameterAccess.AllParameters)
                {
                    token.ThrowIfCancellationRequested();
                    // Only parameters present in both datasets are read, since only those can
                    // later be copied offline. For example, online A, B, C with offline A, C
                    // queues reads for A and C. The offline list is searched once per online
                    // parameter.
                    if (offlineParameterAccess.AllParameters.Any(p => p.Id == onlineParameter.Id))
                    {
                        _uploadCommunicationJob.AddReadRequest(new ParameterReadRequest() { ParameterId = onlineParameter.Id });
                    }
                }

                // The lambdas capture operation, token and progressCallback for the completion and
                // progress handlers. The outcome is reported through ReadDataJobComplete, not
                // returned here.
                _uploadAsyncResult = _uploadCommunicationJob.BeginExecute(asyncResult => ReadDataJobComplete(asyncResult, operation, token), (progressinfo, asyncState) => ReadDataJobProgress(progressinfo, asyncState, progressCallback), operation.AsyncState);
            }
            catch (Exception e)
            {
                // Clearing both fields keeps a later cancel from reaching a job that never
                // started. Cancellation raised while queuing requests also ends here.
                _uploadAsyncResult = null;
                _uploadCommunicationJob = null;
                operation.SetException(e);
            }
        }
        public override void CancelReadDataFromDevice(IAsyncResult asyncResult)
        {
            // The base class is notified first. The job is cancelled only while both fields are
            // set, which stops being true once completion has begun.
            base.CancelReadDataFromDevice(asyncResult);

            if (_uploadCommunicationJob != null && _uploadAsyncResult != null)
            {
                _uploadCommunicationJob.CancelExecute(_uploadAsyncResult);
            }
        }
        private void ReadDataJobComplete(IAsyncResult asyncResult, ManualDtmOperation uploadOperation, DtmOperationCancellationToken token)
        {
            try
            {
                // The async result is cleared before EndExecute, so a cancel arriving during
                // completion skips CancelExecute.
                _uploadAsyncResult = null;
                _uploadCommunicationJob.EndExecute(asyncResult);

                // Synchronizing before saving means an invalid or insecure parameter, or
                // cancellation, skips the save and the UI update and fails the operation; the
                // finally still clears the job.
                SynchronizeOfflineDataset(token);

                DeviceModel.SaveOfflineDatasetWithTransaction();

                OfflineDataUpdateMessage eventMessage = new OfflineDataUpdateMessage();
                DeviceModel.DtmComponent.Functions.SendUiFunctionEvent(eventMessage);

                uploadOperation.SetCompleted();
            }
            catch (Exception e)
            {
                uploadOperation.SetException(e);
            }
            finally
            {
                _uploadCommunicationJob = null;
            }
        }
        private void ReadDataJobProgress(ProgressInfo progressinfo, object asyncState, ProgressCallback progressCallback)
        {
            if (progressinfo != null && progressCallback != null)
            {
                // Only percent and message are carried into a new ProgressInfo, which is passed to
                // the caller with the job's async state.
                ProgressInfo progress = new ProgressInfo(progressinfo.PercentComplete) {Message = progressinfo.Message};
                progressCallback(progress, asyncState);
            }
        }

        #endregion

        #region Write Process Data

        protected override void WriteDataToDevice(ManualDtmOperation operation, DtmOperationCancellationToken token, ProgressCallback progressCallback)
        {
            if (operation == null)
                throw new ArgumentNullException("operation");

            try
            {
                var workingCopy = DeviceModel.OnlineDataset.CreateWorkingCopy();
                _downloadCommunicationJob = new CommunicationJob(DeviceModel, workingCopy, DtmOperationExecutionType.Blocking, C("DownloadParameters"));

                // Unlike upload, the loop runs over the working copy the job was built with, so
                // the values set here are the ones the job writes.
                var onlineParameterAccess = workingCopy.ParameterAccess;
                var offlineParameterAccess = DeviceModel.OfflineDataset.ParameterAccess;

                foreach (var onlineParameter in onlineParameterAccess.AllParameters)
                {
                    token.ThrowIfCancellationRequested();

                    var onlineValueProperties = onlineParameter as IValueProperties;
                    // Parameters without value properties on either side, or with no offline
                    // counterpart, are left out of the download.
                    var offlineValueProperties = offlineParameterAccess.AllParameters.FirstOrDefault(p => p.Id == onlineParameter.Id) as IValueProperties;
                    if (onlineValueProperties != null && offlineValueProperties != null)
                    {
                        // The current online value is captured before being overwritten. For
                        // example, online 5 and offline 7 put an original value of "5" in the
                        // request while 7 is written.
                        var onlineParameterOriginalValue = CreateParameterDescription(onlineParameter);

                        onlineValueProperties.SetValue(offlineValueProperties.GetValue());

                        _downloadCommunicationJob.AddWriteRequest(new ParameterWriteRequest { ParameterId = onlineParameter.Id, ParameterOriginalValue = onlineParameterOriginalValue });
                    }
                }

                _downloadAsyncResult = _downloadCommunicationJob.BeginExecute(asyncResult => WriteDataJobComplete(asyncResult, operation, token), (progressinfo, asyncState) => WriteDataJobProgress(progressinfo, asyncState, progressCallback), operation.AsyncState);
            }
            catch (Exception e)
            {
                _downloadAsyncResult = null;
                _downloadCommunicationJob = null;
                operation.SetException(e);
            }
        }

        public override void CancelWriteDataToDevice(IAsyncResult asyncResult)
        {
            base.CancelWriteDataToDevice(asyncResult);

            if (_downloadCommunicationJob != null && _downloadAsyncResult != null)
            {
                _downloadCommunicationJob.CancelExecute(_downloadAsyncResult);
            }
        }

        private void WriteDataJobComplete(IAsyncResult asyncResult, ManualDtmOperation writeDataOperation, DtmOperationCancellationToken token)
        {
            try
            {
                _downloadAsyncResult = null;
                // Download does not touch the offline dataset; only the UI update event follows a
                // successful job.
                _downloadCommunicationJob.EndExecute(asyncResult);

                OfflineDataUpdateMessage eventMessage = new OfflineDataUpdateMessage();
                DeviceModel.DtmComponent.Functions.SendUiFunctionEvent(eventMessage);

                writeDataOperation.SetCompleted();
            }
            catch (Exception e)
            {
                writeDataOperation.SetException(e);
            }
            finally
            {
                _downloadCommunicationJob = null;
            }
        }
        private void WriteDataJobProgress(ProgressInfo progressinfo, object asyncState, ProgressCallback progressCallback)
        {
            if (progressinfo != null && progressCallback != null)
            {
                ProgressInfo progress = new ProgressInfo(progressinfo.PercentComplete) {Message = progressinfo.Message};
                progressCallback(progress, asyncState);
            }
        }

        #endregion

        #region Read Device Status

        protected override void ReadDeviceStatus(ManualDtmOperation<DeviceStatus> operation, ProgressCallback progressCallback)
        {
            if (operation == null)
                throw new ArgumentNullException("operation");

            // The status is always reported as no flags, and no device communication happens.
            operation.SetResult(new DeviceStatus( StatusFlag.None ));
        }

        #endregion

        #region Get transfers

        protected override SupportedTransfer GetSupportedTransfers()
        {
            return SupportedTransfer.Upload | SupportedTransfer.Download;
        }

        #endregion

        /// <summary>
        /// Copies each online value into the offline parameter with the same Id. Source parameters
        /// lacking any of the three interfaces, or with no matching offline parameter holding base
        /// and value properties, are skipped. The first invalid or insecure source is logged and
        /// aborts with an exception. Values copied before it stay changed in the in-memory offline
        /// dataset, but ReadDataJobComplete does not save them.
        /// </summary>
        private void SynchronizeOfflineDataset(DtmOperationCancellationToken token)
        {
            foreach (var sourceParameter in DeviceModel.OnlineDataset.ParameterAccess.AllParameters)
            {
                token.ThrowIfCancellationRequested();

                if (sourceParameter is IBaseProperties &&
                    sourceParameter is IValueProperties &&
                    sourceParameter is IOnlineProperties)
                {
                    //find target parameter in offline dataset
                    var targetParameter = DeviceModel.OfflineDataset.ParameterAccess
                        .AllParameters
                        .FirstOrDefault(p => p.Id == sourceParameter.Id);

                    if (targetParameter is IBaseProperties && targetParameter is IValueProperties)
                    {
                        if (!((IBaseProperties)sourceParameter).IsValid ||
                            ((IOnlineProperties)sourceParameter).IsInsecure)
                        {
                            DeviceModel.DtmComponent.Logger.LogError(this, $"Failed to synchronize OnlineDataset and OfflineDataset, parameter {sourceParameter.Id} in OnlineDataset is invalid or insecure.");
                            throw new InvalidOperationException($"Parameter {sourceParameter.Id} in OnlineDataset is invalid or insecure.");
                        }

                        ((IValueProperties)targetParameter).SetValue(((IValueProperties)sourceParameter).GetValue());
                    }
                }
            }
        }

        /// <summary>
        /// Builds the description recorded with a write request. Each field starts as "?". Unit and
        /// label are translated when the parameter has base properties, and the value is shown via
        /// ToString unless the parameter is insecure. So a parameter with only value properties
        /// gets unit and descriptor "?".
        /// </summary>
        private ParameterDescription CreateParameterDescription(IParameter parameter)
        {
            var id = parameter.Id;
            var value = @"?";
            var unit = @"?";
            var descriptor = @"?";

            var baseProperties = parameter as IBaseProperties;
            if (baseProperties != null)
            {
                unit = DeviceModel.ResourceProvider.TranslateToken(baseProperties.Unit);
                descriptor = DeviceModel.ResourceProvider.TranslateToken(baseProperties.Label);
            }

            var onlineProperties = parameter as IOnlineProperties;
            if (onlineProperties != null && onlineProperties.IsInsecure)
            {
                value = @"?";
            }
            else
            {
                var valueProperties = parameter as IValueProperties;
                if (valueProperties != null)
                {
                    value = valueProperties.GetValue().ToString();
                }
            }

            return new ParameterDescription(id, value, unit) { Descriptor = descriptor };
        }
    }
}
