// Stand-in for the DTM framework's bus mapping (MmSoftware.DtmManager.Communication.BusMapping,
// .BusMapping.Exceptions, .Communication.Hart): the base of the mapping job and the HART command
// description that BusMappingModel and HartBusMappingJobMod are written against.
namespace MmSoftware.DtmManager.Communication.BusMapping.Exceptions
{
    using System;

    public class BusMappingException : Exception
    {
        public BusMappingException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }

    public class TransactionRequestCreationException : BusMappingException
    {
        public TransactionRequestCreationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class TransactionResponseMappingException : BusMappingException
    {
        public TransactionResponseMappingException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

namespace MmSoftware.DtmManager.Communication.BusMapping
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using Fdt;
    using Fdt.Communication;
    using MmSoftware.DtmManager.Parameter;

    public enum CommandType
    {
        Read,
        Write
    }

    public class BusMappingJobBasicInitData
    {
        public BusMappingJobBasicInitData(IWorkingCopy workingCopy, ReadOnlyCollection<ParameterReadRequest> readRequests, ReadOnlyCollection<ParameterWriteRequest> writeRequests)
        {
            WorkingCopy = workingCopy;
            ReadRequests = readRequests;
            WriteRequests = writeRequests;
        }

        public IWorkingCopy WorkingCopy { get; private set; }

        public ReadOnlyCollection<ParameterReadRequest> ReadRequests { get; private set; }

        public ReadOnlyCollection<ParameterWriteRequest> WriteRequests { get; private set; }
    }

    /// <summary>One communication job's mapping of parameter requests to transactions and back.</summary>
    public abstract class BusMappingJobBase
    {
        protected BusMappingJobBase(BusMappingJobBasicInitData basicInitData)
        {
            WorkingCopy = basicInitData.WorkingCopy;
            ReadRequests = basicInitData.ReadRequests;
            WriteRequests = basicInitData.WriteRequests;
        }

        protected IWorkingCopy WorkingCopy { get; private set; }

        protected ReadOnlyCollection<ParameterReadRequest> ReadRequests { get; private set; }

        protected ReadOnlyCollection<ParameterWriteRequest> WriteRequests { get; private set; }

        public abstract bool NeedMoreTransactions { get; }

        public abstract int PercentTransactionsCreation { get; }

        protected abstract FdtList<TransactionRequest> CreateTransactionRequests();

        protected abstract void MapTransactionResponses(FdtList<TransactionResponse> results, FdtList<TransactionRequest> requests);

        internal FdtList<TransactionRequest> NextTransactionRequests()
        {
            return CreateTransactionRequests();
        }

        internal void MapResponses(FdtList<TransactionResponse> results, FdtList<TransactionRequest> requests)
        {
            MapTransactionResponses(results, requests);
        }
    }

    /// <summary>The commands of a protocol: makes the mapping job of each communication job.</summary>
    public abstract class BusMappingModelBase
    {
        public abstract void SetupBusMapping();

        public abstract BusMappingJobBase CreateBusMappingJob(BusMappingJobBasicInitData basicInitData);
    }

    public static class BusMappingLogger
    {
        public static void LogError(Exception exception)
        {
            Trace.TraceError(exception.ToString());
        }

        public static void LogError(string message)
        {
            Trace.TraceError(message);
        }
    }

    public static class CommunicationErrorMessageCreator
    {
        public static string GetErrorMessage(CommunicationError error)
        {
            return "CommError " + error.Description;
        }
    }
}

namespace MmSoftware.DtmManager.Communication.Hart
{
    using System.Collections.Generic;
    using MmSoftware.DtmManager.Communication.BusMapping;
    using MmSoftware.DtmManager.Parameter;
    using MmSoftware.DtmManager.Parameter.Types;

    /// <summary>HART data formats.</summary>
    public enum HartCommandDataFormat
    {
        FloatFormat,
        IntegerFormat,
        BitEnumeratedFormat,
        SignedIntegerFormat,
        UnsignedIntegerFormat,
        PackedAsciiStringFormat,
        Latin1StringFormat,
        TimeFormat,
        DateFormat
    }

    public class HartErrorCodeList : List<int>
    {
        public bool IsErrorResponseCode(int responseCode)
        {
            return Contains(responseCode);
        }
    }

    public class HartCommand
    {
        public HartCommand(int commandNumber, CommandType commandType)
        {
            CommandNumber = commandNumber;
            CommandType = commandType;
            RequestData = new List<HartCommandData>();
            ResponseData = new List<HartCommandData>();
            ErrorResponseCodes = new HartErrorCodeList();
        }

        public int CommandNumber { get; private set; }

        public CommandType CommandType { get; private set; }

        public List<HartCommandData> RequestData { get; private set; }

        public List<HartCommandData> ResponseData { get; private set; }

        public HartErrorCodeList ErrorResponseCodes { get; private set; }
    }

    /// <summary>A field of a command's data: bit position and length (from the MSB of byte 0) and format.</summary>
    public abstract class HartCommandData
    {
        protected HartCommandData(int bitPosition, int bitLength, HartCommandDataFormat format)
        {
            BitPosition = bitPosition;
            BitLength = bitLength;
            Format = format;
        }

        public int BitPosition { get; private set; }

        public int BitLength { get; private set; }

        public HartCommandDataFormat Format { get; private set; }

        public abstract object GetValue(IWorkingCopy workingCopy);

        public abstract void SetValue(object value, IWorkingCopy workingCopy);

        public abstract void SetErrorInfo(string errorInfo, IWorkingCopy workingCopy);
    }

    /// <summary>A field that carries a parameter of the working copy.</summary>
    public class HartParameterCommandData : HartCommandData
    {
        public HartParameterCommandData(int bitPosition, int bitLength, HartCommandDataFormat format, string parameterId)
            : base(bitPosition, bitLength, format)
        {
            ParameterId = parameterId;
        }

        public string ParameterId { get; private set; }

        public override object GetValue(IWorkingCopy workingCopy)
        {
            ParameterBase parameter = GetParameter(workingCopy);
            return parameter != null ? parameter.GetValue() : null;
        }

        public override void SetValue(object value, IWorkingCopy workingCopy)
        {
            ParameterBase parameter = GetParameter(workingCopy);
            if (parameter != null)
            {
                parameter.SetDeviceValue(value);
            }
        }

        public override void SetErrorInfo(string errorInfo, IWorkingCopy workingCopy)
        {
            ParameterBase parameter = GetParameter(workingCopy);
            if (parameter != null)
            {
                parameter.SetErrorInfo(errorInfo);
            }
        }

        private ParameterBase GetParameter(IWorkingCopy workingCopy)
        {
            return workingCopy.ParameterAccess.GetParameter(ParameterId) as ParameterBase;
        }
    }

    /// <summary>A field with a fixed value, such as a selector byte.</summary>
    public class HartConstantCommandData<T> : HartCommandData
    {
        private readonly T _value;

        public HartConstantCommandData(int bitPosition, int bitLength, HartCommandDataFormat format, T value)
            : base(bitPosition, bitLength, format)
        {
            _value = value;
        }

        public override object GetValue(IWorkingCopy workingCopy)
        {
            return _value;
        }

        public override void SetValue(object value, IWorkingCopy workingCopy)
        {
        }

        public override void SetErrorInfo(string errorInfo, IWorkingCopy workingCopy)
        {
        }
    }

    public abstract class HartBusMappingModel : BusMappingModelBase
    {
        protected HartBusMappingModel()
        {
            ErrorResponseCodes = new HartErrorCodeList();
        }

        /// <summary>Response codes that are errors for every command.</summary>
        public HartErrorCodeList ErrorResponseCodes { get; private set; }
    }
}
