/*
 * Registers HART hardware scanning for this device model, run blocking. The scan override adds no
 * behavior and passes every argument on to the base HART scan.
 */
using System;
using Fdt;
using Fdt.Communication;
using Fdt.Communication.Hart;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using MmSoftware.DtmManager.Communication;
using MmSoftware.DtmManager.FdtIntegration;

namespace ZALVORIO.IP0304.Dtm.Communication
{
    public sealed class HardwareInformation : HartHardwareInformation
    {
        /// <summary>
        /// Blocking execution is fixed here for every scan.
        /// </summary>
        public HardwareInformation( DeviceModelBase deviceModel ) : base( deviceModel, DtmOperationExecutionType.Blocking )
        {
        }

        protected override void HardwareScan( ManualDtmOperation<DeviceScanInfo> operation, DtmOperationCancellationToken cancellationToken, Guid protocolId, ProgressCallback progressCallback )
        {
            base.HardwareScan( operation, cancellationToken, protocolId, progressCallback );
        }
    }
}
