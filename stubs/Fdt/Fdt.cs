// Stand-in for the FDT 2.0 common components (namespace Fdt): the basic types that the DTM calls,
// written from its calls.
namespace Fdt
{
    using System;
    using System.Collections.Generic;

    /// <summary>List type of the FDT data model.</summary>
    public class FdtList<T> : List<T>
    {
        public FdtList()
        {
        }

        public FdtList(params T[] items) : base(items)
        {
        }

        public FdtList(IEnumerable<T> items) : base(items)
        {
        }
    }

    public delegate void ProgressCallback(ProgressInfo progressInfo, object asyncState);

    public delegate void ProgressCallback<T>(ProgressInfo progressInfo, T partialResult, object asyncState);

    public class ProgressInfo
    {
        public ProgressInfo(int percentComplete)
        {
            PercentComplete = percentComplete;
        }

        public int PercentComplete { get; private set; }

        public string Message { get; set; }
    }

    public enum ApplicationId
    {
        OfflineParameterization,
        OnlineParameterization
    }

    public class FdtOperationFailedException : Exception
    {
        public FdtOperationFailedException(string message) : base(message)
        {
        }
    }
}

namespace Fdt.Exceptions.DtmOperations
{
    /// <summary>Thrown by a cancellation token when the frame cancelled the operation.</summary>
    public class DtmOperationCanceledException : System.OperationCanceledException
    {
        public DtmOperationCanceledException() : base("The DTM operation was cancelled.")
        {
        }
    }
}
