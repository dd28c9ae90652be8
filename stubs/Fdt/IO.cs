// Stand-in for the FDT 2.0 common components' process data and data access types (Fdt.Dtm.IO,
// Fdt.Dtm.IO.Hart, Fdt.Datatypes, Fdt.FdtLibraryExtension.TypeHelpers, Fdt.Dtm.DataAccess),
// written from the DTM's calls.
namespace Fdt.Datatypes
{
    public enum IECDatatype
    {
        REAL
    }
}

namespace Fdt.Dtm.IO
{
    using Fdt.Datatypes;

    public enum SignalType
    {
        Input
    }

    public abstract class ProcessDataItem
    {
    }

    public abstract class IOSignalInfo : ProcessDataItem
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Label { get; set; }

        public string Descriptor { get; set; }

        public SignalType SignalType { get; set; }

        public IECDatatype IECDatatype { get; set; }

        public bool IsLocked { get; set; }

        public bool IsSafety { get; set; }
    }

    public class ProcessDataInfo
    {
        public FdtList<ProcessDataItem> ProcessDataItems { get; set; }
    }
}

namespace Fdt.FdtLibraryExtension.TypeHelpers
{
    using Fdt.Dtm.IO;

    public class IOSignalInfo<T> : IOSignalInfo
    {
        public T ProtocolSpecificInfo { get; set; }
    }
}

namespace Fdt.Dtm.IO.Hart
{
    public class HartIOSignalInfo
    {
        public enum VariableAssignment
        {
            PV
        }

        public VariableAssignment DeviceVariableAssignment { get; set; }

        public byte DeviceVariableCode { get; set; }
    }
}

namespace Fdt.Dtm.DataAccess
{
    /// <summary>A parameter that instance or device data offers: id, label and type.</summary>
    public class DataItem
    {
        public string Id { get; set; }

        public string Label { get; set; }

        public string DataType { get; set; }
    }

    public class DataInfo
    {
        public DataInfo()
        {
            Items = new FdtList<DataItem>();
        }

        public FdtList<DataItem> Items { get; private set; }
    }

    public class ReadRequest
    {
        public string Id { get; set; }
    }

    public class WriteRequest
    {
        public string Id { get; set; }

        public object Value { get; set; }
    }

    /// <summary>The answer for one id: its value, or an error.</summary>
    public class ResponseInfo
    {
        public string Id { get; set; }

        public object Value { get; set; }

        public string ErrorInfo { get; set; }
    }
}
