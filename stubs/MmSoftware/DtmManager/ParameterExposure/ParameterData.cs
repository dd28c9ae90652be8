// Stand-in for the DTM framework's parameter exposure to the frame (MmSoftware.DtmManager.ParameterExposure):
// instance data over the offline dataset and device data over the device, written from the DTM's calls.
namespace MmSoftware.DtmManager.ParameterExposure
{
    using System;
    using Fdt;
    using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
    using Fdt.Dtm.DataAccess;
    using MmSoftware.DtmManager.FdtIntegration;

    public abstract class InstanceDataBase : DeviceModelPart
    {
        protected InstanceDataBase(DeviceModelBase deviceModel, DtmOperationExecutionType executionType) : base(deviceModel)
        {
        }

        protected virtual void GetDataInfo(ManualDtmOperation<DataInfo> operation, DtmOperationCancellationToken cancellationToken, ProgressCallback progress)
        {
            throw new NotImplementedException();
        }

        protected virtual void Read(ManualDtmOperation<FdtList<ResponseInfo>> operation, DtmOperationCancellationToken cancellationToken, FdtList<ReadRequest> readRequests, ProgressCallback<FdtList<ResponseInfo>> progressCallback)
        {
            throw new NotImplementedException();
        }

        protected virtual void Write(ManualDtmOperation<FdtList<ResponseInfo>> operation, DtmOperationCancellationToken cancellationToken, FdtList<WriteRequest> writeRequests, ProgressCallback<FdtList<ResponseInfo>> progressCallback)
        {
            throw new NotImplementedException();
        }
    }

    public abstract class DeviceDataBase : DeviceModelPart
    {
        protected DeviceDataBase(DeviceModelBase deviceModel, DtmOperationExecutionType executionType) : base(deviceModel)
        {
        }

        protected virtual void GetDataInfo(ManualDtmOperation<DataInfo> operation, DtmOperationCancellationToken cancellationToken, ProgressCallback progress)
        {
            throw new NotImplementedException();
        }

        protected virtual void Read(ManualDtmOperation<FdtList<ResponseInfo>> operation, DtmOperationCancellationToken cancellationToken, FdtList<ReadRequest> readRequests, ProgressCallback<FdtList<ResponseInfo>> progressCallback)
        {
            throw new NotImplementedException();
        }

        protected virtual void Write(ManualDtmOperation<FdtList<ResponseInfo>> operation, DtmOperationCancellationToken cancellationToken, FdtList<WriteRequest> writeRequests, ProgressCallback<FdtList<ResponseInfo>> progressCallback)
        {
            throw new NotImplementedException();
        }
    }
}
