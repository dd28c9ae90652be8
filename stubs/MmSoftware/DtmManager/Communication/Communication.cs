// Stand-in for the DTM framework's communication (MmSoftware.DtmManager.Communication): connection,
// communication jobs, online operations and the network, process data and hardware-scan bases,
// written from the DTM's calls.
namespace MmSoftware.DtmManager.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Fdt;
    using Fdt.Communication;
    using Fdt.Communication.Hart;
    using Fdt.Dtm;
    using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
    using Fdt.Dtm.Communication;
    using Fdt.Dtm.IO;
    using Fdt.Dtm.Network;
    using Fdt.Dtm.Network.Hart;
    using Fdt.Exceptions.DtmOperations;
    using Fdt.Frame.AuditTrail;
    using MmSoftware.DtmManager.Communication.BusMapping;
    using MmSoftware.DtmManager.FdtIntegration;
    using MmSoftware.DtmManager.Globalization;
    using MmSoftware.DtmManager.Parameter;
    using MmSoftware.DtmManager.Parameter.Interfaces.Base;
    using MmSoftware.DtmManager.Parameter.Types;

    public class ParameterReadRequest
    {
        public string ParameterId { get; set; }
    }

    public class ParameterWriteRequest
    {
        public string ParameterId { get; set; }

        /// <summary>The value before the write, for the audit trail.</summary>
        public ParameterDescription ParameterOriginalValue { get; set; }
    }

    /// <summary>The DTM's connection to its device through the frame's channel.</summary>
    public abstract class CommunicationProviderBase : DeviceModelPart
    {
        private bool _isOnline;

        protected CommunicationProviderBase(DeviceModelBase deviceModel) : base(deviceModel)
        {
        }

        internal Guid CommunicationReference { get; private set; }

        internal Guid ProtocolId { get; private set; }

        private ICommunicationChannel Channel
        {
            get { return DeviceModel.DtmComponent.Frame.Channel; }
        }

        protected abstract ConnectRequest CreateConnectRequest();

        protected abstract DisconnectRequest CreateDisconnectRequest(Guid communicationReference);

        protected abstract void CheckDeviceType(ManualDtmOperation<DeviceTypeCheckResult> operation, Guid communicationReference);

        public bool IsDtmOnline()
        {
            return _isOnline;
        }

        /// <summary>The frame's connect: opens the channel to the DTM's address and checks the device; online only on Ok.</summary>
        public DeviceTypeCheckResult Connect()
        {
            ConnectRequest request = CreateConnectRequest();
            Guid reference = Channel.Connect(request);
            var operation = new ManualDtmOperation<DeviceTypeCheckResult>();
            DeviceTypeCheckResult result;
            try
            {
                CheckDeviceType(operation, reference);
                result = operation.Result;
            }
            catch
            {
                Channel.Disconnect(CreateDisconnectRequest(reference));
                throw;
            }

            if (result != DeviceTypeCheckResult.Ok)
            {
                Channel.Disconnect(CreateDisconnectRequest(reference));
                return result;
            }

            CommunicationReference = reference;
            ProtocolId = request.ProtocolId;
            _isOnline = true;
            DeviceModel.UpdateFunctionInfo();
            return result;
        }

        public void Disconnect()
        {
            if (_isOnline)
            {
                Channel.Disconnect(CreateDisconnectRequest(CommunicationReference));
                _isOnline = false;
                DeviceModel.UpdateFunctionInfo();
            }
        }

        public IAsyncResult BeginCommunicationRequest(FdtList<TransactionRequest> requests, Guid communicationReference, AsyncCallback callback, ProgressCallback progress, object asyncState)
        {
            var operation = new ManualDtmOperation<FdtList<TransactionResponse>>(asyncState);
            try
            {
                operation.SetResult(Channel.Transact(communicationReference, requests));
            }
            catch (Exception e)
            {
                operation.SetException(e);
            }

            if (callback != null)
            {
                callback(operation);
            }

            return operation;
        }

        public FdtList<TransactionResponse> EndCommunicationRequest(IAsyncResult asyncResult)
        {
            return ((ManualDtmOperation<FdtList<TransactionResponse>>)asyncResult).Result;
        }
    }

    /// <summary>
    /// Reads and writes parameters of a working copy through the bus-mapping job of the active
    /// protocol; writes the copy back into its dataset when it ends.
    /// </summary>
    public class CommunicationJob
    {
        private readonly DeviceModelBase _deviceModel;
        private readonly IWorkingCopy _workingCopy;
        private readonly List<ParameterReadRequest> _readRequests = new List<ParameterReadRequest>();
        private readonly List<ParameterWriteRequest> _writeRequests = new List<ParameterWriteRequest>();
        private volatile bool _cancelled;

        public CommunicationJob(DeviceModelBase deviceModel, IWorkingCopy workingCopy, DtmOperationExecutionType executionType, TextToken name)
        {
            _deviceModel = deviceModel;
            _workingCopy = workingCopy;
        }

        /// <summary>Reads and writes parameters of the online dataset on the device, and waits until done.</summary>
        internal static void Transfer(DeviceModelBase deviceModel, IEnumerable<string> readIds, IDictionary<string, object> writeValues)
        {
            IWorkingCopy workingCopy = deviceModel.OnlineDataset.CreateWorkingCopy();
            var job = new CommunicationJob(deviceModel, workingCopy, DtmOperationExecutionType.Blocking, TextToken.C("Transfer"));
            foreach (string id in readIds)
            {
                job.AddReadRequest(new ParameterReadRequest { ParameterId = id });
            }

            foreach (var value in writeValues)
            {
                ((IValueProperties)workingCopy.ParameterAccess.GetParameter(value.Key)).SetValue(value.Value);
                job.AddWriteRequest(new ParameterWriteRequest { ParameterId = value.Key });
            }

            job.EndExecute(job.BeginExecute(null, null, null));
        }

        public void AddReadRequest(ParameterReadRequest request)
        {
            _readRequests.Add(request);
        }

        public void AddWriteRequest(ParameterWriteRequest request)
        {
            _writeRequests.Add(request);
        }

        public IAsyncResult BeginExecute(AsyncCallback callback, ProgressCallback progress, object asyncState)
        {
            var operation = new ManualDtmOperation(asyncState);
            Task.Run(() =>
            {
                try
                {
                    Execute(progress, asyncState);
                    operation.SetCompleted();
                }
                catch (Exception e)
                {
                    operation.SetException(e);
                }

                if (callback != null)
                {
                    callback(operation);
                }
            });
            return operation;
        }

        public void EndExecute(IAsyncResult asyncResult)
        {
            ((ManualDtmOperation)asyncResult).Wait();
        }

        public void CancelExecute(IAsyncResult asyncResult)
        {
            _cancelled = true;
        }

        private void Execute(ProgressCallback progress, object asyncState)
        {
            CommunicationProviderBase provider = _deviceModel.CommunicationProvider;
            if (!provider.IsDtmOnline())
            {
                throw new FdtOperationFailedException("The DTM is not online.");
            }

            BusMappingJobBase job = _deviceModel.GetBusMappingModel(provider.ProtocolId).CreateBusMappingJob(
                new BusMappingJobBasicInitData(_workingCopy, _readRequests.AsReadOnly(), _writeRequests.AsReadOnly()));
            while (job.NeedMoreTransactions)
            {
                if (_cancelled)
                {
                    throw new DtmOperationCanceledException();
                }

                FdtList<TransactionRequest> requests = job.NextTransactionRequests();
                if (progress != null)
                {
                    progress(new ProgressInfo(job.PercentTransactionsCreation), asyncState);
                }

                IAsyncResult result = provider.BeginCommunicationRequest(requests, provider.CommunicationReference, null, null, null);
                job.MapResponses(provider.EndCommunicationRequest(result), requests);
            }

            _workingCopy.WriteBack();
            WriteAuditTrail();
        }

        private void WriteAuditTrail()
        {
            foreach (ParameterWriteRequest request in _writeRequests.Where(r => r.ParameterOriginalValue != null))
            {
                var parameter = (ParameterBase)_workingCopy.ParameterAccess.GetParameter(request.ParameterId);
                if (!parameter.IsValidAndSecure)
                {
                    continue;
                }

                ResourceProvider resources = _deviceModel.ResourceProvider;
                var newValue = new ParameterDescription(parameter.Id, Convert.ToString(parameter.GetValue()), resources.TranslateToken(parameter.Unit))
                {
                    Descriptor = resources.TranslateToken(parameter.Label)
                };
                _deviceModel.DtmComponent.Frame.AuditTrail.Add(new AuditTrailEntry(request.ParameterOriginalValue, newValue));
            }
        }
    }

    /// <summary>Upload, download, device status and transfers, as the frame starts them.</summary>
    public abstract class OnlineOperationBase : DeviceModelPart
    {
        private readonly DtmOperationExecutionType _executionType;

        protected OnlineOperationBase(DeviceModelBase deviceModel, DtmOperationExecutionType executionType) : base(deviceModel)
        {
            _executionType = executionType;
        }

        protected abstract void ReadDataFromDevice(ManualDtmOperation operation, DtmOperationCancellationToken token, ProgressCallback progressCallback);

        protected abstract void WriteDataToDevice(ManualDtmOperation operation, DtmOperationCancellationToken token, ProgressCallback progressCallback);

        protected abstract void ReadDeviceStatus(ManualDtmOperation<DeviceStatus> operation, ProgressCallback progressCallback);

        protected abstract SupportedTransfer GetSupportedTransfers();

        /// <summary>The frame's upload: returns the operation to wait for (Wait) and the token to cancel it.</summary>
        public ManualDtmOperation BeginUpload(DtmOperationCancellationToken token, ProgressCallback progressCallback = null)
        {
            return Run(new ManualDtmOperation(), operation => ReadDataFromDevice(operation, token, progressCallback));
        }

        public ManualDtmOperation BeginDownload(DtmOperationCancellationToken token, ProgressCallback progressCallback = null)
        {
            return Run(new ManualDtmOperation(), operation => WriteDataToDevice(operation, token, progressCallback));
        }

        public void Upload()
        {
            BeginUpload(new DtmOperationCancellationToken()).Wait();
        }

        public void Download()
        {
            BeginDownload(new DtmOperationCancellationToken()).Wait();
        }

        public DeviceStatus GetDeviceStatus()
        {
            return Run(new ManualDtmOperation<DeviceStatus>(), operation => ReadDeviceStatus(operation, null)).Result;
        }

        public SupportedTransfer SupportedTransfers
        {
            get { return GetSupportedTransfers(); }
        }

        /// <summary>The frame's cancel of an upload started with BeginUpload.</summary>
        public virtual void CancelReadDataFromDevice(IAsyncResult asyncResult)
        {
        }

        public virtual void CancelWriteDataToDevice(IAsyncResult asyncResult)
        {
        }

        private TOperation Run<TOperation>(TOperation operation, Action<TOperation> body)
            where TOperation : ManualDtmOperation
        {
            return DeviceModel.DtmComponent.DtmOperation.Run(_executionType, operation, body);
        }
    }

    /// <summary>The DTM's network data: its address and the network it sits on, per protocol.</summary>
    public abstract class NetworkDataBase : DeviceModelPart
    {
        private Dictionary<Guid, AddressInfo> _addressInfo;
        private Dictionary<Guid, NetworkDataInfo> _networkDataInfo;

        protected NetworkDataBase(DeviceModelBase deviceModel) : base(deviceModel)
        {
        }

        protected abstract Dictionary<Guid, AddressInfo> InitializeAddressInfo();

        protected abstract Dictionary<Guid, NetworkDataInfo> InitializeNetworkDataInfo();

        protected abstract Guid GetNetworkDataProtocolId(NetworkData networkData);

        /// <summary>The address info of each protocol the DTM is addressed with.</summary>
        public IList<AddressInfo> ActiveProtocols
        {
            get { return AddressInfos.Values.ToList(); }
        }

        private Dictionary<Guid, AddressInfo> AddressInfos
        {
            get { return _addressInfo ?? (_addressInfo = InitializeAddressInfo()); }
        }

        public AddressInfo GetAddressInfo(Guid protocolId)
        {
            AddressInfo addressInfo;
            return AddressInfos.TryGetValue(protocolId, out addressInfo) ? addressInfo : null;
        }

        public NetworkDataInfo GetNetworkDataInfo(Guid protocolId)
        {
            if (_networkDataInfo == null)
            {
                _networkDataInfo = InitializeNetworkDataInfo();
            }

            NetworkDataInfo info;
            return _networkDataInfo.TryGetValue(protocolId, out info) ? info : null;
        }

        /// <summary>The frame's change of the DTM's address for a protocol.</summary>
        public void SetDeviceAddress(Guid protocolId, DeviceAddress deviceAddress)
        {
            GetAddressInfo(protocolId).DeviceAddresses = new FdtList<DeviceAddress>(deviceAddress);
        }
    }

    /// <summary>The DTM's process data (signals) per protocol.</summary>
    public abstract class ProcessDataBase : DeviceModelPart
    {
        private readonly DtmOperationExecutionType _executionType;

        protected ProcessDataBase(DeviceModelBase deviceModel, DtmOperationExecutionType executionType) : base(deviceModel)
        {
            _executionType = executionType;
        }

        protected abstract Dictionary<Guid, ProcessDataInfo> InitializeProcessDataInfo();

        /// <summary>The frame's read of the process data info of a protocol.</summary>
        public ProcessDataInfo GetProcessDataInfo(Guid protocolId)
        {
            return DeviceModel.DtmComponent.DtmOperation.Run(_executionType, new ManualDtmOperation<ProcessDataInfo>(), operation =>
            {
                ProcessDataInfo info;
                operation.SetResult(InitializeProcessDataInfo().TryGetValue(protocolId, out info) ? info : null);
            }).Result;
        }
    }

    /// <summary>Hardware scan on a HART channel: command 0 to each polling address of the network's range.</summary>
    public abstract class HartHardwareInformation : DeviceModelPart
    {
        private readonly DtmOperationExecutionType _executionType;

        protected HartHardwareInformation(DeviceModelBase deviceModel, DtmOperationExecutionType executionType) : base(deviceModel)
        {
            _executionType = executionType;
        }

        /// <summary>The frame's scan: returns the operation to wait for and the token to cancel it.</summary>
        public ManualDtmOperation<DeviceScanInfo> BeginHardwareScan(Guid protocolId, DtmOperationCancellationToken token, ProgressCallback progressCallback = null)
        {
            return DeviceModel.DtmComponent.DtmOperation.Run(_executionType, new ManualDtmOperation<DeviceScanInfo>(),
                operation => HardwareScan(operation, token, protocolId, progressCallback));
        }

        protected virtual void HardwareScan(ManualDtmOperation<DeviceScanInfo> operation, DtmOperationCancellationToken cancellationToken, Guid protocolId, ProgressCallback progressCallback)
        {
            ICommunicationChannel channel = DeviceModel.DtmComponent.Frame.Channel;
            var scanInfo = new DeviceScanInfo();
            HartNetworkData network = DeviceModel.NetworkData.GetNetworkDataInfo(protocolId).NetworkDataItems
                .OfType<NetworkData<HartNetworkData>>().First().ProtocolSpecificNetworkData;
            int lastAddress = network.LastPollingAddress;
            for (byte address = 0; address <= lastAddress; address++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var hartAddress = new HartDeviceAddress(address, string.Empty, string.Empty, HartDeviceAddress.AddressingModeSelection.Polling, new HartLongAddress());
                Guid reference = channel.Connect(new HartConnectRequest(protocolId, DeviceModel.DtmComponent.RuntimeInformation.DtmSystemTag, hartAddress));
                var response = (HartTransactionResponse)channel.Transact(reference, new FdtList<TransactionRequest>(new HartTransactionRequest(0))).First();
                channel.Disconnect(new HartDisconnectRequest(reference));
                byte[] data = response.CommunicationData;
                if (response.ErrorInformation == null && response.Status.CommandStatus == 0 && data != null && data.Length >= 12)
                {
                    scanInfo.Devices.Add(new HartScannedDevice
                    {
                        PollingAddress = address,
                        ManufacturerId = data[1],
                        DeviceType = data[2],
                        DeviceRevision = data[5],
                        DeviceId = (uint)((data[9] << 16) | (data[10] << 8) | data[11])
                    });
                }

                if (progressCallback != null)
                {
                    progressCallback(new ProgressInfo((address + 1) * 100 / (lastAddress + 1)), operation.AsyncState);
                }
            }

            operation.SetResult(scanInfo);
        }
    }
}
