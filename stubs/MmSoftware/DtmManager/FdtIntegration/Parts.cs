// Stand-in for the DTM framework's ports and command function bases (MmSoftware.DtmManager.FdtIntegration),
// written from the DTM's calls.
namespace MmSoftware.DtmManager.FdtIntegration
{
    using Fdt;
    using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
    using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
    using Fdt.Dtm.Functions;
    using Fdt.Dtm.Network;

    public abstract class PortsBase
    {
        private readonly DtmOperationRunner _dtmOperation;
        private readonly DtmOperationExecutionType _executionType;

        protected PortsBase(DtmOperationRunner dtmOperation, DtmOperationExecutionType executionType)
        {
            _dtmOperation = dtmOperation;
            _executionType = executionType;
        }

        public abstract void GetPortInfo(ManualDtmOperation<PortInfo> operation);

        /// <summary>The frame's read of the port list.</summary>
        public PortInfo ReadPortInfo()
        {
            return _dtmOperation.Run(_executionType, new ManualDtmOperation<PortInfo>(), GetPortInfo).Result;
        }
    }

    public abstract class CommandFunctionBase : DeviceModelPart
    {
        protected CommandFunctionBase(DeviceModelBase deviceModel, DtmOperationExecutionType executionType) : base(deviceModel)
        {
        }

        protected abstract void ExecuteCommand(ManualDtmOperation<FunctionResult> operation, DtmOperationCancellationToken token, int functionId, FdtList<FunctionArgument> parameters, ProgressCallback progress);
    }
}
