// Stand-in for the DTM framework's parameter exposure to the frame (MmSoftware.DtmManager.ParameterExposure):
// instance data over the offline dataset and device data over the device, written from the DTM's calls.
namespace MmSoftware.DtmManager.ParameterExposure
{
    using System.Collections.Generic;
    using System.Linq;
    using Fdt;
    using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
    using Fdt.Dtm.DataAccess;
    using MmSoftware.DtmManager.Communication;
    using MmSoftware.DtmManager.FdtIntegration;
    using MmSoftware.DtmManager.Parameter;
    using MmSoftware.DtmManager.Parameter.Interfaces.Base;
    using MmSoftware.DtmManager.Parameter.Types;

    /// <summary>Lists, reads and writes the parameters of a dataset by id, for the frame.</summary>
    public abstract class ParameterDataBase : DeviceModelPart
    {
        private readonly DtmOperationExecutionType _executionType;

        protected ParameterDataBase(DeviceModelBase deviceModel, DtmOperationExecutionType executionType) : base(deviceModel)
        {
            _executionType = executionType;
        }

        protected abstract ParameterModelCore Dataset { get; }

        /// <summary>Brings the dataset's values of the read ids up to date and carries out the writes.</summary>
        protected abstract void Transfer(IList<string> readIds, IList<WriteRequest> writeRequests);

        public DataInfo GetDataInfo()
        {
            return Run(new ManualDtmOperation<DataInfo>(), operation => GetDataInfo(operation, new DtmOperationCancellationToken(), null)).Result;
        }

        public FdtList<ResponseInfo> Read(FdtList<ReadRequest> readRequests)
        {
            return Run(new ManualDtmOperation<FdtList<ResponseInfo>>(), operation => Read(operation, new DtmOperationCancellationToken(), readRequests, null)).Result;
        }

        public FdtList<ResponseInfo> Write(FdtList<WriteRequest> writeRequests)
        {
            return Run(new ManualDtmOperation<FdtList<ResponseInfo>>(), operation => Write(operation, new DtmOperationCancellationToken(), writeRequests, null)).Result;
        }

        protected virtual void GetDataInfo(ManualDtmOperation<DataInfo> operation, DtmOperationCancellationToken cancellationToken, ProgressCallback progress)
        {
            var info = new DataInfo();
            foreach (ParameterBase parameter in Dataset.ParameterAccess.AllParameters)
            {
                info.Items.Add(new DataItem { Id = parameter.Id, Label = DeviceModel.ResourceProvider.TranslateToken(parameter.Label), DataType = parameter.ValueType.Name });
            }

            operation.SetResult(info);
        }

        protected virtual void Read(ManualDtmOperation<FdtList<ResponseInfo>> operation, DtmOperationCancellationToken cancellationToken, FdtList<ReadRequest> readRequests, ProgressCallback<FdtList<ResponseInfo>> progressCallback)
        {
            List<string> ids = readRequests.Select(request => request.Id).ToList();
            Transfer(ids.Where(IsKnown).ToList(), new List<WriteRequest>());
            operation.SetResult(new FdtList<ResponseInfo>(ids.Select(CreateResponse)));
        }

        protected virtual void Write(ManualDtmOperation<FdtList<ResponseInfo>> operation, DtmOperationCancellationToken cancellationToken, FdtList<WriteRequest> writeRequests, ProgressCallback<FdtList<ResponseInfo>> progressCallback)
        {
            Transfer(new List<string>(), writeRequests.Where(request => IsKnown(request.Id)).ToList());
            operation.SetResult(new FdtList<ResponseInfo>(writeRequests.Select(request => CreateResponse(request.Id))));
        }

        private bool IsKnown(string id)
        {
            return Dataset.ParameterAccess.GetParameter(id) != null;
        }

        private ResponseInfo CreateResponse(string id)
        {
            var parameter = (ParameterBase)Dataset.ParameterAccess.GetParameter(id);
            if (parameter == null)
            {
                return new ResponseInfo { Id = id, ErrorInfo = "Unknown parameter id." };
            }

            return new ResponseInfo { Id = id, Value = parameter.GetValue(), ErrorInfo = parameter.IsValidAndSecure ? null : parameter.ErrorInformation ?? "Invalid value." };
        }

        private TOperation Run<TOperation>(TOperation operation, System.Action<TOperation> body)
            where TOperation : ManualDtmOperation
        {
            return DeviceModel.DtmComponent.DtmOperation.Run(_executionType, operation, body);
        }
    }

    /// <summary>The offline dataset by id.</summary>
    public abstract class InstanceDataBase : ParameterDataBase
    {
        protected InstanceDataBase(DeviceModelBase deviceModel, DtmOperationExecutionType executionType) : base(deviceModel, executionType)
        {
        }

        protected override ParameterModelCore Dataset
        {
            get { return DeviceModel.OfflineDataset; }
        }

        protected override void Transfer(IList<string> readIds, IList<WriteRequest> writeRequests)
        {
            foreach (WriteRequest request in writeRequests)
            {
                ((IValueProperties)Dataset.ParameterAccess.GetParameter(request.Id)).SetValue(request.Value);
            }
        }
    }

    /// <summary>The device by id, through the online dataset and a communication job.</summary>
    public abstract class DeviceDataBase : ParameterDataBase
    {
        protected DeviceDataBase(DeviceModelBase deviceModel, DtmOperationExecutionType executionType) : base(deviceModel, executionType)
        {
        }

        protected override ParameterModelCore Dataset
        {
            get { return DeviceModel.OnlineDataset; }
        }

        protected override void Transfer(IList<string> readIds, IList<WriteRequest> writeRequests)
        {
            CommunicationJob.Transfer(DeviceModel, readIds, writeRequests.ToDictionary(request => request.Id, request => request.Value));
        }
    }
}
