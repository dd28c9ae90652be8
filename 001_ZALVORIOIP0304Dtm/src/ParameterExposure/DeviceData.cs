/*
 * Device data access for the parameter exposure, run synchronously. GetDataInfo, Read and Write
 * each pass their arguments unchanged to the DeviceDataBase implementation, so the data info, read
 * responses and write responses all come from the base class working on the device model given to
 * the constructor.
 */
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.DataAccess;

using MmSoftware.DtmManager.FdtIntegration;
using MmSoftware.DtmManager.ParameterExposure;

namespace ZALVORIO.IP0304.Dtm.ParameterExposure
{
    public class DeviceData : DeviceDataBase
    {
        /// <summary>
        /// The execution type passed here makes the base class run each data operation
        /// synchronously.
        /// </summary>
        public DeviceData(DeviceModelBase deviceModel) : 
            base(deviceModel, DtmOperationExecutionType.Synchronous)
        {
        }

        protected override void GetDataInfo(ManualDtmOperation<DataInfo> operation, DtmOperationCancellationToken cancellationToken, Fdt.ProgressCallback progress)
        {
            base.GetDataInfo(operation, cancellationToken, progress);
        }

        /// <summary>
        /// Each read request in the list is answered by the base; progress reports go to the
        /// caller's callback unchanged.
        /// </summary>
        protected override void Read(ManualDtmOperation<Fdt.FdtList<ResponseInfo>> operation, DtmOperationCancellationToken cancellationToken, Fdt.FdtList<ReadRequest> readRequests, Fdt.ProgressCallback<Fdt.FdtList<ResponseInfo>> progressCallback)
        {
            base.Read(operation, cancellationToken, readRequests, progressCallback);
        }

        protected override void Write(ManualDtmOperation<Fdt.FdtList<ResponseInfo>> operation, DtmOperationCancellationToken cancellationToken, Fdt.FdtList<WriteRequest> writeRequests, Fdt.ProgressCallback<Fdt.FdtList<ResponseInfo>> progressCallback)
        {
            base.Write(operation, cancellationToken, writeRequests, progressCallback);
        }
    }
}
