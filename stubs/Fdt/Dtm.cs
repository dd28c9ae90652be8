// Stand-in for the FDT 2.0 common components' DTM types (Fdt.Dtm and the namespaces below it):
// operations, function info and the data classes that the DTM calls, written from its calls.
namespace Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Fdt.Exceptions.DtmOperations;

    /// <summary>An operation the frame started and waits for, completed by the DTM's code.</summary>
    public class ManualDtmOperation : IAsyncResult
    {
        private readonly TaskCompletionSource<object> _completion = new TaskCompletionSource<object>();

        public ManualDtmOperation(object asyncState = null)
        {
            AsyncState = asyncState;
        }

        public object AsyncState { get; private set; }

        public bool IsCompleted
        {
            get { return _completion.Task.IsCompleted; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get { return ((IAsyncResult)_completion.Task).AsyncWaitHandle; }
        }

        public bool CompletedSynchronously
        {
            get { return false; }
        }

        public void SetCompleted()
        {
            _completion.TrySetResult(null);
        }

        public void SetException(Exception exception)
        {
            _completion.TrySetException(exception);
        }

        protected void SetResultObject(object result)
        {
            _completion.TrySetResult(result);
        }

        /// <summary>Waits until the operation completes; rethrows what it failed with.</summary>
        public object Wait()
        {
            try
            {
                return _completion.Task.GetAwaiter().GetResult();
            }
            catch (AggregateException e)
            {
                throw e.InnerException;
            }
        }
    }

    public class ManualDtmOperation<T> : ManualDtmOperation
    {
        public ManualDtmOperation(object asyncState = null) : base(asyncState)
        {
        }

        public void SetResult(T result)
        {
            SetResultObject(result);
        }

        public T Result
        {
            get { return (T)Wait(); }
        }
    }

    public class DtmOperationCancellationToken
    {
        public bool IsCancellationRequested { get; private set; }

        public void Cancel()
        {
            IsCancellationRequested = true;
        }

        public void ThrowIfCancellationRequested()
        {
            if (IsCancellationRequested)
            {
                throw new DtmOperationCanceledException();
            }
        }
    }
}

namespace Fdt.Dtm.CommonComponent.Contract.DtmOperations
{
    using System;
    using System.Threading.Tasks;
    using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
    using MmSoftware.DtmManager.FdtIntegration;

    /// <summary>Runs DTM operations the way their execution type asks and lets the frame wait for them.</summary>
    public class DtmOperationRunner
    {
        /// <summary>Starts the DTM's code with a new operation; Blocking code runs on a worker thread, Synchronous code at once.</summary>
        public TOperation Run<TOperation>(DtmOperationExecutionType executionType, TOperation operation, Action<TOperation> body)
            where TOperation : ManualDtmOperation
        {
            Action run = () =>
            {
                try
                {
                    body(operation);
                }
                catch (Exception e)
                {
                    operation.SetException(e);
                }
            };
            if (executionType == DtmOperationExecutionType.Synchronous)
            {
                run();
            }
            else
            {
                Task.Run(run);
            }

            return operation;
        }
    }
}

namespace Fdt.Dtm
{
    using System;

    /// <summary>A message the DTM sends to its open UI functions.</summary>
    public abstract class DtmEventMessage
    {
    }

    /// <summary>The DTM's answer to a UI function's request.</summary>
    public abstract class DtmResponseMessage
    {
    }

    public enum DeviceTypeCheckResult
    {
        Ok,
        DeviceIdentityMissmatch
    }

    [Flags]
    public enum SupportedTransfer
    {
        None = 0,
        Upload = 1,
        Download = 2
    }

    public enum StatusFlag
    {
        None
    }

    public class DeviceStatus
    {
        public DeviceStatus(StatusFlag status)
        {
            Status = status;
        }

        public StatusFlag Status { get; private set; }
    }
}

namespace Fdt.Dtm.UserInterface.Message
{
    /// <summary>A UI function's request to its DTM.</summary>
    public abstract class DtmRequestMessage
    {
    }
}

namespace Fdt.Dtm.Functions
{
    using Fdt;

    public class FunctionItem
    {
        public FunctionItem(int functionId, string label, bool isEnabled)
        {
            FunctionId = functionId;
            Label = label;
            IsEnabled = isEnabled;
        }

        public int FunctionId { get; private set; }

        public string Label { get; private set; }

        public bool IsEnabled { get; private set; }

        public string Descriptor { get; set; }

        public ApplicationId ApplicationId { get; set; }
    }

    public class UiFunction : FunctionItem
    {
        public UiFunction(int functionId, string label, bool isEnabled) : base(functionId, label, isEnabled)
        {
        }
    }

    public class FunctionInfo
    {
        public FdtList<FunctionItem> FunctionItems { get; set; }

        public int DefaultFunctionId { get; set; }
    }

    public class FunctionResult
    {
    }

    public class FunctionArgument
    {
    }
}

namespace Fdt.Dtm.CommonComponent.Contract.Configuration
{
    public enum SupportedAuditTrail
    {
        None,
        UiCompleted
    }
}
