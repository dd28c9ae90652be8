/*
 * Command function provider for the device model. The base class is told to run its operations
 * synchronously, and ExecuteCommand receives the function id, the argument list, a cancellation
 * token and a progress callback.
 */
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.Functions;

using MmSoftware.DtmManager.FdtIntegration;

namespace ZALVORIO.IP0304.Dtm.Functions
{
    public class CommandFunctionProvider : CommandFunctionBase
    {
        public CommandFunctionProvider(DeviceModelBase deviceModel) : 
            base(deviceModel, DtmOperationExecutionType.Synchronous)
        {
        }

        protected override void ExecuteCommand(ManualDtmOperation<FunctionResult> operation, DtmOperationCancellationToken token, int functionId, Fdt.FdtList<FunctionArgument> parameters, Fdt.ProgressCallback progress)
        {
        }
    }
}
