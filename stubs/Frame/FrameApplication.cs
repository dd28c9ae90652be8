// Plain stand-in for the FDT frame application that loads the DTM: its HART channel, its store of
// the saved dataset and its audit trail. Not a frame; just enough for the DTM's code to run.
namespace Fdt.Frame.AuditTrail
{
    public class ParameterDescription
    {
        public ParameterDescription(string id, string value, string unit)
        {
            Id = id;
            Value = value;
            Unit = unit;
        }

        public string Id { get; private set; }

        public string Value { get; private set; }

        public string Unit { get; private set; }

        public string Descriptor { get; set; }
    }

    /// <summary>A parameter changed by the DTM: its original and its new value.</summary>
    public class AuditTrailEntry
    {
        public AuditTrailEntry(ParameterDescription originalValue, ParameterDescription newValue)
        {
            OriginalValue = originalValue;
            NewValue = newValue;
        }

        public ParameterDescription OriginalValue { get; private set; }

        public ParameterDescription NewValue { get; private set; }
    }
}

namespace Fdt.Frame
{
    using System.Collections.Generic;
    using System.Reflection;
    using Fdt.Dtm.CommonComponent.Contract;
    using Fdt.Frame.AuditTrail;

    public class FrameApplication
    {
        public FrameApplication(HartChannel channel)
        {
            Channel = channel;
            AuditTrail = new List<AuditTrailEntry>();
        }

        public HartChannel Channel { get; private set; }

        /// <summary>The dataset the DTM saved last: value by parameter id.</summary>
        public IDictionary<string, object> SavedDataset { get; private set; }

        public IList<AuditTrailEntry> AuditTrail { get; private set; }

        /// <summary>Loads the DTM: creates the class of the assembly marked [DtmDeviceModel].</summary>
        public DtmComponent LoadDtm(Assembly dtmAssembly, string systemTag = "DTM1")
        {
            return DtmComponent.Create(this, dtmAssembly, systemTag);
        }

        internal void SaveDataset(IDictionary<string, object> values)
        {
            SavedDataset = values;
        }
    }
}
